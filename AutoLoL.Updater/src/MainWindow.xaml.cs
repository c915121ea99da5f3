/*
 * Finds, downloads and installs the newest AutoLoL update, then lets the user start AutoLoL. The
 * constructor starts the prepare worker, which checks that AutoLoL exists and is not running,
 * reads its installed file version and picks the newest higher version from the update XML. Its
 * completion handler starts the WebClient download, and a successful download starts the install
 * worker, which extracts the zip over the working folder and deletes it. The workers set
 * _currentUpdate and _elements on a background thread, and the completion handlers read them on
 * the UI thread. Status lines from both workers go through Worker_ProgressChanged.
 */
namespace AutoLoL.Updater
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Net;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Xml;
    using System.Xml.Linq;
    using System.IO;

    using Ionic.Zip;

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region PRIVATE FIELDS

        /// <summary>
        /// A relative path, so the updater works on the AutoLoL executable in the current working
        /// directory.
        /// </summary>
        private const string AUTOLOL_PATH = "AutoLoL.exe";
        /// <summary>
        /// A static initializer, so the nocache query value is built from the current date once,
        /// when the class is first used, and then stays the same for the rest of the run.
        /// </summary>
        private static string UPDATES_URL = "http://updates.example/apps/autolol/updates/Updates2.xml" + "?nocache=" + DateTime.Now.ToShortDateString();
        /// <summary>
        /// The downloaded archive goes to this path in the working directory; Clean deletes it at
        /// the start of each prepare run and after a successful install.
        /// </summary>
        private const string TEMP_UPDATE_PATH = "Update.zip";
        /// <summary>
        /// The last download percentage written to the status box, used to throttle progress lines;
        /// StartDownload resets it to 0.
        /// </summary>
        private int _lastDownloadReport;
        private WebClient _webClient;
        /// <summary>
        /// The newest update found by the prepare worker and read by its completion handler to
        /// start the download.
        /// </summary>
        private Update _currentUpdate;

        private BackgroundWorker _prepareWorker;
        private BackgroundWorker _installWorker;

        /// <summary>
        /// The controls to show when a worker finishes. A worker sets this on its thread, and the
        /// matching RunWorkerCompleted handler passes it to ShowElements.
        /// </summary>
        private FrameworkElement[] _elements;

        #endregion

        #region CONSTRUCTOR

        public MainWindow()
        {
            InitializeComponent();

            _prepareWorker = new BackgroundWorker();
            _prepareWorker.WorkerReportsProgress = true;
            // Both workers send progress to the same handler, which appends each UserState string
            // to the status box on the UI thread.
            _prepareWorker.DoWork += new DoWorkEventHandler(PrepareWorker_DoWork);
            _prepareWorker.ProgressChanged += new ProgressChangedEventHandler(Worker_ProgressChanged);
            _prepareWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(PrepareWorker_RunWorkerCompleted);

            _webClient = new WebClient();
            _webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(WebClient_DownloadProgressChanged);
            _webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(WebClient_DownloadFileCompleted);

            _installWorker = new BackgroundWorker();
            _installWorker.WorkerReportsProgress = true;
            _installWorker.DoWork += new DoWorkEventHandler(InstallWorker_DoWork);
            _installWorker.ProgressChanged += new ProgressChangedEventHandler(Worker_ProgressChanged);
            _installWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(InstallWorker_RunWorkerCompleted);

            // Called last, so the workers and the web client already have their handlers attached
            // when the first run begins.
            StartPrepare();
        }

        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Starts the prepare work for the update.
        /// </summary>
        private void StartPrepare()
        {
            if (!_prepareWorker.IsBusy || _webClient.IsBusy || _installWorker.IsBusy)
            {
                // Shows only the wait panel and clears the status box before a run, so the Restart
                // button begins with an empty log.
                ShowElements(WaitStackPanel);
                StatusTextBox.Text = "";
                _prepareWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Does the prepare work for the update.
        /// </summary>
        private void PrepareWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Removes an archive left over from an earlier run before anything else happens.
                Clean();
                _prepareWorker.ReportProgress(0, "Starting updater...");
                Thread.Sleep(300);

                if (!DoesAutoLoLExist())
                    throw new Exception(string.Format("Unable to find '{0}'", AUTOLOL_PATH));

                if (IsAutoLoLRunning())
                    throw new Exception("AutoLoL appears to be running, please close AutoLoL before updating");

                _prepareWorker.ReportProgress(0, "Retrieving installed version...");
                Thread.Sleep(300);

                // A missing or malformed file version makes the Version constructor throw, and the
                // catch block below reports that as an error.
                Version installedVersion = new Version(FileVersionInfo.GetVersionInfo(AUTOLOL_PATH).FileVersion);
                _prepareWorker.ReportProgress(0, "   Installed version: v" + installedVersion);

                Thread.Sleep(300);
                _prepareWorker.ReportProgress(0, "Downloading update information...");
                Thread.Sleep(300);
                // Keeps only versions higher than the installed one, newest first. For example,
                // installed 1.2.0 with updates 1.1, 1.3 and 1.4 gives [1.4, 1.3], so First picks
                // 1.4 and 1.3 is skipped.
                List<Update> lastVersions = GetUpdates().Where(c => c.Version > installedVersion).OrderByDescending(c => c.Version).ToList();

                _prepareWorker.ReportProgress(0, "Checking for latest update...");
                Thread.Sleep(300);
                if (lastVersions.Count > 0)
                {
                    _currentUpdate = lastVersions.First();

                    _prepareWorker.ReportProgress(0, "   Latest version: v" + _currentUpdate.Version);
                    Thread.Sleep(300);

                    _prepareWorker.ReportProgress(0, "Contacting download server...");
                    // Keeps the wait panel visible after the worker finishes, because the download
                    // starts right away.
                    _elements = new FrameworkElement[] { WaitStackPanel };
                    e.Result = true;
                }
                else
                {
                    // No newer version exists, so only the launch button is offered.
                    _prepareWorker.ReportProgress(0, "No updates are available!");
                    _elements = new FrameworkElement[] { LaunchButton };
                    e.Result = false;
                }
                
            }
            catch (Exception ex)
            {
                // Any failure in the steps above ends here and offers both Restart and Launch. The
                // download does not start, because Result is false.
                _elements = new FrameworkElement[] { RestartButton, LaunchButton };
                _prepareWorker.ReportProgress(0, "An unexpected error occured =(");
                _prepareWorker.ReportProgress(0, "");
                _prepareWorker.ReportProgress(0, "Please try again by restarting the updater or download the latest version from CodePlex (http://autolol.codeplex.com/).");
                _prepareWorker.ReportProgress(0, "We are sorry for the inconvenience.");
                _prepareWorker.ReportProgress(0, "");
                _prepareWorker.ReportProgress(0, "Error report:");
                _prepareWorker.ReportProgress(0, ex.ToString());
                e.Result = false;
            }
        }

        /// <summary>
        /// Deals with what happens after the prepare worker has finished.
        /// </summary>
        private void PrepareWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ShowElements(this._elements);
            // Starts the download only when the worker set Result to true, which happens only when
            // a newer update was found.
            if (e.Result is bool && (bool)e.Result)
            {
                StartDownload(new Uri(_currentUpdate.Url), TEMP_UPDATE_PATH);
            }
        }

        /// <summary>
        /// Starts the downloading of a new update.
        /// </summary>
        private void StartDownload(Uri address, string fileName)
        {
            StatusTextBox.Text += "Downloading update..." + Environment.NewLine;
            StatusTextBox.ScrollToEnd();
            // Runs on the UI thread, so it pauses the window for 300 ms before the download
            // starts.
            Thread.Sleep(300);
            _lastDownloadReport = 0;
            try
            {
                // Only errors thrown while starting the download are caught here. Errors during
                // the transfer arrive in WebClient_DownloadFileCompleted as e.Error.
                _webClient.DownloadFileAsync(address, fileName);
            }
            catch (Exception ex)
            {
                StatusTextBox.Text += "An unexpected error occured =(" + Environment.NewLine;
                StatusTextBox.Text += "" + Environment.NewLine;

                StatusTextBox.Text += "Please try again by restarting the updater or download the latest version from CodePlex (http://autolol.codeplex.com/)." + Environment.NewLine;
                StatusTextBox.Text += "We are sorry for the inconvenience." + Environment.NewLine;
                StatusTextBox.Text += "" + Environment.NewLine;
                StatusTextBox.Text += "Error report:" + Environment.NewLine;
                StatusTextBox.Text += ex.ToString() + Environment.NewLine;
                StatusTextBox.ScrollToEnd();
                ShowElements(this.RestartButton, this.LaunchButton);
            }
            
        }

        /// <summary>
        /// Reports the progress of the download.
        /// </summary>
        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // Writes a line only when progress is more than 20 points past the last line. Starting
            // from 0, a line appears at 21 percent or higher, and the next one after passing 41
            // percent.
            if (e.ProgressPercentage > _lastDownloadReport + 20)
            {
                _lastDownloadReport = e.ProgressPercentage;

                StatusTextBox.Text += "   Download progress: " + e.ProgressPercentage + "%" + Environment.NewLine;
                StatusTextBox.ScrollToEnd();
            }
        }

        /// <summary>
        /// Deals with what happens after the download has completed.
        /// </summary>
        private void WebClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // The install starts only after a download without errors. On failure the archive is
            // not extracted, and Restart and Launch are shown.
            if (e.Error == null)
                _installWorker.RunWorkerAsync();
            else
            {
                StatusTextBox.Text += "An unexpected error occured =(" + Environment.NewLine;
                StatusTextBox.Text += "" + Environment.NewLine;

                StatusTextBox.Text += "Please try again by restarting the updater or download the latest version from CodePlex (http://autolol.codeplex.com/)." + Environment.NewLine;
                StatusTextBox.Text += "We are sorry for the inconvenience." + Environment.NewLine;
                StatusTextBox.Text += "" + Environment.NewLine;
                StatusTextBox.Text += "Error report:" + Environment.NewLine;
                StatusTextBox.Text += e.Error.ToString() + Environment.NewLine;
                StatusTextBox.ScrollToEnd();
                ShowElements(this.RestartButton, this.LaunchButton);
            }
        }

        /// <summary>
        /// Does the install work of the update.
        /// </summary>
        private void InstallWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Checked again before extracting, because AutoLoL could have been started during
                // the download, and its running files would be overwritten.
                if (!DoesAutoLoLExist())
                    throw new Exception(string.Format("Unable to find '{0}'", AUTOLOL_PATH));

                if (IsAutoLoLRunning())
                    throw new Exception("AutoLoL appears to be running, please close AutoLoL before updating");

                _installWorker.ReportProgress(0, "Extracting update...");
                Thread.Sleep(300);
                bool hasExtractErrors = false;
                // The full working folder path with exactly one trailing separator. For example,
                // C:\App becomes C:\App\, so a file in C:\AppX\ does not pass the StartsWith test
                // below.
                string installPath = Path.GetFullPath(".").TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                using (ZipFile zip = ZipFile.Read(TEMP_UPDATE_PATH))
                {
                    foreach (ZipEntry zipEntry in zip)
                    {
                        // The entry name is resolved against the working directory, the same base
                        // as installPath, so an entry containing ".." segments resolves to a path
                        // outside it.
                        string name = zipEntry.FileName;
                        try
                        {
                            // An entry whose path leads out of the install folder is not extracted.
                            if (!Path.GetFullPath(name).StartsWith(installPath, StringComparison.OrdinalIgnoreCase))
                                throw new Exception(string.Format("'{0}' lies outside the install folder", name));

                            // Existing files are replaced without asking, so the update overwrites
                            // the installed files in place.
                            zipEntry.Extract(ExtractExistingFileAction.OverwriteSilently);
                            _installWorker.ReportProgress(0, "   Extracted: " + name);
                        }
                        catch (Exception)
                        {
                            _installWorker.ReportProgress(0, "   Error extracting file: " + name);
                            // A failed entry does not stop the loop; the other entries are still
                            // extracted, and the failure is recorded for the check after the loop.
                            hasExtractErrors = true;
                        }
                    }
                }

                // The whole install is reported as failed when any entry failed, although the
                // files already extracted stay on disk and the archive is kept.
                if (hasExtractErrors)
                    throw new Exception("Not every file of the update could be extracted");

                _installWorker.ReportProgress(0, "Cleaning up...");
                Thread.Sleep(300);
                Clean();

                _installWorker.ReportProgress(0, "Update installed!");
                // On success only Launch is offered; on failure the catch block offers Launch and
                // Restart.
                _elements = new FrameworkElement[] { LaunchButton };
                
            }
            catch (Exception ex)
            {
                _installWorker.ReportProgress(0, "An unexpected error occured =(");
                _installWorker.ReportProgress(0, "");
                _installWorker.ReportProgress(0, "Please try again by restarting the updater or download the latest version from CodePlex (http://autolol.codeplex.com/).");
                _installWorker.ReportProgress(0, "We are sorry for the inconvenience.");
                _installWorker.ReportProgress(0, "");
                _installWorker.ReportProgress(0, "Error report:");
                _installWorker.ReportProgress(0, ex.ToString());
                _elements = new FrameworkElement[] { LaunchButton, RestartButton };
            }
        }

        /// <summary>
        /// Deals with what happens after the install worker has finished.
        /// </summary>
        private void InstallWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ShowElements(this._elements);
        }

        /// <summary>
        /// Shows progress in the status textbox.
        /// </summary>
        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Every ReportProgress call in this class passes a string as UserState, and each one
            // becomes a separate line.
            this.StatusTextBox.Text += e.UserState.ToString() + Environment.NewLine;
            this.StatusTextBox.ScrollToEnd();
        }

        /// <summary>
        /// Returns if the AutoLoL process file exists.
        /// </summary>
        private bool DoesAutoLoLExist()
        {
            if (!File.Exists(AUTOLOL_PATH))
                return false;
            return true;
        }

        /// <summary>
        /// Returns if the AutoLoL process is running.
        /// </summary>
        private bool IsAutoLoLRunning()
        {
            // Compares the process name, without its extension, exactly and case-sensitively,
            // against every process on the machine.
            if (Process.GetProcesses().Where(c => c.ProcessName.Equals("AutoLoL")).Count() > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Returns all (valid) updates from the xml file.
        /// </summary>
        private List<Update> GetUpdates()
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            // DTD declarations in the downloaded XML are skipped instead of making the reader
            // throw.
            settings.DtdProcessing = DtdProcessing.Ignore;
            XDocument xDoc;
            using (XmlReader reader = XmlReader.Create(UPDATES_URL, settings))
                xDoc = XDocument.Load(reader);
            // Entries without both a version and a url attribute are dropped. A malformed version
            // string throws out of this method and is reported by the prepare worker's catch
            // block.
            return xDoc.Root.Elements("update").Where(c => c.Attribute("version") != null && c.Attribute("url") != null).Select(u => new Update()
            {
                Version = new Version(u.Attribute("version").Value),
                Url = u.Attribute("url").Value
            }).ToList();
            
        }

        /// <summary>
        /// Remove unnecessary files.
        /// </summary>
        private void Clean()
        {
            try
            {
                // A failed delete is ignored, so cleanup never stops a prepare or install run.
                if (File.Exists(TEMP_UPDATE_PATH))
                    File.Delete(TEMP_UPDATE_PATH);
            }
            catch { }
        }

        /// <summary>
        /// Restarts the updater.
        /// </summary>
        private void RestartButton_Click(object sender, RoutedEventArgs e)
        {
            // Runs the whole check again from the start, including a fresh read of the update
            // list.
            StartPrepare();
        }

        /// <summary>
        /// Allows the user to launch AutoLoL.
        /// </summary>
        private void AutoLoLButton_Click(object sender, RoutedEventArgs e)
        {
            // When the executable is missing, the click does nothing and the window stays open.
            if (File.Exists(AUTOLOL_PATH))
            {
                Process.Start(AUTOLOL_PATH);
                this.Close();
            }
        }

        /// <summary>
        /// Shows only the UIElements given in the collection, hides all other controls.
        /// </summary>
        private void ShowElements(params UIElement[] elements)
        {
            // Collapses all three controls first, so only the controls passed in are visible
            // afterwards; a null array leaves all three hidden.
            LaunchButton.Visibility = RestartButton.Visibility = WaitStackPanel.Visibility = Visibility.Collapsed;
            if (elements != null)
            {
                foreach (UIElement uiElement in elements)
                    uiElement.Visibility = Visibility.Visible;
            }
        }

        #endregion
    }

    /// <summary>
    /// Update Object
    /// </summary>
    public class Update
    {
        /// <summary>
        /// Version of this update.
        /// </summary>
        public Version Version { get; set; }

        /// <summary>
        /// Download URL of this update.
        /// </summary>
        public string Url { get; set; }
    }
}
