namespace CyvoTor.DownloadManager
{
    /// <summary>
    /// Enum For Downloader state. This can be anyone of the values from Completed, Downloading, Failed
    /// </summary>
    public enum DownloaderState
    {
        /// <summary>
        /// Enum Completed, value 0
        /// </summary>
        Completed = 0,

        /// <summary>
        /// Enum Downloading, value 1
        /// </summary>
        Downloading = 1,

        /// <summary>
        /// Enum Failed, value 2
        /// </summary>
        Failed = 2,
    }
}
