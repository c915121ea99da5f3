using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using AutoLoL.Entities;
using AutoLoL.Logic;
using AutoLoL.Logic.Utils;
using AutoLoL.Shared;
using Xunit;

namespace AutoLoL.Tests.Logic
{
    public class UserSettingsTests
    {
        /// <summary>
        /// The tests write and delete the real settings file in the application directory.
        /// </summary>
        private static readonly string SETTINGS_FILE = Path.Combine(Constants.APPLICATION_DIRECTORY, "UserSettings.xml");

        /// <summary>
        /// Drops the loaded instance, so the next use reads the file again.
        /// </summary>
        private static UserSettings Reload()
        {
            // Clears the private static _instance through reflection; renaming that field breaks
            // these tests.
            typeof(UserSettings).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            return UserSettings.Instance;
        }

        [Fact]
        public void Instance_WithoutAFile_GivesTheDefaults()
        {
            // File.Delete does not throw when the file is absent, so this runs from any state.
            File.Delete(SETTINGS_FILE);

            var settings = Reload();

            Assert.Equal("", settings.LolDirectory);
            Assert.True(settings.FirstRun);
            Assert.False(settings.IsAutoChatEnabled);
            Assert.Equal((int)Keys.LControlKey, settings.AutoChatModifierKey);
            Assert.Equal(new[] { (int)Keys.D1, (int)Keys.D2, (int)Keys.D3, (int)Keys.D4, (int)Keys.D5, (int)Keys.D6 }, settings.AutoChatKeys);
            Assert.Equal(0, settings.LolPasswordEncrypted.Length);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, settings.ChatItems.ConvertAll(c => c.Index));
        }

        [Fact]
        public void Save_ThenAFreshLoad_GivesTheSameValues()
        {
            var settings = Reload();
            settings.LolDirectory = "game";
            settings.FirstRun = false;
            settings.AutoChatKeys = new[] { 81, 87 };
            // A nested item checks that children survive the round trip.
            settings.ChatItems = new List<ChatItem> { new ChatItem(2, "Menu") { Children = new List<ChatItem> { new ChatItem(1, "gg") } } };
            settings.Save();

            try
            {
                var loaded = Reload();

                Assert.NotSame(settings, loaded);
                Assert.Equal("game", loaded.LolDirectory);
                Assert.False(loaded.FirstRun);
                Assert.Equal(new[] { 81, 87 }, loaded.AutoChatKeys);
                Assert.Equal("Menu", Assert.Single(loaded.ChatItems).Title);
                Assert.Equal("gg", Assert.Single(loaded.ChatItems[0].Children).Title);
                // The leaf's Children comes back null, not as an empty list.
                Assert.Null(loaded.ChatItems[0].Children[0].Children);
            }
            finally
            {
                // Removes the saved file and the loaded instance, so later tests start from the
                // defaults.
                File.Delete(SETTINGS_FILE);
                Reload();
            }
        }

        [Fact]
        public void Encryption_UnprotectGivesBackWhatProtectHid()
        {
            var protectedText = Encryption.Protect("secret");

            // The protected text must differ from the input; only Unprotect gives the input back.
            Assert.NotEqual("secret", protectedText);
            Assert.Equal("secret", Encryption.Unprotect(protectedText));
        }
    }
}
