/*
 * Runs a small window of countdown entries. Each icon button adds a TimerInfo with a fixed
 * duration and icon to an observable list bound to the items control, and clicking an entry's
 * image removes it. Every five seconds a DispatcherTimer makes each entry re-announce its Progress
 * so the bound display refreshes. List changes resize the window while it is expanded, and
 * collapsing shrinks it to a fixed small size. The window can be dragged by a button and stops its
 * timer on close.
 */
using AutoLoL.Logic.Automation;
using AutoLoL.Shared;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Collections.Specialized;

namespace AutoLoL.Dialogs
{
    public partial class OverlayTimersDialog : Window
    {
        /// <summary>
        /// Height of the window with no entries; UpdateHeight adds the row height and the gap once
        /// for each entry.
        /// </summary>
        private const double BASE_HEIGHT = 73;
        private const double ITEM_HEIGHT = 24;
        private const double ITEM_SPACING = 3;

        public OverlayTimersDialog()
        {
            InitializeComponent();

            _timers = new ObservableCollection<TimerInfo>();
            _timer = new System.Windows.Threading.DispatcherTimer();
            _timer.Interval = new TimeSpan(0, 0, 5);
            _timer.Tick += Timer_Tick;
            _timer.IsEnabled = true;
            _timers.CollectionChanged += Timers_CollectionChanged;
            TimersItemsControl.ItemsSource = _timers;
            // Opening in the expanded state sets the initial width and height through the same
            // path the button uses.
            ExpandButton_Click(null, null);
        }

        private void UpdateHeight()
        {
            // While collapsed the height stays at the fixed 32, and the next expand recomputes it;
            // for two entries the result is 73 + 2*24 + 2*3 = 127.
            if (_isExpanded)
                this.Height = BASE_HEIGHT + (_timers.Count * ITEM_HEIGHT) + (Math.Max(0, _timers.Count) * ITEM_SPACING);
        }

        private void Timers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateHeight();
        }

        private void ExpandButton_Click(object sender, RoutedEventArgs e)
        {
            CollapseButton.Visibility = Visibility.Visible;
            ExpandButton.Visibility = Visibility.Hidden;
            this.Width = 212;
            _isExpanded = true;
            UpdateHeight();
        }

        private void CollapseButton_Click(object sender, RoutedEventArgs e)
        {
            CollapseButton.Visibility = Visibility.Hidden;
            ExpandButton.Visibility = Visibility.Visible;
            this.Width = 82;
            // Fixed collapsed size; UpdateHeight leaves it alone until the window is expanded
            // again.
            this.Height = 32;
            _isExpanded = false;
        }

        private void DragButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Releasing mouse capture and sending a non-client left-button-down on the caption
            // makes Windows treat the press as one on the title bar, so it moves the window with
            // the mouse.
            IntPtr handle = new WindowInteropHelper(this).Handle;
            Win32.ReleaseCapture();
            Win32.SendMessage(handle, Win32.WM_NCLBUTTONDOWN, Win32.HT_CAPTION, 0);
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Progress is computed on read, so raising its change event is all a refresh needs.
            foreach (var timerInfo in _timers)
            {
                timerInfo.Invalidate();
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            // Stopping the timer ends the five-second ticks once the window is gone.
            _timer.Stop();
            base.OnClosed(e);
        }

        private void IconButton_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                bool success = true;
                var entry = new TimerInfo() { StartDate = DateTime.Now };
                // The button's Tag picks the duration and icon; an unknown tag leaves success
                // false and adds nothing.
                switch (button.Tag.ToString())
                {
                    case "Baron":
                        // Durations are built from seconds, so 7 * 60 gives seven minutes.
                        entry.Duration = new TimeSpan(0, 0, 7 * 60);
                        entry.Icon = GetIcon("Baron.png");
                        break;
                    case "Dragon":
                        entry.Duration = new TimeSpan(0, 0, 6 * 60);
                        entry.Icon = GetIcon("Dragon.png");
                        break;
                    case "Golem":
                        entry.Duration = new TimeSpan(0, 0, 5 * 60);
                        entry.Icon = GetIcon("Golem.png");
                        break;
                    case "Lizard":
                        entry.Duration = new TimeSpan(0, 0, 5 * 60);
                        entry.Icon = GetIcon("Lizard.png");
                        break;
                    case "Ward":
                        entry.Duration = new TimeSpan(0, 0, 3 * 60);
                        entry.Icon = GetIcon("Ward.gif");
                        break;
                    default:
                        success = false;
                        break;
                }

                if (success)
                    _timers.Add(entry);
            }
        }
        private System.Windows.Media.Imaging.BitmapImage GetIcon(string file)
        {
            var bitmap = new System.Windows.Media.Imaging.BitmapImage();
            bitmap.BeginInit();
            // siteoforigin resolves against the application's launch location, so icons load from
            // its Data/Images/Icons folder rather than from embedded resources.
            bitmap.UriSource = new System.Uri(@"pack://siteoforigin:,,,/Data/Images/Icons/" + file);
            bitmap.EndInit();
            return bitmap;
        }

        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var image = sender as Image;
            if (image != null)
            {
                // The clicked image carries its entry in Tag; anything else is ignored.
                var timer = image.Tag as TimerInfo;
                if (timer != null)
                    _timers.Remove(timer);
            }
        }

        /// <summary>
        /// Its setters raise no notifications, so only Progress, through Invalidate, updates the
        /// bound view.
        /// </summary>
        class TimerInfo : INotifyPropertyChanged
        {
            #region Start

            private DateTime _startDate;
            public DateTime StartDate
            {
                get { return _startDate; }
                set { _startDate = value; }
            }

            private System.TimeSpan _duration;
            public System.TimeSpan Duration
            {
                get { return _duration; }
                set { _duration = value; }
            }

            private System.Windows.Media.Imaging.BitmapImage _icon;
            public System.Windows.Media.Imaging.BitmapImage Icon
            {
                get { return _icon; }
                set { _icon = value; }
            }

            #endregion Start

            #region Progress

            public double Progress
            {
                get
                {
                    // Percentage of the duration elapsed since StartDate; for example, 90 seconds
                    // into a 180-second entry gives 50.
                    var timeSinceStart = (DateTime.Now - StartDate).TotalSeconds;
                    return (timeSinceStart / Duration.TotalSeconds) * 100;
                }
            }

            #endregion Progress

            #region INotifyPropertyChanged

            public event PropertyChangedEventHandler PropertyChanged;
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            public void Invalidate()
            {
                OnPropertyChanged("Progress");
            }

            #endregion INotifyPropertyChanged
        }

        private System.Windows.Threading.DispatcherTimer _timer;
        private ObservableCollection<TimerInfo> _timers;
        private bool _isExpanded = false;
    }
}
