/*
 * Defines the operations the update flow relies on: fetching a product's pad file as XML, writing
 * a value under the current user's registry hive, switching the thread culture, and running a
 * download through a modal downloader form. It also covers network, directory, disk and dialog
 * queries. These can be combined to vet a target folder; for example, GetDirectoryRoot turns a
 * path into a root such as C:\ that GetFreeDiskSpace accepts. IsFolderAccessible throws for a null
 * or empty path instead of returning false, so callers must pass a real path.
 */
using System.Windows.Forms;
using System.Xml;
using CyvoTor.DownloadManager;

namespace CyvoTor
{
    /// <summary>
    /// The UpdateManager interface 
    /// </summary>
    public interface IUpdateHelper
    {
        /// <summary>
        /// To Get the Pad file corresponding to current product as XmlDocument
        /// </summary>
        /// <param name="productShortName">
        /// Product of the current product for which update is being done
        /// </param>
        /// <returns>
        /// PadFile as XML Document
        /// </returns>
        XmlDocument GetPadFile(string productShortName);

        /// <summary>
        /// Writes the registry entries as per the procduct that the CyvoTor is called with
        /// </summary>
        /// <param name="registrySubKey">
        /// Registry Sub Key under HKEY_CURRENT_USER
        /// </param>
        /// <param name="keyData">
        /// Name of the value
        /// </param>
        /// <param name="keyValue">
        /// Data to be written to the value
        /// </param>
        /// <exception cref="System.Security.SecurityException">
        /// The user does not have the permissions required to create or modify the registry key. 
        /// </exception>
        /// <exception cref="System.ObjectDisposedException">
        /// The RegistryKey being written to has been closed. 
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// The RegistryKey and its parent key are marked for deletion.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// The length of name exceeds 255 characters. 
        /// </exception>
        void WriteRegistryEntry(string registrySubKey, string keyData, string keyValue);

        /// <summary>
        /// To set cuture information as per the OS locale.
        /// </summary>
        /// <param name="culture">
        /// Culture
        /// </param>
        void SetCurrentCulture(string culture);

        /// <summary>
        /// To download updates
        /// </summary>
        /// <param name="downloader">
        /// Downloader object that will be used for downloading update file.
        /// </param>
        /// <param name="downloadParameters">
        /// System download parameters
        /// </param>
        void DownloadUpdate(IDownloader downloader, DownloadParameters downloadParameters);

        /// <summary>
        /// To check whether network is available for pertforming download.
        /// </summary>
        /// <returns>
        /// Returns true/false;
        /// </returns>
        /// <exception cref="System.Net.NetworkInformation.NetworkInformationException">
        /// A Windows or network socket error occurs while analyzing the data. 
        /// <br/>-or-<br/>
        /// An I/O error has occurred.
        /// </exception>
        /// <exception cref="System.PlatformNotSupportedException">
        /// This requires Windows NT, Windows 98, or Windows Millennium Edition
        /// </exception>
        bool IsNetworkConnectionAvailable();

        /// <summary>
        /// To Find whether the directory exist or not
        /// </summary>
        /// <param name="directoryName">
        /// Directory Name
        /// </param>
        /// <returns>
        /// Returns true/false
        /// </returns>
        bool DirectoryExist(string directoryName);

        /// <summary>
        /// to create directory
        /// </summary>
        /// <param name="directoryName">
        /// Directory name
        /// </param>
        void CreateDirectory(string directoryName);

        /// <summary>
        /// To delete the file
        /// </summary>
        /// <param name="filePath">
        /// Directory path along with filename
        /// </param>
        /// <exception cref="System.ArgumentException">
        /// filePath is a zero-length string, contains only white space, or contains one or more 
        /// invalid characters.
        /// </exception>
        /// <exception cref="System.ArgumentNullException">
        ///  filePath is null.
        /// </exception>
        /// <exception cref="System.NotSupportedException">
        /// path is in an invalid format
        /// </exception>
        /// <exception cref="System.UnauthorizedAccessException">
        /// The caller does not have the required permission.
        /// </exception>
        void DeleteFile(string filePath);

        /// <summary>
        /// To get the files of a directory
        /// </summary>
        /// <param name="filePath">
        /// Directory name
        /// </param>
        /// <returns>
        /// Returns the file names of the directory. 
        /// These values will match those returned by System.IO.Directory.GetFiles
        /// </returns>
        /// <exception cref="System.IO.DirectoryNotFoundException">
        /// Thrown if the specified path is invalid, such as being on an unmapped drive.
        /// </exception>
        /// <exception cref="System.IO.IOException">
        /// Thrown if an I/O error occurs.
        /// </exception>
        string[] GetFiles(string filePath);

        /// <summary>
        /// Get Free Disk MB.
        /// </summary>
        /// <param name="driveLetter">
        /// Drive Letter
        /// </param>
        /// <returns>
        /// Returns Disk space left on the drive.
        /// </returns>
        long GetFreeDiskSpace(string driveLetter);

        /// <summary>
        /// To get root directory information
        /// </summary>
        /// <param name="directoryPath">
        /// Directory name
        /// </param>
        /// <returns>
        /// Returns root directory information.
        /// </returns>
        string GetDirectoryRoot(string directoryPath);

        /// <summary>
        /// shows the dialog for the form passed
        /// </summary>
        /// <param name="form">
        /// Form to be shows as dialog
        /// </param>
        /// <returns>
        /// Dialog Result
        /// </returns>
        DialogResult ShowDialog(Form form);

        /// <summary>
        /// To check whether User has permissions to read and write
        /// </summary>
        /// <param name="folderPath">
        /// Folder path to be checked.
        /// </param>
        /// <returns>
        /// Returns True/False.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown in case of Null or Empty string.
        /// </exception>
        bool IsFolderAccessible(string folderPath);

        /// <summary>
        /// Shows a message box with the given text, caption, buttons and icon. In UpdateHelper the
        /// user's choice is discarded, so ShowDialog is the member to use when a DialogResult is
        /// needed.
        /// </summary>
        void ShowMessageBox(string text, string caption, MessageBoxButtons messageBoxButtons,
                            MessageBoxIcon messageBoxIcon);
    }
}
