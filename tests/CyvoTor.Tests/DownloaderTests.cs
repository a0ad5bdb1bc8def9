/*
 * Tests Downloader by turning each event into a string: the state and reason, the file name and
 * formatted size, or the percentage and the formatted bytes downloaded so far. Requests go either
 * through HttpWebRequestProxy to a local UpdateServerRun or to scripted IHttpWebRequest fakes that
 * play the request, the response and the stream at once. StartDownload runs to the end on the
 * calling thread, so the event list is complete when it returns and its order can be asserted.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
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
            // Without a replacement the real FileSystemUtilities is used; FullDisk is passed in to
            // make every write fail.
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
            // The invariant culture makes sizes use a dot, as in "4.88 KB", whatever the machine's
            // culture.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            using (var server = new UpdateServerRun())
            {
                // Downloads go into an Update subfolder so that the saved file never overwrites
                // the setup.bin the server reads from the folder above.
                var folder = Path.Combine(server.Folder, "Update");
                Directory.CreateDirectory(folder);
                var setup = server.AddSetup("setup.bin", setupSize);
                // downloadPath maps the prepared folder to the path the downloader gets, so a test
                // can point it at a folder that does not exist.
                var events = Download(downloadPath(folder),
                                      new HttpWebRequestProxy("http://www.updates.example/" + setupName), fileSystemUtilities);
                // File contents are compared only after a clean completion; failing runs are
                // checked by their events alone.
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

            // Downloading is raised before the file information; 5000 bytes / 1024 = 4.8828, which
            // shows as "4.88 KB".
            Assert.Equal(new[] { "Downloading None", "setup.bin 4.88 KB" }, events.GetRange(0, 2));
            Assert.Equal(new[] { "100 4.88 KB", "Completed None" }, events.GetRange(events.Count - 2, 2));
        }

        [Fact]
        public void AFileThatCannotBeCreatedFails()
        {
            // The "missing" subfolder is never created, so the file cannot be opened, and the last
            // event must be a failure.
            var events = DownloadFromServer("setup.bin", 5000, folder => Path.Combine(folder, "missing"));

            Assert.StartsWith("Failed ", events[events.Count - 1]);
        }

        [Fact]
        public void AServerErrorFailsWithCouldNotGetResponse()
        {
            // The server answers 404 for missing.bin, so the download fails before any Downloading
            // event and only one event is raised.
            Assert.Equal(new[] { "Failed CouldNotGetResponse" }, DownloadFromServer("missing.bin", 5000, folder => folder));
        }

        [Fact]
        public void AFullDiskFailsWithLowDiskSpace()
        {
            // The response arrives and the file is created, but the first write throws, so the run
            // ends in LowDiskSpace.
            var events = DownloadFromServer("setup.bin", 5000, folder => folder, new FullDisk());

            Assert.Equal("Failed LowDiskSpace", events[events.Count - 1]);
        }

        [Fact]
        public void ATimeOutFailsWithNetworkNotAvailable()
        {
            // GetResponse throws a Timeout WebException, which maps to NetworkNotAvailable as the
            // only event.
            Assert.Equal(new[] { "Failed NetworkNotAvailable" }, Download(Path.GetTempPath(), new TimingOutRequest()));
        }

        [Fact]
        public void ScriptedResponsesAreSavedAndClosed()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // An unknown length shows 0 %, and the response is closed at the end.
                var unknownLength = new ScriptedRequest(-1, new byte[100]);
                // A length of -1 is shown as "-1 Bytes", and the single 100-byte chunk raises one
                // progress event at 0 %.
                Assert.Equal(new[] { "Downloading None", "setup.bin -1 Bytes", "0 100 Bytes", "Completed None" },
                             Download(folder, unknownLength));
                // One object is both response and stream, so Closed counts every Close call on
                // either; exactly one call happens.
                Assert.Equal(1, unknownLength.Closed);

                // A connection lost mid-read resumes into the same file.
                var dropped = new ScriptedRequest(200, new byte[] { 1 }, null, new byte[] { 2 });
                // After the null chunk throws, the downloader asks again from byte 1, and the same
                // queue goes on with chunk {2}. Ranges of 0 then 1 show that the first request
                // starts from 0, which replaces the 100-byte file left by the case above.
                Assert.Equal("Completed None", Download(folder, dropped).Last());
                Assert.Equal(new byte[] { 1, 2 }, File.ReadAllBytes(Path.Combine(folder, "setup.bin")));
                Assert.Equal(new[] { 0, 1 }, dropped.Ranges);

                // StopDownload from another thread, here the progress handler, ends the download quietly.
                var stopped = new ScriptedRequest(3, new byte[] { 1 }, new byte[] { 2 }, new byte[] { 3 });
                var downloader = new Downloader(new FileSystemUtilities()) { DownloadPath = folder };
                // The handler stops the download at the first progress event, so neither Completed
                // nor Failed is raised and the state stays Downloading.
                downloader.DownloadProgressChanged += (sender, e) => downloader.StopDownload();
                downloader.StartDownload(stopped);
                Assert.Equal(DownloaderState.Downloading, downloader.State);
                Assert.Equal(1, stopped.Closed);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// A request and its response, read chunk by chunk; a null chunk drops the connection.
        /// </summary>
        private sealed class ScriptedRequest : IHttpWebRequest, IHttpWebResponse, IStream
        {
            private readonly Queue<byte[]> _chunks;
            public readonly List<int> Ranges = new List<int>();
            public int Closed;

            /// <summary>
            /// contentLength is what the response reports and need not match the chunks; the
            /// dropped case says 200 but sends 2 bytes.
            /// </summary>
            public ScriptedRequest(long contentLength, params byte[][] chunks)
            {
                ContentLength = contentLength;
                _chunks = new Queue<byte[]>(chunks);
            }

            public ICredentials Credentials { get; set; }

            public Uri RequestUri
            {
                get { return new Uri("http://www.updates.example/setup.bin"); }
            }

            public int Timeout { get; set; }

            public long ContentLength { get; set; }

            public IHttpWebResponse GetResponse()
            {
                return this;
            }

            public IStream GetResponseStream()
            {
                return this;
            }

            public void AddRange(int range)
            {
                Ranges.Add(range);
            }

            public int Read(byte[] buffer, int offset, int count)
            {
                // An empty queue returns 0, the end of the stream, which is what completes the
                // download.
                if (_chunks.Count == 0)
                {
                    return 0;
                }

                var chunk = _chunks.Dequeue();
                if (chunk == null)
                {
                    throw new WebException("The connection was closed.", WebExceptionStatus.ConnectionClosed);
                }

                // The whole chunk is copied with no check against count, so each chunk must fit
                // the buffer from offset on; these chunks are 1 to 100 bytes long.
                chunk.CopyTo(buffer, offset);
                return chunk.Length;
            }

            public void Close()
            {
                Closed++;
            }
        }

        /// <summary>
        /// GetResponse always throws a Timeout WebException, and AddRange is ignored because no
        /// response ever arrives.
        /// </summary>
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
                // Every member but Write delegates to the real FileSystemUtilities, so files are
                // really created and only the write fails.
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
                // The network is always reported as available, so only the disk can explain the
                // failure.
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
