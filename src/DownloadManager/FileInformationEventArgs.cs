using System;

namespace CyvoTor.DownloadManager
{
    /// <summary>
    /// FileInformationEventArgs
    /// </summary>
    public class FileInformationEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets FileName
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets FileSize
        /// </summary>
        public string FileSize { get; set; }

        /// <summary>
        /// FileInformationEventArgs constructor
        /// </summary>
        /// <param name="fileName">Name of the file being downloaded.</param>
        /// <param name="fileSize">Formatted size of the file being downloaded.</param>
        public FileInformationEventArgs(string fileName, string fileSize)
        {
            FileName = fileName;
            FileSize = fileSize;
        }
    }
}
