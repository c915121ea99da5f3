/*
 * Settings tab that mirrors UserSettings.Instance in form controls. The tab starts read-only; Edit
 * unlocks it, Save copies every control back into the settings, persists them and raises
 * OnSettingsSaved, and Cancel reloads the controls from the stored settings. The combo boxes are
 * filled from the Constants dictionaries, and each item carries a string tag that is used both to
 * parse the saved value and to find the item to reselect. Import opens a dialog and raises
 * OnBuildsImported only if at least one file was actually imported.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AutoLoL.Dialogs;
using AutoLoL.Logic;
using AutoLoL.Shared;
using AutoLoL.Logic.Utils;

namespace AutoLoL.Tabs
{
    /// <summary>
    /// Interaction logic for SettingsTab.xaml
    /// </summary>
    public partial class SettingsTab
    {
        public event SettingsSavedHandler OnSettingsSaved;
        public event BuildsImportedHandler OnBuildsImported;

        /// <summary>
        /// Lets the owner enable or disable the import button without reaching into the tab's
        /// controls.
        /// </summary>
        public Boolean ImportButtonEnabled
        {
            get { return ImportButton.IsEnabled; }
            set { ImportButton.IsEnabled = value; }
        }

        public SettingsTab()
        {
            InitializeComponent();

            foreach (int modifierKey in Constants.AUTOCHAT_MODIFIER_KEYS.Keys)
            {
                ModifierKeyComboBox.Items.Add(new ComboBoxItem() { Tag = modifierKey, Content = new TextBlock() { Text = Constants.AUTOCHAT_MODIFIER_KEYS[modifierKey] } });
            }

            // A key combination is tagged as its codes joined with commas, e.g. {17,65} becomes
            // "17,65", which is the same form UpdateFromUserSettings builds when it looks the item
            // up.
            foreach (int[] keys in Constants.AUTOCHAT_KEYS.Keys)
            {
                KeysComboBox.Items.Add(new ComboBoxItem() { Tag = String.Join(",", keys), Content = new TextBlock() { Text = Constants.AUTOCHAT_KEYS[keys] } });
            }

            // The combo boxes are filled first so that the tag lookups in UpdateFromUserSettings
            // can find their items.
            UpdateFromUserSettings();
            SetEnabled(false);
        }

        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            SetEnabled(true);
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            UserSettings.Instance.LolDirectory = LolDirectoryTextBox.Text;
            UserSettings.Instance.IsAutorunEnabled = AutorunCheckBox.IsChecked.Value;
            UserSettings.Instance.IsManualReturnEnabled = ManualReturnCheckBox.IsChecked.Value;
            UserSettings.Instance.IsAutoChatEnabled = AutoChatCheckBox.IsChecked.Value;
            // Save needs a selected item in each combo box; the tag is turned back into its int
            // key.
            UserSettings.Instance.AutoChatModifierKey = Int32.Parse(((ComboBoxItem)ModifierKeyComboBox.SelectedItem).Tag.ToString());
            // Reverses the join from the constructor, turning "17,65" back into {17,65}.
            UserSettings.Instance.AutoChatKeys = ((ComboBoxItem)KeysComboBox.SelectedItem).Tag.ToString().Split(new char[] { ',' }).Select(c => Int32.Parse(c)).ToArray();
            UserSettings.Instance.LolUsername = LolUsernameTextBox.Text;
            // An empty password box keeps the stored encrypted password instead of clearing it.
            if (!String.IsNullOrEmpty(LolPasswordTextBox.Password))
            {
                UserSettings.Instance.LolPasswordEncrypted = Encryption.Protect(LolPasswordTextBox.Password);
            }
            UserSettings.Instance.IsAutoLoginEnabled = AutoLoginCheckBox.IsChecked.Value;
            UserSettings.Instance.IsMinimizeToTrayEnabled = MinimizeToTrayCheckBox.IsChecked.Value;
            // Persists the settings before listeners are told, so handlers read the saved values.
            UserSettings.Instance.Save();

            if (OnSettingsSaved != null)
            {
                OnSettingsSaved();
            }

            SetEnabled(false);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Cancel discards edits by reloading every control from the stored settings.
            UpdateFromUserSettings();
            SetEnabled(false);
        }

        /// <summary>
        /// Switches between view mode (only Edit shown) and edit mode (Save and Cancel shown), and
        /// sets which inputs can be changed.
        /// </summary>
        private void SetEnabled(Boolean isEnabled)
        {
            if (isEnabled)
            {
                EditButton.Visibility = Visibility.Collapsed;
                SaveButton.Visibility = System.Windows.Visibility.Visible;
                CancelButton.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                EditButton.Visibility = System.Windows.Visibility.Visible;
                SaveButton.Visibility = System.Windows.Visibility.Collapsed;
                CancelButton.Visibility = System.Windows.Visibility.Collapsed;
            }

            AutorunCheckBox.IsEnabled = isEnabled;
            ManualReturnCheckBox.IsEnabled = isEnabled;
            AutoChatCheckBox.IsEnabled = isEnabled;
            ModifierKeyComboBox.IsEnabled = isEnabled;
            KeysComboBox.IsEnabled = isEnabled;
            LolUsernameTextBox.IsEnabled = isEnabled;
            LolPasswordTextBox.IsEnabled = isEnabled;
            AutoLoginCheckBox.IsEnabled = isEnabled;
        }

        public void UpdateFromUserSettings()
        {
            LolDirectoryTextBox.Text = UserSettings.Instance.LolDirectory;
            AutorunCheckBox.IsChecked = UserSettings.Instance.IsAutorunEnabled;
            ManualReturnCheckBox.IsChecked = UserSettings.Instance.IsManualReturnEnabled;
            AutoChatCheckBox.IsChecked = UserSettings.Instance.IsAutoChatEnabled;
            ModifierKeyComboBox.SelectedItem = GetItemFromTag(ModifierKeyComboBox, (UserSettings.Instance.AutoChatModifierKey).ToString());
            // The stored key codes are joined the same way as the item tags so that the string
            // comparison finds the matching entry.
            KeysComboBox.SelectedItem = GetItemFromTag(KeysComboBox, String.Join(",", UserSettings.Instance.AutoChatKeys.Select(c => c.ToString()).ToArray()));
            LolUsernameTextBox.Text = UserSettings.Instance.LolUsername;
            // The password box is filled only when an encrypted password is stored; otherwise it
            // keeps its current content.
            if (!String.IsNullOrEmpty(UserSettings.Instance.LolPasswordEncrypted))
            {
                LolPasswordTextBox.Password = Logic.Utils.Encryption.Unprotect(UserSettings.Instance.LolPasswordEncrypted);
            }
            AutoLoginCheckBox.IsChecked = UserSettings.Instance.IsAutoLoginEnabled;
            MinimizeToTrayCheckBox.IsChecked = UserSettings.Instance.IsMinimizeToTrayEnabled;
        }

        /// <summary>
        /// Returns null when no tag matches, which clears the selection; SingleOrDefault throws if
        /// more than one item has the same tag.
        /// </summary>
        private ComboBoxItem GetItemFromTag(ComboBox target, String tag)
        {
            return target.Items.Cast<ComboBoxItem>().Where(c => c.Tag.ToString().Equals(tag)).SingleOrDefault();
        }
        
        /// <summary>
        /// A directory counts as valid only if it exists and contains a RADS subfolder.
        /// </summary>
        public static Boolean IsValidLolDirectory(String directory)
        {
            return !String.IsNullOrEmpty(directory) &&
                   Directory.Exists(directory) &&
                   Directory.Exists(Path.Combine(directory, "RADS"));
        }

        private void ImportButton_Click(object sender, RoutedEventArgs e)
        {
            ImportLolmDialog dialog = new ImportLolmDialog();
            dialog.ShowDialog();
            // Listeners are notified only when at least one file in the dialog's list is flagged
            // as imported.
            if (dialog.ViewModel.LolmFiles.Where(f => f.Imported).Count() > 0)
            {
                if (OnBuildsImported != null) OnBuildsImported();
            }
        }
    }
}
