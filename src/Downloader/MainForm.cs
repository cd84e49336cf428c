/*
 * Shows a row of buttons, each of which builds one dialog with this window as its constructor
 * argument, runs it modally and disposes it when it closes. Only two results flow back: an OK from
 * Settings replaces the logger, and an OK from Read Info copies nine fields from the dialog into
 * the read-only text box. The results of the other three dialogs are ignored.
 */
using System;
using System.Windows.Forms;

namespace Downloader
{
    /// <summary>
    /// Main window: one button per dialog, and the values the last Read Info returned. The dialogs
    /// log through this window's logger.
    /// </summary>
    public class MainForm : Form
    {
        private System.Windows.Forms.Button settingsButton;
        private System.Windows.Forms.Button readInfoButton;
        private System.Windows.Forms.Button timeButton;
        private System.Windows.Forms.Button logRecordsButton;
        private System.Windows.Forms.Button searchDirectoryButton;
        private System.Windows.Forms.TextBox infoTextBox;

        /// <summary>
        /// Replaced as a whole when settings are saved, so any code that kept the old reference
        /// would go on logging with the old settings.
        /// </summary>
        public Logger log;

        public MainForm()
        {
            InitializeComponent();
            // Logger reads the log settings when it is built.
            log = new Logger();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.settingsButton = new System.Windows.Forms.Button();
            this.readInfoButton = new System.Windows.Forms.Button();
            this.timeButton = new System.Windows.Forms.Button();
            this.logRecordsButton = new System.Windows.Forms.Button();
            this.searchDirectoryButton = new System.Windows.Forms.Button();
            this.infoTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // settingsButton
            // 
            this.settingsButton.Location = new System.Drawing.Point(12, 12);
            this.settingsButton.Name = "settingsButton";
            this.settingsButton.Size = new System.Drawing.Size(104, 23);
            this.settingsButton.TabIndex = 0;
            this.settingsButton.Text = "Settings";
            this.settingsButton.Click += new System.EventHandler(this.settingsButton_Click);
            // 
            // readInfoButton
            // 
            this.readInfoButton.Location = new System.Drawing.Point(122, 12);
            this.readInfoButton.Name = "readInfoButton";
            this.readInfoButton.Size = new System.Drawing.Size(104, 23);
            this.readInfoButton.TabIndex = 1;
            this.readInfoButton.Text = "Read Info";
            this.readInfoButton.Click += new System.EventHandler(this.readInfoButton_Click);
            // 
            // timeButton
            // 
            this.timeButton.Location = new System.Drawing.Point(232, 12);
            this.timeButton.Name = "timeButton";
            this.timeButton.Size = new System.Drawing.Size(104, 23);
            this.timeButton.TabIndex = 2;
            this.timeButton.Text = "Time";
            this.timeButton.Click += new System.EventHandler(this.timeButton_Click);
            // 
            // logRecordsButton
            // 
            this.logRecordsButton.Location = new System.Drawing.Point(342, 12);
            this.logRecordsButton.Name = "logRecordsButton";
            this.logRecordsButton.Size = new System.Drawing.Size(104, 23);
            this.logRecordsButton.TabIndex = 3;
            this.logRecordsButton.Text = "Log Records";
            this.logRecordsButton.Click += new System.EventHandler(this.logRecordsButton_Click);
            // 
            // searchDirectoryButton
            // 
            this.searchDirectoryButton.Location = new System.Drawing.Point(452, 12);
            this.searchDirectoryButton.Name = "searchDirectoryButton";
            this.searchDirectoryButton.Size = new System.Drawing.Size(104, 23);
            this.searchDirectoryButton.TabIndex = 4;
            this.searchDirectoryButton.Text = "Search Directory";
            this.searchDirectoryButton.Click += new System.EventHandler(this.searchDirectoryButton_Click);
            // 
            // infoTextBox
            // 
            this.infoTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.infoTextBox.Location = new System.Drawing.Point(12, 41);
            this.infoTextBox.Multiline = true;
            this.infoTextBox.Name = "infoTextBox";
            this.infoTextBox.ReadOnly = true;
            this.infoTextBox.Size = new System.Drawing.Size(544, 150);
            this.infoTextBox.TabIndex = 5;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(568, 203);
            this.Controls.Add(this.infoTextBox);
            this.Controls.Add(this.searchDirectoryButton);
            this.Controls.Add(this.logRecordsButton);
            this.Controls.Add(this.timeButton);
            this.Controls.Add(this.readInfoButton);
            this.Controls.Add(this.settingsButton);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Downloader";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// ShowDialog blocks until the dialog closes, so the logger is swapped only after the
        /// dialog has finished using the old one.
        /// </summary>
        private void settingsButton_Click(object sender, EventArgs e)
        {
            using (SettingsForm form = new SettingsForm(this))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // A new logger picks up the log settings just saved.
                    log = new Logger();
                }
            }
        }

        private void readInfoButton_Click(object sender, EventArgs e)
        {
            // The dialog's fields are read inside the using block, before Dispose runs on it.
            using (ReadInfoForm form = new ReadInfoForm(this))
            {
                // Any result other than OK leaves the text box showing the previous read.
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // Text registers are padded with zero characters, which are not shown. A value
                    // whose read failed stays empty.
                    infoTextBox.Text = String.Format(
                        "Name: {0}\r\nVersion: {1}\r\nSerial Number: {2}\r\nBuild: {3}\r\nGUID: {4}\r\nStatus: {5}\r\nProgram CRC: {6}\r\nCPU Program Length: {7}\r\nCPU Program CRC: {8}",
                        form.deviceName, form.softwareVersion, form.serialNumber, form.compilationInfo, form.guid,
                        form.status, form.programCrc, form.cpuProgramLength, form.cpuProgramCrc).Replace("\0", "");
                }
            }
        }

        private void timeButton_Click(object sender, EventArgs e)
        {
            using (TimeForm form = new TimeForm(this))
            {
                form.ShowDialog();
            }
        }

        private void logRecordsButton_Click(object sender, EventArgs e)
        {
            using (LogRecordsForm form = new LogRecordsForm(this))
            {
                form.ShowDialog();
            }
        }

        private void searchDirectoryButton_Click(object sender, EventArgs e)
        {
            using (SearchDirectoryForm form = new SearchDirectoryForm(this))
            {
                form.ShowDialog();
            }
        }
    }
}
