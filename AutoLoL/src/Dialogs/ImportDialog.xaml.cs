/*
 * Lets the user paste mastery text, picks the importer that recognises it, and runs that
 * importer's Import on a BackgroundWorker so the window stays responsive. The UI thread reads the
 * chosen importer and text, disables input and starts the worker. The completion handler shows any
 * error, stores a string result in ImportResult and closes, so callers read ImportResult after the
 * window closes.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Navigation;
using System.Collections.Generic;
using AutoLoL.Logic.Masteries.Importers;

namespace AutoLoL.Dialogs
{
    public partial class ImportDialog : Window
    {
        private BackgroundWorker _importWorker;
        /// <summary>
        /// List order matters: typing selects the first importer whose Select accepts the text, and
        /// the same list fills the source combo box.
        /// </summary>
        private List<IMasteryImporter> _importers;

        /// <summary>
        /// Null after Cancel, after a failed import, or when Import returns something that is not a
        /// string.
        /// </summary>
        public string ImportResult { get; private set; }

        public ImportDialog(Window owner)
        {
            InitializeComponent();

            Owner = owner;

            _importers = new List<IMasteryImporter>();
            _importers.Add(new SimpleMasteryImporter());
            _importers.Add(new SoloMidMasteryImporter());
            _importers.Add(new MobafireMasteryImporter());

            SourceComboBox.ItemsSource = _importers;

            ImportButton.IsDefault = true;
            CancelButton.IsCancel = true;

            _importWorker = new BackgroundWorker();
            _importWorker.WorkerReportsProgress = true;
            _importWorker.DoWork += ImportWorker_DoWork;
            _importWorker.RunWorkerCompleted += ImportWorker_RunWorkerCompleted;
        }

        private void InputTextBox_KeyUp(object sender, KeyEventArgs e)
        {    
            // Only the first match is selected; if no importer accepts the text, the current
            // selection is left unchanged.
            foreach (var importer in _importers)
            {
                if (importer.Select(InputTextBox.Text))
                {
                    SourceComboBox.SelectedItem = importer;
                    break;
                }
            }
        }

        private void ImportButton_Click(object sender, RoutedEventArgs e)
        {
            // Disabling the button blocks a second click while the worker is busy, when
            // RunWorkerAsync would throw InvalidOperationException.
            SourceComboBox.IsEnabled = false;
            InputTextBox.IsEnabled = false;
            ImportButton.IsEnabled = false;
            LoadingStackPanel.Visibility = Visibility.Visible;

            var importer = SourceComboBox.SelectedItem as IMasteryImporter;
            var input = InputTextBox.Text;
            // Control values are read here on the UI thread, because the worker thread cannot
            // touch WPF controls.
            var arg = new { Importer = importer, Input = input };

            _importWorker.RunWorkerAsync(arg);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            ImportResult = null;
            Close();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            // Marking the event handled keeps the hyperlink from also navigating on its own.
            e.Handled = true;
        }

        private void ImportWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument is an anonymous type, so its members are read through dynamic. If no
            // source was selected, importer is null, Import throws, and the catch passes that on
            // as the result.
            dynamic arg = e.Argument;
            IMasteryImporter importer = arg.Importer;
            string input = arg.Input;

            try
            {
                e.Result = importer.Import(input);
            }
            catch (Exception ex)
            {
                e.Result = ex;
            }
        }

        private void ImportWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {                    
            // DoWork catches every exception, so reading Result here cannot rethrow. A failed
            // import is shown, then ends as a null ImportResult.
            if (e.Result is Exception)
                new ConfirmDialog(this, ((Exception)e.Result).Message, "Error", false, "Ok", null).ShowDialog();

            // An Exception result casts to null here.
            ImportResult = e.Result as string;
            Close();
        }
    }
}
