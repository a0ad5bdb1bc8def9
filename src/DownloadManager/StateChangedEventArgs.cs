using System;

namespace CyvoTor.DownloadManager
{
    /// <summary>
    /// StateChangedEventArgs
    /// </summary>
    public class StateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets DownloaderState
        /// </summary>
        public DownloaderState DownloaderState { get; set; }

        /// <summary>
        /// Gets or sets FailedReason
        /// </summary>
        public FailedReason FailedReason { get; set; }

        /// <summary>
        /// StateChangedEventArgs constructor
        /// </summary>
        /// <param name="downloaderState">New state of the downloader.</param>
        /// <param name="failedReason">Why the download failed, or None.</param>
        public StateChangedEventArgs(DownloaderState downloaderState, FailedReason failedReason)
        {
            DownloaderState = downloaderState;
            FailedReason = failedReason;
        }
    }
}
