/*
 * Checks whether a newer product version is published and, if so, prepares a local Update folder
 * and hands the download to the update helper. CheckForUpdate is the entry point and expects the
 * names, version, culture and setup name to be set first through the write-only properties. It
 * waits for a network, reads the published version and compares it with ProductVersion. It then
 * cleans or creates the folder and calls DownloadUpdate with the shared Downloader. The outcome is
 * written with WriteRegistryEntry: 2 when no update is found, and 1 or 3 when the downloader
 * reports Completed or Failed.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CyvoTor.DownloadManager;

namespace CyvoTor
{
    /// <summary>
    /// Manages the update process.
    /// </summary>
    public sealed class UpdateManager : IUpdateManager
    {
        private string _title;
        private string _productShortName;
        private string _productVersion;
        /// <summary>
        /// Formatted with the product long name to give the key that holds the KeyData value.
        /// </summary>
        private const string RegSubKey = @"Software\Talnevel\{0}";
        private const string KeyData = "UpdateAvailable";
        private readonly IUpdateHelper _updateHelper;
        /// <summary>
        /// Retry budget for network waits. Starting at 1 allows two 5-second retries before giving
        /// up; it then resets to 0, so later checks get three.
        /// </summary>
        private int _retryCount = 1;

        /// <summary>
        /// Gets or sets the value which is to be used a the window title for progress dialog.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }
        

        private string _productLongName;
        private string _currentCulture;
        private string _productSetupName;
        private readonly IDownloader _downloader;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateManager"/> class.
        /// </summary>
        /// <param name="updateHelper">The update helper.</param>
        public UpdateManager(IUpdateHelper updateHelper)
        {
            _updateHelper = updateHelper;
            _downloader = new Downloader();
            // The handler records the download outcome as a KeyData value.
            _downloader.StateChanged += downloader_StateChanged;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateManager"/> class.
        /// </summary>
        public UpdateManager()
        {
            _updateHelper = new UpdateHelper();
            _downloader = new Downloader();
            _downloader.StateChanged += downloader_StateChanged;
        }

        #endregion Constructors

        #region ProductShortName setter

        /// <summary>
        /// Gets or sets the short name of the product.
        /// </summary>
        /// <value>The short name of the product.</value>
        public string ProductShortName
        {
            set { _productShortName = value; }
        }

        #endregion ProductShortName setter

        #region ProductVersion setter

        /// <summary>
        /// Gets or sets the product version.
        /// </summary>
        /// <value>The product version.</value>
        public string ProductVersion
        {
            set { _productVersion = value; }
        }

        #endregion ProductVersion setter

        #region ProductLongName setter

        /// <summary>
        /// Gets or sets the long name of the product.
        /// </summary>
        /// <value>The long name of the product.</value>
        public string ProductLongName
        {
            set { _productLongName = value; }
        }

        #endregion ProductLongName setter

        #region CurrentCulture setter

        /// <summary>
        /// Gets or sets the current culture.
        /// </summary>
        /// <value>The current culture.</value>
        public string CurrentCulture
        {
            set { _currentCulture = value; }
        }

        #endregion CurrentCulture setter

        #region ProductSetupName

        /// <summary>
        /// Gets or sets the name of the product setup.
        /// </summary>
        /// <value>The name of the product setup.</value>
        public string ProductSetupName
        {
            set { _productSetupName = value; }
        }

        #endregion ProductSetupName setter

        #region Methods

        /// <summary>
        /// Checks the for update.
        /// </summary>
        public void CheckForUpdate()
        {
            if (string.IsNullOrEmpty(_title))
            {
                // The default title applies only when none was set before the check.
                Title = "Downloading Software Update";
            }

            // With no network this can block for about 10 seconds on the first call, then returns
            // without writing any value.
            if (!IsNetworkAvailable())
            {
                return;
            }

            if (IsUpdateAvailable())
            {
                // The culture is applied only when an update will be downloaded.
                SetCurrentCulture();

                // The product data folder sits under the local application data folder and is
                // named by the long name; the download goes to its Update subfolder.
                var productDataPath =
                    string.Format(@"{0}\DeskShare Data\{1}",
                                  Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                  _productLongName);
                var localFilePath = Path.Combine(productDataPath, "Update");

                try
                {
                    if (_updateHelper.DirectoryExist(productDataPath))
                    {
                        // An existing product folder that cannot be accessed stops the update with
                        // a message.
                        if (!_updateHelper.IsFolderAccessible(productDataPath))
                        {
                            ShowAccessDeniedMessage();
                            return;
                        }

                        if (_updateHelper.DirectoryExist(localFilePath))
                        {
                            // Files left from an earlier download are removed before the new one.
                            var filesInDirectory = _updateHelper.GetFiles(localFilePath);
                            foreach (var file in filesInDirectory)
                            {
                                _updateHelper.DeleteFile(file);
                            }

                            // This is the only branch where the Update folder is checked for
                            // access and free space. The result may be another folder the user
                            // chose, or null.
                            localFilePath = ValidateFolderLocation(localFilePath);

                            // Null means access was denied or the low-space dialog was cancelled.
                            // Nothing is downloaded and no value is written.
                            if (string.IsNullOrEmpty(localFilePath))
                            {
                                return;
                            }
                        }
                        else
                        {
                            _updateHelper.CreateDirectory(localFilePath);
                        }
                    }
                    else
                    {
                        _updateHelper.CreateDirectory(productDataPath);
                        _updateHelper.CreateDirectory(localFilePath);
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    ShowAccessDeniedMessage();
                    return;
                }

                // localFilePath may now be a folder picked in LowDiskSpaceDialog rather than the
                // Update subfolder.
                _updateHelper.DownloadUpdate(_downloader,
                          new DownloadParameters(_productLongName, _productShortName, localFilePath, _productSetupName) { Title = _title });
            }
            else
            {
                // 2 is also written when the version lookup failed, because IsUpdateAvailable then
                // returns false.
                _updateHelper.WriteRegistryEntry(string.Format(RegSubKey, _productLongName), KeyData, "2");
            }
        }

        private void ShowAccessDeniedMessage()
        {
            _updateHelper.ShowMessageBox("Unable to download the application update.\nAccess denied to folder.\nPlease change its permissions and try again.", "Folder Access Denied", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private string ValidateFolderLocation(string directoryPath)
        {
            if (CheckIsAccessDeniedToFolder(directoryPath))
            {
                return null;
            }

            return GetPathWithAllowedDiskSpace(directoryPath);
        }

        private string GetPathWithAllowedDiskSpace(string directoryPath)
        {
            if (!IsDiskSpaceLowOn(directoryPath))
            {
                return directoryPath;
            }

            // The dialog starts from the root of the drive that is low on space and is disposed
            // once its choice has been read.
            using (var lowDiskSpaceDialog = new LowDiskSpaceDialog(_updateHelper.GetDirectoryRoot(directoryPath)))
            {
                if (_updateHelper.ShowDialog(lowDiskSpaceDialog) == DialogResult.OK)
                {
                    // The chosen folder is checked again, so the user is asked until a folder with
                    // enough space is picked or the dialog is cancelled.
                    return GetPathWithAllowedDiskSpace(lowDiskSpaceDialog.SelectedDirectory);
                }

                return null;
            }
        }

        private bool IsDiskSpaceLowOn(string directoryPath)
        {
            // Low means under 100 in the units GetFreeDiskSpace returns for the root of the drive
            // holding the folder.
            return
                _updateHelper.GetFreeDiskSpace(_updateHelper.GetDirectoryRoot(directoryPath)) < 100;
        }

        private bool CheckIsAccessDeniedToFolder(string directoryPath)
        {
            // An accessible folder passes silently; otherwise the user is told to pick another
            // folder.
            if (_updateHelper.IsFolderAccessible(directoryPath)) return false;

            _updateHelper.ShowMessageBox
                ("Access denied to folder.\nPlease select a different folder and try again.", "Folder Access Denied",
                 MessageBoxButtons.OK, MessageBoxIcon.Error);
            return true;
        }

        private bool IsUpdateAvailable()
        {
            try
            {
                // Reads the first Program_Version element of the document for the short name.
                // Without that element the method returns false.
                var xmlDocument = _updateHelper.GetPadFile(_productShortName);

                var versionNode = xmlDocument.GetElementsByTagName("Program_Version").Item(0);

                if (versionNode != null)
                {
                    var latestDsVersion = ParseVersion(versionNode.InnerText);

                    // Only a strictly greater version counts: 5.2.0 against 5.2 parses to equal
                    // versions and gives false.
                    return latestDsVersion > ParseVersion(_productVersion);
                }

            }
            catch (System.Net.WebException webException)
            {
                // The exception message is matched as text to choose between a firewall hint and a
                // connection hint. Either way no update is reported, and other exception types
                // propagate.
                if (webException.Message.Contains("The request failed with HTTP status 400: Bad Request."))
                {
                    MessageBox.Show(string.Format("Unable to connect to server.{0}Please check your firewall settings and try again.", Environment.NewLine), "Connection Problem", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    MessageBox.Show(string.Format("Unable to connect to server.{0}Please check your Internet connection and try again.", Environment.NewLine), "Connection Problem", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
            }
            return false;
        }

        private void SetCurrentCulture()
        {
            string currentCulture;
            // Maps two-letter codes to culture names; en and any unknown or null code give an
            // empty string.
            switch (_currentCulture)
            {
                case "en":
                    currentCulture = string.Empty;
                    break;

                case "es":
                    currentCulture = "es-ES";
                    break;

                case "de":
                    currentCulture = "de-DE";
                    break;

                case "fr":
                    currentCulture = "fr-FR";
                    break;

                case "pt":
                    currentCulture = "pt-PT";
                    break;

                case "it":
                    currentCulture = "it-IT";
                    break;

                default:
                    currentCulture = string.Empty;
                    break;
            }

            _updateHelper.SetCurrentCulture(currentCulture);
        }

        private static Version ParseVersion(string version)
        {
            var major = string.Empty;
            var minor = string.Empty;
            var patch = string.Empty;

            if (version.Contains("."))
            {
                var values = version.Split('.');

                switch (values.Length)
                {
                    case 2:
                        major = values[0];
                        minor = values[1];
                        patch = "0";
                        break;

                    case 3:
                    case 4:
                        major = values[0];
                        minor = values[1];
                        patch = values[2];
                        break;

                    default:
                        break;
                }

                return new Version(string.Format("{0}.{1}.{2}", major, minor, patch));
            }

            return new Version(string.Format("{0}.0.0", version));
        }

        private bool IsNetworkAvailable()
        {
            if (_updateHelper.IsNetworkConnectionAvailable())
            {
                return true;
            }

            // Same wait-and-retry pattern as in Downloader, with this class's own counter.
            return CanRetryConnection() && RetryConnection();
        }

        private bool CanRetryConnection()
        {
            if (_retryCount < 3)
            {
                _retryCount++;
                return true;
            }

            _retryCount = 0;
            return false;
        }

        private bool RetryConnection()
        {
            Thread.Sleep(5000);
            return IsNetworkAvailable();
        }
        #endregion Methods

        private void downloader_StateChanged(object sender, StateChangedEventArgs e)
        {
            // Only Completed and Failed write a value; Downloading is ignored.
            switch (e.DownloaderState)
            {
                case DownloaderState.Completed:
                    _updateHelper.WriteRegistryEntry(string.Format(RegSubKey, _productLongName), KeyData, "1");
                    break;

                case DownloaderState.Failed:
                    _updateHelper.WriteRegistryEntry(string.Format(RegSubKey, _productLongName), KeyData, "3");
                    break;
            }
        }
    }
}
