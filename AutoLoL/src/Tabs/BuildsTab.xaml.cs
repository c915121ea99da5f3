using System.Windows;
using System.Windows.Controls;
using AutoLoL.Controls;
using AutoLoL.Dialogs;
using AutoLoL.Entities;
using AutoLoL.Logic;
using AutoLoL.Logic.Factories;

namespace AutoLoL.Tabs
{
    /// <summary>
    /// Shows the saved builds, or the editor of one build.
    /// </summary>
    public partial class BuildsTab : UserControl
    {
        public BuildsTab()
        {
            InitializeComponent();

            CreateBuildsControl();
        }

        /// <summary>
        /// Shows the build list, read again from the saved builds.
        /// </summary>
        public void CreateBuildsControl()
        {
            // Reads every build through the shared factories, so their repositories must already
            // be set.
            var championBuilds = ChampionBuildRepository.GetAll(ChampionFactory.Instance, ItemFactory.Instance, SummonerSpellFactory.Instance, MasteryFactory.Instance);

            var buildsControl = new BuildsControl(championBuilds);
            buildsControl.RequestCreateBuild += BuildsControl_RequestCreateBuild;
            buildsControl.RequestEditBuild += BuildsControl_RequestEditBuild;
            buildsControl.RequestDeleteBuilds += BuildsControl_RequestDeleteBuilds;

            // Replacing the content drops the old list or editor and shows only the new control.
            BuildsContentControl.Content = buildsControl;
        }

        private void ShowEditBuildControl(ChampionBuild championBuild)
        {
            var editBuildControl = new EditBuildControl(championBuild);
            editBuildControl.RequestSaveBuild += EditBuildControl_RequestSaveBuild;
            editBuildControl.RequestCancelBuild += EditBuildControl_RequestCancelBuild;
            editBuildControl.RequestDeleteBuild += EditBuildControl_RequestDeleteBuild;

            BuildsContentControl.Content = editBuildControl;
        }

        private void BuildsControl_RequestCreateBuild(object sender, RequestCreateBuildArgs e)
        {
            var dialog = new ChampionDialog(Window.GetWindow(this));
            dialog.ShowDialog();

            // Closing the dialog without a choice creates nothing; only the first chosen champion
            // is used.
            if (dialog.SelectedChampions != null && dialog.SelectedChampions.Count > 0)
            {
                // The new build exists only in the editor until it asks to save.
                ShowEditBuildControl(ChampionBuildRepository.Create(dialog.SelectedChampions[0], MasteryFactory.Instance));
            }
        }

        private void BuildsControl_RequestEditBuild(object sender, RequestEditBuildArgs e)
        {
            ShowEditBuildControl(e.ChampionBuild);
        }

        private void BuildsControl_RequestDeleteBuilds(object sender, RequestDeleteBuildsArgs e)
        {
            foreach (var championBuild in e.ChampionBuilds)
            {
                // Each build is deleted on its own; the list is read again once, after all of
                // them.
                ChampionBuildRepository.Delete(championBuild);
            }

            CreateBuildsControl();
        }

        private void EditBuildControl_RequestSaveBuild(object sender, RequestSaveBuildArgs e)
        {
            // Saved before the list is read again, so the list includes it.
            ChampionBuildRepository.Save(e.ChampionBuild);
            CreateBuildsControl();
        }

        /// <summary>
        /// The list is read again from the files, which drops a new build that was never saved.
        /// </summary>
        private void EditBuildControl_RequestCancelBuild(object sender, RequestCancelBuildArgs e)
        {
            CreateBuildsControl();
        }

        private void EditBuildControl_RequestDeleteBuild(object sender, RequestDeleteBuildArgs e)
        {
            // Deleted before the list is read again, so it no longer shows.
            ChampionBuildRepository.Delete(e.ChampionBuild);
            CreateBuildsControl();
        }
    }
}
