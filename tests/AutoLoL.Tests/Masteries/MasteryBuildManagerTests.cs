using System;
using System.Linq;
using AutoLoL.Entities;
using AutoLoL.Logic.Masteries;
using AutoLoL.Logic.Repositories;
using Xunit;

namespace AutoLoL.Tests.Masteries
{
    public class MasteryBuildManagerTests : IMasteryRepository
    {
        // Two trees: ids 1 (max 3) and 2 (max 1); id 3 (max 2).
        public MasteryBuild GetMasteryBuild()
        {
            return new MasteryBuild(new[] {
                new MasteryTree("Offense", new[] {
                    new Mastery { MasteryId = 2, MaxRank = 1, Row = 0, Column = 1 },
                    new Mastery { MasteryId = 1, MaxRank = 3, Row = 0, Column = 0 },
                }),
                new MasteryTree("Defense", new[] { new Mastery { MasteryId = 3, MaxRank = 2 } }),
            });
        }

        private MasteryBuildManager CreateManager(MasteryBuild masteryBuild)
        {
            return new MasteryBuildManager(masteryBuild, this, new NoSummonerSpells());
        }

        [Fact]
        public void FromString_SetsTheRanksThatToStringGivesBack()
        {
            var masteryBuild = GetMasteryBuild();

            // Digits follow row and column order, ids 1, 2, 3, so "312" sets id 1 to 3, id 2 to 1
            // and id 3 to 2.
            CreateManager(masteryBuild).FromString("312");

            Assert.Equal("312", masteryBuild.ToString());
            Assert.Equal(3, masteryBuild.MasteryTrees[0].Masteries.Single(m => m.MasteryId == 1).Rank);
        }

        /// <summary>
        /// Too short, too long, a non-digit, or a rank above its max (id 2 allows 1) are each
        /// refused.
        /// </summary>
        [Theory]
        [InlineData("31")]
        [InlineData("3121")]
        [InlineData("3a2")]
        [InlineData("322")]
        public void FromString_RefusesAStringThatDoesNotFitAndKeepsTheRanks(string buildString)
        {
            var masteryBuild = GetMasteryBuild();
            var manager = CreateManager(masteryBuild);
            // Ranks are set first, so the test can see they survive a refused string.
            manager.FromString("101");

            Assert.Throws<FormatException>(() => manager.FromString(buildString));
            Assert.Equal("101", masteryBuild.ToString());
        }

        [Fact]
        public void FromMasteryBuild_CopiesTheRanksById()
        {
            // Ranks are copied by id, not by position: the source's tree and order differ. Id 2 is
            // absent from the source, so it goes from 1 back to 0, which gives "102".
            var source = new MasteryBuild(new[] {
                new MasteryTree("Other", new[] {
                    new Mastery { MasteryId = 3, Rank = 2 },
                    new Mastery { MasteryId = 1, Rank = 1, Column = 1 },
                }),
            });
            var masteryBuild = GetMasteryBuild();
            var manager = CreateManager(masteryBuild);
            manager.FromString("011");

            manager.FromMasteryBuild(source);

            Assert.Equal("102", masteryBuild.ToString());
        }
    }
}
