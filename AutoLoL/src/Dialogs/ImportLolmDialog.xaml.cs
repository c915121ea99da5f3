/*
 * Creates an ImportMasteriesViewModel as the window's data context and passes it this window for
 * owning dialogs and closing.
 */
using System.Windows;

namespace AutoLoL.Dialogs
{
    /// <summary>
    /// Interaction logic for ImportLolmDialog.xaml
    /// </summary>
    public partial class ImportLolmDialog : Window
    {
        public ImportMasteriesViewModel ViewModel = new ImportMasteriesViewModel();

        public ImportLolmDialog()
        {
            InitializeComponent();
            ViewModel.ParentWindow = this;
            DataContext = ViewModel;
        }
    }
}
