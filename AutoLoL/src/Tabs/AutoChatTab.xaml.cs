using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Timers;
using System.Runtime.Remoting;

using AutoLoL.Logic;
using AutoLoL.Dialogs;
using AutoLoL.Controls;
using AutoLoL.Entities;

namespace AutoLoL.Tabs
{
    public partial class AutoChatTab : UserControl
    {
        /// <summary>
        /// Builds the list from saved settings when the tab is created.
        /// </summary>
        public AutoChatTab()
        {
            InitializeComponent();

            LoadItems();
        }

        /// <summary>
        /// Loads all the chat items.
        /// </summary>
        private void LoadItems()
        {
            // Clear first so that reloading after Cancel replaces the controls instead of
            // appending a second copy.
            ItemsStackPanel.Children.Clear();

            // Iterate all main chat items
            List<ChatItem> items = UserSettings.Instance.ChatItems;
            // Only top-level items go straight into the panel; nested items hang off their parent
            // control.
            foreach (ChatItem item in items)
            {
                ChatItemControl mainControl = new ChatItemControl(item.Index, item.Title);

                // Add to main panel
                this.ItemsStackPanel.Children.Add(mainControl);

                AddItemControlChildrenRecursive(item, mainControl);
            }
        }

        /// <summary>
        /// Recursively populates a ChatItemControl object.
        /// </summary>
        /// <param name="parent">ChatItem with populated sub-items.</param>
        /// <param name="parentControl">ChatItemControl without sub-items.</param>
        private void AddItemControlChildrenRecursive(ChatItem parent, ChatItemControl parentControl)
        {
            // A null Children marks a leaf. The control's Children is then left unset, so Save
            // writes null back rather than an empty list.
            if (parent.Children != null)
            {
                List<ChatItemControl> childControls = new List<ChatItemControl>();

                foreach (ChatItem childItem in parent.Children)
                {
                    ChatItemControl childControl = new ChatItemControl(childItem.Index, childItem.Title);
                    childControls.Add(childControl);
                    
                    // Recursion for children of childControl
                    AddItemControlChildrenRecursive(childItem, childControl);
                }

                // The whole child list is assigned at once, after every child has been built along
                // with its own subtree.
                parentControl.Children = childControls;
            }
        }

        /// <summary>
        /// Event handler for Edit button.
        /// Changes visibility of save/cancel buttons.
        /// Sets all ChatItemControls to editable.
        /// </summary>
        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            EditButton.Visibility = System.Windows.Visibility.Hidden;
            PrintButton.Visibility = System.Windows.Visibility.Hidden;
            SaveButton.Visibility = System.Windows.Visibility.Visible;
            CancelButton.Visibility = System.Windows.Visibility.Visible;

            // Only the top-level controls in the panel are touched here.
            foreach (ChatItemControl itemControl in ItemsStackPanel.Children)
            {
                itemControl.IsEditable = true;
            }
        }

        /// <summary>
        /// Event handler for Save button.
        /// Iterates ChatItemControls in ItemsStackPanel to save all items to settings.
        /// </summary>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // Save to settings file
            List<ChatItem> items = new List<ChatItem>();
            // Settings are rebuilt from what the controls currently show, so edited indexes and
            // titles replace the old list as a whole.
            foreach (ChatItemControl itemControl in ItemsStackPanel.Children)
            {
                ChatItem item = new ChatItem(itemControl.Index, itemControl.Title);
                items.Add(item);

                AddItemChildrenRecursive(itemControl, item);
            }
            // Assign before Save so the file gets the new list.
            UserSettings.Instance.ChatItems = items;
            UserSettings.Instance.Save();

            // No reload is needed because the controls already show the saved state.
            CancelEdit();      
        }

        /// <summary>
        /// Recursively populates a ChatItem object.
        /// </summary>
        /// <param name="parentControl">ChatItemControl with populated sub-items.</param>
        /// <param name="parent">ChatItem without sub-items.</param>
        private void AddItemChildrenRecursive(ChatItemControl parentControl, ChatItem parent)
        {
            // Add children if there are any
            if (parentControl.Children != null)
            {
                List<ChatItem> children = new List<ChatItem>();

                foreach (ChatItemControl childControl in parentControl.Children)
                {
                    ChatItem childItem = new ChatItem(childControl.Index, childControl.Title);
                    children.Add(childItem);

                    // Recursion for subchildren of childControl
                    AddItemChildrenRecursive(childControl, childItem);
                }

                parent.Children = children;
            }
        }

        /// <summary>
        /// Event handler for Cancel button.
        /// Reloads the items and returns to View Only mode.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Reload items
            LoadItems();

            // Runs after LoadItems so it acts on the freshly rebuilt controls and not the
            // discarded ones.
            CancelEdit();
        }

        /// <summary>
        /// Return to View Only mode.
        /// </summary>
        private void CancelEdit()
        {
            EditButton.Visibility = System.Windows.Visibility.Visible;
            PrintButton.Visibility = System.Windows.Visibility.Visible;
            SaveButton.Visibility = System.Windows.Visibility.Hidden;
            CancelButton.Visibility = System.Windows.Visibility.Hidden;

            foreach (ChatItemControl itemControl in ItemsStackPanel.Children)
            {
                itemControl.IsEditable = false;
            }
        }

        private void PrintButton_Click(object sender, RoutedEventArgs e)
        {
            // Create chat items export string
            string chatItemsString = string.Empty;
            // Export reads the saved settings and not the controls on screen, so unsaved edits
            // never appear in it.
            foreach (ChatItem item in UserSettings.Instance.ChatItems)
            {
                // Top-level lines have no indent; their children start at depth 1, so one tab.
                chatItemsString += item.Index + ". " + item.Title + Environment.NewLine;
                chatItemsString += GetTextRecursive(item, 1);
            }

            ConfirmDialog cd = new ConfirmDialog(Window.GetWindow(this), chatItemsString, "Export", false, "Ok")
            {
                Width = 500,
                Height = 400,
                ResizeMode = System.Windows.ResizeMode.CanResize
            };
            cd.ShowDialog();
        }

        /// <summary>
        /// Recursively gets the text representation of chat item children.
        /// Indention gets increased for each level of recursion.
        /// 
        /// Example:
        /// 1. Parent
        ///     1. Child 1
        ///         1. Grandchild 1
        ///         2. Grandchild 2
        ///     2. Child 2
        /// </summary>
        /// <param name="parent">Item with children</param>
        /// <param name="depth">Level of recursion</param>
        private string GetTextRecursive(ChatItem parent, int depth)
        {
            string text = string.Empty;

            if (parent.Children != null)
            {
                string indention = string.Empty;
                // One tab per level; for example, depth 2 gives two tabs before a grandchild's
                // line.
                for (int i = 0; i < depth; i++)
                {
                    indention += "\t";
                }

                foreach (ChatItem child in parent.Children)
                {
                    text += indention + child.Index + ". " + child.Title + Environment.NewLine;

                    // Recursion
                    text += GetTextRecursive(child, depth + 1);
                }
            }

            // Empty for a leaf, so the caller appends nothing.
            return text;
        }
    }
}
