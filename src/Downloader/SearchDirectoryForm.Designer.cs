namespace Downloader
{
    partial class SearchDirectoryForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchDirectoryForm));
            this.searchButton = new System.Windows.Forms.Button();
            this.pathTextBox = new System.Windows.Forms.TextBox();
            this.directoryTextBox = new System.Windows.Forms.TextBox();
            this.resultsTextBox = new System.Windows.Forms.TextBox();
            this.pathLabel = new System.Windows.Forms.Label();
            this.directoryLabel = new System.Windows.Forms.Label();
            this.browseButton = new System.Windows.Forms.Button();
            this.deleteButton = new System.Windows.Forms.Button();
            this.delProgressBarControl = new DevExpress.XtraEditors.ProgressBarControl();
            this.fileNameLabel = new System.Windows.Forms.Label();
            this.extensionsMruEdit = new DevExpress.XtraEditors.MRUEdit();
            this.extensionsLabel = new System.Windows.Forms.Label();
            this.showSizeCheckBox = new System.Windows.Forms.CheckBox();
            this.showFilesCheckBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.delProgressBarControl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.extensionsMruEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // searchButton
            // 
            this.searchButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.searchButton.Location = new System.Drawing.Point(245, 501);
            this.searchButton.Name = "searchButton";
            this.searchButton.Size = new System.Drawing.Size(104, 23);
            this.searchButton.TabIndex = 0;
            this.searchButton.Text = "Search Directory";
            this.searchButton.UseVisualStyleBackColor = true;
            this.searchButton.Click += new System.EventHandler(this.searchButton_Click);
            // 
            // pathTextBox
            // 
            this.pathTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pathTextBox.Location = new System.Drawing.Point(12, 30);
            this.pathTextBox.Name = "pathTextBox";
            this.pathTextBox.Size = new System.Drawing.Size(327, 20);
            this.pathTextBox.TabIndex = 1;
            // 
            // directoryTextBox
            // 
            this.directoryTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.directoryTextBox.Location = new System.Drawing.Point(79, 82);
            this.directoryTextBox.Name = "directoryTextBox";
            this.directoryTextBox.ReadOnly = true;
            this.directoryTextBox.Size = new System.Drawing.Size(370, 20);
            this.directoryTextBox.TabIndex = 2;
            // 
            // resultsTextBox
            // 
            this.resultsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.resultsTextBox.Location = new System.Drawing.Point(12, 108);
            this.resultsTextBox.Multiline = true;
            this.resultsTextBox.Name = "resultsTextBox";
            this.resultsTextBox.ReadOnly = true;
            this.resultsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.resultsTextBox.Size = new System.Drawing.Size(437, 345);
            this.resultsTextBox.TabIndex = 3;
            // 
            // pathLabel
            // 
            this.pathLabel.AutoSize = true;
            this.pathLabel.Location = new System.Drawing.Point(12, 9);
            this.pathLabel.Name = "pathLabel";
            this.pathLabel.Size = new System.Drawing.Size(106, 13);
            this.pathLabel.TabIndex = 4;
            this.pathLabel.Text = "Enter path to search:";
            // 
            // directoryLabel
            // 
            this.directoryLabel.AutoSize = true;
            this.directoryLabel.Location = new System.Drawing.Point(12, 85);
            this.directoryLabel.Name = "directoryLabel";
            this.directoryLabel.Size = new System.Drawing.Size(52, 13);
            this.directoryLabel.TabIndex = 5;
            this.directoryLabel.Text = "Directory:";
            // 
            // browseButton
            // 
            this.browseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.browseButton.Location = new System.Drawing.Point(345, 28);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(104, 23);
            this.browseButton.TabIndex = 7;
            this.browseButton.Text = "Browse";
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // deleteButton
            // 
            this.deleteButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.deleteButton.Enabled = false;
            this.deleteButton.Location = new System.Drawing.Point(113, 501);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new System.Drawing.Size(104, 23);
            this.deleteButton.TabIndex = 8;
            this.deleteButton.Text = "Delete";
            this.deleteButton.UseVisualStyleBackColor = true;
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
            // 
            // delProgressBarControl
            // 
            this.delProgressBarControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.delProgressBarControl.Location = new System.Drawing.Point(12, 472);
            this.delProgressBarControl.Name = "delProgressBarControl";
            this.delProgressBarControl.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.delProgressBarControl.Properties.Appearance.BackColor2 = System.Drawing.Color.Transparent;
            this.delProgressBarControl.Properties.Appearance.BorderColor = System.Drawing.Color.Gray;
            this.delProgressBarControl.Properties.Appearance.ForeColor = System.Drawing.Color.Olive;
            this.delProgressBarControl.Properties.Appearance.ForeColor2 = System.Drawing.Color.Teal;
            this.delProgressBarControl.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.delProgressBarControl.Properties.EndColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.delProgressBarControl.Properties.LookAndFeel.SkinName = "VS2010";
            this.delProgressBarControl.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.delProgressBarControl.Properties.Maximum = 1000000;
            this.delProgressBarControl.Properties.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Broken;
            this.delProgressBarControl.Properties.ShowTitle = true;
            this.delProgressBarControl.Size = new System.Drawing.Size(437, 18);
            this.delProgressBarControl.TabIndex = 9;
            // 
            // fileNameLabel
            // 
            this.fileNameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileNameLabel.Location = new System.Drawing.Point(9, 456);
            this.fileNameLabel.Name = "fileNameLabel";
            this.fileNameLabel.Size = new System.Drawing.Size(440, 13);
            this.fileNameLabel.TabIndex = 10;
            // 
            // extensionsMruEdit
            // 
            this.extensionsMruEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.extensionsMruEdit.Location = new System.Drawing.Point(79, 56);
            this.extensionsMruEdit.Name = "extensionsMruEdit";
            this.extensionsMruEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.extensionsMruEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.extensionsMruEdit.Properties.AppearanceDropDown.Options.UseTextOptions = true;
            this.extensionsMruEdit.Properties.AppearanceDropDown.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.extensionsMruEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.extensionsMruEdit.Properties.LookAndFeel.SkinName = "Office 2010 Blue";
            this.extensionsMruEdit.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.extensionsMruEdit.Size = new System.Drawing.Size(209, 20);
            this.extensionsMruEdit.TabIndex = 26;
            // 
            // extensionsLabel
            // 
            this.extensionsLabel.AutoSize = true;
            this.extensionsLabel.Location = new System.Drawing.Point(12, 59);
            this.extensionsLabel.Name = "extensionsLabel";
            this.extensionsLabel.Size = new System.Drawing.Size(61, 13);
            this.extensionsLabel.TabIndex = 27;
            this.extensionsLabel.Text = "Extensions:";
            // 
            // showSizeCheckBox
            // 
            this.showSizeCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.showSizeCheckBox.AutoSize = true;
            this.showSizeCheckBox.Location = new System.Drawing.Point(373, 59);
            this.showSizeCheckBox.Name = "showSizeCheckBox";
            this.showSizeCheckBox.Size = new System.Drawing.Size(76, 17);
            this.showSizeCheckBox.TabIndex = 28;
            this.showSizeCheckBox.Text = "Show Size";
            this.showSizeCheckBox.UseVisualStyleBackColor = true;
            // 
            // showFilesCheckBox
            // 
            this.showFilesCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.showFilesCheckBox.AutoSize = true;
            this.showFilesCheckBox.Location = new System.Drawing.Point(294, 59);
            this.showFilesCheckBox.Name = "showFilesCheckBox";
            this.showFilesCheckBox.Size = new System.Drawing.Size(77, 17);
            this.showFilesCheckBox.TabIndex = 29;
            this.showFilesCheckBox.Text = "Show Files";
            this.showFilesCheckBox.UseVisualStyleBackColor = true;
            // 
            // SearchDirectoryForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(461, 536);
            this.Controls.Add(this.showFilesCheckBox);
            this.Controls.Add(this.showSizeCheckBox);
            this.Controls.Add(this.extensionsLabel);
            this.Controls.Add(this.extensionsMruEdit);
            this.Controls.Add(this.fileNameLabel);
            this.Controls.Add(this.delProgressBarControl);
            this.Controls.Add(this.deleteButton);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.directoryLabel);
            this.Controls.Add(this.pathLabel);
            this.Controls.Add(this.resultsTextBox);
            this.Controls.Add(this.directoryTextBox);
            this.Controls.Add(this.pathTextBox);
            this.Controls.Add(this.searchButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(469, 570);
            this.Name = "SearchDirectoryForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Search Directory";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SearchDirectoryForm_FormClosing);
            this.Load += new System.EventHandler(this.SearchDirectoryForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.delProgressBarControl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.extensionsMruEdit.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button searchButton;
        private System.Windows.Forms.TextBox pathTextBox;
        private System.Windows.Forms.TextBox directoryTextBox;
        private System.Windows.Forms.TextBox resultsTextBox;
        private System.Windows.Forms.Label pathLabel;
        private System.Windows.Forms.Label directoryLabel;
        private System.Windows.Forms.Button browseButton;
        private System.Windows.Forms.Button deleteButton;
        private DevExpress.XtraEditors.ProgressBarControl delProgressBarControl;
        private System.Windows.Forms.Label fileNameLabel;
        private DevExpress.XtraEditors.MRUEdit extensionsMruEdit;
        private System.Windows.Forms.Label extensionsLabel;
        private System.Windows.Forms.CheckBox showSizeCheckBox;
        private System.Windows.Forms.CheckBox showFilesCheckBox;
    }
}
