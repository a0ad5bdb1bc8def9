namespace CyvoTor
{
    partial class LowDiskSpaceDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlCommandArea;
        private System.Windows.Forms.PictureBox pbxExclamationMessage;
        private System.Windows.Forms.Label lblExclamationMessage;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnChangeDrive;
        private System.Windows.Forms.Button btnDiskCleanup;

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
            this.pnlCommandArea = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnChangeDrive = new System.Windows.Forms.Button();
            this.btnDiskCleanup = new System.Windows.Forms.Button();
            this.pbxExclamationMessage = new System.Windows.Forms.PictureBox();
            this.lblExclamationMessage = new System.Windows.Forms.Label();
            this.pnlCommandArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxExclamationMessage)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlCommandArea
            // 
            this.pnlCommandArea.BackColor = System.Drawing.SystemColors.Control;
            this.pnlCommandArea.Controls.Add(this.btnCancel);
            this.pnlCommandArea.Controls.Add(this.btnChangeDrive);
            this.pnlCommandArea.Controls.Add(this.btnDiskCleanup);
            this.pnlCommandArea.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlCommandArea.Location = new System.Drawing.Point(0, 101);
            this.pnlCommandArea.Name = "pnlCommandArea";
            this.pnlCommandArea.Size = new System.Drawing.Size(381, 43);
            this.pnlCommandArea.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(296, 10);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnChangeDrive
            // 
            this.btnChangeDrive.Location = new System.Drawing.Point(208, 10);
            this.btnChangeDrive.Name = "btnChangeDrive";
            this.btnChangeDrive.Size = new System.Drawing.Size(82, 23);
            this.btnChangeDrive.TabIndex = 1;
            this.btnChangeDrive.Text = "Change Drive";
            this.btnChangeDrive.UseVisualStyleBackColor = true;
            this.btnChangeDrive.Click += new System.EventHandler(this.btnChangeDrive_Click);
            // 
            // btnDiskCleanup
            // 
            this.btnDiskCleanup.Location = new System.Drawing.Point(106, 10);
            this.btnDiskCleanup.Name = "btnDiskCleanup";
            this.btnDiskCleanup.Size = new System.Drawing.Size(96, 23);
            this.btnDiskCleanup.TabIndex = 0;
            this.btnDiskCleanup.Text = "Disk Cleanup";
            this.btnDiskCleanup.UseVisualStyleBackColor = true;
            this.btnDiskCleanup.Click += new System.EventHandler(this.btnDiskCleanup_Click);
            // 
            // pbxExclamationMessage
            // 
            this.pbxExclamationMessage.Location = new System.Drawing.Point(13, 13);
            this.pbxExclamationMessage.Name = "pbxExclamationMessage";
            this.pbxExclamationMessage.Size = new System.Drawing.Size(32, 32);
            this.pbxExclamationMessage.TabIndex = 1;
            this.pbxExclamationMessage.TabStop = false;
            // 
            // lblExclamationMessage
            // 
            this.lblExclamationMessage.AutoSize = true;
            this.lblExclamationMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            this.lblExclamationMessage.Location = new System.Drawing.Point(61, 13);
            this.lblExclamationMessage.Name = "lblExclamationMessage";
            this.lblExclamationMessage.Size = new System.Drawing.Size(309, 60);
            this.lblExclamationMessage.TabIndex = 2;
            this.lblExclamationMessage.Text = "Unable to download the application update.\r\nSpace left on Local drive (Drive-" +
                "letter): {Disc-Space} MB\r\nPlease select Disk Cleanup to free the space or select" +
                "\r\na different drive.";
            // 
            // LowDiskSpaceDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(381, 144);
            this.Controls.Add(this.lblExclamationMessage);
            this.Controls.Add(this.pbxExclamationMessage);
            this.Controls.Add(this.pnlCommandArea);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LowDiskSpaceDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Low Disk Space";
            this.pnlCommandArea.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbxExclamationMessage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
