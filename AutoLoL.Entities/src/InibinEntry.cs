using System;
using System.Linq;
using System.Text;

namespace AutoLoL.Entities {
    public class InibinEntry {
        /// <summary>
        /// Instantiates a new <c>InibinEntry</c>
        /// </summary>
        /// <param name="key">the key</param>
        /// <param name="buffer">The buffer</param>
        /// <param name="segmentType">the type of the segment</param>
        /// <param name="valueOffset">the value offset</param>
        /// <param name="dataOffset">the data offset</param>
        /// <param name="bitNumber">the bit number</param>
        public InibinEntry(uint key, byte[] buffer, int segmentType, int valueOffset, int dataOffset, int bitNumber) {
            Key = key;
            Buffer = buffer;
            SegmentType = segmentType;
            ValueOffset = valueOffset;
            DataOffset = dataOffset;
            BitNumber = bitNumber;
        }

        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <value>The key.</value>
        public uint Key { get; private set; }

        /// <summary>
        /// Gets the buffer.
        /// </summary>
        /// <value>The buffer.</value>
        public byte[] Buffer { get; private set; }

        /// <summary>
        /// Gets the type of the segment.
        /// </summary>
        /// <value>The type of the segment.</value>
        public int SegmentType { get; private set; }

        /// <summary>
        /// Gets the value offset.
        /// </summary>
        /// <value>The value offset.</value>
        public int ValueOffset { get; private set; }

        /// <summary>
        /// Gets the data offset.
        /// </summary>
        /// <value>The data offset.</value>
        public int DataOffset { get; private set; }

        /// <summary>
        /// Gets the bit number.
        /// </summary>
        /// <value>The bit number.</value>
        public int BitNumber { get; private set; }

        /// <summary>
        /// Gets the 32-bit integer from <see cref="Buffer"/> at <see cref="ValueOffset"/>.
        /// </summary>
        /// <returns>UInt32.</returns>
        public uint GetInt32() {
            // BitConverter reads in machine byte order and throws if fewer than four bytes remain
            // from ValueOffset.
            return BitConverter.ToUInt32(Buffer, ValueOffset);
        }


        /// <summary>
        /// Gets the byte from <see cref="Buffer"/> at <see cref="ValueOffset"/>.
        /// </summary>
        /// <returns>Byte.</returns>
        public byte GetInt8() {
            return Buffer[ValueOffset];
        }

        /// <summary>
        /// Gets the 16-bit integer from <see cref="Buffer"/> at <see cref="ValueOffset"/>.
        /// </summary>
        /// <returns>UInt32.</returns>
        public uint GetInt16() {
            return BitConverter.ToUInt16(Buffer, ValueOffset);
        }

        /// <summary>
        /// Gets the byte multipled by 10 from <see cref="Buffer"/> at <see cref="ValueOffset"/>.
        /// </summary>
        /// <returns>UInt32.</returns>
        public uint GetByte10() {
            // A stored byte scaled by ten. For example, 0x19 (25) gives 250, so results range from
            // 0 to 2550.
            return Buffer[ValueOffset] * 10u;
        }

        /// <summary>
        /// Gets the single-precision floating-point number from <see cref="Buffer"/> at <see cref="ValueOffset"/>.
        /// </summary>
        /// <returns>Float.</returns>
        public float GetFloat() {
            return BitConverter.ToSingle(Buffer, ValueOffset);
        }

        /// <summary>
        /// Gets the bool from <see cref="Buffer"/> at <see cref="ValueOffset"/> with <see cref="BitNumber"/>.
        /// </summary>
        /// <returns>The bool from <see cref="Buffer"/> at <see cref="ValueOffset"/> with <see cref="BitNumber"/>.</returns>
        public bool GetBit() {
            // BitNumber picks one bit of the byte. For example, BitNumber 3 masks 0x08, so a byte
            // of 0x0A yields true.
            return (Buffer[ValueOffset] & (1 << BitNumber)) != 0x00;
        }

