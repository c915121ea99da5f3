using System.Windows.Media.Imaging;

namespace AutoLoL.Entities {
    /// <summary>
    /// A game item; its icon is held as a loaded bitmap, not as a path.
    /// </summary>
    public class Item {
        public int ItemId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public BitmapSource IconBitmapImage { get; set; }
    }
}
