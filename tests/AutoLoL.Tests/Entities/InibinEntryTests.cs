using System.Text;
using AutoLoL.Entities;
using Xunit;

namespace AutoLoL.Tests.Entities
{
    public class InibinEntryTests
    {
        /// <summary>
        /// Offset 0 and bit 0, so the whole buffer is read from its start.
        /// </summary>
        private static string Format(int segmentType, params byte[] buffer)
        {
            return new InibinEntry(1u, buffer, segmentType, 0, 0, 0).ToString();
        }

        [Fact]
        public void ToString_ReadsEachSegmentType()
        {
            // Type 0 reads unsigned: all ones gives 4294967295, not -1.
            Assert.Equal("4294967295", Format(0, 0xff, 0xff, 0xff, 0xff));
            // Little-endian: 0x02 then 0x01 reads as 0x0102 = 258.
            Assert.Equal("258", Format(10, 0x02, 0x01, 0x00, 0x00));
            Assert.Equal(2.5f.ToString("g"), Format(1, 0x00, 0x00, 0x20, 0x40));
            // Type 2 gives ten times the byte: 0x19 = 25, times 10 = 250.
            Assert.Equal("250", Format(2, 0x19));
            Assert.Equal("65535", Format(3, 0xff, 0xff));
            Assert.Equal("200", Format(4, 0xc8));
            Assert.Equal("01 02 0a ff 00 00 00 00 00 00 00 00", Format(7, 0x01, 0x02, 0x0a, 0xff, 0, 0, 0, 0, 0, 0, 0, 0));
        }

        [Fact]
        public void ToString_ReadsTheBitOfItsBitNumber()
        {
            // 0x0a is 00001010: bit 3 is set and bit 2 is not.
            Assert.Equal("True", new InibinEntry(1u, new byte[] { 0x0a }, 5, 0, 0, 3).ToString());
            Assert.Equal("False", new InibinEntry(1u, new byte[] { 0x0a }, 5, 0, 0, 2).ToString());
        }

        [Fact]
        public void ToString_ReadsAStringUpToItsNulAndEscapesIt()
        {
            var buffer = Encoding.ASCII.GetBytes("xxsay \"hi\"\tnow\0rest");

            // Offset 2 skips "xx"; reading stops at the NUL, and the quotes and the tab come out
            // escaped.
            Assert.Equal("say \\\"hi\\\"\\x09now", new InibinEntry(1u, buffer, 12, 0, 2, 0).ToString());
        }
    }
}
