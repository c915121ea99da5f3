using AutoLoL.Entities;
using Xunit;

namespace AutoLoL.Tests.Entities
{
    public class MasteryBuildTests
    {
        [Fact]
        public void ToString_GivesOneDigitPerMasteryTreeByTreeInRowAndColumnOrder()
        {
            var offense = new MasteryTree("Offense", new[] {
                new Mastery { MasteryId = 1, Row = 1, Column = 0, Rank = 3 },
                new Mastery { MasteryId = 2, Row = 0, Column = 2, Rank = 2 },
                new Mastery { MasteryId = 3, Row = 0, Column = 1, Rank = 1 },
            });
            var defense = new MasteryTree("Defense", new[] {
                new Mastery { MasteryId = 4, Row = 0, Column = 0, Rank = 4 },
            });
            var utility = new MasteryTree("Utility", new[] {
                new Mastery { MasteryId = 5, Row = 2, Column = 0, Rank = 0 },
                new Mastery { MasteryId = 6, Row = 0, Column = 3, Rank = 5 },
            });

            // Offense by row, then column, gives ids 3, 2, 1 with ranks 1, 2, 3; Defense gives 4;
            // Utility gives 5 (row 0), then 0 (row 2).
            Assert.Equal("123450", new MasteryBuild(new[] { offense, defense, utility }).ToString());
        }
    }
}
