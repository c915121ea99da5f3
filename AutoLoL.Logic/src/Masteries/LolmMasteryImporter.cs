using System.Collections.Generic;
using System.IO;
using AutoLoL.Entities;
using AutoLoL.Logic.Factories;
using AutoLoL.Logic.Repositories;

namespace AutoLoL.Logic.Masteries
{
    /// <summary>
    /// Reads the builds of an old .lolm file: one build a line, "champion name=build string".
    /// </summary>
    public class LolmMasteryImporter
    {
        /// <summary>
        /// Each build is titled with the file's name. The champion is null when its name is unknown,
        /// and lines that do not parse are skipped.
        /// </summary>
        public static List<ChampionBuild> Import(string path, IChampionRepository championRepository, IMasteryRepository masteryRepository)
        {
            var championBuilds = new List<ChampionBuild>();
            var title = Path.GetFileNameWithoutExtension(path);

            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split('=');
                if (parts.Length != 2) continue;

                var championBuild = ChampionBuildRepository.Create(championRepository.GetByName(parts[0].Trim()), masteryRepository);
                championBuild.Title = title;

                try
                {
                    new MasteryBuildManager(championBuild.MasteryBuild, masteryRepository, SummonerSpellFactory.Instance).FromString(parts[1].Trim());
                }
                catch
                {
                    continue;
                }

                championBuilds.Add(championBuild);
            }

            return championBuilds;
        }
    }
}
