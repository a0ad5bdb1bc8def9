namespace CyvoTor.DownloadManager
{
    partial class DownloaderForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(DownloaderForm));
            this.pnlDownloadProgress = new System.Windows.Forms.Panel();
            this.pbarDownloadStatus = new System.Windows.Forms.ProgressBar();
            this.lblTransferRateValue = new System.Windows.Forms.Label();
            this.lblTransferRate = new System.Windows.Forms.Label();
            this.lblBytesCopied = new System.Windows.Forms.Label();
            this.lblPercentComplete = new System.Windows.Forms.Label();
            this.lblDownloading = new System.Windows.Forms.Label();
            this.pnlErrorMessage = new System.Windows.Forms.Panel();
            this.lblErrorMessage = new System.Windows.Forms.Label();
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.pbxAppIcon = new System.Windows.Forms.PictureBox();
            this.lblHeader = new System.Windows.Forms.Label();
            this.pnlConnectionError = new System.Windows.Forms.Panel();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.btnClose = new System.Windows.Forms.Button();
            this.pnlDownloadProgress.SuspendLayout();
            this.pnlErrorMessage.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxAppIcon)).BeginInit();
            this.pnlBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlDownloadProgress
            // 
            this.pnlDownloadProgress.BackColor = System.Drawing.SystemColors.Control;
            this.pnlDownloadProgress.Controls.Add(this.pbarDownloadStatus);
            this.pnlDownloadProgress.Controls.Add(this.lblTransferRateValue);
            this.pnlDownloadProgress.Controls.Add(this.lblTransferRate);
            this.pnlDownloadProgress.Controls.Add(this.lblBytesCopied);
            this.pnlDownloadProgress.Controls.Add(this.lblPercentComplete);
            this.pnlDownloadProgress.Controls.Add(this.lblDownloading);
            this.pnlDownloadProgress.Controls.Add(this.pnlErrorMessage);
            this.pnlDownloadProgress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDownloadProgress.Location = new System.Drawing.Point(0, 51);
            this.pnlDownloadProgress.Name = "pnlDownloadProgress";
            this.pnlDownloadProgress.Size = new System.Drawing.Size(466, 173);
            this.pnlDownloadProgress.TabIndex = 26;
            // 
            // pbarDownloadStatus
            // 
            this.pbarDownloadStatus.BackColor = System.Drawing.SystemColors.Control;
            this.pbarDownloadStatus.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbarDownloadStatus.Location = new System.Drawing.Point(69, 49);
            this.pbarDownloadStatus.Name = "pbarDownloadStatus";
            this.pbarDownloadStatus.Size = new System.Drawing.Size(330, 14);
            this.pbarDownloadStatus.TabIndex = 15;
            // 
            // lblTransferRateValue
            // 
            this.lblTransferRateValue.AutoSize = true;
            this.lblTransferRateValue.BackColor = System.Drawing.Color.White;
            this.lblTransferRateValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblTransferRateValue.Location = new System.Drawing.Point(145, 118);
            this.lblTransferRateValue.Name = "lblTransferRateValue";
            this.lblTransferRateValue.Size = new System.Drawing.Size(0, 13);
            this.lblTransferRateValue.TabIndex = 14;
            // 
            // lblTransferRate
            // 
            this.lblTransferRate.AutoSize = true;
            this.lblTransferRate.BackColor = System.Drawing.Color.White;
            this.lblTransferRate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblTransferRate.Location = new System.Drawing.Point(66, 118);
            this.lblTransferRate.Name = "lblTransferRate";
            this.lblTransferRate.Size = new System.Drawing.Size(75, 13);
            this.lblTransferRate.TabIndex = 13;
            this.lblTransferRate.Text = "Transfer Rate:";
            // 
            // lblBytesCopied
            // 
            this.lblBytesCopied.AutoSize = true;
            this.lblBytesCopied.BackColor = System.Drawing.Color.White;
            this.lblBytesCopied.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBytesCopied.Location = new System.Drawing.Point(66, 96);
            this.lblBytesCopied.Name = "lblBytesCopied";
            this.lblBytesCopied.Size = new System.Drawing.Size(0, 13);
            this.lblBytesCopied.TabIndex = 12;
            // 
            // lblPercentComplete
            // 
            this.lblPercentComplete.AutoSize = true;
            this.lblPercentComplete.BackColor = System.Drawing.Color.White;
            this.lblPercentComplete.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPercentComplete.Location = new System.Drawing.Point(327, 77);
            this.lblPercentComplete.Name = "lblPercentComplete";
            this.lblPercentComplete.Size = new System.Drawing.Size(71, 13);
            this.lblPercentComplete.TabIndex = 11;
            this.lblPercentComplete.Text = "0 % Complete";
            // 
            // lblDownloading
            // 
            this.lblDownloading.AutoSize = true;
            this.lblDownloading.BackColor = System.Drawing.Color.White;
            this.lblDownloading.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDownloading.Location = new System.Drawing.Point(66, 33);
            this.lblDownloading.Name = "lblDownloading";
            this.lblDownloading.Size = new System.Drawing.Size(0, 13);
            this.lblDownloading.TabIndex = 10;
            // 
            // pnlErrorMessage
            // 
            this.pnlErrorMessage.BackColor = System.Drawing.Color.White;
            this.pnlErrorMessage.Controls.Add(this.lblErrorMessage);
            this.pnlErrorMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlErrorMessage.Location = new System.Drawing.Point(0, 0);
            this.pnlErrorMessage.Name = "pnlErrorMessage";
            this.pnlErrorMessage.Size = new System.Drawing.Size(466, 173);
            this.pnlErrorMessage.TabIndex = 16;
            // 
            // lblErrorMessage
            // 
            this.lblErrorMessage.AutoSize = true;
            this.lblErrorMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F,
                                                                System.Drawing.FontStyle.Regular,
                                                                System.Drawing.GraphicsUnit.Point,
                                                                ((byte)(0)));
            this.lblErrorMessage.Location = new System.Drawing.Point(95, 66);
            this.lblErrorMessage.Name = "lblErrorMessage";
            this.lblErrorMessage.Size = new System.Drawing.Size(0, 16);
            this.lblErrorMessage.TabIndex = 0;
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(this.pbxAppIcon);
            this.pnlHeader.Controls.Add(this.lblHeader);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(466, 51);
            this.pnlHeader.TabIndex = 25;
            this.pnlHeader.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlHeader_Paint);
            // 
            // pbxAppIcon
            // 
            this.pbxAppIcon.BackColor = System.Drawing.Color.Transparent;
            this.pbxAppIcon.Image = ((System.Drawing.Image)
                                    (componentResourceManager.GetObject("pbxAppIcon.Image")));
            this.pbxAppIcon.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbxAppIcon.Location = new System.Drawing.Point(11, 11);
            this.pbxAppIcon.Name = "pbxAppIcon";
            this.pbxAppIcon.Size = new System.Drawing.Size(32, 32);
            this.pbxAppIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbxAppIcon.TabIndex = 14;
            this.pbxAppIcon.TabStop = false;
            // 
            // lblHeader
            // 
            this.lblHeader.AutoEllipsis = true;
            this.lblHeader.AutoSize = true;
            this.lblHeader.BackColor = System.Drawing.Color.Transparent;
            this.lblHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblHeader.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblHeader.Location = new System.Drawing.Point(54, 18);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(194, 20);
            this.lblHeader.TabIndex = 13;
            this.lblHeader.Text = "Downloading New Version";
            // 
            // pnlConnectionError
            // 
            this.pnlConnectionError.BackColor = System.Drawing.SystemColors.Control;
            this.pnlConnectionError.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlConnectionError.Location = new System.Drawing.Point(0, 0);
            this.pnlConnectionError.Name = "pnlConnectionError";
            this.pnlConnectionError.Size = new System.Drawing.Size(466, 224);
            this.pnlConnectionError.TabIndex = 27;
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.btnClose);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 224);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(466, 41);
            this.pnlBottom.TabIndex = 28;
            this.pnlBottom.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlBottom_Paint);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnClose.Location = new System.Drawing.Point(378, 9);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(79, 23);
            this.btnClose.TabIndex = 23;
            this.btnClose.Text = "Cancel";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // DownloaderForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(466, 265);
            this.Controls.Add(this.pnlDownloadProgress);
            this.Controls.Add(this.pnlHeader);
            this.Controls.Add(this.pnlConnectionError);
            this.Controls.Add(this.pnlBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DownloaderForm";
            this.Text = "DownloaderForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DownloaderForm_FormClosing);
            this.pnlDownloadProgress.ResumeLayout(false);
            this.pnlDownloadProgress.PerformLayout();
            this.pnlErrorMessage.ResumeLayout(false);
            this.pnlErrorMessage.PerformLayout();
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxAppIcon)).EndInit();
            this.pnlBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlDownloadProgress;
        internal System.Windows.Forms.Label lblTransferRate;
        internal System.Windows.Forms.Label lblBytesCopied;
        internal System.Windows.Forms.Label lblPercentComplete;
        internal System.Windows.Forms.Label lblDownloading;
        private System.Windows.Forms.Panel pnlHeader;
        internal System.Windows.Forms.PictureBox pbxAppIcon;
        internal System.Windows.Forms.Label lblHeader;
        internal System.Windows.Forms.Label lblTransferRateValue;
        internal System.Windows.Forms.ProgressBar pbarDownloadStatus;
        private System.Windows.Forms.Panel pnlConnectionError;
        private System.Windows.Forms.Panel pnlBottom;
        internal System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Panel pnlErrorMessage;
        private System.Windows.Forms.Label lblErrorMessage;
    }
}
