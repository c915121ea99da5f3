using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using AutoLoL.Entities;
using Ionic.Zlib;

namespace AutoLoL.Logic.Parsers
{
    /// <summary>
    /// The files of the game's archives: every *.raf index (with its .raf.dat) under
    /// RADS/projects/lol_game_client/filearchives/, one folder per archive version. The indexes are
    /// read on first use; the data only when SetRafFileData asks for it.
    /// </summary>
    public class RafManager
    {
        private const uint RAF_MAGIC = 0x18BE0EF0;

        private static RafManager _instance;

        public static RafManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RafManager();
                }

                return _instance;
            }
        }

        /// <summary>
        /// One file per path (ignoring case): the one of the newest archive version.
        /// </summary>
        private readonly List<RafFile> _files = new List<RafFile>();
        private readonly Dictionary<string, RafFile> _filesByPath = new Dictionary<string, RafFile>(StringComparer.OrdinalIgnoreCase);

        private RafManager()
        {
            var archivesDirectory = Path.Combine(UserSettings.Instance.LolDirectory, "RADS", "projects", "lol_game_client", "filearchives");

            // Newest version first, so a path met again in an older archive is skipped. Folder names
            // compare as versions ("0.0.0.10" is newer than "0.0.0.9"); names that are not versions
            // come last.
            var versionDirectories = Directory.GetDirectories(archivesDirectory)
                .OrderByDescending(d => ParseVersion(Path.GetFileName(d)))
                .ThenByDescending(d => Path.GetFileName(d), StringComparer.Ordinal);

            foreach (var versionDirectory in versionDirectories)
            {
                foreach (var indexFile in Directory.GetFiles(versionDirectory, "*.raf"))
                {
                    foreach (var file in ReadIndex(indexFile, indexFile + ".dat"))
                    {
                        if (_filesByPath.ContainsKey(file.Path)) continue;

                        _filesByPath.Add(file.Path, file);
                        _files.Add(file);
                    }
                }
            }
        }

        /// <summary>
        /// The files whose Path passes the filter, newest version of each path.
        /// </summary>
        public List<RafFile> GetFiles(Func<string, bool> filter)
        {
            return _files.Where(f => filter(f.Path)).ToList();
        }

        /// <summary>
        /// Finds a file by its path ignoring case, newest archive version first. Null when absent.
        /// </summary>
        public RafFile GetFile(string path)
        {
            RafFile file;
            _filesByPath.TryGetValue(path, out file);
            return file;
        }

        /// <summary>
        /// Reads the file's bytes from its .raf.dat into Data, inflated when they are zlib data and as
        /// read otherwise.
        /// </summary>
        public void SetRafFileData(RafFile file)
        {
            byte[] data;

            using (var reader = new BinaryReader(File.OpenRead(file.DatFilePath)))
            {
                reader.BaseStream.Seek(file.DataOffset, SeekOrigin.Begin);
                data = reader.ReadBytes((int)file.DataSize);
            }

            // A zlib stream starts with 0x78, and its two header bytes read as a big-endian number
            // are a multiple of 31.
            if (data.Length >= 2 && data[0] == 0x78 && ((data[0] << 8) | data[1]) % 31 == 0)
            {
                data = ZlibStream.UncompressBuffer(data);
            }

            file.Data = data;
        }

        /// <summary>
        /// Reads one .raf index (little-endian): the header, the file list and the path list.
        /// </summary>
        private static List<RafFile> ReadIndex(string indexFile, string datFile)
        {
            var files = new List<RafFile>();
            var bytes = File.ReadAllBytes(indexFile);

            using (var reader = new BinaryReader(new MemoryStream(bytes)))
            {
                if (reader.ReadUInt32() != RAF_MAGIC)
                    throw new InvalidDataException(string.Format("{0} is not a RAF index.", indexFile));

                reader.ReadUInt32(); // version
                reader.ReadUInt32(); // manager index
                var fileListOffset = reader.ReadUInt32();
                var pathListOffset = reader.ReadUInt32();

                // Path list: size, count, then per path its offset (from the path list's start) and
                // length, which counts the closing NUL.
                reader.BaseStream.Seek(pathListOffset, SeekOrigin.Begin);
                reader.ReadUInt32(); // size
                var pathCount = reader.ReadUInt32();
                var paths = new string[pathCount];

                for (var i = 0; i < pathCount; i++)
                {
                    var offset = reader.ReadUInt32();
                    var length = reader.ReadUInt32();
                    paths[i] = Encoding.ASCII.GetString(bytes, (int)(pathListOffset + offset), (int)length).TrimEnd('\0');
                }

                // File list: count, then per file the path hash, data offset, data size and path index.
                reader.BaseStream.Seek(fileListOffset, SeekOrigin.Begin);
                var fileCount = reader.ReadUInt32();

                for (var i = 0; i < fileCount; i++)
                {
                    reader.ReadUInt32(); // path hash
                    var dataOffset = reader.ReadUInt32();
                    var dataSize = reader.ReadUInt32();
                    var pathIndex = reader.ReadUInt32();

                    files.Add(new RafFile(paths[pathIndex], datFile, dataOffset, dataSize));
                }
            }

            return files;
        }

        private static Version ParseVersion(string name)
        {
            Version version;
            return Version.TryParse(name, out version) ? version : null;
        }
    }
}
