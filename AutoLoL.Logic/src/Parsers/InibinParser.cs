using System.Collections.Generic;
using System.IO;
using AutoLoL.Entities;

namespace AutoLoL.Logic.Parsers
{
    /// <summary>
    /// Reads the game's .inibin files (format version 2) into entries by key hash.
    /// </summary>
    public static class InibinParser
    {
        private const int BIT_SEGMENT = 5;
        private const int STRING_SEGMENT = 12;

        public static Dictionary<uint, InibinEntry> ParseFile(string path)
        {
            return ParseBytes(File.ReadAllBytes(path));
        }

        /// <summary>
        /// Layout (little-endian): byte version, ushort string-table length, ushort flags; then for
        /// each set flag bit t from 0 to 15 a segment of type t: ushort count, count uint keys and
        /// their values. The string table is the data's last bytes. Throws InvalidDataException for
        /// another version than 2.
        /// </summary>
        public static Dictionary<uint, InibinEntry> ParseBytes(byte[] data)
        {
            var entries = new Dictionary<uint, InibinEntry>();

            using (var reader = new BinaryReader(new MemoryStream(data)))
            {
                var version = reader.ReadByte();
                if (version != 2)
                    throw new InvalidDataException(string.Format("Inibin version {0} is not supported.", version));

                var stringTableLength = reader.ReadUInt16();
                var flags = reader.ReadUInt16();
                var stringTableStart = data.Length - stringTableLength;

                for (var segmentType = 0; segmentType < 16; segmentType++)
                {
                    if ((flags & (1 << segmentType)) == 0) continue;

                    var count = reader.ReadUInt16();
                    var keys = new uint[count];
                    for (var i = 0; i < count; i++)
                        keys[i] = reader.ReadUInt32();

                    var valuesOffset = (int)reader.BaseStream.Position;

                    if (segmentType == BIT_SEGMENT)
                    {
                        // One bit per key, eight keys to a byte.
                        for (var i = 0; i < count; i++)
                            entries[keys[i]] = new InibinEntry(keys[i], data, segmentType, valuesOffset + i / 8, 0, i % 8);

                        reader.BaseStream.Seek((count + 7) / 8, SeekOrigin.Current);
                        continue;
                    }

                    var size = InibinEntry.SegmentSizes[segmentType];

                    for (var i = 0; i < count; i++)
                    {
                        var valueOffset = valuesOffset + i * size;

                        // A string value is its ushort offset into the string table.
                        var dataOffset = segmentType == STRING_SEGMENT
                            ? stringTableStart + (data[valueOffset] | (data[valueOffset + 1] << 8))
                            : 0;

                        entries[keys[i]] = new InibinEntry(keys[i], data, segmentType, valueOffset, dataOffset, 0);
                    }

                    reader.BaseStream.Seek(count * size, SeekOrigin.Current);
                }
            }

            return entries;
        }
    }
}
