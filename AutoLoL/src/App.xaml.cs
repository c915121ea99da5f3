using System.Windows;
using System.Windows.Threading;
using AutoLoL.Dialogs;

namespace AutoLoL
{
    public partial class App : Application
    {
        /// <summary>
        /// An error nothing else caught is shown in the exception dialog instead of ending the
        /// program.
        /// </summary>
        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            new ExceptionDialog(e.Exception).ShowDialog();
            e.Handled = true;
        }
    }
}
