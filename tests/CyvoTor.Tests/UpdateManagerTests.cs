/*
 * Tests UpdateManager in two ways. The first two tests run the real helper against a local
 * UpdateServerRun and check the downloaded setup and the UpdateAvailable value in the registry,
 * and they remove the key and data folders they made. The remaining tests go through Check with a
 * TestUpdateHelper and check, from the helper's records, how versions are compared, how cultures
 * are mapped, and how folders, disk space and network are handled.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace CyvoTor.Tests
{
    public class UpdateManagerTests
    {
        private static string ProductDataPath(string productLongName)
        {
            // The tests check for the downloaded setup and delete it at the path this builds,
            // under the local application data folder.
            return string.Format(@"{0}\DeskShare Data\{1}",
                                 Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                 productLongName);
        }

        private static string RunProduct(string padVersion, string productVersion, Action<byte[], string> check)
        {
            // The GUID makes the registry key and data folder unique for each run, so runs never
            // see each other's leftovers.
            var productLongName = "CyvoTor Test " + Guid.NewGuid().ToString("N");
            var keyName = @"Software\Talnevel\" + productLongName;
            using (var server = new UpdateServerRun())
            {
                try
                {
                    // The PAD announces padVersion, and the setup is 300000 bytes of content
                    // returned for comparison.
                    server.AddPad("cyvotortest", padVersion);
                    var setup = server.AddSetup("cyvotortest_setup.exe", 300000);
                    IUpdateManager updateManager = new UpdateManager();
                    updateManager.ProductShortName = "cyvotortest";
                    updateManager.ProductVersion = productVersion;
                    updateManager.ProductLongName = productLongName;
                    updateManager.ProductSetupName = "cyvotortest_setup.exe";
                    updateManager.CurrentCulture = "en";
                    updateManager.CheckForUpdate();
                    // check gets the served bytes and the path where the downloaded setup is
                    // expected.
                    check(setup, Path.Combine(Path.Combine(ProductDataPath(productLongName), "Update"), "cyvotortest_setup.exe"));
                    using (var key = Registry.CurrentUser.OpenSubKey(keyName))
                    {
                        // Null means that no key was written at all.
                        return key == null ? null : (string)key.GetValue("UpdateAvailable");
                    }
                }
                finally
                {
                    // false lets the call succeed when no key was made. The parent key is then
                    // removed only if nothing else is left in it.
                    Registry.CurrentUser.DeleteSubKeyTree(keyName, false);
                    using (var talnevel = Registry.CurrentUser.OpenSubKey(@"Software\Talnevel"))
                    {
                        if (talnevel != null && talnevel.SubKeyCount == 0 && talnevel.ValueCount == 0)
                        {
                            Registry.CurrentUser.DeleteSubKey(@"Software\Talnevel");
                        }
                    }

                    if (Directory.Exists(ProductDataPath(productLongName)))
                    {
                        Directory.Delete(ProductDataPath(productLongName), true);
                    }

                    // The shared parent data folder is deleted only when empty, so other entries
                    // there stay.
                    var dataFolder = Path.GetDirectoryName(ProductDataPath(productLongName));
                    if (Directory.Exists(dataFolder) && !Directory.EnumerateFileSystemEntries(dataFolder).Any())
                    {
                        Directory.Delete(dataFolder);
                    }
                }
            }
        }

        [Fact]
        public void NoNewerVersionWritesTwoAndDownloadsNothing()
        {
            // 2.1 against 2.1.0 is not newer, so "2" is written and no setup file appears.
            Assert.Equal("2", RunProduct("2.1", "2.1.0", (setup, setupPath) => Assert.False(File.Exists(setupPath))));
        }

        [Fact]
        public void NewerVersionDownloadsTheSetupIntoTheUpdateFolderAndWritesOne()
        {
            // A newer PAD version writes "1", and the saved file must match the served bytes.
            Assert.Equal("1", RunProduct("2.5", "2.1", (setup, setupPath) =>
                Assert.Equal(setup, File.ReadAllBytes(setupPath))));
        }

        /// <summary>
        /// Runs one CheckForUpdate with fixed product names, so DataPath and UpdatePath below match
        /// the folders it uses.
        /// </summary>
        private static TestUpdateHelper Check(TestUpdateHelper helper, string productVersion = "2.1", string culture = "en")
        {
            new UpdateManager(helper)
                {
                    ProductShortName = "p",
                    ProductVersion = productVersion,
                    ProductLongName = "P",
                    ProductSetupName = "p.exe",
                    CurrentCulture = culture
                }.CheckForUpdate();
            return helper;
        }

        private static readonly string DataPath = ProductDataPath("P");
        private static readonly string UpdatePath = Path.Combine(DataPath, "Update");

        [Theory]
        [InlineData("2.1", "2.1.0", false)]
        [InlineData("2.2", "2.1.3", true)]
        [InlineData("2.9", "2.10", false)]
        [InlineData("2.2", "2.1.0.5", true)]
        public void ComparesThePadVersionWithTheProductVersion(string padVersion, string productVersion, bool newer)
        {
            var helper = Check(new TestUpdateHelper { PadVersion = padVersion }, productVersion);

            Assert.Equal(newer, helper.Downloaded != null);
            // With this helper, a newer version records no write and an older or equal one records
            // "2".
            Assert.Equal(newer ? new string[0] : new[] { "2" }, helper.Written);
            if (newer)
            {
                Assert.Contains(UpdatePath, helper.Directories);
                Assert.Equal(UpdatePath, helper.Downloaded.LocalFilePath);
                Assert.Equal("Downloading Software Update", helper.Downloaded.Title);
            }
        }

        [Theory]
        [InlineData("en", "")]
        [InlineData("es", "es-ES")]
        [InlineData("de", "de-DE")]
        [InlineData("fr", "fr-FR")]
        [InlineData("pt", "pt-PT")]
        [InlineData("it", "it-IT")]
        [InlineData("ja", "")]
        public void MapsTheProductCultureToTheThreadCulture(string culture, string threadCulture)
        {
            Assert.Equal(threadCulture, Check(new TestUpdateHelper(), culture: culture).Culture);
        }

        [Fact]
        public void AnExistingUpdateFolderIsEmptiedBeforeTheDownload()
        {
            var helper = new TestUpdateHelper();
            // Both folders exist, so the helper's old.exe in the update folder is deleted before
            // the download goes into the same folder.
            helper.Directories.UnionWith(new[] { DataPath, UpdatePath });

            Check(helper);

            Assert.Equal(new[] { UpdatePath + "/old.exe" }, helper.Deleted);
            Assert.Equal(UpdatePath, helper.Downloaded.LocalFilePath);
        }

        [Fact]
        public void AFolderWithoutAccessShowsTheMessageAndDownloadsNothing()
        {
            // The data folder exists but is not accessible, so the only effect is the "Folder
            // Access Denied" message.
            var helper = new TestUpdateHelper { Accessible = false };
            helper.Directories.Add(DataPath);

            Check(helper);

            Assert.Equal(new[] { "Folder Access Denied" }, helper.Messages);
            Assert.Null(helper.Downloaded);
            Assert.Empty(helper.Written);
        }

        [Fact]
        public void LowDiskSpaceOpensTheDialogAndCancelDownloadsNothing()
        {
            var helper = new TestUpdateHelper();
            helper.Directories.UnionWith(new[] { DataPath, UpdatePath });
            // 99 MB is one short of the 100 that the next test accepts; the dialog is cancelled,
            // so nothing is downloaded.
            helper.FreeMegabytes.Enqueue(99);

            Check(helper);

            Assert.IsType<LowDiskSpaceDialog>(Assert.Single(helper.Dialogs));
            Assert.Null(helper.Downloaded);
        }

        [Fact]
        public void AFolderChosenInTheLowDiskSpaceDialogIsCheckedAgain()
        {
            var helper = new TestUpdateHelper { ChangedFolder = "/other" };
            helper.Directories.UnionWith(new[] { DataPath, UpdatePath });
            // 50 opens a dialog, the chosen /other reads 50 and opens a second, and 100 then
            // passes, so the download goes into /other itself.
            helper.FreeMegabytes.Enqueue(50);
            helper.FreeMegabytes.Enqueue(50);
            helper.FreeMegabytes.Enqueue(100);

            Check(helper);

            Assert.Equal(2, helper.Dialogs.Count);
            Assert.Equal("/other", helper.Downloaded.LocalFilePath);
        }

        [Fact]
        public void NoNetworkReturnsAfterTheRetriesWithoutWriting()
        {
            // With no network the PAD is never requested, and nothing is written to the registry.
            var helper = Check(new TestUpdateHelper { NetworkAvailable = false });

            Assert.Equal(0, helper.PadRequests);
            Assert.Empty(helper.Written);
        }
    }
}
