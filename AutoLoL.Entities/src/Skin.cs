/*
 * Holds a skin's name and where its asset files are found, set by one of two constructors;
 * whichever properties a constructor does not assign stay null.
 */
namespace AutoLoL.Entities {
    /// <summary>
    /// Represents a single skin of a champion.
    /// </summary>
    public class Skin {
        public string Name { get; set; }
        public string ObjPath { get; set; }
        public string JpegPath { get; set; }

        public RafFile SknRafFile { get; set; }
        public RafFile DdsRafFile { get; set; }

        public string SknFileName { get; set; }
        public string DdsFileName { get; set; }

        /// <summary>
        /// The RafFile properties and their file names stay null here.
        /// </summary>
        public Skin(string name, string objPath, string jpegPath) {
            Name = name;
            ObjPath = objPath;
            JpegPath = jpegPath;
        }

        /// <summary>
        /// ObjPath and JpegPath stay null for a skin built this way.
        /// </summary>
        public Skin(string name, RafFile sknRafFile, RafFile ddsRafFile, string sknFileName, string ddsFileName) {
            Name = name;
            SknRafFile = sknRafFile;
            DdsRafFile = ddsRafFile;
            SknFileName = sknFileName;
            DdsFileName = ddsFileName;
        }
    }
}
