using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Forms.Integration;
using System.Timers;
using System.Threading;

using AutoLoL.Controls;
using AutoLoL.Entities;

namespace AutoLoL.Dialogs
{
    public partial class ChampionDialog : Window
    {
        private System.Timers.Timer _filterTimer;
        private List<Champion> _selectedChampions;

        /// <summary>
        /// Null after Cancel or when the window is closed another way, an empty list after None,
        /// otherwise the items chosen when Ok is clicked.
        /// </summary>
        public List<Champion> SelectedChampions { get; private set; }

        /// <summary>
        /// The selected list may be null; it is only stored here and applied once the window has
        /// loaded.
        /// </summary>
        public ChampionDialog(Window owner, List<Champion> selected = null, bool isMultipleSelectAllowed = false, bool isSelectNoneAllowed = false)
        {
            InitializeComponent();
            
            this.Owner = owner;
            _selectedChampions = selected;

            ChampionSelectControl.IsMultipleSelectAllowed(isMultipleSelectAllowed);
            SaveButton.IsDefault = true;
            CancelButton.IsCancel = true;
            NoneButton.Visibility = isSelectNoneAllowed ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

            // Construct and stop the timer
            _filterTimer = new System.Timers.Timer(100);
            _filterTimer.Elapsed +=
                new ElapsedEventHandler(FilterTimer_Elapsed);
            // AutoReset false makes each Start fire Elapsed once only.
            _filterTimer.AutoReset = false;
            _filterTimer.Enabled = true;
            // Leaves the timer idle until the first text change.
            _filterTimer.Stop();

            FilterTextBox.Focus();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ChampionSelectControl.SetSelectedChampions(_selectedChampions);
        }

        /// <summary>
        /// Event handler for save button click.
        /// Stores selected champions and closes the dialog.
        /// </summary>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            SelectedChampions = ChampionSelectControl.GetSelected();
            this.Close();
        }

        /// <summary>
        /// Event handler for none button click.
        /// Returns an empty list and closes the dialog.
        /// </summary>
        private void NoneButton_Click(object sender, RoutedEventArgs e)
        {
            SelectedChampions = new List<Champion>();
            this.Close();
        }

        /// <summary>
        /// Event handler for cancel button click.
        /// Returns null and closes the dialog.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            SelectedChampions = null;
            this.Close();
        }

        /// <summary>
        /// Filters ChampionSelectControl images based on text given in FilterTextBox.
        /// </summary>
        private void SetFilter()
        {
            // Lowercases the text and splits on spaces, dropping empties. "  Ash  ann" gives
            // ["ash", "ann"], and blank text gives an empty array.
            string[] filters = FilterTextBox.Text.ToLower().Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
            ChampionSelectControl.SetFilter(filters);
        }

        private void FilterTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Return filters at once without waiting for the timer.
            if (e.Key == Key.Return)
            {
                SetFilter();
            }
        }

        /// <summary>
        /// To make sure filtering the backlog of champions only happens once after the user stops typing.
        /// </summary>
        private void FilterTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed is raised off the UI thread, so the filter is queued on the dispatcher
            // before it reads FilterTextBox.
            this.Dispatcher.BeginInvoke(
                new ThreadStart(() =>
                {
                    SetFilter();
                }
            ));
        }

        private void FilterTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Stopping and then starting restarts the 100 ms countdown, so filtering runs only
            // once typing has paused for 100 ms.
            _filterTimer.Stop();
            _filterTimer.Start();
        }
    }
}
