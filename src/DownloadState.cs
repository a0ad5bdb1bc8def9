/*
 * Three outcomes of an update check: nothing to download, finished, or failed.
 */
namespace CyvoTor
{
    /// <summary>
    /// Enum For download state. This can be anyone of the values from NoUpdate, Completed, Failed
    /// </summary>
    public enum DownloadState
    {
        NoUpdate = 0,
        Completed = 1,
        Failed = 2,
    }
}
