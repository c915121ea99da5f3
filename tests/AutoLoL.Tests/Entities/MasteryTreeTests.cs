using AutoLoL.Entities;
using Xunit;

namespace AutoLoL.Tests.Entities
{
    public class MasteryTreeTests
    {
        // Row 0: a (max 3), b (max 1); row 1 needs 2 points: c (max 2) needs a at max; row 2 needs 4: d.
        private static MasteryTree CreateTree(out Mastery a, out Mastery b, out Mastery c, out Mastery d)
        {
            a = new Mastery { MasteryId = 1, MaxRank = 3, Row = 0, Column = 0 };
            b = new Mastery { MasteryId = 2, MaxRank = 1, Row = 0, Column = 1 };
            c = new Mastery { MasteryId = 3, MaxRank = 2, Row = 1, Column = 0, RequiredPoints = 2, PrereqId = 1 };
            d = new Mastery { MasteryId = 4, MaxRank = 1, Row = 2, Column = 0, RequiredPoints = 4 };
            return new MasteryTree("Offense", new[] { d, c, b, a });
        }

        [Fact]
        public void AddRank_NeedsRowPointsPrerequisiteAndRoom()
        {
            Mastery a, b, c, d;
            var tree = CreateTree(out a, out b, out c, out d);

            Assert.False(tree.AddRank(d));
            Assert.True(tree.AddRank(a));
            Assert.True(tree.AddRank(b));
            Assert.False(tree.AddRank(b));
            // The row points are there, but the prerequisite is below its max rank.
            Assert.False(tree.AddRank(c));
            Assert.True(tree.AddRank(a));
            Assert.True(tree.AddRank(a));
            Assert.True(tree.AddRank(c));
            Assert.Equal(1, c.Rank);
            Assert.Equal(5, tree.Points);
            Assert.Equal(new[] { a, b, c, d }, tree.Masteries);
        }

        [Fact]
        public void RemoveRank_RefusesToStrandALaterRowOrADependent()
        {
            Mastery a, b, c, d;
            var tree = CreateTree(out a, out b, out c, out d);
            tree.AddRank(a);
            tree.AddRank(a);
            tree.AddRank(a);
            tree.AddRank(c);

            Assert.False(tree.RemoveRank(b));
            // c needs a at max rank.
            Assert.False(tree.RemoveRank(a));
            Assert.Equal(3, a.Rank);

            tree.AddRank(b);
            tree.AddRank(c);
            Assert.True(tree.AddRank(d));
            // d needs four points before row 2: a, b and c hold six.
            Assert.True(tree.RemoveRank(c));
            Assert.True(tree.RemoveRank(c));
            Assert.False(tree.RemoveRank(b));
            Assert.True(tree.RemoveRank(d));
            Assert.True(tree.RemoveRank(a));
            Assert.Equal(3, tree.Points);
        }
    }
}
