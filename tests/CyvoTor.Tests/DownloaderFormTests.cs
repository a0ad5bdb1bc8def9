/*
 * Tests DownloaderFormLogic with a real Downloader that fetches from a local UpdateServerRun,
 * while RecordingForm keeps every value the logic sets. RecordingForm reports that no invoke is
 * needed, so each update runs inline and the assertions after RunLogic see the final state. The
 * last test shows the real DownloaderForm with an IdleDownloader to check that its close button
 * cancels the dialog and stops the download.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CyvoTor.DownloadManager;
using Xunit;

namespace CyvoTor.Tests
{
    public class DownloaderFormTests
    {
        /// <summary>
        /// The server always holds a 5000-byte setup.bin; setupName chooses whether the logic asks
        /// for it or for a file that is missing. StopDownload runs after OnLoaded has already
        /// returned.
        /// </summary>
        private static RecordingForm RunLogic(string setupName)
        {
            using (var server = new UpdateServerRun())
            {
                server.AddSetup("setup.bin", 5000);
                var form = new RecordingForm();
                var logic = new DownloaderFormLogic(form);
                logic.OnInitialization(new Downloader(),
                                       new DownloadParameters("P", "p", server.Folder, setupName) { Title = "Updating" });
                logic.OnLoaded();
                logic.StopDownload();
                Assert.Equal("Updating", form.Text);
                return form;
            }
        }

        [Fact]
        public void ShowsTheProgressAndClosesWhenTheDownloadCompletes()
        {
            var form = RunLogic("setup.bin");

            Assert.Equal("setup.bin", form.FileName);
            Assert.Equal("100 % Complete", form.DownloadProgressPercent);
            Assert.EndsWith("KB/sec", form.TransferRate);
            Assert.False(form.ShowErrorMessage);
            Assert.True(form.Closed);
        }

        [Fact]
        public void ShowsTheErrorMessageWhenTheDownloadFails()
        {
            // A missing file ends in CouldNotGetResponse, as DownloaderTests shows, so the form
            // gets the "No response from server" text and is not closed.
            var form = RunLogic("missing.bin");

            Assert.True(form.ShowErrorMessage);
            Assert.Contains("No response from server", form.ErrorMessage);
            Assert.False(form.Closed);
        }

        [Fact]
        public void CancelClosesTheDialogAndStopsTheDownload()
        {
            var downloader = new IdleDownloader();
            using (var form = new DownloaderForm(downloader, new DownloadParameters("P", "p", Path.GetTempPath(), "setup.bin")))
            {
                // The click is posted with BeginInvoke from Shown, so it runs inside the modal
                // message loop after the dialog is up, and ShowDialog then returns Cancel.
                form.Shown += (sender, e) => form.BeginInvoke(new Action(() => form.btnClose.PerformClick()));

                Assert.Equal(DialogResult.Cancel, form.ShowDialog());
            }

            // The assertion runs after the form is disposed, so the downloader must have been
            // stopped during the close itself.
            Assert.True(downloader.Stopped);
        }

        private sealed class RecordingForm : IDownloaderForm
        {
            public string Text { get; set; }
            public string DownloadProgressPercent { get; set; }
            public string TransferRate { get; set; }
            public string DownloadedFileSize { get; set; }
            public string FileName { get; set; }
            public string FileSize { get; set; }
            public bool ShowErrorMessage { get; set; }
            public string ErrorMessage { get; set; }
            public bool Closed;

            public bool InvokeRequired
            {
                // False makes InvokeOnForm run every action inline, on the test's thread.
                get { return false; }
            }

            public IAsyncResult BeginInvoke(Delegate method)
            {
                // Runs the delegate at once with no arguments, which fits the parameterless
                // actions the logic posts; the null result is never used.
                method.DynamicInvoke();
                return null;
            }

            public void Close()
            {
                Closed = true;
            }
        }

        /// <summary>
        /// StartDownload does nothing and no event is raised, so the dialog stays open until the
        /// test's click closes it.
        /// </summary>
        private sealed class IdleDownloader : IDownloader
        {
            public bool Stopped;
            public string DownloadPath { get; set; }
            public DownloaderState State { get; set; }
#pragma warning disable 67 // it raises none
            public event EventHandler<FileInformationEventArgs> FileInformationArrivedEvent;
            public event EventHandler<DownloadProgressChangedEventArgs> DownloadProgressChanged;
            public event EventHandler<StateChangedEventArgs> StateChanged;
#pragma warning restore 67

            public void StartDownload(IHttpWebRequest httpWebRequest)
            {
            }

            public void StopDownload()
            {
                Stopped = true;
            }
        }
    }
}
