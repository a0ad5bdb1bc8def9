namespace CyvoTor.DownloadManager
{
    /// <summary>
    /// Interface for a readable stream
    /// </summary>
    public interface IStream
    {
        /// <summary>
        /// To read buffer 
        /// </summary>
        /// <param name="buffer">
        /// buffer
        /// </param>
        /// <param name="offset">
        /// offset
        /// </param>
        /// <param name="count">
        /// count
        /// </param>
        /// <returns>
        /// Returns Read Bytes.
        /// </returns>
        int Read(byte[] buffer, int offset, int count);

        /// <summary>
        /// To close the stream and the response it belongs to
        /// </summary>
        void Close();
    }
}
