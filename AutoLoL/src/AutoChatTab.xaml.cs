using AutoLoL.Controls;
using AutoLoL.Dialogs;
using AutoLoL.Entities;
using AutoLoL.Logic;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace AutoLoL
{
    /// <summary>
    /// Lógica de interacción para AutoChatTab.xaml
    /// </summary>
    public partial class AutoChatTab : UserControl
    {
        /// <summary>
        /// Create the auto chat tab with the
        /// saved chat items
        /// </summary>
        public AutoChatTab()
        {
            InitializeComponent();

            List<ChatItem> items = UserSettings.Instance.ChatItems;
            // With nothing saved, show ten placeholder items numbered 1 to 10 with empty titles.
            // They are stored only when Save runs.
            if (items == null)
            {
                items = new List<ChatItem>();
                for (int i = 1; i <= 10; i++)
                {
                    items.Add(new ChatItem(i, string.Empty));
                }
            }
            foreach (ChatItem item in items)
            {
                ChatItemControl control = new ChatItemControl(item.Index, item.Title, null);
                ItemsStackPanel.Children.Add(control);
                AddItemControlChildrenRecursive(item, control);
            }
        }

        /// <summary>
        /// Used to add all the controls recursively
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="parentControl"></param>
        private void AddItemControlChildrenRecursive(ChatItem parent, ChatItemControl parentControl)
        {
            if (parent.Children != null)
            {
                List<ChatItemControl> children = new List<ChatItemControl>();
                foreach (ChatItem child in parent.Children)
                {
                    ChatItemControl control = new ChatItemControl(child.Index, child.Title, null);
                    children.Add(control);
                    AddItemControlChildrenRecursive(child, control);
                }
                // Children is set only when the source has a list, so a null list stays null and
                // is not turned into an empty one.
                parentControl.Children = children;
            }
        }

        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            EditButton.Visibility = Visibility.Hidden;
            PrintButton.Visibility = Visibility.Hidden;
            SaveButton.Visibility = Visibility.Visible;
            CancelButton.Visibility = Visibility.Visible;

            foreach (ChatItemControl item in ItemsStackPanel.Children)
            {
                item.IsEditable = true;
            }
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // The saved tree is rebuilt from the controls, so Index and Title come from them and
            // not from the old settings.
            List<ChatItem> items = new List<ChatItem>();
            foreach (ChatItemControl control in ItemsStackPanel.Children)
            {
                ChatItem item = new ChatItem(control.Index, control.Title);
                items.Add(item);
                AddItemChildrenRecursive(control, item);
            }

            UserSettings.Instance.ChatItems = items;
            UserSettings.Instance.Save();

            // Saving ends editing the same way Cancel does.
            CancelEdit();
        }

        /// <summary>
        /// Used to add the children of every item recursively
        /// </summary>
        /// <param name="parentControl"></param>
        /// <param name="parent"></param>
        private void AddItemChildrenRecursive(ChatItemControl parentControl, ChatItem parent)
        {
            if (parentControl.Children != null)
            {
                List<ChatItem> children = new List<ChatItem>();
                foreach (ChatItemControl control in parentControl.Children)
                {
                    ChatItem item = new ChatItem(control.Index, control.Title);
                    children.Add(item);
                    AddItemChildrenRecursive(control, item);
                }
                // Mirrors the loading code: a control with no child list leaves the item's
                // Children null.
                parent.Children = children;
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            CancelEdit();
        }

        /// <summary>
        /// Used to go back to the idle state of the
        /// auto chat tab
        /// </summary>
        private void CancelEdit()
        {
            EditButton.Visibility = Visibility.Visible;
            PrintButton.Visibility = Visibility.Visible;
            SaveButton.Visibility = Visibility.Hidden;
            CancelButton.Visibility = Visibility.Hidden;

            foreach (ChatItemControl item in ItemsStackPanel.Children)
            {
                item.IsEditable = false;
            }
        }

        private void PrintButton_Click(object sender, RoutedEventArgs e)
        {
            string messageBoxText = string.Empty;
            // Export reads the saved settings, not the controls, so unsaved edits and the unsaved
            // placeholder items do not appear.
            List<ChatItem> chatItems = UserSettings.Instance.ChatItems ?? new List<ChatItem>();
            foreach (ChatItem item in chatItems)
            {
                // The stored Index is printed, not the position in the list.
                messageBoxText += item.Index + ". " + item.Title + System.Environment.NewLine;
                // Top-level lines get no tab, and their children start at one.
                messageBoxText += GetTextRecursive(item, 1);
            }

            ConfirmDialog dialog = new ConfirmDialog(Window.GetWindow(this), messageBoxText, "Export", false, "Ok")
            {
                Width = 500,
                Height = 400
            };
            dialog.ShowDialog();
        }

        /// <summary>
        /// Used to retrieve the text in the children
        /// for the Print button
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="depth"></param>
        /// <returns></returns>
        private string GetTextRecursive(ChatItem parent, int depth)
        {
            string result = string.Empty;
            if (parent.Children != null)
            {
                // One tab per level, so at depth 2 a child prints as "\t\t3. Title".
                string tabs = string.Empty;
                for (int i = 0; i < depth; i++)
                {
                    tabs += "\t";
                }
                foreach (ChatItem item in parent.Children)
                {
                    result += tabs + item.Index + ". " + item.Title + System.Environment.NewLine;
                    result += GetTextRecursive(item, depth + 1);
                }
            }
            return result;
        }
    }
}
