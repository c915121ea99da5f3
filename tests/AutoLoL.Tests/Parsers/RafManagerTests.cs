using System.Linq;
using AutoLoL.Logic.Parsers;
using Xunit;

namespace AutoLoL.Tests.Parsers
{
    /// <summary>
    /// Tests in this collection share the game folder fixture and never run in parallel with each
    /// other.
    /// </summary>
    [Collection(GameFolderFixture.COLLECTION)]
    public class RafManagerTests
    {
        [Fact]
        public void GetFiles_GivesThePassingPathsOnceEach()
        {
            var files = RafManager.Instance.GetFiles(path => path.StartsWith("DATA/Characters/"));

            // Sorting makes the check independent of archive order, and a path listed twice would
            // fail the equality.
            Assert.Equal(new[] { "DATA/Characters/Annie/Annie.inibin", "DATA/Characters/Annie/Annie.skn" },
                files.Select(f => f.Path).OrderBy(p => p));
        }

        [Fact]
        public void GetFile_IgnoresCaseTakesTheNewestVersionAndGivesNullWhenAbsent()
        {
            var file = RafManager.Instance.GetFile("data/characters/annie/ANNIE.INIBIN");
            // The entry's Data is only checked after SetRafFileData has been called on it.
            RafManager.Instance.SetRafFileData(file);

            Assert.Equal(GameFolderFixture.NEW_INIBIN, file.Data);
            Assert.Null(RafManager.Instance.GetFile("DATA/Characters/Annie/Annie.dds"));
        }

        [Fact]
        public void SetRafFileData_InflatesZlibDataAndKeepsOtherBytesAsRead()
        {
            var compressed = RafManager.Instance.GetFile("DATA/Menu/fontconfig_en_US.txt");
            var raw = RafManager.Instance.GetFile("DATA/Characters/Annie/Annie.skn");

            RafManager.Instance.SetRafFileData(compressed);
            RafManager.Instance.SetRafFileData(raw);

            Assert.Equal(GameFolderFixture.FONT_CONFIG, System.Text.Encoding.UTF8.GetString(compressed.Data));
            Assert.Equal(GameFolderFixture.RAW_SKN, raw.Data);
        }
    }
}
