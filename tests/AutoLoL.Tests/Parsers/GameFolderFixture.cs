using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using AutoLoL.Logic;
using AutoLoL.Logic.Parsers;
using Ionic.Zlib;
using Xunit;

namespace AutoLoL.Tests.Parsers
{
    /// <summary>
    /// A game folder in a temp dir with two small archive versions, set as the LolDirectory before
    /// RafManager first reads it. RafManager and UserSettings are process-wide, so every test that
    /// reads the archives joins this one collection.
    /// </summary>
    public class GameFolderFixture : IDisposable
    {
        public const string COLLECTION = "Game folder";

        public static readonly byte[] OLD_INIBIN = Encoding.ASCII.GetBytes("old inibin");
        public static readonly byte[] NEW_INIBIN = Encoding.ASCII.GetBytes("new inibin, the newer archive's copy");
        // Starts with 0x78 like a zlib stream, but is stored as is.
        public static readonly byte[] RAW_SKN = Encoding.ASCII.GetBytes("xyz raw mesh");

        public const string FONT_CONFIG = "[FontConfig \"English\"]\r\n" +
            "fontlib \"fonts.swf\"\r\n" +
            "tr \"game_character_displayname_Annie\" = \"Annie\"\r\n" +
            "tr \"game_character_description_Annie\" = \"The Dark Child\"\r\n";

        private readonly string _directory;

        public GameFolderFixture()
        {
            _directory = Path.Combine(Path.GetTempPath(), "AutoLoL.Tests." + Guid.NewGuid().ToString("N"));
            var archives = Path.Combine(_directory, "RADS", "projects", "lol_game_client", "filearchives");

            // "0.0.0.10" is newer than "0.0.0.9", though it sorts first as text.
            WriteArchive(Path.Combine(archives, "0.0.0.9"), "Archive_1.raf",
                Tuple.Create("DATA/Characters/Annie/Annie.inibin", ZlibStream.CompressBuffer(OLD_INIBIN)),
                Tuple.Create("DATA/Characters/Annie/Annie.skn", RAW_SKN),
                Tuple.Create("DATA/Menu/fontconfig_en_US.txt", ZlibStream.CompressBuffer(Encoding.UTF8.GetBytes(FONT_CONFIG))));
            WriteArchive(Path.Combine(archives, "0.0.0.10"), "Archive_2.raf",
                Tuple.Create("DATA/Characters/Annie/Annie.inibin", ZlibStream.CompressBuffer(NEW_INIBIN)));

            // The archives are read now, while this directory is set: other tests reload UserSettings.
            UserSettings.Instance.LolDirectory = _directory;
            var rafManager = RafManager.Instance;
        }

        public void Dispose()
        {
            Directory.Delete(_directory, true);
        }

        /// <summary>
        /// Writes a .raf index (header, file list, path list) and its .raf.dat with the stored bytes.
        /// </summary>
        private static void WriteArchive(string directory, string name, params Tuple<string, byte[]>[] files)
        {
            Directory.CreateDirectory(directory);

            var paths = files.Select(f => Encoding.ASCII.GetBytes(f.Item1 + "\0")).ToList();
            var fileListOffset = 20;
            var pathListOffset = fileListOffset + 4 + files.Length * 16;

            using (var dat = new BinaryWriter(File.Create(Path.Combine(directory, name + ".dat"))))
            using (var index = new BinaryWriter(File.Create(Path.Combine(directory, name))))
            {
                index.Write(0x18BE0EF0u);
                index.Write(1u);
                index.Write(0u);
                index.Write((uint)fileListOffset);
                index.Write((uint)pathListOffset);

                index.Write((uint)files.Length);
                for (var i = 0; i < files.Length; i++)
                {
                    index.Write(0u);
                    index.Write((uint)dat.BaseStream.Position);
                    index.Write((uint)files[i].Item2.Length);
                    index.Write((uint)i);
                    dat.Write(files[i].Item2);
                }

                var stringOffset = 8 + paths.Count * 8;
                index.Write((uint)(stringOffset + paths.Sum(p => p.Length)));
                index.Write((uint)paths.Count);
                foreach (var path in paths)
                {
                    index.Write((uint)stringOffset);
                    index.Write((uint)path.Length);
                    stringOffset += path.Length;
                }
                foreach (var path in paths)
                    index.Write(path);
            }
        }
    }

    [CollectionDefinition(GameFolderFixture.COLLECTION)]
    public class GameFolderCollection : ICollectionFixture<GameFolderFixture>
    {
    }
}
