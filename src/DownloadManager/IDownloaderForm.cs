using System;

namespace CyvoTor.DownloadManager
{
    /// <summary>
    /// This is the interface used for DownloaderForm
    /// </summary>
    public interface IDownloaderForm
    {
        /// <summary>
        /// Gets or sets form Text
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// Gets or sets DownloadProgressPercent
        /// </summary>
        string DownloadProgressPercent { get; set; }

        /// <summary>
        /// Gets or sets TransferRate value
        /// </summary>
        string TransferRate { get; set; }

        /// <summary>
        /// Sets DownloadedFileSize
        /// </summary>
        string DownloadedFileSize { set; }

        /// <summary>
        /// Gets InvokeRequired
        /// </summary>
        bool InvokeRequired { get; }

        /// <summary>
        /// Sets FileName        
        /// </summary>
        string FileName { set; }

        /// <summary>
        /// Sets FileSize        
        /// </summary>
        string FileSize { set; }

        /// <summary>
        /// Gets or sets ShowErrorMessage
        /// </summary>
        bool ShowErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets ErrorMessage
        /// </summary>
        string ErrorMessage { get; set; }

        /// <summary>
        /// To execute a delegate asynchronously.
        /// </summary>
        /// <param name="method">
        /// Delegates
        /// </param>
        /// <returns>
        /// Returns IAsyncResult
        /// </returns>
        IAsyncResult BeginInvoke(Delegate method);

        /// <summary>
        /// To close Form
        /// </summary>
        void Close();
    }
}
