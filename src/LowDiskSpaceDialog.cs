/*
 * Warns that a drive lacks space for the update, showing its free space in megabytes and offering
 * three ways out. Cancel and Disk Cleanup both close with DialogResult.Cancel, Disk Cleanup after
 * launching the Windows cleanup tool for the drive. Change Drive opens a folder picker and closes
 * with DialogResult.OK. SelectedDirectory starts as the given drive letter and changes only when
 * an accessible folder is picked, so the caller reads it after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace CyvoTor
{
    /// <summary>
    ///     Represents a dialog that warns a user of insufficient disk space.
    /// </summary>
    public sealed partial class LowDiskSpaceDialog : Form
    {
        #region Fields

        private readonly string _driveLetter;

        #endregion

        #region Constructor

        /// <summary>
        ///     Initializes a new instance of the
        ///     <see cref="LowDiskSpaceDialog"/> class.
        /// </summary>
        /// <param name="driveLetter">Drive letter the user should check for free disk space.</param>
        public LowDiskSpaceDialog(string driveLetter)
        {
            this._driveLetter = driveLetter;
            this.SelectedDirectory = driveLetter;
            this.InitializeComponent();

            var driveinfo = new DriveInfo(this._driveLetter);
            // Divides the byte count by 1024 squared and rounds to one decimal; for example,
            // 1,610,612,736 free bytes gives 1536.0 MB.
            double availableInMB = Math.Round(driveinfo.AvailableFreeSpace/Math.Pow(1024, 2), 1);
            this.pbxExclamationMessage.Image = SystemIcons.Exclamation.ToBitmap();
            // Replaces the designer's text with the real drive letter and computed free space.
            this.lblExclamationMessage.Text =
                string.Format(
                              "Unable to download the application update." + Environment.NewLine +
                              "Space left on Local drive {0} : {1} MB" + Environment.NewLine +
                              "Please select Disk Cleanup to free the space or select" + Environment.NewLine +
                              "a different drive. ", this._driveLetter, availableInMB);
        }

        #endregion

        #region Properties

        public string SelectedDirectory { get; set; }

        #endregion

        #region Private methods

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void btnDiskCleanup_Click(object sender, EventArgs e)
        {
            try
            {
                // The returned process is disposed at once, so the dialog does not wait for the
                // cleanup tool to finish.
                using (Process.Start("CLEANMGR.EXE",
                                     string.Format(CultureInfo.CurrentCulture, "/d {0}", this._driveLetter)))
                {
                }
            }
            catch (Win32Exception)
            {
                //ignore possible Cancel due to disk cleaning, to Continue without disk cleanup
            }
            // Cancel is reported whether or not the cleanup tool started.
            DialogResult = DialogResult.Cancel;
        }

        private void btnChangeDrive_Click(object sender, EventArgs e)
        {
            using (var folderBrowser = new FolderBrowserDialog
                                           {
                                               ShowNewFolderButton = true,
                                               SelectedPath = this._driveLetter,
                                               Description = "Select folder to download application:"
                                           })
            {
                this.CheckFolderAccessibilityRecursively(folderBrowser);
                // OK is set whether or not a folder was accepted, so SelectedDirectory, not the
                // result, tells which path was chosen.
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Shows the picker and, for a folder that fails IsFolderAccessible, shows an error and
        /// calls itself again, until an accessible folder is picked or the picker is dismissed.
        /// </summary>
        private void CheckFolderAccessibilityRecursively(FolderBrowserDialog folderBrowserDialog)
        {
            var updateHelper = new UpdateHelper();

            if (folderBrowserDialog.ShowDialog() != DialogResult.OK) return;

            if (updateHelper.IsFolderAccessible(folderBrowserDialog.SelectedPath))
                SelectedDirectory = folderBrowserDialog.SelectedPath;
            else
            {
                updateHelper.ShowMessageBox("Access denied to folder.\nPlease select a different folder and try again.",
                                      "Folder Access Denied", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The same picker object is reused, so it reopens at the rejected folder.
                this.CheckFolderAccessibilityRecursively(folderBrowserDialog);
            }
        }
        #endregion
    }
}
