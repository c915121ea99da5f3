/*
 * Backs a dialog that imports champion builds from .lolm files. Browsing to a folder reads every
 * *.lolm file in it through LolmMasteryImporter, and each resulting build is listed as a checkable
 * LolmListItem. The user can check or uncheck all items and reassign an item's champion through
 * ChampionDialog. Importing saves each checked build through ChampionBuildRepository, reports the
 * count and closes ParentWindow. ParentWindow should be set before commands run, because it owns
 * the dialogs shown here. Each command is created on first access and cached.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using AutoLoL.Commands;
using AutoLoL.Dialogs;
using AutoLoL.Entities;
using AutoLoL.Logic;
using AutoLoL.Logic.Factories;
using AutoLoL.Logic.Masteries;

namespace AutoLoL.Dialogs
{
    public class ImportMasteriesViewModel : DependencyObject
    {
        public Window ParentWindow { get; set; }

        /// <summary>
        /// A dependency property, so bound controls see the change when SelectFolder assigns the
        /// chosen path.
        /// </summary>
        public static readonly DependencyProperty SelectedDirectoryProperty = DependencyProperty.Register("SelectedDirectory", typeof(string), typeof(ImportMasteriesViewModel));

        public string SelectedDirectory
        {
            get { return (string)GetValue(SelectedDirectoryProperty); }
            set { SetValue(SelectedDirectoryProperty, value); }
        }

        /// <summary>
        /// Assigned in the constructor. The CanExecute lambdas below read it, so it must not be
        /// null.
        /// </summary>
        public ObservableCollection<LolmListItem> LolmFiles { get; set; }

        private ICommand _checkAllCommand;

        public ICommand CheckAllCommand
        {
            // Enabled only when at least one item is listed; the same rule applies to
            // UnCheckAllCommand.
            get { return _checkAllCommand ?? (_checkAllCommand = new RelayCommand(CheckAll, () => LolmFiles.Count > 0)); }
        }

        private ICommand _unCheckAllCommand;

        public ICommand UnCheckAllCommand
        {
            get { return _unCheckAllCommand ?? (_unCheckAllCommand = new RelayCommand(UnCheckAll, () => LolmFiles.Count > 0)); }
        }

        private ICommand _importCommand;

        public ICommand ImportCommand
        {
            // Enabled as soon as any item is checked.
            get { return _importCommand ?? (_importCommand = new RelayCommand(Import, () => LolmFiles.FirstOrDefault(x => x.IsChecked) != null)); }
        }

        private ICommand _browseCommand;

        public ICommand BrowseCommand
        {
            get { return _browseCommand ?? (_browseCommand = new RelayCommand(SelectFolder)); }
        }

        private ICommand _changeChampionCommand;

        public ICommand ChangeChampionCommand
        {
            get { return _changeChampionCommand ?? (_changeChampionCommand = new RelayCommandWithParam(ChangeChampion)); }
        }

        public ImportMasteriesViewModel()
        {
            LolmFiles = new ObservableCollection<LolmListItem>();
        }

        private void ChangeChampion(object parameter)
        {
            // If the parameter is not a LolmListItem, item is null. The dialog still opens, but
            // its selection is discarded.
            var item = parameter as LolmListItem;

            var dlg = new ChampionDialog(ParentWindow, ChampionFactory.Instance.GetAll().ToList(), false, false);
            dlg.ShowDialog();

            if (item != null && dlg.SelectedChampions != null)
            {
                // Only the first selected champion is kept. An empty selection sets the champion
                // to null.
                item.ChampionBuild.Champion = dlg.SelectedChampions.FirstOrDefault();

                // Changing Champion inside the same ChampionBuild object does not change the
                // dependency property's value. This raises PropertyChanged by hand so bindings
                // re-read the build.
                item.UpdateBindings();
            }
        }

        private void Import()
        {
            foreach (var lolmListItem in LolmFiles.Where(f => f.IsChecked))
            {
                ChampionBuildRepository.Save(lolmListItem.ChampionBuild);

                // The flag feeds the count below. For example, 3 checked items out of 5 produce "3
                // builds were successfully imported."
                lolmListItem.Imported = true;
            }

            var dlg = new ConfirmDialog(ParentWindow, LolmFiles.Where(f => f.Imported).Count() + " builds were successfully imported.", "Import Successful", false);
            dlg.ShowDialog();

            if (ParentWindow != null)
            {
                ParentWindow.Close();
            }
        }

        private void CheckAll()
        {
            foreach (var file in LolmFiles)
            {
                file.IsChecked = true;
            }
        }

        private void UnCheckAll()
        {
            foreach (var file in LolmFiles)
            {
                file.IsChecked = false;
            }
        }

        private void SelectFolder()
        {
            var dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.ShowNewFolderButton = false;
            dialog.Description = "Select your old /Saves directory.";
            // Opens at the previously chosen folder. This is null on the first browse.
            dialog.SelectedPath = SelectedDirectory;
            System.Windows.Forms.DialogResult result = dialog.ShowDialog();

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                // Cleared first so builds from an earlier folder do not mix with the new ones.
                LolmFiles.Clear();
                SelectedDirectory = dialog.SelectedPath;

                // Directory.GetFiles with a pattern and no search option looks only in this
                // folder, not in subfolders.
                var files = System.IO.Directory.GetFiles(SelectedDirectory, "*.lolm");

                foreach (var path in files)
                {
                    var championBuilds = LolmMasteryImporter.Import(path, ChampionFactory.Instance, MasteryFactory.Instance);

                    foreach (var champBuild in championBuilds)
                    {
                        // One file can yield several builds. Each build gets its own row sharing
                        // the same path, so Name repeats across those rows.
                        LolmFiles.Add(new LolmListItem(path, champBuild));
                    }
                }

                // Also reached when files exist but none yields a build.
                if (LolmFiles.Count == 0)
                {
                    new ConfirmDialog(ParentWindow, "There are no *.lolm files in this directory. Please select your old /Saves directory.", "No files found", false).ShowDialog();
                }
            }
        }

        /// <summary>
        /// One row in the import list. It pairs a build with its source path and carries check and
        /// imported flags.
        /// </summary>
        public class LolmListItem : DependencyObject, INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// A plain property with no change notification. It is read only by Import's count.
            /// </summary>
            public bool Imported { get; set; }

            public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(LolmListItem));

            public bool IsChecked
            {
                get { return (bool)GetValue(IsCheckedProperty); }
                set { SetValue(IsCheckedProperty, value); }
            }

            public static readonly DependencyProperty ChampionBuildProperty = DependencyProperty.Register("ChampionBuild", typeof(ChampionBuild), typeof(LolmListItem));

            public ChampionBuild ChampionBuild
            {
                get { return (ChampionBuild)GetValue(ChampionBuildProperty); }
                set { SetValue(ChampionBuildProperty, value); }
            }

            public string Path { get; private set; }

            public string Name
            {
                // A path ending in Ashe.lolm gives Ashe.
                get { return System.IO.Path.GetFileNameWithoutExtension(Path); }
            }

            public LolmListItem(string lolmPath, ChampionBuild champBuild)
            {
                Path = lolmPath;
                ChampionBuild = champBuild;
            }

            internal void UpdateBindings()
            {
                NotifyPropertyChanged("ChampionBuild");
            }

            public void NotifyPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }
    }
}
