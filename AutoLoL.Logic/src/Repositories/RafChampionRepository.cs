/*
 * Builds the list of champions from archive files reached through the RafManager singleton. Each
 * matching inibin file is parsed into a dictionary of entries, its text keys are looked up in
 * FontConfigParser, and its icon is decoded by ImageParser. GetAll does this once and caches the
 * sorted result, so GetByName and later GetAll calls share one collection. SetSkins needs a
 * champion built by GetAll, since it reads that champion's Data and DirectoryName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using AutoLoL.Entities;
using AutoLoL.Logic.Parsers;

namespace AutoLoL.Logic.Repositories
{
    public class RafChampionRepository : IChampionRepository
    {
        /// <summary>
        /// Null until the first GetAll call completes and never cleared after that, so archive
        /// changes made later are not seen.
        /// </summary>
        private ReadOnlyCollection<Champion> _champions;

        public RafChampionRepository()
        {

        }

        #region IChampionRepository Members

        public Champion GetByName(string championName)
        {
            if (string.IsNullOrEmpty(championName))
            {
                return null;
            }

            // Both sides are lowercased, so case is ignored; SingleOrDefault gives null when
            // nothing matches and throws if two names differ only in case.
            return GetAll().Where(c => c.Name.ToLower().Equals(championName.ToLower())).SingleOrDefault();
        }

        public ReadOnlyCollection<Champion> GetAll()
        {
            if (_champions != null)
            {
                return _champions;
            }

            var champions = new List<Champion>();

            // Keeps inibin files exactly one folder below data/characters, ignoring case:
            // data/characters/foo/foo.inibin splits into four parts and passes, while
            // data/characters/foo/skins/bar.inibin splits into five and is dropped.
            Func<string, bool> filter = path => path.ToLower().StartsWith("data/characters") &&
                                                path.ToLower().EndsWith(".inibin") &&
                                                path.Split('/').Length == 4;

            var inibinFiles = RafManager.Instance.GetFiles(filter);

            foreach (var file in inibinFiles)
            {
                // This call comes before file.Data is read, and the icon file gets the same call
                // further down.
                RafManager.Instance.SetRafFileData(file);

                Dictionary<uint, InibinEntry> data;

                try
                {
                    // Files of 260 bytes or fewer, and files whose parsing throws any exception,
                    // are skipped without notice.
                    if (file.Data.Length <= 260) continue;
                    data = InibinParser.ParseBytes(file.Data);
                }
                catch
                {
                    continue;
                }

                // Only files whose entry under this key reads "true", ignoring case, are kept.
                if (!data.ContainsKey(3086385998) || !data[3086385998].GetString().ToLower().Equals("true")) continue;

                // The second-to-last path chunk is the folder used for the icon path here and for
                // the skin paths in SetSkins.
                var directoryName = file.PathChunks[file.PathChunks.Length - 2];

                // A file missing the name, description, lore or icon key is skipped.
                if (!data.ContainsKey(82690155) || !data.ContainsKey(3747042364) ||
                    !data.ContainsKey(4243215483) || !data.ContainsKey(3606610482)) continue;

                var displayNameKey = data[82690155].GetString();
                var descriptionKey = data[3747042364].GetString();
                var loreKey = data[4243215483].GetString();

                var name = FontConfigParser.Instance.GetValue(displayNameKey);
                var description = FontConfigParser.Instance.GetValue(descriptionKey);
                var lore = FontConfigParser.Instance.GetValue(loreKey);

                var iconPath = data[3606610482].GetString();
                // The icon value is relative to the info subfolder: folder foo and value bar.dds
                // give data/characters/foo/info/bar.dds.
                var iconImagePath = string.Format("data/characters/{0}/info/{1}", directoryName, iconPath);
                var iconImageFile = RafManager.Instance.GetFile(iconImagePath);

                if (iconImageFile == null) continue;

                RafManager.Instance.SetRafFileData(iconImageFile);

                System.Windows.Media.Imaging.BitmapSource iconImageBitmapSource = null;

                // Only .dds and .tga icons are decoded; any other extension leaves the bitmap
                // null, so the check below drops the champion.
                if (iconPath.ToLower().EndsWith(".dds"))
                {
                    iconImageBitmapSource = ImageParser.DdsToBitmapSource(iconImageFile.Data);
                }
                else if (iconPath.ToLower().EndsWith(".tga"))
                {
                    iconImageBitmapSource = ImageParser.TgaToBitmapSource(iconImageFile.Data);
                }

                if (name == null || description == null || lore == null || iconImageBitmapSource == null) continue;
                if (directoryName == null || data == null) continue;

                var champion = new Champion
                                   {
                                       Name = name,
                                       Description = description,
                                       Lore = lore,
                                       IconBitmapImage =iconImageBitmapSource,
                                       DirectoryName = directoryName,
                                       Data = data
                                   };

                champions.Add(champion);
            }

            champions.Sort((x1, x2) => x1.Name.CompareTo(x2.Name));

            _champions = new ReadOnlyCollection<Champion>(champions);

            return _champions;
        }

        public void SetSkins(Champion champion)
        {
            var skins = new List<Skin>();

            // One skin is made for each texture key index present in Data; the mesh key at the
            // same index is read from CHARACTER_MODEL_SKN_PATH_KEYS, which must be at least as
            // long.
            for (int i = 0; i < InibinKeys.CHARACTER_MODEL_DDS_PATH_KEYS.Length; ++i)
            {
                if (!champion.Data.ContainsKey(InibinKeys.CHARACTER_MODEL_DDS_PATH_KEYS[i])) continue;

                var imageAssetName = champion.Data[InibinKeys.CHARACTER_MODEL_DDS_PATH_KEYS[i]].GetString();
                var imageAssetPath = string.Format("data/characters/{0}/{1}", champion.DirectoryName, imageAssetName);
                // GetFile can return null, and the skin is still created with that null file.
                var imageAssetFile = RafManager.Instance.GetFile(imageAssetPath);

                // Without a mesh key at this index, the mesh falls back to the folder name, such
                // as foo.skn.
                var meshAssetName = champion.DirectoryName + ".skn";
                if (champion.Data.ContainsKey(InibinKeys.CHARACTER_MODEL_SKN_PATH_KEYS[i]))
                {
                    meshAssetName = champion.Data[InibinKeys.CHARACTER_MODEL_SKN_PATH_KEYS[i]].GetString();
                }
                var meshAssetPath = string.Format("data/characters/{0}/{1}", champion.DirectoryName, meshAssetName);
                var meshAssetFile = RafManager.Instance.GetFile(meshAssetPath);

                var skinName = "Base";

                // Index 0 is always Base; index 2 of folder foo looks up
                // game_character_skin_displayname_foo_2 and falls back to Unknown when that key is
                // absent.
                if (i > 0)
                {
                    var skinKey = string.Format("game_character_skin_displayname_{0}_{1}", champion.DirectoryName, i);
                    if (FontConfigParser.Instance.ContainsKey(skinKey))
                    {
                        skinName = FontConfigParser.Instance.GetValue(skinKey);
                    }
                    else
                    {
                        skinName = "Unknown";
                    }
                }

                var skin = new Skin(skinName, meshAssetFile, imageAssetFile, meshAssetName, imageAssetName);
                skins.Add(skin);
            }

            champion.Skins = new ReadOnlyCollection<Skin>(skins);
        }

        #endregion
    }
}
