using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AutoLoL.Entities;
using AutoLoL.Logic.Parsers;

namespace AutoLoL.Controls
{
    /// <summary>
    /// One mastery tree: its masteries placed by row and column, each with its icon and rank. A
    /// left click adds a rank and a right click removes one, as the tree's rules allow.
    /// </summary>
    public partial class MasteryTreeControl : UserControl
    {
        /// <summary>
        /// Icon side in device-independent units; each row adds 20 for the rank text and each
        /// column adds 10 for spacing.
        /// </summary>
        private const double MASTERY_SIZE = 48;

        private MasteryTree _masteryTree;

        public MasteryTreeControl(MasteryTree masteryTree)
        {
            InitializeComponent();

            _masteryTree = masteryTree;
            NameTextBlock.Text = masteryTree.Name;

            // The grid size comes from the largest indices: rows 0 to 3 give 4 rows. Max throws on
            // a tree with no masteries.
            var rowCount = masteryTree.Masteries.Max(m => m.Row) + 1;
            var columnCount = masteryTree.Masteries.Max(m => m.Column) + 1;

            for (int i = 0; i < rowCount; i++)
            {
                MasteriesGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(MASTERY_SIZE + 20) });
            }

            for (int i = 0; i < columnCount; i++)
            {
                MasteriesGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(MASTERY_SIZE + 10) });
            }

            foreach (var mastery in masteryTree.Masteries)
            {
                AddMastery(mastery);
            }

            UpdatePoints();
        }

        private void AddMastery(Mastery mastery)
        {
            var image = new Image()
            {
                Width = MASTERY_SIZE,
                Height = MASTERY_SIZE,
                Source = ImageParser.FileToBitmapImage(mastery.IconPath, true)
            };

            var rankTextBlock = new TextBlock() { HorizontalAlignment = HorizontalAlignment.Center };

            // A transparent background makes the whole panel take clicks, not just the image and
            // the text.
            var panel = new StackPanel()
            {
                Background = System.Windows.Media.Brushes.Transparent,
                ToolTip = mastery.Name + "\n" + string.Join("\n", mastery.Descriptions)
            };
            panel.Children.Add(image);
            panel.Children.Add(rankTextBlock);
            Grid.SetRow(panel, mastery.Row);
            Grid.SetColumn(panel, mastery.Column);
            MasteriesGrid.Children.Add(panel);

            // The tree decides whether a rank may be added or removed; the view changes only
            // through PropertyChanged.
            panel.MouseLeftButtonUp += (sender, e) => _masteryTree.AddRank(mastery);
            panel.MouseRightButtonUp += (sender, e) => _masteryTree.RemoveRank(mastery);

            // Ranks also change from outside (an import), so the view follows the mastery.
            PropertyChangedEventHandler update = (sender, e) =>
            {
                rankTextBlock.Text = mastery.Rank + "/" + mastery.MaxRank;
                image.Opacity = mastery.Rank > 0 ? 1.0 : 0.5;
                // Refreshed on every change, because one mastery's rank changes the tree's total.
                UpdatePoints();
            };
            mastery.PropertyChanged += update;
            // Run once so the rank and opacity show before any change happens.
            update(mastery, null);
        }

        private void UpdatePoints()
        {
            PointsTextBlock.Text = _masteryTree.Points.ToString();
        }
    }
}
