/*
 * Modal chooser between two mastery windows: each choice button stores its enum value in
 * MasteryWindow and closes, while Cancel closes with MasteryWindow null, so the caller reads that
 * property after the dialog returns.
 */
using System.Windows;
using AutoLoL.Logic.Windows;

namespace AutoLoL.Dialogs
{
    /// <summary>
    /// Interaction logic for SelectWindowDialog.xaml
    /// </summary>
    public partial class SelectWindowDialog
    {
        /// <summary>
        /// Null means no window was picked, which is also its value if the dialog is closed without
        /// any button.
        /// </summary>
        public MASTERY_WINDOWS? MasteryWindow { get; set; }

        public SelectWindowDialog()
        {
            InitializeComponent();

            // Cancel answers both Enter and Escape, so the keyboard alone never picks a window.
            CancelButton.IsDefault = true;
            CancelButton.IsCancel = true;
        }

        private void ChampSelectButton_Click(object sender, RoutedEventArgs e)
        {
            MasteryWindow = MASTERY_WINDOWS.CHAMP_SELECT;
            Close();
        }

        private void UserProfileButton_Click(object sender, RoutedEventArgs e)
        {
            MasteryWindow = MASTERY_WINDOWS.USER_PROFILE;
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            MasteryWindow = null;
            Close();
        }
    }
}
