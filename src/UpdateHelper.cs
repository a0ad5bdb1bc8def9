/*
 * Implements IUpdateHelper mostly as thin calls into the .NET file, registry, network, culture and
 * Windows Forms APIs, so most members return or throw whatever the underlying call does.
 * DownloadUpdate blocks inside a modal DownloaderForm until that window closes. The only layered
 * logic is IsFolderAccessible. It first lists the folder, then looks for an access rule granting
 * write to the current user or one of their groups, and finally rejects the folder if any deny
 * rule exists at all.
 */
using System;
using System.Threading;
using System.Xml;
using CyvoTor.DownloadManager;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Win32;

namespace CyvoTor
{
    /// <summary>
    /// UpdateHelper
    /// </summary>
    internal sealed class UpdateHelper : IUpdateHelper
    {
        /// <summary>
        /// To get the .pad file from the update server
        /// </summary>
        /// <param name="productShortName">
        /// This could be dss, dsu, wb etc.
        /// </param>
        /// <returns>
        /// Returns XmlDocument.
        /// </returns>
        /// <exception cref="Exception">
        /// Throws exception in case of any errors while downloading the .pad file
        /// </exception>
        public XmlDocument GetPadFile(string productShortName)
        {

            XmlDocument padFile = new XmlDocument();
            // The document gets no resolver, and the reader below skips any DOCTYPE instead of
            // processing it, so the loaded tree holds only the pad file's own content.
            padFile.XmlResolver = null;

            XmlReaderSettings readerSettings = new XmlReaderSettings();
            readerSettings.DtdProcessing = DtdProcessing.Ignore;

            // The product name goes into the address unescaped, so it must be a plain name. A
            // network failure or malformed XML surfaces as an exception from Create or Load, and
            // the reader is disposed once Load has built the tree.
            using (XmlReader reader = XmlReader.Create(string.Format("http://www.updates.example/{0}.xml", productShortName), readerSettings))
            {
                padFile.Load(reader);
            }

            return padFile;
        }

        public void WriteRegistryEntry(string registrySubKey, string keyData, string keyValue)
        {
            // CreateSubKey opens the subkey for writing if it exists and creates it otherwise.
            // Disposing the key closes its handle after the write.
            using (RegistryKey registryKey = Registry.CurrentUser.CreateSubKey(registrySubKey))
            {
                if (registryKey != null)
                {
                    registryKey.SetValue(keyData, keyValue);
                }
            }
        }

        public void SetCurrentCulture(string culture)
        {
            // Both cultures are set, so formatting and resource lookup both follow the given name.
            // Only the calling thread is affected, and an unknown name throws from the CultureInfo
            // constructor.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
        }

        public void DownloadUpdate(IDownloader downloader, DownloadParameters downloadParameters)
        {
            using (DownloaderForm downloaderForm = new DownloaderForm(downloader, downloadParameters))
            {
                // ShowDialog blocks until the form closes, so this method returns only after the
                // download window is dismissed, and the form is then disposed.
                downloaderForm.ShowDialog();
            }
        }

        public bool IsNetworkConnectionAvailable()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        public bool DirectoryExist(string directoryName)
        {
            return Directory.Exists(directoryName);
        }

        public void CreateDirectory(string directoryName)
        {
            Directory.CreateDirectory(directoryName);
        }

        public void DeleteFile(string filePath)
        {
            File.Delete(filePath);
        }

        public string[] GetFiles(string filePath)
        {
            return Directory.GetFiles(filePath);
        }

        public long GetFreeDiskSpace(string driveLetter)
        {
            DriveInfo driveInfo = new DriveInfo(driveLetter);

            // Free bytes divided by 1,048,576 gives megabytes as a double; for example, 1,572,864
            // bytes gives 1.5.
            double space = driveInfo.AvailableFreeSpace / Math.Pow(1024, 2);

            // Rounding to one decimal and then casting to long drops the fraction, so 1.5 becomes
            // 1 MB, while 1.97 rounds to 2.0 and becomes 2.
            long sizeInMb = (long)Math.Round(space, 1);

            return sizeInMb;
        }

        public string GetDirectoryRoot(string directoryPath)
        {
            return Path.GetPathRoot(directoryPath);
        }

        public DialogResult ShowDialog(Form form)
        {
            return form.ShowDialog();
        }

        public bool IsFolderAccessible(string folderPath)
        {
            // The read check runs first, and && skips the write check when it fails. Both checks
            // throw ArgumentNullException for a null or empty path.
            return this.IsReadPermissionAvailable(folderPath) && IsWritePermissionAvailable(folderPath);
        }

