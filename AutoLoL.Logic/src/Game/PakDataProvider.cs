/*
 * Reads game data out of the HeroPak_client.zip archive in the configured game directory and
 * writes it as four XML files: champions, items, masteries and summoner spells. Each public method
 * opens the archive and picks entries by path. It extracts each entry into the temp directory,
 * parses it with InibinParser (or XDocument for the talent tree) and deletes the extracted file.
 * Keys read from the entry are turned into text through the shared FontConfigParser instance.
 * Output is built in memory and saved only after the whole pass, so an exception mid-pass leaves
 * the previous XML file untouched. Progress goes to the caller's BackgroundWorker, which must have
 * progress reporting enabled.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using AutoLoL.Entities;
using AutoLoL.Logic.Parsers;
using AutoLoL.Shared;
using Ionic.Zip;

namespace AutoLoL.Logic.Game
{
    [Obsolete]
    public class PakDataProvider
    {
        /// <summary>
        /// Returns without writing anything when either the archive or the English font config file
        /// is missing. Among these methods, only this one checks for the font config file.
        /// Otherwise each flagged character entry becomes a champion element, and the result
        /// replaces Constants.CHAMPIONS_XML_FILE.
        /// </summary>
        public void GetChampionData(BackgroundWorker backgroundWorker)
        {
            var pakFile = Path.Combine(UserSettings.Instance.LolDirectory, "Game", "HeroPak_client.zip");
            var fontConfigFile = Path.Combine(UserSettings.Instance.LolDirectory, "Game", "Data", "Menu", "fontconfig_en_GB.txt");

            if (!File.Exists(pakFile) || !File.Exists(fontConfigFile))
            {
                return;
            }

            // ExtractZipEntry writes into this directory, so it has to exist before the first
            // extraction.
            if (!Directory.Exists(Constants.TEMP_DIRECTORY))
            {
                Directory.CreateDirectory(Constants.TEMP_DIRECTORY);
            }

            using (var zipFile = new ZipFile(pakFile))
            {
                var xmlDocument = new XDocument();
                var xmlChampionsElement = new XElement("champions");

                // Keeps inibin files that sit directly inside a character folder. For example,
                // "Data/Characters/Foo/Foo.inibin" splits into four parts and passes, while a file
                // one folder deeper splits into five and is dropped. The prefix test runs on the
                // slash-converted name, and the suffix test runs on the raw name.
                var championInibinEntries = zipFile.Entries.Where(entry => entry.FileName.ReplaceForwardWithBackwardSlash().ToLower().StartsWith("data\\characters\\")
                                                                  && entry.FileName.ToLower().EndsWith(".inibin")
                                                                  && entry.FileName.ReplaceForwardWithBackwardSlash().Split('\\').Length == 4)
                                                        .ToArray();

                // Counts every scanned entry, not only accepted champions, so the last entry
                // always reports 100.
                int championCount = 0;

                foreach (var inibinEntry in championInibinEntries)
                {
                    // Extract, parse, then delete: the parsed values stay in memory, so the temp
                    // copy is no longer needed after ParseFile.
                    var inibinFile = ExtractZipEntry(inibinEntry, Constants.TEMP_DIRECTORY);
                    var inibinValues = InibinParser.ParseFile(inibinFile);

                    this.TryDeleteFile(inibinFile);

                    // Entries without the flag key, or whose flag text is not "true" in any letter
                    // case, are skipped but still count toward progress.
                    if (inibinValues.ContainsKey(3086385998u)
                        && inibinValues[3086385998u].GetString().ToLower().Equals("true"))
                    {
                        var characterDirectoryParts = inibinEntry.FileName.ReplaceForwardWithBackwardSlash().Split('\\');
                        // Takes the second-to-last path segment, which is the character folder.
                        // For example, the parts [Data, Characters, Foo, Foo.inibin] skip 2 and
                        // take "Foo". This name is used for the output directory, the default
                        // model file and the skin display-name keys.
                        var characterDirectory = characterDirectoryParts.Skip(characterDirectoryParts.Length - 2).Take(1)
                                                                        .Single();
                        var characterSourceDirectory = Path.Combine(Constants.CHAMPIONS_DIRECTORY, characterDirectory);

                        // These keys are read without a ContainsKey check, so a flagged entry must
                        // carry all three or the lookup fails.
                        var displayNameKey = inibinValues[82690155u].GetString();
                        var descriptionKey = inibinValues[3747042364u].GetString();
                        var loreKey = inibinValues[4243215483u].GetString();

                        // The inibin values are font config keys, and the shared parser resolves
                        // them to the displayed text.
                        var displayName = FontConfigParser.Instance.GetValue(displayNameKey);
                        var description = FontConfigParser.Instance.GetValue(descriptionKey);
                        var lore = FontConfigParser.Instance.GetValue(loreKey);

                        var xmlChampionElement = new XElement("champion");
                        xmlChampionElement.Add(new XElement("name", displayName));
                        xmlChampionElement.Add(new XElement("description", description));
                        xmlChampionElement.Add(new XElement("lore", lore));
                        xmlChampionElement.Add(new XElement("directory", characterDirectory));

                        // Creates a per-champion folder under CHAMPIONS_DIRECTORY, named after the
                        // character folder.
                        if (!Directory.Exists(characterSourceDirectory))
                        {
                            Directory.CreateDirectory(characterSourceDirectory);
                        }

                        var baseIconPath = inibinValues[3606610482u].GetString();
                        var baseIconPathParts = characterDirectoryParts.Take(characterDirectoryParts.Length - 1)
                                .Concat(new[] { "Info", baseIconPath }).ToList();

                        var skinsXmlElement = new XElement("skins");

                        // The DDS and SKN key arrays are read in parallel by skin index. The SKN
                        // array must therefore be at least as long as the DDS array. A skin exists
                        // only when its DDS key is present, so missing indices are simply skipped.
                        for (int i = 0; i < InibinKeys.CHARACTER_MODEL_DDS_PATH_KEYS.Length; i++)
                        {
                            if (inibinValues.ContainsKey(InibinKeys.CHARACTER_MODEL_DDS_PATH_KEYS[i]))
                            {
                                var xmlSkinXmlElement = new XElement("skin");

                                var iconFileName = inibinValues[InibinKeys.CHARACTER_MODEL_DDS_PATH_KEYS[i]]
                                        .GetString();

                                var iconPathParts = characterDirectoryParts.Take(characterDirectoryParts.Length - 1)
                                        .Concat(new [] {iconFileName}).ToList();

                                // Default model name comes from the folder name; for example,
                                // "Foo" gives "Foo.skn". The matching SKN key overrides it when
                                // present.
                                var skinModelFile = characterDirectory + ".skn";

                                if (inibinValues.ContainsKey(InibinKeys.CHARACTER_MODEL_SKN_PATH_KEYS[i]))
                                {
                                    skinModelFile = inibinValues[InibinKeys.CHARACTER_MODEL_SKN_PATH_KEYS[i]]
                                        .GetString();
                                }

                                var skinModelPath = characterDirectoryParts.Take(characterDirectoryParts.Length - 1)
                                                            .Concat(new[] {skinModelFile}).ToList();


                                // Index 0 is always named "Base". For other indices the display
                                // name comes from a key built from the folder and index; for
                                // example, folder Foo and i = 2 give
                                // "game_character_skin_displayname_Foo_2". A missing key yields
                                // "Unknown".
                                var skinName = "Base";

                                if (i > 0)
                                {
                                    var skinDisplayNameKey = string.Format("game_character_skin_displayname_{0}_{1}", characterDirectory, i);

                                    if (FontConfigParser.Instance.ContainsKey(skinDisplayNameKey))
                                    {
                                        skinName = FontConfigParser.Instance.GetValue(skinDisplayNameKey);
                                    }
                                    else
                                    {
                                        skinName = "Unknown";
                                    }
                                }

                                // Only the resolved name is stored on each skin element.
                                xmlSkinXmlElement.Add(new XAttribute("name", skinName));

                                skinsXmlElement.Add(xmlSkinXmlElement);
                            }
                        }

                        xmlChampionElement.Add(skinsXmlElement);

                        xmlChampionsElement.Add(xmlChampionElement);
                    }

                    championCount++;

                    // Rounded share of scanned entries; for example, 3 of 7 gives 42.857 and
                    // rounds to 43. With no matching entries the loop never runs and no progress
                    // is reported.
                    var progressPercentage = (int)Math.Round(championCount/(double)championInibinEntries.Length*100);

                    backgroundWorker.ReportProgress(progressPercentage);
                }

                // Saving overwrites any existing champions file.
                xmlDocument.Add(xmlChampionsElement);
                xmlDocument.Save(Constants.CHAMPIONS_XML_FILE);
            }
        }

        /// <summary>
        /// Checks only the archive, not the font config file, before building
        /// Constants.ITEMS_XML_FILE from flagged item entries.
        /// </summary>
        public void GetItemData(BackgroundWorker backgroundWorker)
        {
            var pakFile = Path.Combine(UserSettings.Instance.LolDirectory, "Game", "HeroPak_client.zip");

            if (!File.Exists(pakFile))
            {
                return;
            }

            if (!Directory.Exists(Constants.TEMP_DIRECTORY))
            {
                Directory.CreateDirectory(Constants.TEMP_DIRECTORY);
            }

            if (!Directory.Exists(Constants.ITEMS_DIRECTORY))
            {
                Directory.CreateDirectory(Constants.ITEMS_DIRECTORY);
            }

            using (var zipFile = new ZipFile(pakFile))
            {
                var xmlDocument = new XDocument();
                var xmlItemsElement = new XElement("items");
                // Unlike the champion filter, this accepts inibin files at any depth under
                // data\items. Both tests run on the slash-converted, lower-cased name.
                var itemInibinEntries = zipFile.Entries.Where(entry => entry.FileName.ReplaceForwardWithBackwardSlash().ToLower().StartsWith("data\\items\\")
                                                              && entry.FileName.ReplaceForwardWithBackwardSlash().ToLower().EndsWith(".inibin"))
                                                    .ToArray();

                int itemCount = 0;

                foreach (var inibinEntry in itemInibinEntries)
                {
                    var inibinFile = this.ExtractZipEntry(inibinEntry, Constants.TEMP_DIRECTORY);
                    var inibinValues = InibinParser.ParseFile(inibinFile);

                    this.TryDeleteFile(inibinFile);

                    // Here the flag is read with GetBit, whereas champions and spells compare a
                    // string against "true".
                    if (inibinValues.ContainsKey(1169232412u) &&
                        inibinValues[1169232412u].GetBit())
                    {
                        var itemDirectoryParts = inibinEntry.FileName.ReplaceForwardWithBackwardSlash().Split('\\');

                        var displayNameKey = inibinValues[2120726765u].GetString();
                        var descriptionKey = inibinValues[3747042364u].GetString();

                        // The item id is whatever follows the first 22 characters of the
                        // description key; for example, a 26-character key yields its last 4
                        // characters. A key shorter than 22 characters makes Substring throw,
                        // which aborts the whole run.
                        var itemId = descriptionKey.Substring(22);

                        var displayName = FontConfigParser.Instance.GetValue(displayNameKey);
                        var description = FontConfigParser.Instance.GetValue(descriptionKey);
                        // Uses the value's own ToString rather than GetString, so the price text
                        // is whatever that conversion produces.
                        var priceTotal = inibinValues[2478814953u].ToString();

                        var xmlItemElement = new XElement("item");
                        xmlItemElement.Add(new XElement("id", itemId));
                        xmlItemElement.Add(new XElement("name", displayName));
                        xmlItemElement.Add(new XElement("description", description));
                        xmlItemElement.Add(new XElement("price", priceTotal));

                        var iconPath = inibinValues[4278916085u].GetString();

                        // Construct the icon's path
                        var iconPathParts = itemDirectoryParts.ToList()
                                .Take(itemDirectoryParts.Length - 1).Concat(new[] { "Icons2D", iconPath }).ToList();

                        // Build Into (Sub Items)
                        var xmlBuildsIntoElement = new XElement("builds_into");

                        // Each present key's text must parse as an integer, or int.Parse throws.
                        // Only positive ids are written, so 0 and negative values are dropped.
                        for (int i = 0; i < InibinKeys.ITEM_BUILDS_INTO_KEYS.Length; i++)
                        {
                            if (inibinValues.ContainsKey(InibinKeys.ITEM_BUILDS_INTO_KEYS[i]))
                            {
                                var builds = inibinValues[InibinKeys.ITEM_BUILDS_INTO_KEYS[i]].ToString();
                                var buildsId = int.Parse(builds);
                                if (buildsId > 0)
                                {
                                    var xmlBuildsIntoItemElement = new XElement("item");
                                    xmlBuildsIntoItemElement.Add(new XAttribute("id", buildsId));
                                    xmlBuildsIntoElement.Add(xmlBuildsIntoItemElement);
                                }
                                else
                                {
                                }
                            }
                        }

                        xmlItemElement.Add(xmlBuildsIntoElement);

                        // Built From (Parent Items)
                        var xmlBuiltFromElement = new XElement("built_from");

                        // Unlike builds_into, any nonzero value is kept here, including negative
                        // ones.
                        for (int i = 0; i < InibinKeys.ITEM_BUILT_FROM_KEYS.Length; i++)
                        {
                            if (inibinValues.ContainsKey(InibinKeys.ITEM_BUILT_FROM_KEYS[i]))
                            {
                                var parents = inibinValues[InibinKeys.ITEM_BUILT_FROM_KEYS[i]].ToString();
                                var parentsId = int.Parse(parents);
                                if (parentsId != 0)
                                {
                                    var xmlPartentItemElement = new XElement("item");
                                    xmlPartentItemElement.Add(new XAttribute("id", parentsId));
                                    xmlBuiltFromElement.Add(xmlPartentItemElement);
                                }
                                else
                                {
                                }
                            }
                        }

                        xmlItemElement.Add(xmlBuiltFromElement);

                        xmlItemsElement.Add(xmlItemElement);
                    }

                    // Same progress rule as for champions: every scanned entry counts, accepted or
                    // not.
                    itemCount++;

                    var progressPercentage = (int)Math.Round(itemCount / (double)itemInibinEntries.Length * 100);

                    backgroundWorker.ReportProgress(progressPercentage);
                }

                xmlDocument.Add(xmlItemsElement);
                // Saving overwrites any existing items file.
                xmlDocument.Save(Constants.ITEMS_XML_FILE);
            }
        }

        /// <summary>
        /// Driven by the talent tree XML rather than by scanning for inibin files. Icons are copied
        /// from the MasteryIcons folder, whose existence is not checked up front.
        /// </summary>
        public void GetMasteryData(BackgroundWorker backgroundWorker)
        {
            var pakFile = Path.Combine(UserSettings.Instance.LolDirectory, "Game", "HeroPak_client.zip");
            var masteryIconsFolder = Path.Combine(UserSettings.Instance.LolDirectory, "Air", "Assets", "Images", "MasteryIcons");
            if (!File.Exists(pakFile))
            {
                return;
            }

            if (!Directory.Exists(Constants.TEMP_DIRECTORY))
            {
                Directory.CreateDirectory(Constants.TEMP_DIRECTORY);
            }

            if (!Directory.Exists(Constants.MASTERIES_DIRECTORY))
            {
                Directory.CreateDirectory(Constants.MASTERIES_DIRECTORY);
            }

            using (var zipFile = new ZipFile(pakFile))
            {
                // Single throws if the archive holds no talent tree file or more than one, ending
                // the run before anything is saved.
                var talentTreeXmlEntry = zipFile.Entries.Where(entry => entry.FileName.ReplaceForwardWithBackwardSlash().ToLower().Equals("data\\talents\\talenttree.xml")).Single();
                var talentTreeXmlFile = ExtractZipEntry(talentTreeXmlEntry, Constants.TEMP_DIRECTORY);

                // The document is fully loaded here, so deleting the extracted file right after is
                // fine.
                var talentTreeXml = XDocument.Load(talentTreeXmlFile);

                this.TryDeleteFile(talentTreeXmlFile);

                var xmlDocument = new XDocument();
                var xmlMasteryTreesElement = new XElement("masteries");

                // Walks TalentGroup, then TalentRow, then Talent elements. The name,
                // pointsToActivate, gameCode and column attributes and the MaxRank element are
                // read without null checks, so a missing one throws.
                foreach (var talentGroupElement in talentTreeXml.Root.Elements("TalentGroup"))
                {
                    var treeName = talentGroupElement.Attribute("name").Value;

                    var xmlMasteryTreeElement = new XElement("tree");
                    xmlMasteryTreeElement.Add(new XAttribute("name", treeName));
                    
                    foreach (var talentRowElement in talentGroupElement.Elements("TalentRow"))
                    {
                        var requiredPointsToActivate = int.Parse(talentRowElement.Attribute("pointsToActivate").Value);
                        var xmlMasteryRowElement = new XElement("row");
                        // The row's activation threshold is copied unchanged to the output row as
                        // "required".
                        xmlMasteryRowElement.Add(new XAttribute("required", requiredPointsToActivate));
                        foreach (var talentElement in talentRowElement.Elements("Talent"))
                        {
                            var masteryId = int.Parse(talentElement.Attribute("gameCode").Value);
                            var masteryColumn = int.Parse(talentElement.Attribute("column").Value);
                            var masteryMaxRank = int.Parse(talentElement.Element("MaxRank").Value);

                            var xmlMasteryElement = new XElement("mastery");
                            xmlMasteryElement.Add(new XElement("id", masteryId));
                            xmlMasteryElement.Add(new XElement("max", masteryMaxRank));
                            xmlMasteryElement.Add(new XElement("column", masteryColumn));

                            // The prerequisite is optional, so a "prereq" element is written only
                            // when the source talent has one.
                            if (talentElement.Element("PrereqTalentGameCode") != null)
                            {
                                var masteryPrereq = int.Parse(talentElement.Element("PrereqTalentGameCode").Value);
                                xmlMasteryElement.Add(new XElement("prereq", masteryPrereq));
                            }

                            // Each talent's gameCode names its own inibin; for example, code 4111
                            // selects "data\talents\4111.inibin". The file must exist exactly
                            // once, or Single throws. The full entry list is scanned again for
                            // every talent.
                            var masteryInibinFileEntry =
                                zipFile.Entries.Where(
                                    c => c.FileName.ReplaceForwardWithBackwardSlash().ToLower().Equals(string.Format("data\\talents\\{0}.inibin", masteryId))).Single();

                            var masteryInibinFile = ExtractZipEntry(masteryInibinFileEntry, Constants.TEMP_DIRECTORY);
                            var inibinValues = InibinParser.ParseFile(masteryInibinFile);

                            this.TryDeleteFile(masteryInibinFile);

                            // The title key is read without a ContainsKey check, so each talent
                            // inibin must carry it.
                            var titleKey = inibinValues[888918147u].GetString();
                            var title = FontConfigParser.Instance.GetValue(titleKey);
                            xmlMasteryElement.Add(new XElement("name", title));

                            // The icon file name is the gameCode plus ".png". The copy overwrites
                            // an existing destination, but throws if the source icon is absent,
                            // aborting before the XML is saved.
                            var iconSourceFile = masteryId + ".png";

                            var iconSource = Path.Combine(masteryIconsFolder, iconSourceFile);

                            var iconDestination = Path.Combine(Constants.MASTERIES_DIRECTORY, iconSourceFile);

                            File.Copy(iconSource, iconDestination, true);
                            xmlMasteryElement.Add(new XElement("icon", iconSourceFile));

                            var xmlMasteryDescriptionsElement = new XElement("descriptions");

                            // Every level key is indexed directly, so each must be present. Levels
                            // whose resolved text is null or empty are left out. The "value"
                            // attribute is the 1-based level, so i = 0 is written as 1, and
                            // skipped levels leave gaps.
                            for (int i = 0; i < InibinKeys.MASTERY_LEVEL_DESCRIPTION_KEYS.Length; i++)
                            {
                                var levelDescriptionKey = inibinValues[InibinKeys.MASTERY_LEVEL_DESCRIPTION_KEYS[i]].GetString();
                                var levelDescription = FontConfigParser.Instance.GetValue(levelDescriptionKey);

                                if (!string.IsNullOrEmpty(levelDescription))
                                {
                                    var xmlMasteryDescriptionElement = new XElement("description");
                                    xmlMasteryDescriptionElement.Add(new XAttribute("value", i + 1));
                                    xmlMasteryDescriptionElement.Add(new XAttribute("description", levelDescription));
                                    xmlMasteryDescriptionsElement.Add(xmlMasteryDescriptionElement);
                                }
                            }

                            xmlMasteryElement.Add(xmlMasteryDescriptionsElement);

                            xmlMasteryRowElement.Add(xmlMasteryElement);
                        }

                        xmlMasteryTreeElement.Add(xmlMasteryRowElement);
                    }

                    xmlMasteryTreesElement.Add(xmlMasteryTreeElement);
                }

                xmlDocument.Add(xmlMasteryTreesElement);
                xmlDocument.Save(Constants.MASTERIES_XML_FILE);
            }

            // A single 100 is reported only after a successful save; there are no intermediate
            // updates.
            backgroundWorker.ReportProgress(100);
        }

        /// <summary>
        /// Builds Constants.SPELLS_XML_FILE from the summoner spell inibin files, writing a name
        /// and description for each flagged spell.
        /// </summary>
        public void GetSummonerSpellData(BackgroundWorker backgroundWorker)
        {
            var pakFile = Path.Combine(UserSettings.Instance.LolDirectory, "Game", "HeroPak_client.zip");

            if (!File.Exists(pakFile))
            {
                return;
            }
            
            if (!Directory.Exists(Constants.TEMP_DIRECTORY))
            {
                Directory.CreateDirectory(Constants.TEMP_DIRECTORY);
            }

            if (!Directory.Exists(Constants.SPELLS_DIRECTORY))
            {
                Directory.CreateDirectory(Constants.SPELLS_DIRECTORY);
            }

            using (var zipFile = new ZipFile(pakFile))
            {
                var xmlDocument = new XDocument();
                var xmlSpellsElement = new XElement("spells");
                // Accepts files whose name starts with "summoner" and sit directly in data\spells.
                // For example, "Data/Spells/SummonerFoo.inibin" splits into three parts and
                // passes, while files in subfolders do not.
                var spellInibinEntries = zipFile.Entries.Where(entry => entry.FileName.ReplaceForwardWithBackwardSlash()
                                                               .ToLower()
                                                               .StartsWith("data\\spells\\summoner") &&
                                                               entry.FileName.ToLower().EndsWith(".inibin") &&
                                                               entry.FileName.ReplaceForwardWithBackwardSlash().Split('\\').Length == 3
                                                               ).ToArray();

                foreach (var inibinEntry in spellInibinEntries)
                { 
                    // The path segments are taken from the entry name before extraction; they are
                    // used to build the icon path.
                    var spellPathParts = inibinEntry.FileName.ReplaceForwardWithBackwardSlash().Split('\\');
                    var inibinFile = this.ExtractZipEntry(inibinEntry, Constants.TEMP_DIRECTORY);
                    var inibinValues = InibinParser.ParseFile(inibinFile);

                    this.TryDeleteFile(inibinFile);

                    // Same string flag rule as for champions: unflagged spells are skipped.
                    if (inibinValues.ContainsKey(2183804214u) &&
                        inibinValues[2183804214u].GetString().ToLower().Equals("true"))
                    {
                        // Both keys are read unconditionally, so a flagged spell must carry them.
                        var displayNameKey = inibinValues[1805538005u].GetString();
                        var descriptionKey = inibinValues[3431853604u].GetString();

                        var displayName = FontConfigParser.Instance.GetValue(displayNameKey);
                        var description = FontConfigParser.Instance.GetValue(descriptionKey);

                        var xmlSpellElement = new XElement("spell");
                        xmlSpellElement.Add(new XElement("name", displayName));
                        xmlSpellElement.Add(new XElement("description", description));

                        var iconPath = inibinValues[2059614685u].GetString();

                        // Construct the icon's path
                        var iconPathParts = spellPathParts.ToList()
                                .Take(spellPathParts.Length - 1).Concat(new[] { "Icons2D", iconPath }).ToList();

                        xmlSpellsElement.Add(xmlSpellElement);
                    }
                }

                xmlDocument.Add(xmlSpellsElement);
                xmlDocument.Save(Constants.SPELLS_XML_FILE);
            }

            // As with masteries, progress jumps straight to 100 once the file is saved.
            backgroundWorker.ReportProgress(100);
        }

        /// <summary>
        /// Writes the entry under the given directory with its folder structure kept, and returns
        /// the matching path. For example, entry "Data/Items/1001.inibin" extracted to the temp
        /// directory maps to temp\Data\Items\1001.inibin.
        /// </summary>
        private string ExtractZipEntry(ZipEntry entry, string directory)
        {
            // Overwriting silently lets repeated runs reuse the temp directory without failing on
            // files left behind.
            entry.Extract(directory, ExtractExistingFileAction.OverwriteSilently);

            var parts = entry.FileName.ReplaceForwardWithBackwardSlash().Split('\\');
            // Splitting on backslashes and recombining with Path.Combine turns the archive's
            // relative name into a path for the local file system.
            var path = Path.Combine(parts);

            var filePath = Path.Combine(directory, path);

            return filePath;
        }

        /// <summary>
        /// Swallows every exception, so a failed cleanup never interrupts the scan. Only the file
        /// is removed; the folders created by extraction remain in the temp directory.
        /// </summary>
        private void TryDeleteFile(string filePath)
        {
            try
            {
                File.Delete(filePath);
            }
            catch
            {
            }
        }
    }
}
