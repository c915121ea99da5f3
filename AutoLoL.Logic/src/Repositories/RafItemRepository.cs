using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media.Imaging;
using AutoLoL.Entities;
using AutoLoL.Logic.Parsers;

namespace AutoLoL.Logic.Repositories
{
    /// <summary>
    /// Builds the item list from the packed archives once, then serves it from a cache.
    /// </summary>
    public class RafItemRepository : IItemRepository
    {
        private ReadOnlyCollection<Item> _items;

        /// <summary>
        /// 0 is an empty slot and gives null without loading the archives, as does an unknown id.
        /// </summary>
        public Item GetByItemId(int itemId)
        {
            if (itemId == 0)
            {
                return null;
            }

            return GetAll().FirstOrDefault(i => i.ItemId == itemId);
        }

        public ReadOnlyCollection<Item> GetAll()
        {
            if (_items != null)
            {
                return _items;
            }

            var items = new List<Item>();

            Func<string, bool> filter = path => path.ToLower().StartsWith("data/items/") &&
                                                path.ToLower().EndsWith(".inibin");

            foreach (var file in RafManager.Instance.GetFiles(filter))
            {
                RafManager.Instance.SetRafFileData(file);

                Dictionary<uint, InibinEntry> data;

                try
                {
                    data = InibinParser.ParseBytes(file.Data);
                }
                catch
                {
                    continue;
                }

                // Only items whose flag bit is set are kept.
                if (!data.ContainsKey(1169232412) || !data[1169232412].GetBit()) continue;

                // A file missing the name, description or icon key is skipped.
                if (!data.ContainsKey(2120726765) || !data.ContainsKey(3747042364) || !data.ContainsKey(4278916085)) continue;

                var displayNameKey = data[2120726765].GetString();
                var descriptionKey = data[3747042364].GetString();

                // The item id is what follows the first 22 characters of the description key.
                int itemId;
                if (descriptionKey.Length <= 22 || !int.TryParse(descriptionKey.Substring(22), out itemId)) continue;

                var name = FontConfigParser.Instance.GetValue(displayNameKey);
                var description = FontConfigParser.Instance.GetValue(descriptionKey);

                var iconPath = data[4278916085].GetString();
                var iconImageFile = RafManager.Instance.GetFile("data/items/icons2d/" + iconPath);

                if (name == null || description == null || iconImageFile == null) continue;

                RafManager.Instance.SetRafFileData(iconImageFile);

                BitmapSource iconImageBitmapSource = null;

                if (iconPath.ToLower().EndsWith(".dds"))
                {
                    iconImageBitmapSource = ImageParser.DdsToBitmapSource(iconImageFile.Data);
                }
                else if (iconPath.ToLower().EndsWith(".tga"))
                {
                    iconImageBitmapSource = ImageParser.TgaToBitmapSource(iconImageFile.Data);
                }

                if (iconImageBitmapSource == null) continue;

                items.Add(new Item()
                {
                    ItemId = itemId,
                    Name = name,
                    Description = description,
                    IconBitmapImage = iconImageBitmapSource
                });
            }

            items.Sort((x1, x2) => x1.Name.CompareTo(x2.Name));

            _items = new ReadOnlyCollection<Item>(items);

            return _items;
        }
    }
}
