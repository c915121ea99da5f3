/*
 * Contact tab whose bindings resolve against a freshly created ContactTabViewModel.
 */
namespace AutoLoL.Tabs
{
    public partial class ContactTab
    {
        public ContactTab()
        {
            InitializeComponent();

            DataContext = new ContactTabViewModel();
        }
    }
}
