/*
 * Runs the application's main window. The constructor wires up the settings tab, gives each
 * factory its repository, starts a 500 ms timer that drives automatic login, and begins an update
 * check on a background worker. When the window loads it insists on a valid game directory and
 * applies the stored settings. It then opens the news page and starts a second worker that loads
 * champion and item data; the data-dependent tabs are enabled only when that load succeeds. Saving
 * settings turns auto-chat on or off and sets the auto-login checkbox that each timer tick reads,
 * and pop-ups from the embedded browser are routed back here through a COM event sink.
 */
using AutoLoL.Controls;
using AutoLoL.Dialogs;
using AutoLoL.Entities;
using AutoLoL.Logic;
using AutoLoL.Logic.Automation;
using AutoLoL.Logic.Factories;
using AutoLoL.Logic.Repositories;
using AutoLoL.Shared;
using AutoLoL.Tabs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;
using System.Xml.Linq;
using msforms = System.Windows.Forms;

namespace AutoLoL
{
    public partial class MainWindow : Window
    {
        #region Member Variables

        /// <summary>
        /// Selecting this index is how BuildsButton_Click switches RootTabControl to the builds
        /// tab.
        /// </summary>
        private const int BUILDS_TAB_INDEX = 2;

        /// <summary>
        /// A Windows Forms timer raises Tick on the thread that created it, here the UI thread, so
        /// the tick handler can read AutoLoginCheckBox directly.
        /// </summary>
        private msforms.Timer _autoTimer = new msforms.Timer();
        private DateTime _checkAutoLoginAfter = DateTime.Now;
        private DateTime _checkLauncherAfter = DateTime.Now;
        private SettingsTab _settingsTab;
        private BuildsTab _buildsTab;
        private BackgroundWorker _updateBackgroundWorker;
        private BackgroundWorker _dataBackgroundWorker;
        /// <summary>
        /// Kept in a field so the event connection made in Window_Loaded stays attached while the
        /// window is open.
        /// </summary>
        private msforms.AxHost.ConnectionPointCookie _webBrowserEventsCookie;

        #endregion

        #region Constructors

        public MainWindow()
        {
            this.InitializeComponent();

            // Create SettingsTab
            _settingsTab = new SettingsTab();
            _settingsTab.OnSettingsSaved += SettingsTab_OnSettingsSaved;
            _settingsTab.OnBuildsImported += SettingsTab_OnBuildsImported;

            this.SettingsTabItem.Content = _settingsTab;

            // This call comes after _settingsTab is assigned because SetDataTabsEnabled writes
            // _settingsTab.ImportButtonEnabled.
            this.SetDataTabsEnabled(false);

            // Create AutoChatTab
            this.AutoChatTabItem.Content = new Tabs.AutoChatTab();

            // The repositories are set before the factory calls just below and before the data
            // worker asks for champions and items.
            ItemFactory.Instance.SetRepository(new RafItemRepository());
            ChampionFactory.Instance.SetRepository(new RafChampionRepository());
            MasteryFactory.Instance.SetRepository(new LocalMasteryRepository());
            SummonerSpellFactory.Instance.SetRepository(new LocalSummonerSpellRepository());

            // Masteries are requested before summoner spells, and the summoner spell GetAll is
            // given the mastery factory.
            MasteryFactory.Instance.GetMasteryBuild();
            SummonerSpellFactory.Instance.GetAll(MasteryFactory.Instance);

            // At 500 ms, the auto-login condition is checked twice a second for as long as the
            // window runs.
            _autoTimer.Interval = 500;
            _autoTimer.Tick += AutoTimer_Tick;
            _autoTimer.Start();

            // Check for updates
            _updateBackgroundWorker = new BackgroundWorker();
            _updateBackgroundWorker.DoWork += UpdateBackgroundWorker_DoWork;
            _updateBackgroundWorker.RunWorkerCompleted += UpdateBackgroundWorker_RunWorkerCompleted;
            // The update check starts at once, but the data worker is only created here. It starts
            // in Window_Loaded once a valid directory is known.
            _updateBackgroundWorker.RunWorkerAsync();

            _dataBackgroundWorker = new BackgroundWorker();
            _dataBackgroundWorker.DoWork += DataBackgroundWorker_DoWork;
            _dataBackgroundWorker.RunWorkerCompleted += DataBackgroundWorker_RunWorkerCompleted;

            this.Title = "AutoLoL v" + Constants.APPLICATION_VERSION.Major + "." + Constants.APPLICATION_VERSION.Minor + "." + Constants.APPLICATION_VERSION.Build;

            // A pending updater download is installed at every startup, not only when the user
            // asks to update.
            MainWindow.UpdateUpdater();
        }

