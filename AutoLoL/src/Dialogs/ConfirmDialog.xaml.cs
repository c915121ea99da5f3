/*
 * Shows a confirmation window whose Ok and Cancel buttons set DialogResult to true or false and
 * close it. The caller picks the title, the Ok text, whether Cancel appears and any extra content.
 */
using System.Windows;

namespace AutoLoL.Dialogs
{
    public partial class ConfirmDialog : Window
    {
        public ConfirmDialog(Window owner, string message, string title = "Please confirm", bool isCancelable = true, string defaultText = "Ok", FrameworkElement customContent = null)
        {
            InitializeComponent();

            Owner = owner;
            this.Title = title;
            MessageTextBox.Text = message;
            OkButton.Content = new System.Windows.Controls.TextBlock() { Text = defaultText };
            CancelButton.Visibility = isCancelable ? Visibility.Visible : Visibility.Collapsed;
            if (isCancelable)
            {
                OkButton.IsDefault = true;
                CancelButton.IsCancel = true;
            }
            else
            {
                OkButton.IsDefault = true;
                OkButton.IsCancel = true;
            }

            if (customContent != null)
            {
                // The caller's element goes into a panel kept for extra content.
                CustomContentStackPanel.Children.Add(customContent);
            }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            Close();
        }
    }
}
