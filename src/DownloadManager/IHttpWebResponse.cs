namespace CyvoTor.DownloadManager
{
    /// <summary>
    /// Interface for HttpWebResponse
    /// </summary>
    public interface IHttpWebResponse
    {
        /// <summary>
        /// Gets or Sets Content Length
        /// </summary>
        long ContentLength { get; set; }

        /// <summary>
        /// To get response stream as IStream
        /// </summary>
        /// <returns>
        /// Returns ResponseStream
        /// </returns>
        IStream GetResponseStream();
    }
}
