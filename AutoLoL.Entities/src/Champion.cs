using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;

namespace AutoLoL.Entities {
    public class Champion {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Lore { get; set; }
        public BitmapSource IconBitmapImage { get; set; }

        /// <summary>
        /// The champion's folder under data/characters.
        /// </summary>
        public string DirectoryName { get; set; }

        /// <summary>
        /// The values of the champion's inibin file by key.
        /// </summary>
        public Dictionary<uint, InibinEntry> Data { get; set; }

        /// <summary>
        /// Null until the repository's SetSkins fills it.
        /// </summary>
        public ReadOnlyCollection<Skin> Skins { get; set; }
    }
}
