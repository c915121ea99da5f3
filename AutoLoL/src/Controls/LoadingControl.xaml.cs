using System.Windows.Controls;

namespace AutoLoL.Controls
{
    /// <summary>
    ///     Interaction logic for LoadingControl.xaml
    /// </summary>
    public partial class LoadingControl : UserControl
    {
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="LoadingControl" /> class.
        /// </summary>
        public LoadingControl()
        {
            // Loads the XAML; MyRotateTransform stays null until this call connects the named
            // elements.
            InitializeComponent();
        }

        #endregion
    }
}