        /// <summary>
        /// Gets the hexadecimal string from <see cref="Buffer"/> at <see cref="ValueOffset"/>.
        /// </summary>
        /// <returns>The hexadecimal string from <see cref="Buffer"/> at <see cref="ValueOffset"/>.</returns>
        public string GetHex() {
            var buffer = Buffer;
            var offset = ValueOffset;
            // SegmentType must be 0 to 15 or this indexing throws. A size of zero or less skips
            // the loop and returns an empty string.
            var segmentSize = SegmentSizes[SegmentType];

            var builder = new StringBuilder();
            var first = true;
            // Bytes become lowercase pairs separated by single spaces. For example, four bytes
            // give "01 02 0a ff".
            while (segmentSize > 0) {
                if (!first) {
                    builder.Append(' ');
                }
                first = false;

                builder.Append(buffer[offset].ToString("x2"));
                offset++;
                segmentSize--;
            }

            return builder.ToString();
        }

        /// <summary>
        /// Gets the string from <see cref="Buffer"/> at <see cref="DataOffset"/>.
        /// </summary>
        /// <returns>The string from <see cref="Buffer"/> at <see cref="DataOffset"/>.</returns>
        public string GetString() {
            var buffer = Buffer;
            var offset = DataOffset;
            var length = 0;

            // The string ends at the first NUL byte at or after DataOffset. With no NUL, the scan
            // runs past the buffer and throws.
            while (true) {
                if (buffer[offset + length] == '\0') {
                    break;
                }

                length++;
            }

            // Only the bytes before the NUL are decoded, one char per byte value. An immediate NUL
            // gives an empty string.
            var value = Encoding.GetEncoding("iso-8859-1").GetString(buffer, offset, length);

            var sb = new StringBuilder();
            foreach (var c in value) {
                switch (c) {
                    // Quotes are escaped so the result can be placed inside a quoted literal.
                    case '"':
                        sb.Append("\\\"");
                        break;

                    // Printable ACII characters.
                    case char _ when c >= (char)0x20 && c <= (char)0x7F:
                        sb.Append(c);
                        break;

                    default:
                        // Other characters become \x followed by two hex digits. For example, a
                        // tab becomes \x09.
                        sb.Append(@"\x").Append(((byte)c).ToString("x2"));
                        break;
                }
            }

            return sb.ToString();
        }

        /// <inheritdoc/>
        public override string ToString() {
            string result = null;

            // The type number alone selects the reader. Unlisted types fall back to a hex dump
            // sized by SegmentSizes.
            switch (SegmentType) {
                case 0: // 32-bit Integer
                // Type 10 is rendered the same way as type 0, as an unsigned 32-bit value.
                case 10:
                    result = GetInt32().ToString();
                    break;

                case 1: // 32-bit Single-Precision Float
                    // The "g" format follows the current culture, so the decimal separator can
                    // differ between machines.
                    result = GetFloat().ToString("g");
                    break;

                case 2:
                    // Type 2 is shown as its scaled value, not the raw byte.
                    result = GetByte10().ToString();
                    break;
                case 3: // 16-bit Integer
                    result = GetInt16().ToString();
                    break;
                case 4: // 8-bit Integer
                    result = GetInt8().ToString();
                    break;
                case 5: // Bitfield
                    result = GetBit().ToString();
                    break;
                case 12: // String
                    result = GetString();
                    break;
                default:
                    result = GetHex();
                    break;
            }

            return result;
        }


        /// <summary>
        /// The index is the segment type and the value is that type's byte width, which GetHex
        /// uses. The array is static and shared, so changing an element affects every entry.
        /// </summary>
        public static int[] SegmentSizes = new int[] { 4, 4, 1, 2, 1, -1, 1, 12, 0, 0, 4, 16, 2, 0, 0, 0 };
    }
}
