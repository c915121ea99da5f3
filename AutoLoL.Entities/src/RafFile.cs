namespace AutoLoL.Entities {
    /// <summary>
    /// One file inside a game archive. Data stays null until RafManager.SetRafFileData reads it.
    /// </summary>
    public class RafFile {
        public RafFile(string path, string datFilePath, uint dataOffset, uint dataSize) {
            Path = path;
            PathChunks = path.Split('/');
            DatFilePath = datFilePath;
            DataOffset = dataOffset;
            DataSize = dataSize;
        }

        /// <summary>
        /// The path as stored in the archive, '/'-separated.
        /// </summary>
        public string Path { get; private set; }
        public string[] PathChunks { get; private set; }

        /// <summary>
        /// The .raf.dat file holding the data, and where the data lies in it.
        /// </summary>
        public string DatFilePath { get; private set; }
        public uint DataOffset { get; private set; }
        public uint DataSize { get; private set; }

        /// <summary>
        /// The inflated file contents.
        /// </summary>
        public byte[] Data { get; set; }
    }
}
