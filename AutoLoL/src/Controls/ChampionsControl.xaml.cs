using AutoLoL.Entities;
using AutoLoL.Logic;
using AutoLoL.Logic.Factories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AutoLoL.Controls
{
    /// <summary>
    /// Lógica de interacción para ChampionsControl.xaml
    /// </summary>
    public partial class ChampionsControl : UserControl
    {
        public string Filter
        {
            get { return (string)GetValue(FilterProperty); }
            // Bindings and styles call SetValue directly, so this refresh runs only when code
            // assigns the property itself.
            set { SetValue(FilterProperty, value); FilterChanged(); }
        }
        public static DependencyProperty FilterProperty =
            DependencyProperty.Register("Filter", typeof(string), typeof(ChampionsControl));

        public ChampionsControl()
        {
            InitializeComponent();

            ChampionsItemsControl.ItemsSource = ChampionFactory.Instance.GetAll();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Item containers exist once the control has loaded, so a filter set earlier is
            // applied here.
            FilterChanged();
        }

        private void FilterChanged()
        {
            if (Filter != null)
            {
                // Splits on spaces and drops empty entries, so "ashe annie" gives two names. An
                // empty or all-space filter hides every portrait.
                List<string> filters = Filter.Split(new char[] { ' '}, StringSplitOptions.RemoveEmptyEntries).ToList();
                ChampionIterator((Champion champion, Image image) =>
                {
                    // Only the champion name is lowercased, so filter words must already be
                    // lowercase and match a whole name.
                    string name = champion.Name.ToLower();

                    if (filters.Contains(name))
                    {
                        image.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        image.Visibility = Visibility.Collapsed;
                    }
                });
            }
        }

        //Note: this function must not modify the Champions ObservableCollection
        /// <summary>
        /// Used to obtain the image for every champion
        /// </summary>
        /// <param name="action"></param>
        private void ChampionIterator(Action<Champion, Image> action)
        {
            foreach (Champion champion in ChampionsItemsControl.Items)
            {
                ContentPresenter uiElement = ChampionsItemsControl.ItemContainerGenerator.ContainerFromItem(champion) as ContentPresenter;

                // A container not generated or templated yet is skipped; Loaded applies the
                // filter again.
                if (uiElement == null || VisualTreeHelper.GetChildrenCount(uiElement) == 0)
                    continue;

                // Takes the root of the item template, which is the Image.
                DependencyObject child = VisualTreeHelper.GetChild(uiElement, 0);
                if (child != null)
                {
                    Image image = child as Image;
                    if (image != null)
                    {
                        action(champion, image);
                    }
                }
            }
        }
    }
}
