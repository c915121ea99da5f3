using System.IO;
using System.Linq;
using System.Xml.Linq;
using AutoLoL.Entities;
using AutoLoL.Shared;

namespace AutoLoL.Logic.Repositories
{
    /// <summary>
    /// Builds mastery builds from the masteries file, which is read once.
    /// </summary>
    public class LocalMasteryRepository : IMasteryRepository
    {
        /// <summary>
        /// Loaded on the first call and kept, so later changes to the file are not seen.
        /// </summary>
        private XDocument _document;

        public MasteryBuild GetMasteryBuild()
        {
            if (_document == null)
            {
                _document = XDocument.Load(Constants.MASTERIES_XML_FILE);
            }

            // New trees and masteries are made on every call, so each build starts with every rank
            // at 0. Row is the row's index within its tree, counted from 0. A missing id, max,
            // column or required throws; a missing prereq becomes 0.
            var trees = _document.Root.Elements("tree").Select(tree => new MasteryTree(
                tree.Attribute("name").Value,
                tree.Elements("row").SelectMany((row, rowIndex) => row.Elements("mastery").Select(mastery => new Mastery()
                {
                    MasteryId = (int)mastery.Element("id"),
                    Name = (string)mastery.Element("name"),
                    MaxRank = (int)mastery.Element("max"),
                    Row = rowIndex,
                    Column = (int)mastery.Element("column"),
                    RequiredPoints = (int)row.Attribute("required"),
                    PrereqId = (int?)mastery.Element("prereq") ?? 0,
                    IconPath = Path.Combine(Constants.MASTERIES_DIRECTORY, (string)mastery.Element("icon")),
                    Descriptions = mastery.Element("descriptions").Elements("description")
                        .OrderBy(d => (int)d.Attribute("value")).Select(d => (string)d.Attribute("description")).ToList()
                }))));

            return new MasteryBuild(trees);
        }
    }
}
