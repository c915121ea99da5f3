/*
 * Shows every champion from ChampionFactory as a checkbox and reports the checked ones through
 * SelectionChanged. IsRandomAllowed, IsMultipleSelectAllowed and SetSelectedChampions must be
 * called before the first Loaded event, which applies the stored selection to the checkboxes and
 * then locks configuration so later calls throw. In single-select mode the Checked and Unchecked
 * handlers share _currentChecked so the user can move the one checked box but not clear it.
 * SetFilter hides non-matching champions, and all checkbox access goes through ChampionIterator,
 * which reaches only item containers already generated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using AutoLoL.Entities;
using AutoLoL.Logic.Factories;

namespace AutoLoL.Controls
{
    public partial class ChampionSelectControl : INotifyPropertyChanged
    {
        /// <summary>
        /// Champions to pre-check; read only on the first Loaded, after which GetSelected reads the
        /// checkboxes instead.
        /// </summary>
        private List<Champion> _selected = new List<Champion>();
        /// <summary>
        /// In single-select mode, the checkbox last recorded as checked by
        /// SelectedCheckBox_Checked.
        /// </summary>
        private CheckBox _currentChecked = null;
        private bool _isRandomAllowed = false;
        private bool _isMultipleSelectAllowed = true;
        /// <summary>
        /// Set at the end of the first Loaded; once true the configuration methods throw and later
        /// Loaded events do nothing.
        /// </summary>
        private bool _initialized = false;

        public ChampionSelectControl()
        {
            InitializeComponent();

            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                ChampionsItemsControl.ItemsSource = ChampionFactory.Instance.GetAll();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_initialized)
            {
                // Cleared so the Checked event raised by the initial check below records that box
                // as the current one.
                _currentChecked = null;

                if (_isMultipleSelectAllowed)
                {
                    ChampionIterator((champion, checkBox) =>
                    {
                        checkBox.IsChecked = _selected.Contains(champion);
                    });
                }
                else
                {
                    CheckBox first = null;

                    ChampionIterator((champion, checkBox) =>
                    {
                        if (first == null)
                        {
                            first = checkBox;
                        }

                        // A later match overrides the fallback to the first box; e.g. items A, B,
                        // C with _selected [B] ends with B checked. Only the first selected
                        // champion counts in single-select mode.
                        if (_selected != null && _selected.Count > 0 && champion == _selected[0])
                        {
                            first = checkBox;
                        }
                    });

                    first.IsChecked = true;
                }

                _initialized = true;
            }
        }

        public void IsRandomAllowed(bool isRandomAllowed)
        {
            if (!_initialized)
            {
                _isRandomAllowed = isRandomAllowed;
            }
            else
            {
                throw new Exception("This method may not be called after the control has been loaded.");
            }
        }

        public void IsMultipleSelectAllowed(bool isMultipleSelectAllowed)
        {
            if (!_initialized)
            {
                _isMultipleSelectAllowed = isMultipleSelectAllowed;
            }
            else
            {
                throw new Exception("This method may not be called after the control has been loaded.");
            }
        }

        public void SetSelectedChampions(List<Champion> champions)
        {
            if (champions == null)
            {
                // Null is stored as an empty list, so at load nothing is pre-checked in
                // multi-select mode.
                champions = new List<Champion>();
            }

            if (!_initialized)
            {
                _selected = champions;
            }
            else
            {
                throw new Exception("This method may not be called after the control has been loaded.");
            }
        }

        private void SelectedCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Re-checking the current box is ignored; otherwise the new box becomes current before
            // the previous one is unchecked, so the resulting Unchecked handler sees a non-current
            // sender and raises SelectionChanged instead of re-checking it. A switch therefore
            // raises SelectionChanged twice.
            if (!_isMultipleSelectAllowed && _currentChecked != sender)
            {
                var previouslyChecked = _currentChecked;

                _currentChecked = (CheckBox)sender;

                if (previouslyChecked != null)
                {
                    previouslyChecked.IsChecked = false;
                }
            }

            OnSelectionChanged(new SelectionChangedArgs(GetSelected()));
        }

        private void SelectedCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking the current box in single-select mode is undone, which fires Checked
            // again with the same sender and raises SelectionChanged there, so the user cannot
            // empty the selection.
            if (!_isMultipleSelectAllowed && _currentChecked == sender)
            {
                _currentChecked.IsChecked = true;
            }
            else
            {
                OnSelectionChanged(new SelectionChangedArgs(GetSelected()));
            }
        }

        public List<Champion> GetSelected()
        {
            var result = new List<Champion>();

            ChampionIterator((champion, checkBox) =>
            {
                // IsChecked is nullable for three-state boxes; only true counts as selected.
                if (checkBox.IsChecked.HasValue && checkBox.IsChecked.Value)
                {
                    result.Add(champion);
                }
            });

            return result;
        }

        public void SetFilter(string[] filters)
        {
            CheckBox firstVisibleCheckBox = null;
            bool isSelectedChampionVisible = false;
            // With no terms every champion matches, but firstVisibleCheckBox stays null, so the
            // selection is left alone.
            bool isFilterEmpty = filters.Length == 0;

            ChampionIterator((champion, checkBox) =>
            {
                bool championMatchesFilter = isFilterEmpty;

                foreach (var filter in filters)
                {
                    // Terms are compared with the lower-cased name, so a term containing
                    // upper-case letters never matches; the first matching term ends the loop.
                    if (champion.Name.ToLower().Contains(filter))
                    {
                        if (checkBox.IsChecked.Value) //If is checked
                        {
                            isSelectedChampionVisible = true;
                        }

                        if (firstVisibleCheckBox == null)
                        {
                            firstVisibleCheckBox = checkBox;
                        }

                        championMatchesFilter = true;
                        break;
                    }
                }

                if (championMatchesFilter)
                    checkBox.Visibility = Visibility.Visible;
                else
                    checkBox.Visibility = Visibility.Collapsed;
            });

            // In single-select mode, if the checked champion was filtered out, the first visible
            // match in item order is checked, which unchecks the old one through
            // SelectedCheckBox_Checked.
            if (!_isMultipleSelectAllowed && !isSelectedChampionVisible && firstVisibleCheckBox != null)
            {
                firstVisibleCheckBox.IsChecked = true;
            }
        }

        private void ChampionIterator(Action<Champion, CheckBox> action)
        {
            // Only containers the generator has already created are visited, so items not yet
            // generated are skipped for every caller.
            foreach (Champion champion in ChampionsItemsControl.Items)
            {
                ContentPresenter item = ChampionsItemsControl.ItemContainerGenerator.ContainerFromItem(champion) as ContentPresenter;

                if (item == null)
                    continue;

                // The presenter's first visual child is expected to be the template's CheckBox;
                // anything else is skipped.
                DependencyObject dependencyObject = VisualTreeHelper.GetChild(item, 0);

                if (dependencyObject == null)
                    continue;

                CheckBox checkBox = dependencyObject as CheckBox;
                if (checkBox != null)
                {
                    action(champion, checkBox);
                }
            }
        }

        #region Events
        /// <summary>
        /// Occurs when a property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged" />.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Occurs when the selection changed.
        /// </summary>
        public event SelectionChanged SelectionChanged;

        /// <summary>
        /// Raises the <see cref="SelectionChanged" />.
        /// </summary>
        /// <param name="e">The event args.</param>
        protected virtual void OnSelectionChanged(SelectionChangedArgs e)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }
        }
        #endregion
    }
}
