using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace AutoLoL.Entities {
    public class MasteryBuild {
        public MasteryBuild(IEnumerable<MasteryTree> masteryTrees) {
            MasteryTrees = new ReadOnlyCollection<MasteryTree>(masteryTrees.ToList());
        }

        /// <summary>
        /// Offense, Defense and Utility, in the order of the data file.
        /// </summary>
        public ReadOnlyCollection<MasteryTree> MasteryTrees { get; private set; }

        /// <summary>
        /// All summoner spells; set by MasteryBuildManager.
        /// </summary>
        public ReadOnlyCollection<SummonerSpell> SummonerSpells { get; set; }

        /// <summary>
        /// The spells whose mastery has a rank in this build; null while SummonerSpells is null.
        /// </summary>
        public SummonerSpell[] ImprovedSummonerSpells {
            get {
                if (SummonerSpells == null) {
                    return null;
                }

                var rankedIds = MasteryTrees.SelectMany(t => t.Masteries).Where(m => m.Rank > 0).Select(m => m.MasteryId).ToList();
                return SummonerSpells.Where(s => s.Mastery != null && rankedIds.Contains(s.Mastery.MasteryId)).ToArray();
            }
        }

        /// <summary>
        /// The build string: one digit per mastery, trees in order, masteries in build string order.
        /// </summary>
        public override string ToString() {
            return string.Concat(MasteryTrees.SelectMany(t => t.Masteries).Select(m => m.Rank.ToString()));
        }
    }
}
