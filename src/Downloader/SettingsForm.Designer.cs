namespace Downloader
{
    partial class SettingsForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm));
            this.serialGroupBox = new System.Windows.Forms.GroupBox();
            this.serialCheckBox = new System.Windows.Forms.CheckBox();
            this.serialTimeoutLabel = new System.Windows.Forms.Label();
            this.serialTimeoutMruEdit = new DevExpress.XtraEditors.MRUEdit();
            this.addressLabel = new System.Windows.Forms.Label();
            this.addressMruEdit = new DevExpress.XtraEditors.MRUEdit();
            this.stopBitsLabel = new System.Windows.Forms.Label();
            this.parityLabel = new System.Windows.Forms.Label();
            this.dataBitsLabel = new System.Windows.Forms.Label();
            this.baudRateLabel = new System.Windows.Forms.Label();
            this.comPortLabel = new System.Windows.Forms.Label();
            this.stopBitsComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.dataBitsComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.parityComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.baudRateComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comPortComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.ethernetGroupBox = new System.Windows.Forms.GroupBox();
            this.ethernetCheckBox = new System.Windows.Forms.CheckBox();
            this.ipAddressMruEdit = new DevExpress.XtraEditors.MRUEdit();
            this.portMruEdit = new DevExpress.XtraEditors.MRUEdit();
            this.ethernetTimeoutMruEdit = new DevExpress.XtraEditors.MRUEdit();
            this.unitIdMruEdit = new DevExpress.XtraEditors.MRUEdit();
            this.timeoutLabel = new System.Windows.Forms.Label();
            this.unitIdLabel = new System.Windows.Forms.Label();
            this.portLabel = new System.Windows.Forms.Label();
            this.ipAddressLabel = new System.Windows.Forms.Label();
            this.passwordGroupBox = new System.Windows.Forms.GroupBox();
            this.usePasswordCheckBox = new System.Windows.Forms.CheckBox();
            this.passwordIIITextBox = new System.Windows.Forms.TextBox();
            this.passwordIIILabel = new System.Windows.Forms.Label();
            this.passwordIITextBox = new System.Windows.Forms.TextBox();
            this.passwordIILabel = new System.Windows.Forms.Label();
            this.passwordCheckBox = new System.Windows.Forms.CheckBox();
            this.okButton = new System.Windows.Forms.Button();
            this.additionalGroupBox = new System.Windows.Forms.GroupBox();
            this.ntpCheckBox = new System.Windows.Forms.CheckBox();
            this.downloaderGroupBox = new System.Windows.Forms.GroupBox();
            this.verifyCheckBox = new System.Windows.Forms.CheckBox();
            this.logFileCheckBox = new System.Windows.Forms.CheckBox();
            this.logGroupBox = new System.Windows.Forms.GroupBox();
            this.rfc5424CheckBox = new System.Windows.Forms.CheckBox();
            this.rfc3164CheckBox = new System.Windows.Forms.CheckBox();
            this.syslogServerMruEdit = new DevExpress.XtraEditors.MRUEdit();
            this.syslogServerLabel = new System.Windows.Forms.Label();
            this.syslogCheckBox = new System.Windows.Forms.CheckBox();
            this.fileCheckBox = new System.Windows.Forms.CheckBox();
            this.usePingCheckBox = new System.Windows.Forms.CheckBox();
            this.serialGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.serialTimeoutMruEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.addressMruEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.stopBitsComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataBitsComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.parityComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.baudRateComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comPortComboBoxEdit.Properties)).BeginInit();
            this.ethernetGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ipAddressMruEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.portMruEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ethernetTimeoutMruEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.unitIdMruEdit.Properties)).BeginInit();
            this.passwordGroupBox.SuspendLayout();
            this.additionalGroupBox.SuspendLayout();
            this.downloaderGroupBox.SuspendLayout();
            this.logGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.syslogServerMruEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // serialGroupBox
            // 
            this.serialGroupBox.Controls.Add(this.serialCheckBox);
            this.serialGroupBox.Controls.Add(this.serialTimeoutLabel);
            this.serialGroupBox.Controls.Add(this.serialTimeoutMruEdit);
            this.serialGroupBox.Controls.Add(this.addressLabel);
            this.serialGroupBox.Controls.Add(this.addressMruEdit);
            this.serialGroupBox.Controls.Add(this.stopBitsLabel);
            this.serialGroupBox.Controls.Add(this.parityLabel);
            this.serialGroupBox.Controls.Add(this.dataBitsLabel);
            this.serialGroupBox.Controls.Add(this.baudRateLabel);
            this.serialGroupBox.Controls.Add(this.comPortLabel);
            this.serialGroupBox.Controls.Add(this.stopBitsComboBoxEdit);
            this.serialGroupBox.Controls.Add(this.dataBitsComboBoxEdit);
            this.serialGroupBox.Controls.Add(this.parityComboBoxEdit);
            this.serialGroupBox.Controls.Add(this.baudRateComboBoxEdit);
            this.serialGroupBox.Controls.Add(this.comPortComboBoxEdit);
            resources.ApplyResources(this.serialGroupBox, "serialGroupBox");
            this.serialGroupBox.Name = "serialGroupBox";
            this.serialGroupBox.TabStop = false;
            // 
            // serialCheckBox
            // 
            this.serialCheckBox.AutoCheck = false;
            resources.ApplyResources(this.serialCheckBox, "serialCheckBox");
            this.serialCheckBox.Name = "serialCheckBox";
            this.serialCheckBox.UseVisualStyleBackColor = true;
            this.serialCheckBox.Click += new System.EventHandler(this.serialCheckBox_Click);
            // 
            // serialTimeoutLabel
            // 
            resources.ApplyResources(this.serialTimeoutLabel, "serialTimeoutLabel");
            this.serialTimeoutLabel.Name = "serialTimeoutLabel";
            // 
            // serialTimeoutMruEdit
            // 
            resources.ApplyResources(this.serialTimeoutMruEdit, "serialTimeoutMruEdit");
            this.serialTimeoutMruEdit.Name = "serialTimeoutMruEdit";
            this.serialTimeoutMruEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.serialTimeoutMruEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.serialTimeoutMruEdit.Properties.AppearanceDropDown.Options.UseTextOptions = true;
            this.serialTimeoutMruEdit.Properties.AppearanceDropDown.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.serialTimeoutMruEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("serialTimeoutMruEdit.Properties.Buttons"))))});
            this.serialTimeoutMruEdit.Properties.LookAndFeel.SkinName = "Office 2010 Blue";
            this.serialTimeoutMruEdit.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            // 
            // addressLabel
            // 
            resources.ApplyResources(this.addressLabel, "addressLabel");
            this.addressLabel.Name = "addressLabel";
            // 
            // addressMruEdit
            // 
            resources.ApplyResources(this.addressMruEdit, "addressMruEdit");
            this.addressMruEdit.Name = "addressMruEdit";
            this.addressMruEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.addressMruEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.addressMruEdit.Properties.AppearanceDropDown.Options.UseTextOptions = true;
            this.addressMruEdit.Properties.AppearanceDropDown.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.addressMruEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("addressMruEdit.Properties.Buttons"))))});
            this.addressMruEdit.Properties.LookAndFeel.SkinName = "Office 2010 Blue";
            this.addressMruEdit.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            // 
            // stopBitsLabel
            // 
            resources.ApplyResources(this.stopBitsLabel, "stopBitsLabel");
            this.stopBitsLabel.Name = "stopBitsLabel";
            // 
            // parityLabel
            // 
            resources.ApplyResources(this.parityLabel, "parityLabel");
            this.parityLabel.Name = "parityLabel";
            // 
            // dataBitsLabel
            // 
            resources.ApplyResources(this.dataBitsLabel, "dataBitsLabel");
            this.dataBitsLabel.Name = "dataBitsLabel";
            // 
            // baudRateLabel
            // 
            resources.ApplyResources(this.baudRateLabel, "baudRateLabel");
            this.baudRateLabel.Name = "baudRateLabel";
            // 
            // comPortLabel
            // 
            resources.ApplyResources(this.comPortLabel, "comPortLabel");
            this.comPortLabel.Name = "comPortLabel";
            // 
            // stopBitsComboBoxEdit
            // 
            resources.ApplyResources(this.stopBitsComboBoxEdit, "stopBitsComboBoxEdit");
            this.stopBitsComboBoxEdit.Name = "stopBitsComboBoxEdit";
            this.stopBitsComboBoxEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.stopBitsComboBoxEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.stopBitsComboBoxEdit.Properties.AppearanceDropDown.Options.UseTextOptions = true;
            this.stopBitsComboBoxEdit.Properties.AppearanceDropDown.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.stopBitsComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("stopBitsComboBoxEdit.Properties.Buttons"))))});
            this.stopBitsComboBoxEdit.Properties.LookAndFeel.SkinName = "Office 2010 Blue";
            this.stopBitsComboBoxEdit.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.stopBitsComboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // dataBitsComboBoxEdit
            // 
            resources.ApplyResources(this.dataBitsComboBoxEdit, "dataBitsComboBoxEdit");
            this.dataBitsComboBoxEdit.Name = "dataBitsComboBoxEdit";
            this.dataBitsComboBoxEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.dataBitsComboBoxEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.dataBitsComboBoxEdit.Properties.AppearanceDropDown.Options.UseTextOptions = true;
            this.dataBitsComboBoxEdit.Properties.AppearanceDropDown.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.dataBitsComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("dataBitsComboBoxEdit.Properties.Buttons"))))});
            this.dataBitsComboBoxEdit.Properties.LookAndFeel.SkinName = "Office 2010 Blue";
            this.dataBitsComboBoxEdit.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.dataBitsComboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // parityComboBoxEdit
            // 
            resources.ApplyResources(this.parityComboBoxEdit, "parityComboBoxEdit");
            this.parityComboBoxEdit.Name = "parityComboBoxEdit";
            this.parityComboBoxEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.parityComboBoxEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.parityComboBoxEdit.Properties.AppearanceDropDown.Options.UseTextOptions = true;
            this.parityComboBoxEdit.Properties.AppearanceDropDown.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.parityComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("parityComboBoxEdit.Properties.Buttons"))))});
            this.parityComboBoxEdit.Properties.LookAndFeel.SkinName = "Office 2010 Blue";
            this.parityComboBoxEdit.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.parityComboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // baudRateComboBoxEdit
            // 
            resources.ApplyResources(this.baudRateComboBoxEdit, "baudRateComboBoxEdit");
            this.baudRateComboBoxEdit.Name = "baudRateComboBoxEdit";
            this.baudRateComboBoxEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.baudRateComboBoxEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.baudRateComboBoxEdit.Properties.AppearanceDropDown.Options.UseTextOptions = true;
            this.baudRateComboBoxEdit.Properties.AppearanceDropDown.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.baudRateComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("baudRateComboBoxEdit.Properties.Buttons"))))});
            this.baudRateComboBoxEdit.Properties.DropDownRows = 15;
            this.baudRateComboBoxEdit.Properties.LookAndFeel.SkinName = "Office 2010 Blue";
            this.baudRateComboBoxEdit.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.baudRateComboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // comPortComboBoxEdit
            // 
            resources.ApplyResources(this.comPortComboBoxEdit, "comPortComboBoxEdit");
            this.comPortComboBoxEdit.Name = "comPortComboBoxEdit";
            this.comPortComboBoxEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.comPortComboBoxEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.comPortComboBoxEdit.Properties.AppearanceDropDown.Options.UseTextOptions = true;
            this.comPortComboBoxEdit.Properties.AppearanceDropDown.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.comPortComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comPortComboBoxEdit.Properties.Buttons"))))});
            this.comPortComboBoxEdit.Properties.LookAndFeel.SkinName = "Office 2010 Blue";
            this.comPortComboBoxEdit.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.comPortComboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comPortComboBoxEdit.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.comPortComboBoxEdit_QueryPopUp);
            // 
            // ethernetGroupBox
            // 
            this.ethernetGroupBox.Controls.Add(this.usePingCheckBox);
            this.ethernetGroupBox.Controls.Add(this.ethernetCheckBox);
            this.ethernetGroupBox.Controls.Add(this.ipAddressMruEdit);
            this.ethernetGroupBox.Controls.Add(this.portMruEdit);
            this.ethernetGroupBox.Controls.Add(this.ethernetTimeoutMruEdit);
            this.ethernetGroupBox.Controls.Add(this.unitIdMruEdit);
            this.ethernetGroupBox.Controls.Add(this.timeoutLabel);
            this.ethernetGroupBox.Controls.Add(this.unitIdLabel);
            this.ethernetGroupBox.Controls.Add(this.portLabel);
            this.ethernetGroupBox.Controls.Add(this.ipAddressLabel);
            resources.ApplyResources(this.ethernetGroupBox, "ethernetGroupBox");
            this.ethernetGroupBox.Name = "ethernetGroupBox";
            this.ethernetGroupBox.TabStop = false;
            // 
            // ethernetCheckBox
            // 
            this.ethernetCheckBox.AutoCheck = false;
            resources.ApplyResources(this.ethernetCheckBox, "ethernetCheckBox");
            this.ethernetCheckBox.Name = "ethernetCheckBox";
            this.ethernetCheckBox.UseVisualStyleBackColor = true;
            this.ethernetCheckBox.Click += new System.EventHandler(this.ethernetCheckBox_Click);
            // 
            // ipAddressMruEdit
            // 
            resources.ApplyResources(this.ipAddressMruEdit, "ipAddressMruEdit");
            this.ipAddressMruEdit.Name = "ipAddressMruEdit";
            this.ipAddressMruEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.ipAddressMruEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.ipAddressMruEdit.Properties.AppearanceDropDown.Options.UseTextOptions = true;
            this.ipAddressMruEdit.Properties.AppearanceDropDown.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.ipAddressMruEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ipAddressMruEdit.Properties.Buttons"))))});
            this.ipAddressMruEdit.Properties.LookAndFeel.SkinName = "Office 2010 Blue";
            this.ipAddressMruEdit.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            // 
            // portMruEdit
            // 
            resources.ApplyResources(this.portMruEdit, "portMruEdit");
            this.portMruEdit.Name = "portMruEdit";
            this.portMruEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.portMruEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.portMruEdit.Properties.AppearanceDropDown.Options.UseTextOptions = true;
            this.portMruEdit.Properties.AppearanceDropDown.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.portMruEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("portMruEdit.Properties.Buttons"))))});
            this.portMruEdit.Properties.LookAndFeel.SkinName = "Office 2010 Blue";
            this.portMruEdit.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            // 
            // ethernetTimeoutMruEdit
            // 
            resources.ApplyResources(this.ethernetTimeoutMruEdit, "ethernetTimeoutMruEdit");
            this.ethernetTimeoutMruEdit.Name = "ethernetTimeoutMruEdit";
            this.ethernetTimeoutMruEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.ethernetTimeoutMruEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.ethernetTimeoutMruEdit.Properties.AppearanceDropDown.Options.UseTextOptions = true;
            this.ethernetTimeoutMruEdit.Properties.AppearanceDropDown.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.ethernetTimeoutMruEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ethernetTimeoutMruEdit.Properties.Buttons"))))});
            this.ethernetTimeoutMruEdit.Properties.LookAndFeel.SkinName = "Office 2010 Blue";
            this.ethernetTimeoutMruEdit.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            // 
            // unitIdMruEdit
            // 
            resources.ApplyResources(this.unitIdMruEdit, "unitIdMruEdit");
            this.unitIdMruEdit.Name = "unitIdMruEdit";
            this.unitIdMruEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.unitIdMruEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.unitIdMruEdit.Properties.AppearanceDropDown.Options.UseTextOptions = true;
            this.unitIdMruEdit.Properties.AppearanceDropDown.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.unitIdMruEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("unitIdMruEdit.Properties.Buttons"))))});
            this.unitIdMruEdit.Properties.LookAndFeel.SkinName = "Office 2010 Blue";
            this.unitIdMruEdit.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            // 
            // timeoutLabel
            // 
            resources.ApplyResources(this.timeoutLabel, "timeoutLabel");
            this.timeoutLabel.Name = "timeoutLabel";
            // 
            // unitIdLabel
            // 
            resources.ApplyResources(this.unitIdLabel, "unitIdLabel");
            this.unitIdLabel.Name = "unitIdLabel";
            // 
            // portLabel
            // 
            resources.ApplyResources(this.portLabel, "portLabel");
            this.portLabel.Name = "portLabel";
            // 
            // ipAddressLabel
            // 
            resources.ApplyResources(this.ipAddressLabel, "ipAddressLabel");
            this.ipAddressLabel.Name = "ipAddressLabel";
            // 
            // passwordGroupBox
            // 
            this.passwordGroupBox.Controls.Add(this.usePasswordCheckBox);
            this.passwordGroupBox.Controls.Add(this.passwordIIITextBox);
            this.passwordGroupBox.Controls.Add(this.passwordIIILabel);
            this.passwordGroupBox.Controls.Add(this.passwordIITextBox);
            this.passwordGroupBox.Controls.Add(this.passwordIILabel);
            this.passwordGroupBox.Controls.Add(this.passwordCheckBox);
            resources.ApplyResources(this.passwordGroupBox, "passwordGroupBox");
            this.passwordGroupBox.Name = "passwordGroupBox";
            this.passwordGroupBox.TabStop = false;
            // 
            // usePasswordCheckBox
            // 
            resources.ApplyResources(this.usePasswordCheckBox, "usePasswordCheckBox");
            this.usePasswordCheckBox.Name = "usePasswordCheckBox";
            this.usePasswordCheckBox.UseVisualStyleBackColor = true;
            // 
            // passwordIIITextBox
            // 
            resources.ApplyResources(this.passwordIIITextBox, "passwordIIITextBox");
            this.passwordIIITextBox.Name = "passwordIIITextBox";
            // 
            // passwordIIILabel
            // 
            resources.ApplyResources(this.passwordIIILabel, "passwordIIILabel");
            this.passwordIIILabel.Name = "passwordIIILabel";
            // 
            // passwordIITextBox
            // 
            resources.ApplyResources(this.passwordIITextBox, "passwordIITextBox");
            this.passwordIITextBox.Name = "passwordIITextBox";
            // 
            // passwordIILabel
            // 
            resources.ApplyResources(this.passwordIILabel, "passwordIILabel");
            this.passwordIILabel.Name = "passwordIILabel";
            // 
            // passwordCheckBox
            // 
            resources.ApplyResources(this.passwordCheckBox, "passwordCheckBox");
            this.passwordCheckBox.Name = "passwordCheckBox";
            this.passwordCheckBox.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // additionalGroupBox
            // 
            this.additionalGroupBox.Controls.Add(this.ntpCheckBox);
            resources.ApplyResources(this.additionalGroupBox, "additionalGroupBox");
            this.additionalGroupBox.Name = "additionalGroupBox";
            this.additionalGroupBox.TabStop = false;
            // 
            // ntpCheckBox
            // 
            resources.ApplyResources(this.ntpCheckBox, "ntpCheckBox");
            this.ntpCheckBox.Name = "ntpCheckBox";
            this.ntpCheckBox.UseVisualStyleBackColor = true;
            // 
            // downloaderGroupBox
            // 
            this.downloaderGroupBox.Controls.Add(this.verifyCheckBox);
            this.downloaderGroupBox.Controls.Add(this.logFileCheckBox);
            resources.ApplyResources(this.downloaderGroupBox, "downloaderGroupBox");
            this.downloaderGroupBox.Name = "downloaderGroupBox";
            this.downloaderGroupBox.TabStop = false;
            // 
            // verifyCheckBox
            // 
            resources.ApplyResources(this.verifyCheckBox, "verifyCheckBox");
            this.verifyCheckBox.Name = "verifyCheckBox";
            this.verifyCheckBox.UseVisualStyleBackColor = true;
            // 
            // logFileCheckBox
            // 
            resources.ApplyResources(this.logFileCheckBox, "logFileCheckBox");
            this.logFileCheckBox.Name = "logFileCheckBox";
            this.logFileCheckBox.UseVisualStyleBackColor = true;
            // 
            // logGroupBox
            // 
            this.logGroupBox.Controls.Add(this.rfc5424CheckBox);
            this.logGroupBox.Controls.Add(this.rfc3164CheckBox);
            this.logGroupBox.Controls.Add(this.syslogServerMruEdit);
            this.logGroupBox.Controls.Add(this.syslogServerLabel);
            this.logGroupBox.Controls.Add(this.syslogCheckBox);
            this.logGroupBox.Controls.Add(this.fileCheckBox);
            resources.ApplyResources(this.logGroupBox, "logGroupBox");
            this.logGroupBox.Name = "logGroupBox";
            this.logGroupBox.TabStop = false;
            // 
            // rfc5424CheckBox
            // 
            this.rfc5424CheckBox.AutoCheck = false;
            resources.ApplyResources(this.rfc5424CheckBox, "rfc5424CheckBox");
            this.rfc5424CheckBox.Name = "rfc5424CheckBox";
            this.rfc5424CheckBox.UseVisualStyleBackColor = true;
            this.rfc5424CheckBox.Click += new System.EventHandler(this.rfc5424CheckBox_Click);
            // 
            // rfc3164CheckBox
            // 
            this.rfc3164CheckBox.AutoCheck = false;
            resources.ApplyResources(this.rfc3164CheckBox, "rfc3164CheckBox");
            this.rfc3164CheckBox.Name = "rfc3164CheckBox";
            this.rfc3164CheckBox.UseVisualStyleBackColor = true;
            this.rfc3164CheckBox.Click += new System.EventHandler(this.rfc3164CheckBox_Click);
            // 
            // syslogServerMruEdit
            // 
            resources.ApplyResources(this.syslogServerMruEdit, "syslogServerMruEdit");
            this.syslogServerMruEdit.Name = "syslogServerMruEdit";
            this.syslogServerMruEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.syslogServerMruEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.syslogServerMruEdit.Properties.AppearanceDropDown.Options.UseTextOptions = true;
            this.syslogServerMruEdit.Properties.AppearanceDropDown.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.syslogServerMruEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("syslogServerMruEdit.Properties.Buttons"))))});
            this.syslogServerMruEdit.Properties.LookAndFeel.SkinName = "Office 2010 Blue";
            this.syslogServerMruEdit.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            // 
            // syslogServerLabel
            // 
            resources.ApplyResources(this.syslogServerLabel, "syslogServerLabel");
            this.syslogServerLabel.Name = "syslogServerLabel";
            // 
            // syslogCheckBox
            // 
            resources.ApplyResources(this.syslogCheckBox, "syslogCheckBox");
            this.syslogCheckBox.Name = "syslogCheckBox";
            this.syslogCheckBox.UseVisualStyleBackColor = true;
            this.syslogCheckBox.Click += new System.EventHandler(this.syslogCheckBox_Click);
            // 
            // fileCheckBox
            // 
            resources.ApplyResources(this.fileCheckBox, "fileCheckBox");
            this.fileCheckBox.Name = "fileCheckBox";
            this.fileCheckBox.UseVisualStyleBackColor = true;
            this.fileCheckBox.Click += new System.EventHandler(this.fileCheckBox_Click);
            // 
            // usePingCheckBox
            // 
            resources.ApplyResources(this.usePingCheckBox, "usePingCheckBox");
            this.usePingCheckBox.Name = "usePingCheckBox";
            this.usePingCheckBox.UseVisualStyleBackColor = true;
            // 
            // SettingsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.logGroupBox);
            this.Controls.Add(this.downloaderGroupBox);
            this.Controls.Add(this.additionalGroupBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.passwordGroupBox);
            this.Controls.Add(this.ethernetGroupBox);
            this.Controls.Add(this.serialGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SettingsForm_FormClosing);
            this.Load += new System.EventHandler(this.SettingsForm_Load);
            this.serialGroupBox.ResumeLayout(false);
            this.serialGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.serialTimeoutMruEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.addressMruEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stopBitsComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataBitsComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.parityComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.baudRateComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comPortComboBoxEdit.Properties)).EndInit();
            this.ethernetGroupBox.ResumeLayout(false);
            this.ethernetGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ipAddressMruEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.portMruEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ethernetTimeoutMruEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.unitIdMruEdit.Properties)).EndInit();
            this.passwordGroupBox.ResumeLayout(false);
            this.passwordGroupBox.PerformLayout();
            this.additionalGroupBox.ResumeLayout(false);
            this.additionalGroupBox.PerformLayout();
            this.downloaderGroupBox.ResumeLayout(false);
            this.downloaderGroupBox.PerformLayout();
            this.logGroupBox.ResumeLayout(false);
            this.logGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.syslogServerMruEdit.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox serialGroupBox;
        private DevExpress.XtraEditors.ComboBoxEdit comPortComboBoxEdit;
        private System.Windows.Forms.GroupBox ethernetGroupBox;
        private System.Windows.Forms.GroupBox passwordGroupBox;
        private DevExpress.XtraEditors.ComboBoxEdit baudRateComboBoxEdit;
        private DevExpress.XtraEditors.ComboBoxEdit parityComboBoxEdit;
        private DevExpress.XtraEditors.ComboBoxEdit stopBitsComboBoxEdit;
        private DevExpress.XtraEditors.ComboBoxEdit dataBitsComboBoxEdit;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Label stopBitsLabel;
        private System.Windows.Forms.Label parityLabel;
        private System.Windows.Forms.Label dataBitsLabel;
        private System.Windows.Forms.Label baudRateLabel;
        private System.Windows.Forms.Label comPortLabel;
        private System.Windows.Forms.Label addressLabel;
        private DevExpress.XtraEditors.MRUEdit addressMruEdit;
        private System.Windows.Forms.Label serialTimeoutLabel;
        private DevExpress.XtraEditors.MRUEdit serialTimeoutMruEdit;
        private System.Windows.Forms.CheckBox usePasswordCheckBox;
        private System.Windows.Forms.TextBox passwordIIITextBox;
        private System.Windows.Forms.Label passwordIIILabel;
        private System.Windows.Forms.TextBox passwordIITextBox;
        private System.Windows.Forms.Label passwordIILabel;
        private System.Windows.Forms.CheckBox passwordCheckBox;
        private DevExpress.XtraEditors.MRUEdit ethernetTimeoutMruEdit;
        private DevExpress.XtraEditors.MRUEdit unitIdMruEdit;
        private System.Windows.Forms.Label timeoutLabel;
        private System.Windows.Forms.Label unitIdLabel;
        private System.Windows.Forms.Label portLabel;
        private System.Windows.Forms.Label ipAddressLabel;
        private DevExpress.XtraEditors.MRUEdit ipAddressMruEdit;
        private DevExpress.XtraEditors.MRUEdit portMruEdit;
        private System.Windows.Forms.CheckBox serialCheckBox;
        private System.Windows.Forms.CheckBox ethernetCheckBox;
        private System.Windows.Forms.GroupBox additionalGroupBox;
        private System.Windows.Forms.CheckBox ntpCheckBox;
        private System.Windows.Forms.GroupBox downloaderGroupBox;
        private System.Windows.Forms.CheckBox verifyCheckBox;
        private System.Windows.Forms.CheckBox logFileCheckBox;
        private System.Windows.Forms.GroupBox logGroupBox;
        private System.Windows.Forms.CheckBox rfc5424CheckBox;
        private System.Windows.Forms.CheckBox rfc3164CheckBox;
        private DevExpress.XtraEditors.MRUEdit syslogServerMruEdit;
        private System.Windows.Forms.Label syslogServerLabel;
        private System.Windows.Forms.CheckBox syslogCheckBox;
        private System.Windows.Forms.CheckBox fileCheckBox;
        private System.Windows.Forms.CheckBox usePingCheckBox;
    }
}
