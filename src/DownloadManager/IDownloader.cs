using System;

namespace CyvoTor.DownloadManager
{
    /// <summary>
    /// Interface for downloader
    /// </summary>
    public interface IDownloader
    {
        /// <summary>
        /// The address on storage device where the file will be saved.
        /// This must be a complete path including the filename.
        /// </summary>
        string DownloadPath { get; set; }
        
        /// <summary>
        /// State of the download.
        /// </summary>
        DownloaderState State { get; set; }

        /// <summary>
        /// Starts download
        /// </summary>
        /// <param name="httpWebRequest">
        /// Http request to be used for downloading the file.
        /// </param>
        /// <exception cref="Exception">
        /// Throws exception in case of any errors during download
        /// </exception>
        /// <exception cref="System.Net.NetworkInformation.NetworkInformationException">
        /// A Windows or network socket error occurs while analyzing the data. 
        /// <br/>-or-<br/>
        /// An I/O error has occurred.
        /// </exception>
        /// <exception cref="PlatformNotSupportedException">
        /// This requires Windows NT, Windows 98, or Windows Millennium Edition
        /// </exception>
        /// <exception cref="ArgumentException">
        /// path contains the name of a system device (com1, com2, and so on). 
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// path is null. 
        /// </exception>
        /// <exception cref="NotSupportedException">
        /// path refers to a non-file device, such as "con:", "com1:", "lpt1:", etc. 
        /// </exception>
        /// <exception cref="UnauthorizedAccessException">
        /// Thrown if 
        /// <br/>- Path protected by the underlying operating system<br/>
        /// - File is read only and the write operations is performed
        /// </exception>
        /// <exception cref="System.IO.FileNotFoundException">
        /// Thrown when file open operation fail
        /// </exception>
        void StartDownload(IHttpWebRequest httpWebRequest);

        /// <summary>
        /// To stop downloading the file
        /// </summary>
        void StopDownload();

        /// <summary>
        /// Occurs when the file information has been arrived and passed to the calling class
        /// using <see cref="FileInformationEventArgs"/> 
        /// </summary>
        event EventHandler<FileInformationEventArgs> FileInformationArrivedEvent;

        /// <summary>
        /// Occurs when the download progress has been changed and sent to the calling class
        /// using <see cref="DownloadProgressChangedEventArgs"/>
        /// progress information.
        /// </summary>
        event EventHandler<DownloadProgressChangedEventArgs> DownloadProgressChanged;

        /// <summary>
        /// Occurs when the state has changed. Either State.Downloading, Completed, Failed
        /// </summary>
        event EventHandler<StateChangedEventArgs> StateChanged;
    }
}
