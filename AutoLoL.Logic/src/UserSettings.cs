using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using AutoLoL.Entities;
using AutoLoL.Shared;

namespace AutoLoL.Logic
{
    /// <summary>
    /// The user's settings, loaded once from an XML file in the application directory; a missing or
    /// unreadable file gives the defaults.
    /// </summary>
    public class UserSettings
    {
        private static readonly string SETTINGS_FILE = Path.Combine(Constants.APPLICATION_DIRECTORY, "UserSettings.xml");

        private static UserSettings _instance;

        public static UserSettings Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = Load();
                }

                return _instance;
            }
        }

        public UserSettings()
        {
            LolDirectory = string.Empty;
            FirstRun = true;
            AutoChatModifierKey = (int)Keys.LControlKey;
            AutoChatKeys = Constants.AUTOCHAT_KEYS.Keys.First();
            LolUsername = string.Empty;
            LolPasswordEncrypted = string.Empty;
        }

        public string LolDirectory { get; set; }
        public bool IsAutorunEnabled { get; set; }
        public bool IsManualReturnEnabled { get; set; }
        public bool IsAutoChatEnabled { get; set; }
        public bool IsAutoLoginEnabled { get; set; }
        public bool IsMinimizeToTrayEnabled { get; set; }
        public bool FirstRun { get; set; }
        public int AutoChatModifierKey { get; set; }
        public int[] AutoChatKeys { get; set; }
        public string LolUsername { get; set; }
        public string LolPasswordEncrypted { get; set; }

        /// <summary>
        /// Left null by the constructor, because the serializer adds to a list it finds; Load sets
        /// the six top-level items when the file holds none.
        /// </summary>
        public List<ChatItem> ChatItems { get; set; }

        public void Save()
        {
            using (var stream = File.Create(SETTINGS_FILE))
            {
                new XmlSerializer(typeof(UserSettings)).Serialize(stream, this);
            }
        }

        private static UserSettings Load()
        {
            UserSettings settings;

            try
            {
                using (var stream = File.OpenRead(SETTINGS_FILE))
                {
                    settings = (UserSettings)new XmlSerializer(typeof(UserSettings)).Deserialize(stream);
                }
            }
            catch
            {
                settings = new UserSettings();
            }

            // One top-level item for each of the six hotkeys.
            if (settings.ChatItems == null)
            {
                settings.ChatItems = Enumerable.Range(1, 6).Select(i => new ChatItem(i, string.Empty)).ToList();
            }

            SetLeaves(settings.ChatItems);

            return settings;
        }

        /// <summary>
        /// The serializer reads a leaf's missing child list back as an empty list, where a leaf has
        /// null.
        /// </summary>
        private static void SetLeaves(List<ChatItem> chatItems)
        {
            foreach (var chatItem in chatItems)
            {
                if (chatItem.Children != null && chatItem.Children.Count == 0)
                {
                    chatItem.Children = null;
                }
                else if (chatItem.Children != null)
                {
                    SetLeaves(chatItem.Children);
                }
            }
        }
    }
}