        public void ShowMessageBox(string text, string caption, MessageBoxButtons messageBoxButtons,
                                   MessageBoxIcon messageBoxIcon)
        {
            MessageBox.Show(text, caption, messageBoxButtons, messageBoxIcon);
        }

        private bool IsReadPermissionAvailable(string folderPath)
        {
            if (string.IsNullOrEmpty(folderPath))
            {
                throw new ArgumentNullException("folderPath");
            }

            // Whitespace-only input passes the null check, trims to empty here, and then fails in
            // GetFiles with ArgumentException, giving false.
            folderPath = folderPath.Trim();
            try
            {
                // Listing the files is the read test, and the list is discarded. A missing folder
                // raises DirectoryNotFoundException, which the IOException handler turns into
                // false.
                this.GetFiles(folderPath);
                return true;
            }

            catch (ArgumentException)
            {
                return false;
            }

            catch (IOException)
            {
                return false;
            }

            catch (UnauthorizedAccessException)
            {

                return false;
            }
        }

        /// <summary>
        /// To check whether User has permissions to write
        /// </summary>
        /// <param name="folderPath">
        /// Folder path to be checked.
        /// </param>
        /// <returns>
        /// Returns True/False.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Thrown in case of Null or Empty string.
        /// </exception>
        private static bool IsWritePermissionAvailable(string folderPath)
        {
            if (string.IsNullOrEmpty(folderPath))
            {
                throw new ArgumentNullException("folderPath");
            }

            bool writeAllow = false;

            WindowsIdentity windowsIdentity = WindowsIdentity.GetCurrent();

            try
            {
                DirectorySecurity directorySecurity = Directory.GetAccessControl(folderPath, AccessControlSections.Access);

                // Explicit and inherited rules come back as SecurityIdentifier identities, so each
                // one can be compared directly with the user's SID and group SIDs.
                AuthorizationRuleCollection authorizationRuleCollection = directorySecurity.GetAccessRules(true, true, typeof(SecurityIdentifier));

                foreach (FileSystemAccessRule fileSystemAccessRule in authorizationRuleCollection)
                {
                    var securityIdentifier = (SecurityIdentifier)fileSystemAccessRule.IdentityReference;

                    // A rule counts only if it carries WriteData or the whole Write right set;
                    // rules granting other rights are skipped.
                    if (((((fileSystemAccessRule.FileSystemRights & FileSystemRights.WriteData) == FileSystemRights.WriteData) || ((fileSystemAccessRule.FileSystemRights & FileSystemRights.Write) == FileSystemRights.Write))
                            && windowsIdentity != null && windowsIdentity.Groups != null))
                    {
                        // An account SID must equal the current user's SID, while a non-account
                        // SID, such as a group, must be among the user's group SIDs.
                        if (((securityIdentifier.IsAccountSid() && (windowsIdentity.User == securityIdentifier)))
                                || (!securityIdentifier.IsAccountSid() && windowsIdentity.Groups.Contains(securityIdentifier)))
                        {
                            // The first matching rule decides: a deny rule returns false at once,
                            // and an allow rule stops the scan, so later matching rules are never
                            // examined.
                            if (fileSystemAccessRule.AccessControlType == AccessControlType.Deny)
                            {
                                return false;
                            }

                            writeAllow = true;
                            break;
                        }
                    }
                }

                if (!writeAllow)
                {
                    return false;
                }

                // Even with write granted, a deny rule of any kind on the folder, for any
                // identity, makes the result false.
                writeAllow = HasNoDenyRule(folderPath);



                return writeAllow;
            }
            catch (InvalidOperationException)
            {
                // InvalidOperationException counts as accessible, while every other failure, such
                // as a missing folder or an unreadable security descriptor, yields false.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// To check whether any access rule of the folder denies access
        /// </summary>
        /// <param name="folderToCheck">
        /// Folder to be checked.
        /// </param>
        /// <returns>
        /// Returns True/False.
        /// </returns>
        private static bool HasNoDenyRule(string folderToCheck)
        {
            DirectorySecurity directorySecurity = Directory.GetAccessControl(folderToCheck,
                                                                             AccessControlSections.Access);

            // Identities are translated to NTAccount names here. This method has no handler of its
            // own, so anything it throws is caught by IsWritePermissionAvailable.
            AuthorizationRuleCollection authorizationRuleCollection = directorySecurity.GetAccessRules(true, true,
                                                                                                       typeof(NTAccount));
            foreach (FileSystemAccessRule fileSystemAccessRule in authorizationRuleCollection)
            {
                if (fileSystemAccessRule.AccessControlType.ToString().ToLower().Trim() == "deny")
                {
                    return false;
                }
                    }

            return true;
        }
    }
}
