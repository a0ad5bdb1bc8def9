using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading;
using CyvoTor.DownloadManager;
using Xunit;

namespace CyvoTor.Tests
{
    public class DownloaderTests
    {
        private static List<string> Download(string downloadPath, IHttpWebRequest request,
                                             IFileSystemUtilities fileSystemUtilities = null)
        {
            var events = new List<string>();
            var downloader = new Downloader(fileSystemUtilities ?? new FileSystemUtilities()) { DownloadPath = downloadPath };
            downloader.FileInformationArrivedEvent += (sender, e) => events.Add(e.FileName + " " + e.FileSize);
            downloader.DownloadProgressChanged += (sender, e) => events.Add(e.ProgressPercentage + " " + e.TotalBytesDownloaded);
            downloader.StateChanged += (sender, e) => events.Add(e.DownloaderState + " " + e.FailedReason);
            downloader.StartDownload(request);
            return events;
        }

        private static List<string> DownloadFromServer(string setupName, int setupSize, Func<string, string> downloadPath,
                                                       IFileSystemUtilities fileSystemUtilities = null)
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            using (var server = new UpdateServerRun())
            {
                var folder = Path.Combine(server.Folder, "Update");
                Directory.CreateDirectory(folder);
                var setup = server.AddSetup("setup.bin", setupSize);
                var events = Download(downloadPath(folder),
                                      new HttpWebRequestProxy("http://www.updates.example/" + setupName), fileSystemUtilities);
                if (events[events.Count - 1] == "Completed None")
                {
                    Assert.Equal(setup, File.ReadAllBytes(Path.Combine(folder, "setup.bin")));
                }

                return events;
            }
        }

        [Fact]
        public void SavesTheFileAndRaisesItsEventsInOrder()
        {
            var events = DownloadFromServer("setup.bin", 5000, folder => folder);

            Assert.Equal(new[] { "Downloading None", "setup.bin 4.88 KB" }, events.GetRange(0, 2));
            Assert.Equal(new[] { "100 4.88 KB", "Completed None" }, events.GetRange(events.Count - 2, 2));
        }

        [Fact]
        public void AFileThatCannotBeCreatedFails()
        {
            var events = DownloadFromServer("setup.bin", 5000, folder => Path.Combine(folder, "missing"));

            Assert.StartsWith("Failed ", events[events.Count - 1]);
        }

        [Fact]
        public void AServerErrorFailsWithCouldNotGetResponse()
        {
            Assert.Equal(new[] { "Failed CouldNotGetResponse" }, DownloadFromServer("missing.bin", 5000, folder => folder));
        }

        [Fact]
        public void AFullDiskFailsWithLowDiskSpace()
        {
            var events = DownloadFromServer("setup.bin", 5000, folder => folder, new FullDisk());

            Assert.Equal("Failed LowDiskSpace", events[events.Count - 1]);
        }

        [Fact]
        public void ATimeOutFailsWithNetworkNotAvailable()
        {
            Assert.Equal(new[] { "Failed NetworkNotAvailable" }, Download(Path.GetTempPath(), new TimingOutRequest()));
        }

        private sealed class TimingOutRequest : IHttpWebRequest
        {
            public ICredentials Credentials { get; set; }

            public Uri RequestUri
            {
                get { return new Uri("http://www.updates.example/setup.bin"); }
            }

            public int Timeout { get; set; }

            public IHttpWebResponse GetResponse()
            {
                throw new WebException("The operation has timed out.", WebExceptionStatus.Timeout);
            }

            public void AddRange(int range)
            {
            }
        }

        /// <summary>
        /// The file system of a disk that is full: every write fails with ERROR_DISK_FULL.
        /// </summary>
        private sealed class FullDisk : IFileSystemUtilities
        {
            private readonly FileSystemUtilities _fileSystemUtilities = new FileSystemUtilities();

            public FileStream CreateFileStream(string fileName, FileMode fileMode, FileAccess fileAccess)
            {
                return _fileSystemUtilities.CreateFileStream(fileName, fileMode, fileAccess);
            }

            public void Write(FileStream stream, byte[] buffer, int offset, int count)
            {
                throw new IOException("There is not enough space on the disk.", unchecked((int)0x80070070));
            }

            public decimal GetLength(FileStream fileStream)
            {
                return _fileSystemUtilities.GetLength(fileStream);
            }

            public string GetFormattedBytes(decimal totalBytes)
            {
                return _fileSystemUtilities.GetFormattedBytes(totalBytes);
            }

            public bool IsNetworkAvailable()
            {
                return true;
            }

            public void CloseFileStream(FileStream fileStream)
            {
                _fileSystemUtilities.CloseFileStream(fileStream);
            }

            public string GetTransferSpeed(int transferRate)
            {
                return _fileSystemUtilities.GetTransferSpeed(transferRate);
            }
        }
    }
}
