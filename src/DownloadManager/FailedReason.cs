namespace CyvoTor.DownloadManager
{
    /// <summary>
    /// The enum for failed_reason.
    /// </summary>
    public enum FailedReason
    {
        /// <summary>
        /// No errors
        /// </summary>
        None = 0, //No errors

        /// <summary>
        /// Low diskspace
        /// </summary>
        LowDiskSpace = 1, //Low diskspace

        /// <summary>
        /// Network not available
        /// </summary>
        NetworkNotAvailable = 2,

        /// <summary>
        /// No response from server
        /// </summary>
        CouldNotGetResponse = 3,
    }
}
