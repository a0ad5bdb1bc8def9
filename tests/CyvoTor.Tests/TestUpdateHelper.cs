/*
 * Plays IUpdateHelper for UpdateManagerTests without touching the disk, the registry, the network
 * or the screen. Public fields set before CheckForUpdate decide its answers, and the lists and
 * counters record what UpdateManager asked, for the test to assert afterwards. Directories is both
 * read and written, so a folder that UpdateManager creates exists for its later checks.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using CyvoTor.DownloadManager;

namespace CyvoTor.Tests
{
    /// <summary>
    /// An <see cref="IUpdateHelper"/> whose folders, disk space and network the test sets, and
    /// which records what UpdateManager asks of it.
    /// </summary>
    internal sealed class TestUpdateHelper : IUpdateHelper
    {
        /// <summary>
        /// Placed in the Program_Version element of the minimal PAD document that GetPadFile
        /// builds.
        /// </summary>
        public string PadVersion = "2.5";
        public bool NetworkAvailable = true;
        public readonly HashSet<string> Directories = new HashSet<string>();
        public bool Accessible = true;
        /// <summary>
        /// Each GetFreeDiskSpace call takes the next value in megabytes; once the queue is empty,
        /// every call gets 1000.
        /// </summary>
        public readonly Queue<long> FreeMegabytes = new Queue<long>();
        /// <summary>
        /// Null makes every dialog return Cancel; otherwise each dialog gets this folder and
        /// returns OK.
        /// </summary>
        public string ChangedFolder;

        public readonly List<string> Written = new List<string>();
        public readonly List<string> Deleted = new List<string>();
        public readonly List<string> Messages = new List<string>();
        public readonly List<Form> Dialogs = new List<Form>();
        public string Culture;
        /// <summary>
        /// Stays null unless DownloadUpdate is called, which lets tests tell whether a download was
        /// started.
        /// </summary>
        public DownloadParameters Downloaded;
        public int PadRequests;

        public XmlDocument GetPadFile(string productShortName)
        {
            PadRequests++;
            var padFile = new XmlDocument();
            padFile.LoadXml("<XML_DIZ_INFO><Program_Version>" + PadVersion + "</Program_Version></XML_DIZ_INFO>");
            return padFile;
        }

        public void WriteRegistryEntry(string registrySubKey, string keyData, string keyValue)
        {
            Written.Add(keyValue);
        }

        public void SetCurrentCulture(string culture)
        {
            Culture = culture;
        }

        public void DownloadUpdate(IDownloader downloader, DownloadParameters downloadParameters)
        {
            // Only the parameters are kept; the downloader is not used, so nothing is fetched.
            Downloaded = downloadParameters;
        }

        public bool IsNetworkConnectionAvailable()
        {
            return NetworkAvailable;
        }

        public bool DirectoryExist(string directoryName)
        {
            return Directories.Contains(directoryName);
        }

        public void CreateDirectory(string directoryName)
        {
            Directories.Add(directoryName);
        }

        public void DeleteFile(string filePath)
        {
            Deleted.Add(filePath);
        }

        public string[] GetFiles(string filePath)
        {
            // One fixed file name joined with "/", whatever the folder, so Deleted shows which
            // folder was emptied.
            return new[] { filePath + "/old.exe" };
        }

        public long GetFreeDiskSpace(string driveLetter)
        {
            return FreeMegabytes.Count > 0 ? FreeMegabytes.Dequeue() : 1000;
        }

        public string GetDirectoryRoot(string directoryPath)
        {
            // The root is always "/", whatever path is passed.
            return "/";
        }

        public DialogResult ShowDialog(Form form)
        {
            Dialogs.Add(form);
            // The cast expects a LowDiskSpaceDialog, and any other form would throw there.
            if (ChangedFolder == null)
            {
                return DialogResult.Cancel;
            }

            ((LowDiskSpaceDialog)form).SelectedDirectory = ChangedFolder;
            return DialogResult.OK;
        }

        public bool IsFolderAccessible(string folderPath)
        {
            return Accessible;
        }

        public void ShowMessageBox(string text, string caption, MessageBoxButtons messageBoxButtons,
                                   MessageBoxIcon messageBoxIcon)
        {
            // Only the caption is kept, which is enough to tell which message was shown.
            Messages.Add(caption);
        }
    }
}
