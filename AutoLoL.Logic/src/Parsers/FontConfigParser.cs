using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace AutoLoL.Logic.Parsers
{
    /// <summary>
    /// The game's English string table, DATA/Menu/fontconfig_en_US.txt in the archives, read on first
    /// use. Each string is a line <c>tr "key" = "value"</c>; other lines are skipped.
    /// </summary>
    public class FontConfigParser
    {
        private const string FONT_CONFIG_PATH = "DATA/Menu/fontconfig_en_US.txt";

        private static readonly Regex LINE_REGEX = new Regex("^tr\\s+\"(?<key>[^\"]*)\"\\s*=\\s*\"(?<value>.*)\"$");

        private static FontConfigParser _instance;

        public static FontConfigParser Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FontConfigParser();
                }

                return _instance;
            }
        }

        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        private FontConfigParser()
        {
            var file = RafManager.Instance.GetFile(FONT_CONFIG_PATH);
            RafManager.Instance.SetRafFileData(file);

            using (var reader = new StreamReader(new MemoryStream(file.Data)))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var match = LINE_REGEX.Match(line.Trim());
                    if (!match.Success) continue;

                    _values[match.Groups["key"].Value] = match.Groups["value"].Value;
                }
            }
        }

        /// <summary>
        /// The value of the key, or null when the table has no such key.
        /// </summary>
        public string GetValue(string key)
        {
            string value;
            _values.TryGetValue(key, out value);
            return value;
        }

        public bool ContainsKey(string key)
        {
            return _values.ContainsKey(key);
        }
    }
}
