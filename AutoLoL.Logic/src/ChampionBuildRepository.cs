using System;
using System.Collections.Generic;
using AutoLoL.Entities;
using System.Xml.Linq;
using System.IO;
using AutoLoL.Shared;
using AutoLoL.Logic.Repositories;
using AutoLoL.Logic.Factories;
using AutoLoL.Logic.Masteries;

namespace AutoLoL.Logic
{
    /// <summary>
    /// Persists champion builds as one XML file per build, named by the build's GUID, in the builds
    /// directory.
    /// </summary>
    public class ChampionBuildRepository
    {
        public static ChampionBuild Create(Champion champion, IMasteryRepository masteryRepository)
        {
            return new ChampionBuild()
            {
                Champion = champion,
                Guide = Constants.DEFAULT_BUILD_GUIDE,
                MasteryBuild = masteryRepository.GetMasteryBuild()
            };
        }

        /// <summary>
        /// Files that cannot be loaded or parsed are skipped, so a bad file never stops the others
        /// from loading; a missing directory yields an empty list.
        /// </summary>
        public static List<ChampionBuild> GetAll(IChampionRepository championRepository, IItemRepository itemRepository, ISummonerSpellRepository summonerSpellRepository, IMasteryRepository masteryRepository)
        {
            var championBuilds = new List<ChampionBuild>();

            if (Directory.Exists(Constants.BUILDS_DIRECTORY))
            {
                var filePaths = Directory.GetFiles(Constants.BUILDS_DIRECTORY, "*.xml");
                foreach (var filePath in filePaths)
                {
                    try
                    {
                        var doc = XDocument.Load(filePath);

                        var championBuild = FromXDocument(doc, championRepository, itemRepository, summonerSpellRepository, masteryRepository);
                        if (championBuild != null)
                        {
                            championBuilds.Add(championBuild);
                        }
                    }
                    catch { }
                }
            }

            return championBuilds;
        }

        public static void Save(ChampionBuild championBuild)
        {
            // A new build gets its GUID here, so the file name stays stable across later saves and
            // the same file is overwritten.
            if (championBuild.ChampionBuildId == Guid.Empty)
            {
                championBuild.ChampionBuildId = Guid.NewGuid();
            }

            var filePath = Path.Combine(Constants.BUILDS_DIRECTORY, championBuild.ChampionBuildId.ToString() + ".xml");

            var doc = new XDocument();
            
            var buildNode = new XElement("build");

            buildNode.Add(new XElement("id", championBuild.ChampionBuildId.ToString()));
            buildNode.Add(new XElement("title", championBuild.Title));
            buildNode.Add(new XElement("champion", championBuild.Champion.Name));
            // The mastery build is written through its string form; FromXDocument reads it back
            // with MasteryBuildManager.FromString, so both must agree on the format.
            buildNode.Add(new XElement("masteries", championBuild.MasteryBuild));

            var itemsNode = new XElement("items");
            for (var i = 0; i < championBuild.Items.Length; i++)
            {
                // Empty item slots are stored as 0 so the slot count and positions survive a round
                // trip.
                var itemId = 0;

                var item = championBuild.Items[i];
                if (item != null)
                {
                    itemId = item.ItemId;
                }

                itemsNode.Add(new XElement("item", itemId));
            }
            buildNode.Add(itemsNode);

            var spellsNode = new XElement("spells");
            for (var i = 0; i < championBuild.SummonerSpells.Length; i++)
            {
                // Empty spell slots are stored as an empty name for the same reason.
                var summonerSpellName = string.Empty;

                var summonerSpell = championBuild.SummonerSpells[i];
                if (summonerSpell != null)
                {
                    summonerSpellName = summonerSpell.Name;
                }

                spellsNode.Add(new XElement("spell", summonerSpellName));
            }
            buildNode.Add(spellsNode);

            buildNode.Add(new XElement("guide", championBuild.Guide));

            doc.Add(buildNode);

            // The directory is created only just before writing, so a build can be saved on first
            // run.
            if (!Directory.Exists(Constants.BUILDS_DIRECTORY))
            {
                Directory.CreateDirectory(Constants.BUILDS_DIRECTORY);
            }

            doc.Save(filePath);
        }

        /// <summary>
        /// Returns null when any element is missing, a value fails to parse, or the champion name
        /// is not known; the caller treats null as "skip this file".
        /// </summary>
        private static ChampionBuild FromXDocument(XDocument doc, 
            IChampionRepository championRepository,
            IItemRepository itemRepository,
            ISummonerSpellRepository summonerSpellRepository,
            IMasteryRepository masteryRepository)
        {
            try
            {
                var championBuild = new ChampionBuild();

                var championBuildId = new Guid(doc.Root.Element("id").Value);

                var title = doc.Root.Element("title").Value;
               
                var champion = championRepository.GetByName(doc.Root.Element("champion").Value);
                var masteryStr = doc.Root.Element("masteries").Value;
                var itemIndex = 0;
                // Arrays are sized from a fresh ChampionBuild's slot counts; a file with more item
                // or spell nodes than that overflows the index, throws and is skipped.
                var items = new Item[championBuild.Items.Length];
                foreach (var itemNode in doc.Root.Element("items").Elements("item"))
                {
                    items[itemIndex] = itemRepository.GetByItemId(int.Parse(itemNode.Value));
                    itemIndex++;
                }
                var spellIndex = 0;
                var spells = new SummonerSpell[championBuild.SummonerSpells.Length];
                foreach (var spellNode in doc.Root.Element("spells").Elements("spell"))
                {
                    spells[spellIndex] = summonerSpellRepository.GetByName(spellNode.Value, masteryRepository);
                    spellIndex++;
                }
                var guide = doc.Root.Element("guide").Value;

                // A fresh mastery build is filled from the stored string rather than reusing a
                // shared instance.
                var masteryBuild = masteryRepository.GetMasteryBuild();
                var masteryBuildManager = new MasteryBuildManager(masteryBuild, MasteryFactory.Instance, SummonerSpellFactory.Instance);
                masteryBuildManager.FromString(masteryStr);

                if (champion != null)
                {
                    championBuild.ChampionBuildId = championBuildId;
                    championBuild.Title = title;
                    championBuild.Champion = champion;
                    championBuild.MasteryBuild = masteryBuild;
                    championBuild.Items = items;
                    championBuild.SummonerSpells = spells;
                    championBuild.Guide = guide;

                    return championBuild;
                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Deleting a build that was never saved, or whose file is already gone, does nothing.
        /// </summary>
        public static void Delete(ChampionBuild championBuild)
        {
            var filePath = Path.Combine(Constants.BUILDS_DIRECTORY, championBuild.ChampionBuildId.ToString() + ".xml");
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }
    }
}
