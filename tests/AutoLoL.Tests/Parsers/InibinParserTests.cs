using System.IO;
using System.Text;
using AutoLoL.Logic.Parsers;
using Xunit;

namespace AutoLoL.Tests.Parsers
{
    public class InibinParserTests
    {
        private static void WriteKeys(BinaryWriter writer, params uint[] keys)
        {
            // Each key block is a ushort count followed by that many uint keys.
            writer.Write((ushort)keys.Length);
            foreach (var key in keys)
                writer.Write(key);
        }

        [Fact]
        public void ParseBytes_ReadsEveryFlaggedSegment()
        {
            var strings = Encoding.ASCII.GetBytes("Annie\0true\0");
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);

            // Version byte 2; the last test shows that version 1 is refused.
            writer.Write((byte)2);
            // Length of the string data at the end of the file.
            writer.Write((ushort)strings.Length);
            // Bits 0 to 5 and 12 pick the segments that follow, in bit order.
            writer.Write((ushort)(1 << 0 | 1 << 1 | 1 << 2 | 1 << 3 | 1 << 4 | 1 << 5 | 1 << 12));
            WriteKeys(writer, 10, 11);
            // The values follow their keys in the same order.
            writer.Write(7u);
            writer.Write(uint.MaxValue);
            WriteKeys(writer, 20);
            writer.Write(2.5f);
            WriteKeys(writer, 30);
            writer.Write((byte)25);
            WriteKeys(writer, 40);
            writer.Write((ushort)65535);
            WriteKeys(writer, 50);
            writer.Write((byte)200);
            // Nine bits take two bytes: keys 60 and 67 in the first, key 68 in the second.
            WriteKeys(writer, 60, 61, 62, 63, 64, 65, 66, 67, 68);
            // 0x81 sets bits 0 and 7, for keys 60 and 67; 0x01 sets key 68.
            writer.Write(new byte[] { 0x81, 0x01 });
            WriteKeys(writer, 70, 71);
            // Offsets into the string data: key 70 at 6 ("true"), key 71 at 0 ("Annie").
            writer.Write((ushort)6);
            writer.Write((ushort)0);
            writer.Write(strings);

            var entries = InibinParser.ParseBytes(stream.ToArray());

            // 2 + 1 + 1 + 1 + 1 + 9 + 2 = 17 entries.
            Assert.Equal(17, entries.Count);
            Assert.Equal(7u, entries[10].GetInt32());
            Assert.Equal(uint.MaxValue, entries[11].GetInt32());
            Assert.Equal(2.5f, entries[20].GetFloat());
            // The byte 25 is read as 250, ten times its value.
            Assert.Equal(250u, entries[30].GetByte10());
            Assert.Equal(65535u, entries[40].GetInt16());
            Assert.Equal(200, entries[50].GetInt8());
            Assert.True(entries[60].GetBit());
            Assert.False(entries[61].GetBit());
            Assert.True(entries[67].GetBit());
            Assert.True(entries[68].GetBit());
            Assert.Equal("true", entries[70].GetString());
            Assert.Equal("Annie", entries[71].GetString());
        }

        [Fact]
        public void ParseBytes_ThrowsForAnotherVersion()
        {
            // A first byte of 1 is refused before anything else is read.
            Assert.Throws<InvalidDataException>(() => InibinParser.ParseBytes(new byte[] { 1, 0, 0, 0, 0 }));
        }
    }
}
