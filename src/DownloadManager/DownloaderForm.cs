using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;

namespace CyvoTor.DownloadManager
{
    /// <summary>
    /// Represents the form for downloading the update to client's machine.
    /// </summary>
    internal sealed partial class DownloaderForm : Form, IDownloaderForm
    {
        /// <summary>
        /// Downloader used to fetch the update.
        /// </summary>
        private readonly IDownloader _downloader;

        private readonly DownloaderFormLogic _downloaderFormLogic;

        private Thread _downloadThread;

        /// <summary>
        /// Initializes a new instance of the <see cref="DownloaderForm"/> class.
        /// </summary>
        /// <param name="downloadParameters">
        /// The download Parameters.
        /// </param>
        public DownloaderForm(DownloadParameters downloadParameters)
        {
            this.InitializeComponent();
            // The logic receives the form itself and drives it through IDownloaderForm.
            this._downloaderFormLogic = new DownloaderFormLogic(this);
            this._downloaderFormLogic.OnInitialization(new Downloader(), downloadParameters);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DownloaderForm"/> class.
        /// </summary>
        /// <param name="downloader">
        /// Downloader instance.
        /// </param>
        /// <param name="downloadParameters">
        /// The download Parameters.
        /// </param>
        public DownloaderForm(IDownloader downloader, DownloadParameters downloadParameters)
        {
            this._downloader = downloader;

            this.InitializeComponent();

            this._downloaderFormLogic = new DownloaderFormLogic(this);
            this._downloaderFormLogic.OnInitialization(downloader, downloadParameters);
        }

        /// <summary>
        /// Gets or sets the download progress percent.
        /// </summary>
        /// <value>The download progress percent.</value>
        public string DownloadProgressPercent
        {
            get
            {
                return this.lblPercentComplete.Text;
            }

            set
            {
                this.lblPercentComplete.Text = value;
                // Parses the leading number of a text such as "45 % Complete" to 45. A text with
                // no space makes Remove throw, and a number outside the bar's range (0 to 100 by
                // default) makes the Value setter throw after the label has already changed.
                this.pbarDownloadStatus.Value =
                    Convert.ToInt32(value.Remove(value.IndexOf(" ", StringComparison.Ordinal)));
            }
        }

        /// <summary>
        /// Gets or sets the transfer rate.
        /// </summary>
        /// <value>The transfer rate.</value>
        public string TransferRate
        {
            get
            {
                return this.lblTransferRateValue.Text;
            }

            set
            {
                this.lblTransferRateValue.Text = value;
            }
        }

        /// <summary>
        /// Sets the downloaded file size.
        /// </summary>
        /// <value>The size of the file.</value>
        public string DownloadedFileSize
        {
            set
            {
                this.lblBytesCopied.Text = value;
            }
        }

        /// <summary>
        /// Sets the name of the file.
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName
        {
            set
            {
                this.lblDownloading.Text = string.Format("Downloading - {0}", value);
            }
        }

        /// <summary>
        /// Sets the size of the file.
        /// </summary>
        /// <value>The size of the file.</value>
        public string FileSize
        {
            // Writes the same label as DownloadedFileSize, so whichever is set last is shown.
            set
            {
                this.lblBytesCopied.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the error message is shown.
        /// </summary>
        /// <value><c>true</c> if the error message is shown; otherwise, <c>false</c>.</value>
        public bool ShowErrorMessage
        {
            get
            {
                return this.pnlErrorMessage.Visible;
            }

            set
            {
                // Shows or hides the panel, and brings it in front of the progress controls it
                // shares its parent with.
                this.pnlErrorMessage.Visible = value;
                if (value)
                {
                    this.pnlErrorMessage.BringToFront();
                }
            }
        }

        public string ErrorMessage
        {
            get
            {
                return this.lblErrorMessage.Text;
            }

            set
            {
                this.lblErrorMessage.Text = value;
            }
        }
        #region Override Methods

        /// <summary>
        /// Starts the download on a background thread.
        /// </summary>
        /// <param name="e">
        /// The <see cref="T:System.EventArgs"/> that contains the event data.
        /// </param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (this._downloaderFormLogic != null)
            {
                   // OnLoaded runs on a new thread, not the UI thread, so the form's controls must
                   // be reached through IDownloaderForm.BeginInvoke. The thread is a foreground
                   // thread, so it keeps the process alive until it ends.
                   this._downloadThread = new Thread(() => { _downloaderFormLogic.OnLoaded();});
                   this._downloadThread.Start();
            }
        }

        #endregion

        #region Events for Form Repainting

        private void pnlBottom_Paint(object sender, PaintEventArgs e)
        {
            Rectangle rect = new Rectangle(0, 0, this.pnlBottom.Width, this.pnlBottom.Height);
            using (LinearGradientBrush brushBottom =
                new LinearGradientBrush(rect, Color.FromArgb(175, 210, 255), Color.Snow, LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brushBottom, rect);
            }
        }

        /// <summary>
        /// Fills the header from Snow at the top to light blue at the bottom; pnlBottom uses the
        /// reverse.
        /// </summary>
        private void pnlHeader_Paint(object sender, PaintEventArgs e)
        {
            Rectangle rect = new Rectangle(0, 0, this.pnlHeader.Width, this.pnlHeader.Height);
            using (LinearGradientBrush brushBottom =
                new LinearGradientBrush(rect, Color.Snow, Color.FromArgb(175, 210, 255), LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brushBottom, rect);
            }
        }

        #endregion

        #region Form events

        private void DownloaderForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, including the Cancel button and Esc through CancelButton. The
            // thread is aborted first, and only then is the download stopped.
            this._downloadThread.Abort();
            this._downloaderFormLogic.StopDownload();
        }

        /// <summary>
        /// Queues the delegate on the UI thread and returns without waiting for it.
        /// </summary>
        IAsyncResult IDownloaderForm.BeginInvoke(Delegate method)
        {
            return BeginInvoke(method);
        }

        void IDownloaderForm.Close()
        {
            Close();
        }
        #endregion

    }
}
