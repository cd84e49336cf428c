namespace Downloader
{
    partial class ReadInfoForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReadInfoForm));
            this.progressBarControl = new DevExpress.XtraEditors.ProgressBarControl();
            this.readCancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // progressBarControl
            // 
            resources.ApplyResources(this.progressBarControl, "progressBarControl");
            this.progressBarControl.Name = "progressBarControl";
            this.progressBarControl.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("progressBarControl.Properties.Appearance.BackColor")));
            this.progressBarControl.Properties.Appearance.BackColor2 = ((System.Drawing.Color)(resources.GetObject("progressBarControl.Properties.Appearance.BackColor2")));
            this.progressBarControl.Properties.Appearance.BorderColor = ((System.Drawing.Color)(resources.GetObject("progressBarControl.Properties.Appearance.BorderColor")));
            this.progressBarControl.Properties.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("progressBarControl.Properties.Appearance.ForeColor")));
            this.progressBarControl.Properties.Appearance.ForeColor2 = System.Drawing.Color.Teal;
            this.progressBarControl.Properties.BorderStyle = ((DevExpress.XtraEditors.Controls.BorderStyles)(DevExpress.XtraEditors.Controls.BorderStyles.Simple));
            this.progressBarControl.Properties.EndColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.progressBarControl.Properties.LookAndFeel.SkinName = "VS2010";
            this.progressBarControl.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.progressBarControl.Properties.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Solid;
            this.progressBarControl.Properties.ShowTitle = true;
            // 
            // readCancelButton
            // 
            resources.ApplyResources(this.readCancelButton, "readCancelButton");
            this.readCancelButton.Name = "readCancelButton";
            this.readCancelButton.UseVisualStyleBackColor = true;
            this.readCancelButton.Click += new System.EventHandler(this.readCancelButton_Click);
            // 
            // ReadInfoForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.readCancelButton);
            this.Controls.Add(this.progressBarControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ReadInfoForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ReadInfoForm_FormClosing);
            this.Load += new System.EventHandler(this.ReadInfoForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.ProgressBarControl progressBarControl;
        private System.Windows.Forms.Button readCancelButton;
    }
}
