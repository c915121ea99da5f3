/*
 * Dialog that shows an error report heading followed by the exception's ToString text, with
 * buttons to close or to run the updater.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;

namespace AutoLoL.Dialogs
{
    public partial class ExceptionDialog
    {
        public ExceptionDialog(Exception exception)
        {
            InitializeComponent();

            ExceptionTextBox.Text = "************** Error Report **************";
            ExceptionTextBox.Text += Environment.NewLine;
            ExceptionTextBox.Text += exception.ToString();
            // Update gets focus by default, and making Close the cancel button lets Escape close
            // the dialog.
            UpdateButton.Focus();
            CloseButton.IsCancel = true;
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        private void UpdateButton_Click(object sender, RoutedEventArgs e)
        {
            // UpdateUpdater runs before the updater process starts; the dialog closes afterwards.
            MainWindow.UpdateUpdater();
            Process.Start("AutoLoL.Updater.exe");
            Close();
        }
    }
}
