using AutoLoL.Logic.Parsers;
using Xunit;

namespace AutoLoL.Tests.Parsers
{
    /// <summary>
    /// Shares the game folder fixture, which holds the archived font config these tests read.
    /// </summary>
    [Collection(GameFolderFixture.COLLECTION)]
    public class FontConfigParserTests
    {
        [Fact]
        public void ReadsTheTrLinesOfTheArchivedFontConfig()
        {
            Assert.Equal("The Dark Child", FontConfigParser.Instance.GetValue("game_character_description_Annie"));
            Assert.True(FontConfigParser.Instance.ContainsKey("game_character_displayname_Annie"));
            Assert.False(FontConfigParser.Instance.ContainsKey("fonts.swf"));
            // A key that is absent gives null, not an exception.
            Assert.Null(FontConfigParser.Instance.GetValue("game_character_displayname_Missing"));
        }
    }
}
