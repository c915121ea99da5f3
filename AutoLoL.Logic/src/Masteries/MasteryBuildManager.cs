using System;
using System.Linq;
using AutoLoL.Entities;
using AutoLoL.Logic.Repositories;

namespace AutoLoL.Logic.Masteries
{
    /// <summary>
    /// Fills a mastery build from a build string or from another build, and gives it the summoner
    /// spells.
    /// </summary>
    public class MasteryBuildManager
    {
        private MasteryBuild _masteryBuild;

        public MasteryBuildManager(MasteryBuild masteryBuild, IMasteryRepository masteryRepository, ISummonerSpellRepository summonerSpellRepository)
        {
            _masteryBuild = masteryBuild;
            _masteryBuild.SummonerSpells = summonerSpellRepository.GetAll(masteryRepository);
        }

        /// <summary>
        /// Sets every rank from a build string as MasteryBuild.ToString writes it. Nothing changes
        /// when the string does not fit the build.
        /// </summary>
        public void FromString(string buildString)
        {
            var masteries = _masteryBuild.MasteryTrees.SelectMany(t => t.Masteries).ToList();

            if (buildString.Length != masteries.Count)
            {
                throw new FormatException(string.Format("The build string holds {0} ranks instead of {1}.", buildString.Length, masteries.Count));
            }

            var ranks = new int[masteries.Count];
            for (int i = 0; i < masteries.Count; i++)
            {
                if (buildString[i] < '0' || buildString[i] > '9')
                {
                    throw new FormatException(string.Format("'{0}' is not a rank.", buildString[i]));
                }

                ranks[i] = buildString[i] - '0';
                if (ranks[i] > masteries[i].MaxRank)
                {
                    throw new FormatException(string.Format("{0} has at most {1} ranks.", masteries[i].Name, masteries[i].MaxRank));
                }
            }

            for (int i = 0; i < masteries.Count; i++)
            {
                masteries[i].Rank = ranks[i];
            }
        }

        /// <summary>
        /// Copies the ranks of another build, matched by mastery id; a mastery it lacks gets 0.
        /// </summary>
        public void FromMasteryBuild(MasteryBuild masteryBuild)
        {
            var ranks = masteryBuild.MasteryTrees.SelectMany(t => t.Masteries).ToDictionary(m => m.MasteryId, m => m.Rank);

            foreach (var mastery in _masteryBuild.MasteryTrees.SelectMany(t => t.Masteries))
            {
                int rank;
                ranks.TryGetValue(mastery.MasteryId, out rank);
                mastery.Rank = rank;
            }
        }
    }
}
