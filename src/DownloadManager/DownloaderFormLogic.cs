/*
 * Drives a download form from a downloader's events, with the form reached only through
 * IDownloaderForm so that it can be replaced. The constructor must come first, then
 * OnInitialization, which stores the downloader and parameters, points the downloader at the local
 * folder, subscribes the three handlers and sets the title. Only after that can OnLoaded start the
 * download or StopDownload be called. The downloader's handlers may run off the form's thread, so
 * every form change goes through InvokeOnForm. Progress fills in the form, completion closes it,
 * and a failure shows a message chosen by its FailedReason.
 */
using System;
using System.Threading;

namespace CyvoTor.DownloadManager
{
    /// <summary>
    /// Drives the downloader form, through <see cref="IDownloaderForm"/>, from the events of the downloader.
    /// </summary>
    internal sealed class DownloaderFormLogic
    {
        /// <summary>
        /// The setup name fills {0} as the last path segment, so a setup name of "setup.bin" asks
        /// the update server for that file.
        /// </summary>
        private const string SetupFileUrl = "http://www.updates.example/{0}";

        private readonly IDownloaderForm _downloaderForm;
        /// <summary>
        /// Null until OnInitialization sets it, so OnLoaded and StopDownload need that call first.
        /// </summary>
        private IDownloader _downloader;
        private DownloadParameters _downloadParameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="DownloaderFormLogic"/> class.
        /// </summary>
        /// <param name="downloaderForm">The form that shows the download.</param>
        public DownloaderFormLogic(IDownloaderForm downloaderForm)
        {
            _downloaderForm = downloaderForm;
        }

        /// <summary>
        /// Points the downloader at the update folder and the form at the downloader.
        /// </summary>
        /// <param name="downloader">The downloader that fetches the setup file.</param>
        /// <param name="downloadParameters">The download parameters.</param>
        public void OnInitialization(IDownloader downloader, DownloadParameters downloadParameters)
        {
            _downloader = downloader;
            _downloadParameters = downloadParameters;
            // LocalFilePath is a folder; the downloader saves the file under its own name there,
            // as the tests' Update folder shows.
            _downloader.DownloadPath = downloadParameters.LocalFilePath;
            _downloader.FileInformationArrivedEvent += downloader_FileInformationArrived;
            _downloader.DownloadProgressChanged += downloader_DownloadProgressChanged;
            _downloader.StateChanged += downloader_StateChanged;
            _downloaderForm.Text = downloadParameters.Title;
            // The error area stays hidden until ShowError sets it again, so a form that is
            // initialized again starts clean.
            _downloaderForm.ShowErrorMessage = false;
        }

        /// <summary>
        /// Downloads the setup file; the form runs it on a thread of its own.
        /// </summary>
        public void OnLoaded()
        {
            // StartDownload returns only when the download has ended, which is why the tests can
            // assert the final form state right after OnLoaded.
            try
            {
                _downloader.StartDownload(
                    new HttpWebRequestProxy(string.Format(SetupFileUrl, _downloadParameters.ProductSetupName)));
            }
            catch (ThreadAbortException)
            {
                // The form is closing; the abort ends the thread.
            }
            catch (Exception)
            {
                // Failures that the downloader reports go through StateChanged with a reason; a
                // thrown exception has none, so None picks the generic message.
                ShowError(FailedReason.None);
            }
        }

        /// <summary>
        /// Stops the download.
        /// </summary>
        public void StopDownload()
        {
            _downloader.StopDownload();
        }

        private void downloader_FileInformationArrived(object sender, FileInformationEventArgs e)
        {
            // Both fields come from the same event and are set in one posted action, so the form
            // never shows a new name beside an old size.
            InvokeOnForm(() =>
                             {
                                 _downloaderForm.FileName = e.FileName;
                                 _downloaderForm.FileSize = e.FileSize;
                             });
        }

        private void downloader_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            InvokeOnForm(() =>
                             {
                                 _downloaderForm.DownloadedFileSize = e.TotalBytesDownloaded;
                                 // The percentage is formatted here rather than by the form, so a
                                 // value of 100 shows as "100 % Complete".
                                 _downloaderForm.DownloadProgressPercent =
                                     string.Format("{0} % Complete", e.ProgressPercentage);
                                 _downloaderForm.TransferRate = e.TransferRate;
                             });
        }

        private void downloader_StateChanged(object sender, StateChangedEventArgs e)
        {
            switch (e.DownloaderState)
            {
                case DownloaderState.Completed:
                    // Only Completed and Failed change the form; any other state, such as
                    // Downloading, is ignored.
                    InvokeOnForm(() => _downloaderForm.Close());
                    break;

                case DownloaderState.Failed:
                    // ShowError marshals onto the form itself, so no InvokeOnForm is needed here.
                    ShowError(e.FailedReason);
                    break;
            }
        }

        private void ShowError(FailedReason failedReason)
        {
            InvokeOnForm(() =>
                             {
                                 _downloaderForm.ErrorMessage = GetErrorMessage(failedReason);
                                 _downloaderForm.ShowErrorMessage = true;
                             });
        }

        /// <summary>
        /// None and any reason not listed fall to the default text, which only asks the user to try
        /// again later.
        /// </summary>
        private static string GetErrorMessage(FailedReason failedReason)
        {
            switch (failedReason)
            {
                case FailedReason.LowDiskSpace:
                    return "Unable to download the application update.\nNot enough free disk space.\nPlease free some space and try again.";

                case FailedReason.NetworkNotAvailable:
                    return "Unable to download the application update.\nPlease check your Internet connection and try again.";

                case FailedReason.CouldNotGetResponse:
                    return "Unable to download the application update.\nNo response from server.\nPlease try again later.";

                default:
                    return "Unable to download the application update.\nPlease try again later.";
            }
        }

        private void InvokeOnForm(Action action)
        {
            // BeginInvoke queues the action and returns at once, so on another thread the handler
            // finishes before the form changes. On the form's own thread the action runs inline,
            // and the change happens before the handler returns.
            if (_downloaderForm.InvokeRequired)
            {
                _downloaderForm.BeginInvoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
