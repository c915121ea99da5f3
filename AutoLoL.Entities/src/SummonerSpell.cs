using System.Windows.Media.Imaging;

namespace AutoLoL.Entities {
    public class SummonerSpell {
        public string Name { get; set; }
        public string Description { get; set; }
        public BitmapSource IconBitmapImage { get; set; }

        /// <summary>
        /// The mastery that improves this spell, or null.
        /// </summary>
        public Mastery Mastery { get; set; }
    }
}
