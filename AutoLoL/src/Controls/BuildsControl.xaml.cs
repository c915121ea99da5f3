using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AutoLoL.Dialogs;
using AutoLoL.Entities;

namespace AutoLoL.Controls
{
    /// <summary>
    /// The build list: it asks its owner to create, edit or delete builds through its events.
    /// </summary>
    public partial class BuildsControl : UserControl
    {
        /// <summary>
        /// The control changes nothing itself; its owner handles these and rebuilds the list.
        /// </summary>
        public event RequestCreateBuild RequestCreateBuild;
        public event RequestEditBuild RequestEditBuild;
        public event RequestDeleteBuilds RequestDeleteBuilds;

        public BuildsControl(List<ChampionBuild> championBuilds)
        {
            InitializeComponent();

            // A List raises no change notices, so the list only shows changes when the owner
            // builds a new control.
            BuildsListBox.ItemsSource = championBuilds;
        }

        private void NewButton_Click(object sender, RoutedEventArgs e)
        {
            // With no listener a click does nothing.
            if (RequestCreateBuild != null)
                RequestCreateBuild(this, new RequestCreateBuildArgs());
        }

        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected, no edit is asked for.
            var championBuild = BuildsListBox.SelectedItem as ChampionBuild;

            if (championBuild != null && RequestEditBuild != null)
                RequestEditBuild(this, new RequestEditBuildArgs(championBuild));
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            // Copied before the dialog, so the count shown and the builds deleted are the same.
            var championBuilds = BuildsListBox.SelectedItems.Cast<ChampionBuild>().ToList();
            // An empty selection shows no dialog.
            if (championBuilds.Count == 0)
                return;

            var dialog = new ConfirmDialog(Window.GetWindow(this),
                "Are you sure you want to delete the " + championBuilds.Count + " selected builds?",
                "Please confirm", true, "Ok", null);
            dialog.ShowDialog();

            // DialogResult is nullable; only an explicit true deletes.
            if (dialog.DialogResult.HasValue && dialog.DialogResult.Value && RequestDeleteBuilds != null)
                RequestDeleteBuilds(this, new RequestDeleteBuildsArgs(championBuilds));
        }
    }
}
