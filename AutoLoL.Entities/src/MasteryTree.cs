using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace AutoLoL.Entities {
    public class MasteryTree {
        /// <summary>
        /// The masteries are kept in build string order: by row, then by column.
        /// </summary>
        public MasteryTree(string name, IEnumerable<Mastery> masteries) {
            Name = name;
            Masteries = new ReadOnlyCollection<Mastery>(masteries.OrderBy(m => m.Row).ThenBy(m => m.Column).ToList());
        }

        public string Name { get; private set; }
        public ReadOnlyCollection<Mastery> Masteries { get; private set; }

        public int Points {
            get { return Masteries.Sum(m => m.Rank); }
        }

        /// <summary>
        /// Adds one rank when the mastery is below its max rank, the earlier rows hold its required
        /// points and its prerequisite is at max rank. Returns whether the rank was added.
        /// </summary>
        public bool AddRank(Mastery mastery) {
            if (mastery.Rank >= mastery.MaxRank || !IsAvailable(mastery)) {
                return false;
            }

            mastery.Rank++;
            return true;
        }

        /// <summary>
        /// Removes one rank unless that leaves a ranked mastery of this tree without its row points
        /// or its prerequisite. Returns whether the rank was removed.
        /// </summary>
        public bool RemoveRank(Mastery mastery) {
            if (mastery.Rank <= 0) {
                return false;
            }

            mastery.Rank--;

            if (Masteries.Any(m => m.Rank > 0 && !IsAvailable(m))) {
                mastery.Rank++;
                return false;
            }

            return true;
        }

        private bool IsAvailable(Mastery mastery) {
            if (Masteries.Where(m => m.Row < mastery.Row).Sum(m => m.Rank) < mastery.RequiredPoints) {
                return false;
            }

            if (mastery.PrereqId != 0) {
                var prereq = Masteries.FirstOrDefault(m => m.MasteryId == mastery.PrereqId);
                return prereq != null && prereq.Rank >= prereq.MaxRank;
            }

            return true;
        }
    }
}
