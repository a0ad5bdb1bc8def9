using System.IO;

namespace CyvoTor.DownloadManager
{
    /// <summary>
    /// Interface for filesystemutilities
    /// </summary>
    public interface IFileSystemUtilities
    {
        /// <summary>
        /// To create FileStream
        /// </summary>
        /// <param name="fileName">
        /// filename
        /// </param>
        /// <param name="fileMode">
        /// File Mode
        /// </param>
        /// <param name="fileAccess">
        /// File Access
        /// </param>
        /// <returns>
        /// Returns FileStream
        /// </returns>
        /// <exception cref="System.ArgumentException">
        /// path contains the name of a system device (com1, com2, and so on). 
        /// </exception>
        /// <exception cref="System.ArgumentNullException">
        /// path is null. 
        /// </exception>
        /// <exception cref="System.NotSupportedException">
        /// path refers to a non-file device, such as "con:", "com1:", "lpt1:", etc. 
        /// </exception>
        /// <exception cref="System.UnauthorizedAccessException">
        /// Thrown if 
        /// <br/>- Path protected by the underlying operating system<br/>
        /// - File is read only and the write operations is performed
        /// </exception>
        /// <exception cref="FileNotFoundException">
        /// Thrown when file open operation fail
        /// </exception>
        FileStream CreateFileStream(string fileName, FileMode fileMode, FileAccess fileAccess);

        /// <summary>
        /// To write data into file
        /// </summary>
        /// <param name="stream">
        /// FileStream
        /// </param>
        /// <param name="buffer">
        /// buffer
        /// </param>
        /// <param name="offset">
        /// offset
        /// </param>
        /// <param name="count">
        /// count
        /// </param>
        void Write(FileStream stream, byte[] buffer, int offset, int count);

        /// <summary>
        /// To get length of the filestream
        /// </summary>
        /// <param name="fileStream">
        /// FileStream Object
        /// </param>
        /// <returns>
        /// Returns length
        /// </returns>
        decimal GetLength(FileStream fileStream);

        /// <summary>
        /// To get formatted bytes
        /// </summary>
        /// <param name="totalBytes">
        /// Total Bytes
        /// </param>
        /// <returns>
        /// Formatted Bytes
        /// </returns>
        string GetFormattedBytes(decimal totalBytes);

        /// <summary>
        /// To check whether network is available
        /// </summary>
        /// <returns>
        /// Returns True/False
        /// </returns>
        /// <exception cref="System.Net.NetworkInformation.NetworkInformationException">
        /// A Windows or network socket error occurs while analyzing the data. 
        /// <br/>-or-<br/>
        /// An I/O error has occurred.
        /// </exception>
        /// <exception cref="System.PlatformNotSupportedException">
        /// This requires Windows NT, Windows 98, or Windows Millennium Edition
        /// </exception>
        bool IsNetworkAvailable();

        /// <summary>
        /// To Close FileStream
        /// </summary>
        /// <param name="fileStream">
        /// FileStream Object
        /// </param>
        void CloseFileStream(FileStream fileStream);

        /// <summary>
        /// Gets Download Speed in KB/S
        /// </summary>
        /// <param name="transferRate">
        /// transferRate in Bytes per milli second
        /// </param>
        /// <returns>
        /// DownloadSpeed in KB/S
        /// </returns>
        string GetTransferSpeed(int transferRate);
    }
}
