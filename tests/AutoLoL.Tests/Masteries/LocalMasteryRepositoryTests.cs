using System.Linq;
using AutoLoL.Logic.Masteries;
using AutoLoL.Logic.Repositories;
using Xunit;

namespace AutoLoL.Tests.Masteries
{
    public class LocalMasteryRepositoryTests
    {
        [Fact]
        public void GetMasteryBuild_ReadsTheShippedTreesIntoAFreshBuild()
        {
            var repository = new LocalMasteryRepository();

            var masteryBuild = repository.GetMasteryBuild();
            var masteries = masteryBuild.MasteryTrees.SelectMany(t => t.Masteries).ToList();

            Assert.Equal(new[] { "Offense", "Defense", "Utility" }, masteryBuild.MasteryTrees.Select(t => t.Name));
            Assert.All(masteries, m => Assert.Equal(0, m.Rank));
            Assert.Contains(masteries, m => m.PrereqId != 0 && m.RequiredPoints > 0);

            // A rank changed in one build must not reach the next; each call makes new masteries.
            masteries[0].Rank = 1;
            Assert.NotSame(masteryBuild, repository.GetMasteryBuild());
            Assert.All(repository.GetMasteryBuild().MasteryTrees.SelectMany(t => t.Masteries), m => Assert.Equal(0, m.Rank));
        }

        [Fact]
        public void FromString_TakesABuildStringOfTheShippedBuild()
        {
            var repository = new LocalMasteryRepository();
            var masteryBuild = repository.GetMasteryBuild();
            var masteryCount = masteryBuild.MasteryTrees.Sum(t => t.Masteries.Count);
            // One digit per mastery: a 1 for the first, 0 for the rest; 30 masteries would give 1
            // and 29 zeros.
            var buildString = "1" + new string('0', masteryCount - 1);

            new MasteryBuildManager(masteryBuild, repository, new NoSummonerSpells()).FromString(buildString);

            Assert.Equal(buildString, masteryBuild.ToString());
            // The first mastery is in the first tree, so only that tree has a point.
            Assert.Equal(1, masteryBuild.MasteryTrees[0].Points);
        }
    }
}