        #endregion

        #region Events

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Picking a folder that fails validation leaves the loop condition true, so the dialog
            // opens again. Cancelling shuts the application down, and the return stops the rest of
            // this handler from running.
            while (!SettingsTab.IsValidLolDirectory(UserSettings.Instance.LolDirectory))
            {
                msforms.FolderBrowserDialog browseFolderDialog = new msforms.FolderBrowserDialog();
                browseFolderDialog.ShowNewFolderButton = false;
                browseFolderDialog.Description = "Please select your League of Legends installation directory.";

                msforms.DialogResult dialogResult = browseFolderDialog.ShowDialog();

                if (dialogResult == msforms.DialogResult.OK)
                {
                    string lolDirectory = browseFolderDialog.SelectedPath;

                    if (SettingsTab.IsValidLolDirectory(lolDirectory))
                    {
                        UserSettings.Instance.LolDirectory = lolDirectory;
                        UserSettings.Instance.Save();

                        break;
                    }
                }
                else
                {
                    App.Current.Shutdown();

                    return;
                }
            }

            if (UserSettings.Instance.IsAutorunEnabled)
            {
                this.LaunchLeagueOfLegends();
            }

            if (UserSettings.Instance.FirstRun)
            {
                this.FirstRunContentControl.Visibility = Visibility.Visible;

                UserSettings.Instance.FirstRun = false;
                UserSettings.Instance.Save();
            }

            // The tab is first refreshed from the stored settings, and then the save handler runs
            // as if a save had just happened, so auto-chat and the auto-login checkbox match the
            // settings at startup.
            _settingsTab.UpdateFromUserSettings();
            this.SettingsTab_OnSettingsSaved();

            this.NewsWindowsFormsHost.Visibility = Visibility.Visible;
            this.WebBrowser.Navigate(Constants.NEWS_PAGE_URL);
            // Navigate has created the ActiveX control, so its pop-ups can now be sent to
            // WebBrowser_NewWindow3.
            _webBrowserEventsCookie = new msforms.AxHost.ConnectionPointCookie(this.WebBrowser.ActiveXInstance, new WebBrowserEvents(this), typeof(DWebBrowserEvents2));

            // Started last, so the data load never begins when the user cancels the directory
            // prompt.
            _dataBackgroundWorker.RunWorkerAsync();
        }

