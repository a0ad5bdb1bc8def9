/*
 * Wraps the file, network and formatting operations that Downloader uses, so they can be replaced
 * through IFileSystemUtilities. Sizes arrive as decimal byte counts and become text scaled to
 * Bytes, KB, MB, GB or TB by factors of 1024. A transfer rate in KB per second becomes KB/sec or
 * MB/sec text.
 */
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;

namespace CyvoTor.DownloadManager
{
    /// <summary>
    /// Provides basic file system operation utilities.
    /// </summary>
    public sealed class FileSystemUtilities : IFileSystemUtilities
    {
        private const string _teraByteUnit = "TB";
        private const string _gigaByteUnit = "GB";
        private const string _megaByteUnit = "MB";
        private const string _kiloByteUnit = "KB";
        private const string _bytesUnit = "Bytes";
        private const string _byteUnit = "Byte";

        /// <summary>
        /// Creates the file stream.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="fileMode">The file mode.</param>
        /// <param name="fileAccess">The file access.</param>
        /// <returns></returns>
        public FileStream CreateFileStream(string fileName, FileMode fileMode, FileAccess fileAccess)
        {
            // FileMode.Append with FileAccess.Write opens or creates the file and writes at its
            // end, while Create truncates an existing file.
            return new FileStream(fileName, fileMode, fileAccess);
        }

        /// <summary>
        /// Writes the specified stream.
        /// </summary>
        /// <param name="stream">The file stream.</param>
        /// <param name="buffer">The buffer.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="count">The count.</param>
        public void Write(FileStream stream, byte[] buffer, int offset, int count)
        {
            stream.Write(buffer, offset, count);
        }

        /// <summary>
        /// Gets the length of the file.
        /// </summary>
        /// <param name="fileStream">The file stream.</param>
        /// <returns></returns>
        public decimal GetLength(FileStream fileStream)
        {
            // Length counts every byte in the file, including bytes that were already there when
            // the stream was opened in Append mode.
            return fileStream.Length;
        }

        /// <summary>
        /// Gets the formatted bytes.
        /// </summary>
        /// <param name="totalBytes">The total bytes.</param>
        /// <returns></returns>
        public string GetFormattedBytes(decimal totalBytes)
        {
            // Powers of 1024 are exact in double, so the casts to decimal lose nothing.
            var megabyte = (decimal)System.Math.Pow(1024, 2);
            var gigabyte = (decimal)System.Math.Pow(1024, 3);
            var terabyte = (decimal)System.Math.Pow(1024, 4);

            if (totalBytes < 1024)
            {
                // Values below 1024, negatives included, print unscaled: 1 gives 1 Byte, while 0
                // or 512 give Bytes.
                return string.Format(CultureInfo.CurrentCulture, "{0} {1}", totalBytes,
                                     totalBytes.CompareTo(1) == 0 ? _byteUnit : _bytesUnit);
            }

            if (totalBytes < megabyte)
            {
                // The n format uses the current culture's separators and decimal digits: 1536
                // gives 1.50 KB under a culture with two decimal digits.
                return string.Format(CultureInfo.CurrentCulture, "{0:n} {1}", totalBytes / 1024, _kiloByteUnit);
            }

            if (totalBytes < gigabyte)
            {
                return string.Format(CultureInfo.CurrentCulture, "{0:n} {1}", totalBytes / megabyte, _megaByteUnit);
            }

            if (totalBytes < terabyte)
            {
                return string.Format(CultureInfo.CurrentCulture, "{0:n} {1}", totalBytes / gigabyte, _gigaByteUnit);
            }

            // Everything from 1024^4 upward stays in TB, so 2 TB and 5000 TB both come from this
            // line.
            return string.Format(CultureInfo.CurrentCulture, "{0:n} {1}", totalBytes / terabyte, _teraByteUnit);
        }

        /// <summary>
        /// Determines whether [is network available].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [is network available]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsNetworkAvailable()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        /// <summary>
        /// Closes the file stream.
        /// </summary>
        /// <param name="fileStream">The file stream.</param>
        public void CloseFileStream(FileStream fileStream)
        {
            // Null is ignored, which StopDownload relies on when no file is open.
            if (fileStream != null)
            {
                fileStream.Close();
            }
        }

        /// <summary>
        /// Gets the transfer speed.
        /// </summary>
        /// <param name="transferRate">The transfer rate.</param>
        /// <returns></returns>
        public string GetTransferSpeed(int transferRate)
        {
            // The test is strictly greater than: 1024 stays 1024 KB/sec, while 1536 gives 1.5
            // MB/sec.
            if (transferRate > 1024)
            {
                var rate = transferRate / 1024.0;
                // string.Format without a culture uses the current culture for the decimal
                // separator.
                return string.Format("{0} MB/sec", System.Math.Round(rate, 2));
            }
            return string.Format("{0} KB/sec", transferRate);
        }
    }
}
