/*
 * Dialog for picking one summoner spell from the full list supplied by SummonerSpellFactory. The
 * constructor binds that list, and once the window has loaded a helper walks each spell's
 * generated visuals to hide the overlay rectangle on spells passed in as improved. Clicking a
 * spell's image or rectangle stores it in SelectedSpell and closes; None stores a placeholder
 * spell named "None", and Cancel leaves null, so callers can tell the three outcomes apart.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using AutoLoL.Entities;
using AutoLoL.Logic.Factories;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace AutoLoL.Dialogs
{
    /// <summary>
    /// Interaction logic for SummonerSpellDialog.xaml
    /// </summary>
    public partial class SummonerSpellDialog
    {
        public SummonerSpell SelectedSpell { get; private set; }
        /// <summary>
        /// Spells whose overlay gets collapsed on load; null means every overlay stays visible.
        /// </summary>
        private SummonerSpell[] _improved;

        public SummonerSpellDialog(Window owner, SummonerSpell[] improved = null)
        {
            InitializeComponent();

            Owner = owner;

            CancelButton.IsDefault = true;
            CancelButton.IsCancel = true;

            // The spell list is built with the mastery factory passed in.
            var summonerSpells = SummonerSpellFactory.Instance.GetAll(MasteryFactory.Instance);
            SpellsItemsControl.ItemsSource = summonerSpells;

            _improved = improved;
        }

        /// <summary>
        /// Runs on load because item containers exist only after the ItemsControl has generated
        /// them; before that the iterator finds nothing.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SummonerSpellIterator((summonerSpell, image, rectangle) =>
            {
                if (_improved != null && _improved.Contains(summonerSpell))
                {
                    rectangle.Visibility = Visibility.Collapsed;
                }
            });
        }

        private void Spell_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SummonerSpellIterator((summonerSpell, image, rectangle) =>
            {
                // Both the image and its overlay rectangle are clickable, so the sender is matched
                // against either one.
                if (image == sender || rectangle == sender)
                {
                    SelectedSpell = summonerSpell;
                    Close();
                }
            });
        }

        private void NoneButton_Click(object sender, RoutedEventArgs e)
        {
            // A new object rather than null, so a caller can tell "no spell" from a cancelled
            // dialog.
            SelectedSpell = new SummonerSpell() { Name = "None" };
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            SelectedSpell = null;
            Close();
        }

        /// <summary>
        /// Runs the action for each spell whose template has produced a root element with an Image
        /// as first child and a Rectangle as second; spells whose container is missing or shaped
        /// differently are skipped.
        /// </summary>
        private void SummonerSpellIterator(Action<SummonerSpell, Image, Rectangle> action)
        {
            foreach (SummonerSpell summonerSpell in SpellsItemsControl.Items)
            {
                // Returns null for items whose container has not been generated yet, hence the
                // check below.
                ContentPresenter contentPresenter = SpellsItemsControl.ItemContainerGenerator.ContainerFromItem(summonerSpell) as ContentPresenter;
                if (contentPresenter != null)
                {
                    DependencyObject dep = VisualTreeHelper.GetChild(contentPresenter, 0);
                    if (dep != null)
                    {
                        // Children are taken by position, so the item template must keep the image
                        // first and the rectangle second.
                        DependencyObject child1 = VisualTreeHelper.GetChild(dep, 0);
                        DependencyObject child2 = VisualTreeHelper.GetChild(dep, 1);
                        if (child1 != null && child2 != null)
                        {
                            Image image = child1 as Image;
                            Rectangle rectangle = child2 as Rectangle;
                            if (image != null && rectangle != null)
                            {
                                action(summonerSpell, image, rectangle);
                            }
                        }
                    }
                }
            }

        }
    }

    
}
