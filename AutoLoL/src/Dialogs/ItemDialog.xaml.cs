using System.Windows;
using System.Windows.Input;
using AutoLoL.Entities;
using AutoLoL.Logic.Factories;

namespace AutoLoL.Dialogs
{
    /// <summary>
    /// Picks an item by its icon.
    /// </summary>
    public partial class ItemDialog
    {
        /// <summary>
        /// Null after Cancel, an item named "None" after None, otherwise the item clicked.
        /// </summary>
        public Item SelectedItem { get; private set; }

        public ItemDialog(Window owner, Item selected)
        {
            InitializeComponent();

            Owner = owner;

            // Enter and Escape both cancel, leaving SelectedItem null.
            CancelButton.IsDefault = true;
            CancelButton.IsCancel = true;

            SelectedTextBlock.Text = selected == null ? "No item selected." : "Selected: " + selected.Name;
            ItemsItemsControl.ItemsSource = ItemFactory.Instance.GetAll();
        }

        private void Item_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SelectedItem = (Item)((FrameworkElement)sender).DataContext;
            Close();
        }

        private void NoneButton_Click(object sender, RoutedEventArgs e)
        {
            SelectedItem = new Item() { Name = "None" };
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            SelectedItem = null;
            Close();
        }
    }
}
