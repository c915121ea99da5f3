using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using AutoLoL.Entities;
using AutoLoL.Logic.Parsers;
using AutoLoL.Shared;

namespace AutoLoL.Logic.Repositories
{
    /// <summary>
    /// Reads the summoner spells file once, linking each spell to the mastery that improves it.
    /// </summary>
    public class LocalSummonerSpellRepository : ISummonerSpellRepository
    {
        /// <summary>
        /// Filled on the first GetAll and kept for the life of the repository.
        /// </summary>
        private ReadOnlyCollection<SummonerSpell> _summonerSpells;

        /// <summary>
        /// Matching ignores case; an empty or unknown name gives null.
        /// </summary>
        public SummonerSpell GetByName(string name, IMasteryRepository masteryRepository)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            return GetAll(masteryRepository).FirstOrDefault(s => s.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        public ReadOnlyCollection<SummonerSpell> GetAll(IMasteryRepository masteryRepository)
        {
            // Once cached, the masteryRepository passed on later calls is ignored.
            if (_summonerSpells != null)
            {
                return _summonerSpells;
            }

            // Masteries from all trees are flattened, so a spell can point at a mastery in any
            // tree.
            var masteries = masteryRepository.GetMasteryBuild().MasteryTrees.SelectMany(t => t.Masteries).ToList();
            var document = XDocument.Load(Constants.SPELLS_XML_FILE);

            // ToList loads every icon now, once. A spell without a mastery element, or with an id
            // no mastery has, gets a null Mastery.
            _summonerSpells = new ReadOnlyCollection<SummonerSpell>(document.Root.Elements("spell").Select(spell => new SummonerSpell()
            {
                Name = (string)spell.Element("name"),
                Description = (string)spell.Element("description"),
                IconBitmapImage = ImageParser.FileToBitmapImage(Path.Combine(Constants.SPELLS_DIRECTORY, (string)spell.Element("icon")), true),
                Mastery = masteries.FirstOrDefault(m => m.MasteryId == ((int?)spell.Element("mastery") ?? 0))
            }).ToList());

            return _summonerSpells;
        }
    }
}
