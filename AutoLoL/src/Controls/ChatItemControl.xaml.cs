/*
 * A tree node for numbered chat entries. Each item shows an index clamped to 1–6 and a title, and
 * it may hold a list of child items. Setting Children either adds the child controls to a stack
 * panel and shows an expander with a delete button, or clears the panel and shows a plain title
 * row with a create button. The create button makes six editable children indexed 1 to 6. The
 * delete button asks for confirmation and then sets Children to null. IsEditable switches between
 * read-only text blocks and text boxes, and it passes the same flag down to every child.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using AutoLoL.Dialogs;
using AutoLoL.Properties;

namespace AutoLoL.Controls
{
    /// <summary>
    /// Interaction logic for ChatItemControl.xaml
    /// </summary>
    public partial class ChatItemControl : UserControl
    {
        private List<ChatItemControl> _children;

        public ChatItemControl(int index, string title = "", List<ChatItemControl> children = null)
        {
            InitializeComponent();

            // Clamped so that 0 becomes 1 and 9 becomes 6. The value is stored only as text in
            // IndexTextBlock, and the Index getter parses it back.
            Index = Math.Max(1, Math.Min(6, index));
            Title = title;
            // This must run after InitializeComponent because the setter touches named elements. A
            // null list gives the leaf layout with the create button.
            Children = children;
            // This also recurses into any children passed in, so a whole subtree built here starts
            // read-only.
            IsEditable = false;
        }

        public int Index
        {
            // Parses the displayed text, so the text must stay an integer. The setter only ever
            // writes int.ToString().
            get { return int.Parse(IndexTextBlock.Text); }
            set { IndexTextBlock.Text = value.ToString(); }
        }

        public string Title
        {
            get { return TitleTextBox.Text; }
            set { TitleTextBox.Text = value; }
        }

        public bool IsEditable
        {
            set
            {
                if (value)
                {
                    ButtonGrid.Visibility = Visibility.Visible;
                    TitleTextBlock.Visibility = Visibility.Collapsed;
                    TitleExpanderTextBlock.Visibility = Visibility.Collapsed;
                    TitleTextBox.Visibility = Visibility.Visible;
                    TitleExpanderTextBox.Visibility = Visibility.Visible;
                }
                else
                {
                    ButtonGrid.Visibility = Visibility.Collapsed;
                    TitleTextBlock.Visibility = Visibility.Visible;
                    TitleExpanderTextBlock.Visibility = Visibility.Visible;
                    TitleTextBox.Visibility = Visibility.Collapsed;
                    TitleExpanderTextBox.Visibility = Visibility.Collapsed;
                }

                // Because each child's setter repeats this step, the flag reaches every
                // descendant, not just direct children.
                if (Children != null)
                {
                    foreach (var c in Children)
                    {
                        c.IsEditable = value;
                    }
                }
            }
        }

        public List<ChatItemControl> Children
        {
            get { return _children; }
            set
            {
                _children = value;
                OnChildrenChanged();
            }
        }

        private void OnChildrenChanged()
        {
            if (_children != null)
            {
                foreach (var c in _children)
                {
                    ChildrenStackPanel.Children.Add(c);
                }

                CreateButton.Visibility = Visibility.Collapsed;
                DeleteButton.Visibility = Visibility.Visible;
                TitleGrid.Visibility = Visibility.Collapsed;
                ContentExpander.Visibility = Visibility.Visible;
            }
            else
            {
                // Only the panel's entries are removed. The control objects in the old list are
                // not otherwise touched.
                ChildrenStackPanel.Children.Clear();

                CreateButton.Visibility = Visibility.Visible;
                DeleteButton.Visibility = Visibility.Collapsed;
                TitleGrid.Visibility = Visibility.Visible;
                ContentExpander.Visibility = Visibility.Collapsed;
            }
        }

        private void CreateButton_Click(object sender, RoutedEventArgs e)
        {
            var children = new List<ChatItemControl>();

            for (int i = 1; i <= 6; i++)
            {
                // Each child starts editable so its title can be typed straight away.
                children.Add(new ChatItemControl(i) {IsEditable = true});
            }

            // Goes through the setter, which fills the panel and swaps to the expander layout. The
            // expander is then opened so the new children are shown.
            Children = children;
            ContentExpander.IsExpanded = true;
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new ConfirmDialog(Window.GetWindow(this), "Are you sure you wish to delete all child nodes?", "Please confirm", true);
            dlg.ShowDialog();

            // DialogResult is nullable. Only an explicit true deletes; a false or null result
            // keeps the children.
            if (dlg.DialogResult.HasValue && dlg.DialogResult.Value)
            {
                Children = null;
            }
        }
    }
}
