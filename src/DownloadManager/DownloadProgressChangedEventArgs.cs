/*
 * Carries one progress report from a downloader to its subscribers. Each value is already
 * formatted text, so receivers can display it without converting numbers.
 */
using System;

namespace CyvoTor.DownloadManager
{
    /// <summary>
    /// DownloaderProgressEventArgs
    /// </summary>
    public class DownloadProgressChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets TotalBytesDownloaded
        /// </summary>
        public string TotalBytesDownloaded { get; set; }

        /// <summary>
        /// Gets or sets ProgressPercentage
        /// </summary>
        public string ProgressPercentage { get; set; }

        /// <summary>
        /// Gets or sets TransferRate
        /// </summary>
        public string TransferRate { get; set; }

        /// <summary>
        /// DownloadProgressChangedEventArgs constructor
        /// </summary>
        /// <param name="totalBytesDownloaded">Bytes that have been received since the file started downloading.</param>
        /// <param name="progressPercentage">Download progress as a percentage of the downloaded file size to total file size.</param>
        /// <param name="transferRate">Current transfer rate of the download.</param>
        public DownloadProgressChangedEventArgs(string totalBytesDownloaded,
                                                string progressPercentage, string transferRate)
        {
            // Values are stored as given, with no null or format check, and the public setters let
            // any handler replace them after construction.
            TotalBytesDownloaded = totalBytesDownloaded;
            ProgressPercentage = progressPercentage;
            TransferRate = transferRate;
        }
    }
}
