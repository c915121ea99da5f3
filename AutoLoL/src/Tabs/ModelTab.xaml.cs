/*
 * Lets the user pick one champion, lists that champion's skins and renders the chosen skin as a 3D
 * model. Choosing a champion binds its skins and selects the first one, which in turn raises the
 * skin handler. That handler loads RAF data for the skin's texture and mesh, converts the skin to
 * a Model3D and frames it in the view. Filter text becomes lowercase words handed to the champion
 * selector, either on Enter or 100 ms after the last keystroke.
 */
namespace AutoLoL.Tabs
{
    #region

    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Media3D;

    using AutoLoL.Controls;
    using AutoLoL.Entities;
    using AutoLoL.Logic.Factories;
    using AutoLoL.Logic.Parsers;
    using AutoLoL.Logic.Utils;

    using HelixToolkit;

    using ListBox = System.Windows.Controls.ListBox;
    using SelectionChangedEventArgs = System.Windows.Controls.SelectionChangedEventArgs;
    using Timers = System.Timers.Timer;

    #endregion

    /// <summary>
    ///     Interaction logic for ModelTab.xaml
    /// </summary>
    public partial class ModelTab : UserControl
    {
        /// <summary>
        /// Defines an timer to prevent text input lags for longer filter keywords
        /// </summary>
        private System.Timers.Timer _filterTimer;

        public ModelTab()
        {
            this.InitializeComponent();

            // Single selection is what lets the selection handler read only Champions[0].
            this.ChampionSelectControl.IsMultipleSelectAllowed(false);

            // A one-shot 100 ms timer, left stopped here and restarted only by text changes.
            this._filterTimer = new System.Timers.Timer(100);
            this._filterTimer.Elapsed += this.FilterTimer_Elapsed;
            this._filterTimer.AutoReset = false;
            this._filterTimer.Enabled = true;
            this._filterTimer.Stop();
        }

        #region functions

        private void ChampionSelectControl_SelectionChanged(object sender, SelectionChangedArgs e)
        {
            Champion champion = e.Champions[0];
            if (champion.Skins == null)
            {
                // Skins are requested from the factory only while still unset, so later selections
                // of the same champion skip this.
                ChampionFactory.Instance.SetSkins(champion);
            }

            this.SkinSelectListBox.ItemsSource = champion.Skins;
            if (champion.Skins.Count > 0)
            {
                // Setting index 0 raises SkinSelectListBox_SelectionChanged, so the first skin
                // renders without a click; an empty list leaves nothing selected.
                this.SkinSelectListBox.SelectedIndex = 0;
            }
        }

        private void SkinSelectListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                Skin skin = e.AddedItems[0] as Skin;
                if (skin != null)
                {
                   // Both RAF entries are loaded before GetFromSkin converts the skin.
                   RafManager.Instance.SetRafFileData(skin.DdsRafFile);
                   RafManager.Instance.SetRafFileData(skin.SknRafFile);

                    this.SknFileNameTextBlock.Text = Path.GetFileNameWithoutExtension(skin.SknFileName);
                    this.DdsFileNameTextBlock.Text = Path.GetFileNameWithoutExtension(skin.DdsFileName);

                    Model3D model = ModelConverter.GetFromSkin(skin);
                    this.HelixExpander3D.Content = model;
                    this.HelixView.ZoomToFit();
                }
            }
        }

        private void SetFilter()
        {
            // For example, "  Ahri  Fox" becomes ["ahri", "fox"].
            string[] filter = this.FilterTextBox.Text.ToLower().Split(
                new[] { " " }, 
                StringSplitOptions.RemoveEmptyEntries);

            this.ChampionSelectControl.SetFilter(filter);
        }

        #endregion

        private void FilterTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.SetFilter();
            }
        }

        /// <summary>
        /// Used to prevent lags, while typing keywords
        /// </summary>
        private void FilterTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Elapsed runs on a thread-pool thread, so SetFilter, which reads FilterTextBox, is
            // queued onto the UI dispatcher.
            Dispatcher.BeginInvoke((System.Threading.ThreadStart)delegate { this.SetFilter(); });
        }

        private void FilterTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Restarting the countdown on every change means fast typing filters once, 100 ms
            // after the last keystroke.
            this._filterTimer.Stop();
            this._filterTimer.Start();
        }
    }
}