        private void DataBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // This will a while, do it async
            ChampionFactory.Instance.GetAll();
            ItemFactory.Instance.GetAll();
        }

        private void DataBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Without the game data the Builds and Models tabs stay disabled.
            if (e.Error != null)
            {
                // The dialog is modal and the tabs stay in their disabled, loading state.
                new ExceptionDialog(e.Error).ShowDialog();
                return;
            }

            this.SetDataTabsEnabled(true);
        }

        /// <summary>
        /// Turning the tabs off shows the loading placeholders, and turning them on hides them.
        /// Each enable builds new BuildsTab and ModelTab instances, so _buildsTab always refers to
        /// the tab on screen.
        /// </summary>
        private void SetDataTabsEnabled(bool isEnabled)
        {
            this.BuildsButton.IsEnabled = isEnabled;
            this.BuildsTabItem.IsEnabled = isEnabled;
            this.ModelTabItem.IsEnabled = isEnabled;

            Visibility loadingControlVisibility = (isEnabled ? Visibility.Collapsed : Visibility.Visible);
            this.LoadingContentControl.Visibility = loadingControlVisibility;
            this.BuildsTabLoadingControl.Visibility = loadingControlVisibility;
            this.ModelTabLoadingControl.Visibility = loadingControlVisibility;

            _settingsTab.ImportButtonEnabled = isEnabled;

            if (isEnabled)
            {
                _buildsTab = new BuildsTab();

                this.BuildsTabItem.Content = _buildsTab;
                this.ModelTabItem.Content = new ModelTab();
            }
            else if (!isEnabled)
            {
                this.BuildsTabItem.Content = null;
                this.ModelTabItem.Content = null;
            }
        }

        private void UpdateBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Starting at false means any failure caught below reports that no update exists,
            // whether it is a failed download, malformed XML or a version string that cannot be
            // parsed.
            e.Result = false;

            try
            {
                XDocument updatesDocument = XDocument.Load(Constants.UPDATES_URL);

                // Entries that lack either attribute are skipped rather than failing the whole
                // list.
                List<Update> updates = updatesDocument.Root.Elements("update")
                    .Where(c => c.Attribute("version") != null && c.Attribute("url") != null)
                    .Select(u => new Update()
                    {
                        Version = new Version(u.Attribute("version").Value),
                        Url = u.Attribute("url").Value
                    }).ToList();

                // With the application at 1.2.3, an entry with version 1.3.0 compares greater and
                // sets the result to true.
                if (updates.Where(c => c.Version > Constants.APPLICATION_VERSION).Any())
                {
                    e.Result = true;
                }
            }
            catch { }
        }

        private void UpdateBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The cast never sees null, because DoWork sets a bool before anything can throw and
            // catches every exception.
            bool isUpdateAvailable = (bool)e.Result;

            if (isUpdateAvailable)
            {
                this.UpdateContentControl.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Public and also called directly from Window_Loaded. The checkbox is enabled only when
        /// both the username and the encrypted password are non-empty. If it is already enabled,
        /// its checked state is left alone so a save does not reset the user's choice. Clearing
        /// either credential disables and unchecks it, which stops the timer's login attempts.
        /// </summary>
        public void SettingsTab_OnSettingsSaved()
        {
            if (UserSettings.Instance.IsAutoChatEnabled)
            {
                AutoChat.StartListening();
            }
            else
            {
                AutoChat.StopListening();
            }

            if (UserSettings.Instance.LolUsername.Length > 0 &&
                UserSettings.Instance.LolPasswordEncrypted.Length > 0)
            {
                if (!this.AutoLoginCheckBox.IsEnabled)
                {
                    this.AutoLoginCheckBox.IsEnabled = true;
                    this.AutoLoginCheckBox.IsChecked = UserSettings.Instance.IsAutoLoginEnabled;
                }
            }
            else
            {
                this.AutoLoginCheckBox.IsEnabled = false;
                this.AutoLoginCheckBox.IsChecked = false;
            }
        }

        private void SettingsTab_OnBuildsImported()
        {
            // The builds tab exists only after the data load has succeeded, so before then there
            // is nothing to rebuild.
            if (_buildsTab != null)
            {
                _buildsTab.CreateBuildsControl();
            }
        }

        private void CloseHyperlink_Click(object sender, RoutedEventArgs e)
        {
            this.FirstRunContentControl.Visibility = Visibility.Collapsed;
        }

        private void AutoTimer_Tick(object sender, EventArgs e)
        {
            try // An exception here crashes everything :o
            {
                // Each tick repeats the credential check, so clearing credentials in settings
                // takes effect within one interval.
                if (UserSettings.Instance.LolUsername.Length > 0 && 
                    UserSettings.Instance.LolPasswordEncrypted.Length > 0 && 
                    this.AutoLoginCheckBox.IsChecked.Value)
                {
                    if (AutoLogin.Login(false))
                    {
                        // A successful login unchecks the box, so the timer logs in once per
                        // launch. LaunchLeagueOfLegends checks it again for the next launch.
                        this.AutoLoginCheckBox.IsChecked = false;
                    }
                }
            }
            catch { }
        }

        private void BuildsButton_Click(object sender, RoutedEventArgs e)
        {
            this.RootTabControl.SelectedIndex = MainWindow.BUILDS_TAB_INDEX;
        }

        #region Updater Events

        private void UpdaterButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ConfirmDialog dialog = new ConfirmDialog(this, "Launching the updater will close AutoLoL, do you want to continue?", "Please confirm", true, "Ok", null);
                dialog.ShowDialog();

                // DialogResult is nullable, and only an explicit true goes on. A false or null
                // result does nothing.
                if (dialog.DialogResult.HasValue &&
                    dialog.DialogResult.Value)
                {
                    // Any downloaded updater is swapped in first so that the newest executable is
                    // the one started.
                    MainWindow.UpdateUpdater();

                    Process.Start("AutoLoL.Updater.exe");
                    this.Close();
                }
            }
            catch { }
        }

        /// <summary>
        /// Static so that it can run in the constructor. The old executable is deleted before the
        /// new file is moved into its name. If either step throws, the exception is ignored and the
        /// remaining file is left for a later call. Both paths are relative, so they resolve
        /// against the current working directory.
        /// </summary>
        public static void UpdateUpdater()
        {
            try
            {
                if (File.Exists("AutoLoL.Updater.new"))
                {
                    File.Delete("AutoLoL.Updater.exe");
                    File.Move("AutoLoL.Updater.new", "AutoLoL.Updater.exe");
                }
            }
            catch { }
        }

        #endregion

        private void LaunchButton_Click(object sender, RoutedEventArgs e)
        {
            this.LaunchLeagueOfLegends();
        }

        private void LaunchLeagueOfLegends()
        {
            bool hasLaunched = false;

            // Checking the box here lets the timer log in once the game's client is running.
            if (UserSettings.Instance.IsAutoLoginEnabled)
            {
                this.AutoLoginCheckBox.IsChecked = true;
            }

            try
            {
                // Try to launch normally
                if (!String.IsNullOrEmpty(UserSettings.Instance.LolDirectory))
                {
                    string launcherPath = Path.Combine(UserSettings.Instance.LolDirectory, "lol.launcher.exe");

                    if (File.Exists(launcherPath))
                    {
                        Process.Start(launcherPath);

                        // Set after Process.Start, so an exception thrown by Start shows the error
                        // dialog.
                        hasLaunched = true;
                    }
                }
            }
            catch { }

            // If all else fails...
            if (!hasLaunched)
            {
                ConfirmDialog dialog = new ConfirmDialog(this, "Unable to launch League of Legends. Make sure your you have correctly configured your Game Directory in the settings tab.", "Error", false, "Ok", null);
                dialog.ShowDialog();
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // Errors are ignored so a locked or missing log file never stops the window from
                // closing.
                if (File.Exists("maestro-server.log"))
                {
                    File.Delete("maestro-server.log");
                }
            }
            catch { }
        }

        #region Logo Events

        private void LolImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Process.Start("http://www.leagueoflegends.com/");
        }

        private void CodeplexImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Process.Start("http://project.example/");
        }

        #endregion

        #region Hyperlinks

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            // Marking the event handled stops the hyperlink from also navigating on its own.
            e.Handled = true;
        }

        private void WebBrowser_NewWindow3(ref object ppDisp, ref bool Cancel, uint dwFlags, string bstrUrlContext, string bstrUrl)
        {
            Uri uri;

            // Only absolute http or https addresses are opened in the default browser. A relative
            // string or another scheme such as mailto is dropped.
            if (Uri.TryCreate(bstrUrl, UriKind.Absolute, out uri) &&
                (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                Process.Start(uri.AbsoluteUri);
            }

            // Set in every case, so the browser control never opens a window of its own, even for
            // a rejected address.
            Cancel = true;
        }

        /// <summary>
        /// The NewWindow3 event of the browser control's event interface, which the WinForms
        /// WebBrowser does not expose.
        /// </summary>
        [ComImport, Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
        public interface DWebBrowserEvents2
        {
            /// <summary>
            /// Cancel and ppDisp are marshalled by reference, so the value the handler assigns to
            /// Cancel is returned to the browser control.
            /// </summary>
            [DispId(273)]
            void NewWindow3([In, Out, MarshalAs(UnmanagedType.IDispatch)] ref object ppDisp, [In, Out] ref bool Cancel, uint dwFlags, [MarshalAs(UnmanagedType.BStr)] string bstrUrlContext, [MarshalAs(UnmanagedType.BStr)] string bstrUrl);
        }

        /// <summary>
        /// With no class interface generated, the sink is exposed to COM only through
        /// DWebBrowserEvents2. The nested class can call the window's private handler directly.
        /// </summary>
        [ClassInterface(ClassInterfaceType.None)]
        public class WebBrowserEvents : DWebBrowserEvents2
        {
            private MainWindow _mainWindow;

            public WebBrowserEvents(MainWindow mainWindow)
            {
                _mainWindow = mainWindow;
            }

            public void NewWindow3(ref object ppDisp, ref bool Cancel, uint dwFlags, string bstrUrlContext, string bstrUrl)
            {
                _mainWindow.WebBrowser_NewWindow3(ref ppDisp, ref Cancel, dwFlags, bstrUrlContext, bstrUrl);
            }
        }

        #endregion

        private void TimersButton_Click(object sender, RoutedEventArgs e)
        {
            // Opened without blocking, and each click creates another dialog.
            OverlayTimersDialog timers = new OverlayTimersDialog();
            timers.Show();
        }

        #endregion
    }
}
