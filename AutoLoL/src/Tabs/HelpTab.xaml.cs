/*
 * Builds the help tab, painting two borders with images from the Misc images folder and opening
 * hyperlink targets outside the application.
 */
using AutoLoL.Logic.Parsers;
using AutoLoL.Shared;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Windows.Shapes;

namespace AutoLoL.Tabs
{
    public partial class HelpTab : UserControl
    {
        public HelpTab()
        {
            InitializeComponent();

            // Each image load has its own empty catch, so a missing file only leaves that border
            // unpainted.
            try
            {
                VeldazoBorder.Background = new ImageBrush(ImageParser.FileToBitmapImage(System.IO.Path.Combine(Constants.IMAGES_DIRECTORY, "Misc", "veldazo.jpg"), false));
            }
            catch
            { }

            try
            {
                SyravikBorder.Background = new ImageBrush(ImageParser.FileToBitmapImage(System.IO.Path.Combine(Constants.IMAGES_DIRECTORY, "Misc", "syravik.jpg"), false));
            }
            catch
            { }
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Starting the absolute URI as a process hands it to the system's default handler;
            // marking the event handled stops the control navigating itself.
            ProcessStartInfo sInfo = new ProcessStartInfo(e.Uri.AbsoluteUri);
            Process.Start(sInfo);
            e.Handled = true;
        }
    }
}
