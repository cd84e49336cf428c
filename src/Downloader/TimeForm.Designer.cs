namespace Downloader
{
    partial class TimeForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeForm));
            this.utcTimeLabel = new System.Windows.Forms.Label();
            this.timeZoneLabel = new System.Windows.Forms.Label();
            this.daylightSavingTimeLabel = new System.Windows.Forms.Label();
            this.localTimeLabel = new System.Windows.Forms.Label();
            this.utcTimeTextBox = new System.Windows.Forms.TextBox();
            this.timeZoneTextBox = new System.Windows.Forms.TextBox();
            this.daylightSavingTimeTextBox = new System.Windows.Forms.TextBox();
            this.localTimeTextBox = new System.Windows.Forms.TextBox();
            this.dstTimeGroupBox = new System.Windows.Forms.GroupBox();
            this.enabledTextBox = new System.Windows.Forms.TextBox();
            this.enabledLabel = new System.Windows.Forms.Label();
            this.refTimeTextBox = new System.Windows.Forms.TextBox();
            this.refTimeLabel = new System.Windows.Forms.Label();
            this.endTextBox = new System.Windows.Forms.TextBox();
            this.beginningTextBox = new System.Windows.Forms.TextBox();
            this.endLabel = new System.Windows.Forms.Label();
            this.beginningLabel = new System.Windows.Forms.Label();
            this.timeTimer = new System.Windows.Forms.Timer(this.components);
            this.dayOfWeekTextBox = new System.Windows.Forms.TextBox();
            this.dayOfWeekLabel = new System.Windows.Forms.Label();
            this.dayOfYearTextBox = new System.Windows.Forms.TextBox();
            this.dayOfYearLabel = new System.Windows.Forms.Label();
            this.setUtcButton = new System.Windows.Forms.Button();
            this.dstSettingsGroupBox = new System.Windows.Forms.GroupBox();
            this.regionLabel = new System.Windows.Forms.Label();
            this.regionComboBox = new System.Windows.Forms.ComboBox();
            this.dstEnabledCheckBox = new System.Windows.Forms.CheckBox();
            this.timeZoneGroupBox = new System.Windows.Forms.GroupBox();
            this.minLabel = new System.Windows.Forms.Label();
            this.minSpinEdit = new DevExpress.XtraEditors.SpinEdit();
            this.hourLabel = new System.Windows.Forms.Label();
            this.hourSpinEdit = new DevExpress.XtraEditors.SpinEdit();
            this.getButton = new System.Windows.Forms.Button();
            this.setButton = new System.Windows.Forms.Button();
            this.internetTimeGroupBox = new System.Windows.Forms.GroupBox();
            this.internetTimeStatusGroupBox = new System.Windows.Forms.GroupBox();
            this.synchronizePanel = new System.Windows.Forms.Panel();
            this.synchronizeLabel = new System.Windows.Forms.Label();
            this.activePanel = new System.Windows.Forms.Panel();
            this.activeLabel = new System.Windows.Forms.Label();
            this.updateNowButton = new System.Windows.Forms.Button();
            this.startStopButton = new System.Windows.Forms.Button();
            this.serverLabel = new System.Windows.Forms.Label();
            this.serverTextBox = new System.Windows.Forms.TextBox();
            this.timeDifferenceTextBox = new System.Windows.Forms.TextBox();
            this.serverTimeTextBox = new System.Windows.Forms.TextBox();
            this.timeDifferenceLabel = new System.Windows.Forms.Label();
            this.serverTimeLabel = new System.Windows.Forms.Label();
            this.rtcTimeLabel = new System.Windows.Forms.Label();
            this.rtcTimeTextBox = new System.Windows.Forms.TextBox();
            this.internetTimeSettingsGroupBox = new System.Windows.Forms.GroupBox();
            this.internetTimeSetButton = new System.Windows.Forms.Button();
            this.internetTimeGetButton = new System.Windows.Forms.Button();
            this.periodDimLabel = new System.Windows.Forms.Label();
            this.synchronizeWithAnInternetTimeServerCheckBox = new System.Windows.Forms.CheckBox();
            this.useSynchronizationModuleCheckBox = new System.Windows.Forms.CheckBox();
            this.periodLabel = new System.Windows.Forms.Label();
            this.periodTextBox = new System.Windows.Forms.TextBox();
            this.server4Label = new System.Windows.Forms.Label();
            this.server3Label = new System.Windows.Forms.Label();
            this.server2Label = new System.Windows.Forms.Label();
            this.server4TextBox = new System.Windows.Forms.TextBox();
            this.server3TextBox = new System.Windows.Forms.TextBox();
            this.server2TextBox = new System.Windows.Forms.TextBox();
            this.server1TextBox = new System.Windows.Forms.TextBox();
            this.server1Label = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.ledPanel = new System.Windows.Forms.Panel();
            this.dstTimeGroupBox.SuspendLayout();
            this.dstSettingsGroupBox.SuspendLayout();
            this.timeZoneGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.minSpinEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hourSpinEdit.Properties)).BeginInit();
            this.internetTimeGroupBox.SuspendLayout();
            this.internetTimeStatusGroupBox.SuspendLayout();
            this.internetTimeSettingsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // utcTimeLabel
            // 
            resources.ApplyResources(this.utcTimeLabel, "utcTimeLabel");
            this.utcTimeLabel.Name = "utcTimeLabel";
            // 
            // timeZoneLabel
            // 
            resources.ApplyResources(this.timeZoneLabel, "timeZoneLabel");
            this.timeZoneLabel.Name = "timeZoneLabel";
            // 
            // daylightSavingTimeLabel
            // 
            resources.ApplyResources(this.daylightSavingTimeLabel, "daylightSavingTimeLabel");
            this.daylightSavingTimeLabel.Name = "daylightSavingTimeLabel";
            // 
            // localTimeLabel
            // 
            resources.ApplyResources(this.localTimeLabel, "localTimeLabel");
            this.localTimeLabel.Name = "localTimeLabel";
            // 
            // utcTimeTextBox
            // 
            this.utcTimeTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.utcTimeTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.utcTimeTextBox, "utcTimeTextBox");
            this.utcTimeTextBox.ForeColor = System.Drawing.Color.Blue;
            this.utcTimeTextBox.Name = "utcTimeTextBox";
            this.utcTimeTextBox.ReadOnly = true;
            this.utcTimeTextBox.TabStop = false;
            // 
            // timeZoneTextBox
            // 
            this.timeZoneTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.timeZoneTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.timeZoneTextBox, "timeZoneTextBox");
            this.timeZoneTextBox.ForeColor = System.Drawing.Color.Blue;
            this.timeZoneTextBox.Name = "timeZoneTextBox";
            this.timeZoneTextBox.ReadOnly = true;
            this.timeZoneTextBox.TabStop = false;
            // 
            // daylightSavingTimeTextBox
            // 
            this.daylightSavingTimeTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.daylightSavingTimeTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.daylightSavingTimeTextBox, "daylightSavingTimeTextBox");
            this.daylightSavingTimeTextBox.ForeColor = System.Drawing.Color.Blue;
            this.daylightSavingTimeTextBox.Name = "daylightSavingTimeTextBox";
            this.daylightSavingTimeTextBox.ReadOnly = true;
            this.daylightSavingTimeTextBox.TabStop = false;
            // 
            // localTimeTextBox
            // 
            this.localTimeTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.localTimeTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.localTimeTextBox, "localTimeTextBox");
            this.localTimeTextBox.ForeColor = System.Drawing.Color.Blue;
            this.localTimeTextBox.Name = "localTimeTextBox";
            this.localTimeTextBox.ReadOnly = true;
            this.localTimeTextBox.TabStop = false;
            // 
            // dstTimeGroupBox
            // 
            this.dstTimeGroupBox.BackColor = System.Drawing.SystemColors.Control;
            this.dstTimeGroupBox.Controls.Add(this.enabledTextBox);
            this.dstTimeGroupBox.Controls.Add(this.enabledLabel);
            this.dstTimeGroupBox.Controls.Add(this.refTimeTextBox);
            this.dstTimeGroupBox.Controls.Add(this.refTimeLabel);
            this.dstTimeGroupBox.Controls.Add(this.endTextBox);
            this.dstTimeGroupBox.Controls.Add(this.beginningTextBox);
            this.dstTimeGroupBox.Controls.Add(this.endLabel);
            this.dstTimeGroupBox.Controls.Add(this.beginningLabel);
            this.dstTimeGroupBox.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.dstTimeGroupBox, "dstTimeGroupBox");
            this.dstTimeGroupBox.Name = "dstTimeGroupBox";
            this.dstTimeGroupBox.TabStop = false;
            // 
            // enabledTextBox
            // 
            this.enabledTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.enabledTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.enabledTextBox, "enabledTextBox");
            this.enabledTextBox.ForeColor = System.Drawing.Color.Blue;
            this.enabledTextBox.Name = "enabledTextBox";
            this.enabledTextBox.ReadOnly = true;
            this.enabledTextBox.TabStop = false;
            // 
            // enabledLabel
            // 
            resources.ApplyResources(this.enabledLabel, "enabledLabel");
            this.enabledLabel.Name = "enabledLabel";
            // 
            // refTimeTextBox
            // 
            this.refTimeTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.refTimeTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.refTimeTextBox, "refTimeTextBox");
            this.refTimeTextBox.ForeColor = System.Drawing.Color.Blue;
            this.refTimeTextBox.Name = "refTimeTextBox";
            this.refTimeTextBox.ReadOnly = true;
            this.refTimeTextBox.TabStop = false;
            // 
            // refTimeLabel
            // 
            resources.ApplyResources(this.refTimeLabel, "refTimeLabel");
            this.refTimeLabel.Name = "refTimeLabel";
            // 
            // endTextBox
            // 
            this.endTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.endTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.endTextBox, "endTextBox");
            this.endTextBox.ForeColor = System.Drawing.Color.Blue;
            this.endTextBox.Name = "endTextBox";
            this.endTextBox.ReadOnly = true;
            this.endTextBox.TabStop = false;
            // 
            // beginningTextBox
            // 
            this.beginningTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.beginningTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.beginningTextBox, "beginningTextBox");
            this.beginningTextBox.ForeColor = System.Drawing.Color.Blue;
            this.beginningTextBox.Name = "beginningTextBox";
            this.beginningTextBox.ReadOnly = true;
            this.beginningTextBox.TabStop = false;
            // 
            // endLabel
            // 
            resources.ApplyResources(this.endLabel, "endLabel");
            this.endLabel.Name = "endLabel";
            // 
            // beginningLabel
            // 
            resources.ApplyResources(this.beginningLabel, "beginningLabel");
            this.beginningLabel.Name = "beginningLabel";
            // 
            // timeTimer
            // 
            this.timeTimer.Interval = 1000;
            this.timeTimer.Tick += new System.EventHandler(this.timeTimer_Tick);
            // 
            // dayOfWeekTextBox
            // 
            this.dayOfWeekTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.dayOfWeekTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.dayOfWeekTextBox, "dayOfWeekTextBox");
            this.dayOfWeekTextBox.ForeColor = System.Drawing.Color.Blue;
            this.dayOfWeekTextBox.Name = "dayOfWeekTextBox";
            this.dayOfWeekTextBox.ReadOnly = true;
            this.dayOfWeekTextBox.TabStop = false;
            // 
            // dayOfWeekLabel
            // 
            resources.ApplyResources(this.dayOfWeekLabel, "dayOfWeekLabel");
            this.dayOfWeekLabel.Name = "dayOfWeekLabel";
            // 
            // dayOfYearTextBox
            // 
            this.dayOfYearTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.dayOfYearTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.dayOfYearTextBox, "dayOfYearTextBox");
            this.dayOfYearTextBox.ForeColor = System.Drawing.Color.Blue;
            this.dayOfYearTextBox.Name = "dayOfYearTextBox";
            this.dayOfYearTextBox.ReadOnly = true;
            this.dayOfYearTextBox.TabStop = false;
            // 
            // dayOfYearLabel
            // 
            resources.ApplyResources(this.dayOfYearLabel, "dayOfYearLabel");
            this.dayOfYearLabel.Name = "dayOfYearLabel";
            // 
            // setUtcButton
            // 
            resources.ApplyResources(this.setUtcButton, "setUtcButton");
            this.setUtcButton.Name = "setUtcButton";
            this.setUtcButton.UseVisualStyleBackColor = true;
            this.setUtcButton.Click += new System.EventHandler(this.setUtcButton_Click);
            // 
            // dstSettingsGroupBox
            // 
            this.dstSettingsGroupBox.BackColor = System.Drawing.SystemColors.Control;
            this.dstSettingsGroupBox.Controls.Add(this.regionLabel);
            this.dstSettingsGroupBox.Controls.Add(this.regionComboBox);
            this.dstSettingsGroupBox.Controls.Add(this.dstEnabledCheckBox);
            this.dstSettingsGroupBox.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.dstSettingsGroupBox, "dstSettingsGroupBox");
            this.dstSettingsGroupBox.Name = "dstSettingsGroupBox";
            this.dstSettingsGroupBox.TabStop = false;
            // 
            // regionLabel
            // 
            resources.ApplyResources(this.regionLabel, "regionLabel");
            this.regionLabel.Name = "regionLabel";
            // 
            // regionComboBox
            // 
            this.regionComboBox.DropDownWidth = 200;
            this.regionComboBox.FormattingEnabled = true;
            this.regionComboBox.Items.AddRange(new object[] {
            resources.GetString("regionComboBox.Items"),
            resources.GetString("regionComboBox.Items1"),
            resources.GetString("regionComboBox.Items2"),
            resources.GetString("regionComboBox.Items3"),
            resources.GetString("regionComboBox.Items4"),
            resources.GetString("regionComboBox.Items5"),
            resources.GetString("regionComboBox.Items6"),
            resources.GetString("regionComboBox.Items7"),
            resources.GetString("regionComboBox.Items8"),
            resources.GetString("regionComboBox.Items9"),
            resources.GetString("regionComboBox.Items10"),
            resources.GetString("regionComboBox.Items11"),
            resources.GetString("regionComboBox.Items12"),
            resources.GetString("regionComboBox.Items13"),
            resources.GetString("regionComboBox.Items14"),
            resources.GetString("regionComboBox.Items15"),
            resources.GetString("regionComboBox.Items16"),
            resources.GetString("regionComboBox.Items17"),
            resources.GetString("regionComboBox.Items18"),
            resources.GetString("regionComboBox.Items19"),
            resources.GetString("regionComboBox.Items20"),
            resources.GetString("regionComboBox.Items21"),
            resources.GetString("regionComboBox.Items22"),
            resources.GetString("regionComboBox.Items23"),
            resources.GetString("regionComboBox.Items24"),
            resources.GetString("regionComboBox.Items25"),
            resources.GetString("regionComboBox.Items26"),
            resources.GetString("regionComboBox.Items27"),
            resources.GetString("regionComboBox.Items28"),
            resources.GetString("regionComboBox.Items29"),
            resources.GetString("regionComboBox.Items30"),
            resources.GetString("regionComboBox.Items31"),
            resources.GetString("regionComboBox.Items32"),
            resources.GetString("regionComboBox.Items33"),
            resources.GetString("regionComboBox.Items34"),
            resources.GetString("regionComboBox.Items35"),
            resources.GetString("regionComboBox.Items36"),
            resources.GetString("regionComboBox.Items37"),
            resources.GetString("regionComboBox.Items38"),
            resources.GetString("regionComboBox.Items39"),
            resources.GetString("regionComboBox.Items40"),
            resources.GetString("regionComboBox.Items41"),
            resources.GetString("regionComboBox.Items42"),
            resources.GetString("regionComboBox.Items43"),
            resources.GetString("regionComboBox.Items44"),
            resources.GetString("regionComboBox.Items45"),
            resources.GetString("regionComboBox.Items46"),
            resources.GetString("regionComboBox.Items47"),
            resources.GetString("regionComboBox.Items48"),
            resources.GetString("regionComboBox.Items49"),
            resources.GetString("regionComboBox.Items50"),
            resources.GetString("regionComboBox.Items51"),
            resources.GetString("regionComboBox.Items52"),
            resources.GetString("regionComboBox.Items53"),
            resources.GetString("regionComboBox.Items54"),
            resources.GetString("regionComboBox.Items55"),
            resources.GetString("regionComboBox.Items56"),
            resources.GetString("regionComboBox.Items57"),
            resources.GetString("regionComboBox.Items58"),
            resources.GetString("regionComboBox.Items59"),
            resources.GetString("regionComboBox.Items60"),
            resources.GetString("regionComboBox.Items61"),
            resources.GetString("regionComboBox.Items62"),
            resources.GetString("regionComboBox.Items63"),
            resources.GetString("regionComboBox.Items64"),
            resources.GetString("regionComboBox.Items65"),
            resources.GetString("regionComboBox.Items66"),
            resources.GetString("regionComboBox.Items67"),
            resources.GetString("regionComboBox.Items68"),
            resources.GetString("regionComboBox.Items69"),
            resources.GetString("regionComboBox.Items70"),
            resources.GetString("regionComboBox.Items71"),
            resources.GetString("regionComboBox.Items72"),
            resources.GetString("regionComboBox.Items73"),
            resources.GetString("regionComboBox.Items74")});
            resources.ApplyResources(this.regionComboBox, "regionComboBox");
            this.regionComboBox.Name = "regionComboBox";
            // 
            // dstEnabledCheckBox
            // 
            resources.ApplyResources(this.dstEnabledCheckBox, "dstEnabledCheckBox");
            this.dstEnabledCheckBox.Name = "dstEnabledCheckBox";
            this.dstEnabledCheckBox.UseVisualStyleBackColor = true;
            // 
            // timeZoneGroupBox
            // 
            this.timeZoneGroupBox.Controls.Add(this.minLabel);
            this.timeZoneGroupBox.Controls.Add(this.minSpinEdit);
            this.timeZoneGroupBox.Controls.Add(this.hourLabel);
            this.timeZoneGroupBox.Controls.Add(this.hourSpinEdit);
            this.timeZoneGroupBox.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.timeZoneGroupBox, "timeZoneGroupBox");
            this.timeZoneGroupBox.Name = "timeZoneGroupBox";
            this.timeZoneGroupBox.TabStop = false;
            // 
            // minLabel
            // 
            resources.ApplyResources(this.minLabel, "minLabel");
            this.minLabel.Name = "minLabel";
            // 
            // minSpinEdit
            // 
            resources.ApplyResources(this.minSpinEdit, "minSpinEdit");
            this.minSpinEdit.Name = "minSpinEdit";
            this.minSpinEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.minSpinEdit.Properties.DisplayFormat.FormatString = "D2";
            this.minSpinEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.minSpinEdit.Properties.IsFloatValue = false;
            this.minSpinEdit.Properties.Mask.EditMask = resources.GetString("minSpinEdit.Properties.Mask.EditMask");
            this.minSpinEdit.Properties.MaxLength = 2;
            this.minSpinEdit.Properties.MaxValue = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.minSpinEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // hourLabel
            // 
            resources.ApplyResources(this.hourLabel, "hourLabel");
            this.hourLabel.Name = "hourLabel";
            // 
            // hourSpinEdit
            // 
            resources.ApplyResources(this.hourSpinEdit, "hourSpinEdit");
            this.hourSpinEdit.Name = "hourSpinEdit";
            this.hourSpinEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.hourSpinEdit.Properties.IsFloatValue = false;
            this.hourSpinEdit.Properties.Mask.EditMask = resources.GetString("hourSpinEdit.Properties.Mask.EditMask");
            this.hourSpinEdit.Properties.MaxLength = 2;
            this.hourSpinEdit.Properties.MaxValue = new decimal(new int[] {
            14,
            0,
            0,
            0});
            this.hourSpinEdit.Properties.MinValue = new decimal(new int[] {
            11,
            0,
            0,
            -2147483648});
            this.hourSpinEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // getButton
            // 
            resources.ApplyResources(this.getButton, "getButton");
            this.getButton.Name = "getButton";
            this.getButton.UseVisualStyleBackColor = true;
            this.getButton.Click += new System.EventHandler(this.getButton_Click);
            // 
            // setButton
            // 
            resources.ApplyResources(this.setButton, "setButton");
            this.setButton.Name = "setButton";
            this.setButton.UseVisualStyleBackColor = true;
            this.setButton.Click += new System.EventHandler(this.setButton_Click);
            // 
            // internetTimeGroupBox
            // 
            this.internetTimeGroupBox.Controls.Add(this.internetTimeStatusGroupBox);
            this.internetTimeGroupBox.Controls.Add(this.internetTimeSettingsGroupBox);
            this.internetTimeGroupBox.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.internetTimeGroupBox, "internetTimeGroupBox");
            this.internetTimeGroupBox.Name = "internetTimeGroupBox";
            this.internetTimeGroupBox.TabStop = false;
            // 
            // internetTimeStatusGroupBox
            // 
            this.internetTimeStatusGroupBox.Controls.Add(this.synchronizePanel);
            this.internetTimeStatusGroupBox.Controls.Add(this.synchronizeLabel);
            this.internetTimeStatusGroupBox.Controls.Add(this.activePanel);
            this.internetTimeStatusGroupBox.Controls.Add(this.activeLabel);
            this.internetTimeStatusGroupBox.Controls.Add(this.updateNowButton);
            this.internetTimeStatusGroupBox.Controls.Add(this.startStopButton);
            this.internetTimeStatusGroupBox.Controls.Add(this.serverLabel);
            this.internetTimeStatusGroupBox.Controls.Add(this.serverTextBox);
            this.internetTimeStatusGroupBox.Controls.Add(this.timeDifferenceTextBox);
            this.internetTimeStatusGroupBox.Controls.Add(this.serverTimeTextBox);
            this.internetTimeStatusGroupBox.Controls.Add(this.timeDifferenceLabel);
            this.internetTimeStatusGroupBox.Controls.Add(this.serverTimeLabel);
            this.internetTimeStatusGroupBox.Controls.Add(this.rtcTimeLabel);
            this.internetTimeStatusGroupBox.Controls.Add(this.rtcTimeTextBox);
            this.internetTimeStatusGroupBox.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.internetTimeStatusGroupBox, "internetTimeStatusGroupBox");
            this.internetTimeStatusGroupBox.Name = "internetTimeStatusGroupBox";
            this.internetTimeStatusGroupBox.TabStop = false;
            // 
            // synchronizePanel
            // 
            this.synchronizePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.synchronizePanel, "synchronizePanel");
            this.synchronizePanel.Name = "synchronizePanel";
            // 
            // synchronizeLabel
            // 
            resources.ApplyResources(this.synchronizeLabel, "synchronizeLabel");
            this.synchronizeLabel.Name = "synchronizeLabel";
            // 
            // activePanel
            // 
            this.activePanel.BackColor = System.Drawing.SystemColors.Control;
            this.activePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.activePanel, "activePanel");
            this.activePanel.Name = "activePanel";
            // 
            // activeLabel
            // 
            resources.ApplyResources(this.activeLabel, "activeLabel");
            this.activeLabel.Name = "activeLabel";
            // 
            // updateNowButton
            // 
            resources.ApplyResources(this.updateNowButton, "updateNowButton");
            this.updateNowButton.Name = "updateNowButton";
            this.updateNowButton.UseVisualStyleBackColor = true;
            this.updateNowButton.Click += new System.EventHandler(this.updateNowButton_Click);
            // 
            // startStopButton
            // 
            resources.ApplyResources(this.startStopButton, "startStopButton");
            this.startStopButton.Name = "startStopButton";
            this.startStopButton.UseVisualStyleBackColor = true;
            this.startStopButton.Click += new System.EventHandler(this.startStopButton_Click);
            // 
            // serverLabel
            // 
            resources.ApplyResources(this.serverLabel, "serverLabel");
            this.serverLabel.Name = "serverLabel";
            // 
            // serverTextBox
            // 
            this.serverTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.serverTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.serverTextBox, "serverTextBox");
            this.serverTextBox.ForeColor = System.Drawing.Color.Blue;
            this.serverTextBox.Name = "serverTextBox";
            this.serverTextBox.ReadOnly = true;
            this.serverTextBox.TabStop = false;
            // 
            // timeDifferenceTextBox
            // 
            this.timeDifferenceTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.timeDifferenceTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.timeDifferenceTextBox, "timeDifferenceTextBox");
            this.timeDifferenceTextBox.ForeColor = System.Drawing.Color.Blue;
            this.timeDifferenceTextBox.Name = "timeDifferenceTextBox";
            this.timeDifferenceTextBox.ReadOnly = true;
            this.timeDifferenceTextBox.TabStop = false;
            // 
            // serverTimeTextBox
            // 
            this.serverTimeTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.serverTimeTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.serverTimeTextBox, "serverTimeTextBox");
            this.serverTimeTextBox.ForeColor = System.Drawing.Color.Blue;
            this.serverTimeTextBox.Name = "serverTimeTextBox";
            this.serverTimeTextBox.ReadOnly = true;
            this.serverTimeTextBox.TabStop = false;
            // 
            // timeDifferenceLabel
            // 
            resources.ApplyResources(this.timeDifferenceLabel, "timeDifferenceLabel");
            this.timeDifferenceLabel.Name = "timeDifferenceLabel";
            // 
            // serverTimeLabel
            // 
            resources.ApplyResources(this.serverTimeLabel, "serverTimeLabel");
            this.serverTimeLabel.Name = "serverTimeLabel";
            // 
            // rtcTimeLabel
            // 
            resources.ApplyResources(this.rtcTimeLabel, "rtcTimeLabel");
            this.rtcTimeLabel.Name = "rtcTimeLabel";
            // 
            // rtcTimeTextBox
            // 
            this.rtcTimeTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.rtcTimeTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.rtcTimeTextBox, "rtcTimeTextBox");
            this.rtcTimeTextBox.ForeColor = System.Drawing.Color.Blue;
            this.rtcTimeTextBox.Name = "rtcTimeTextBox";
            this.rtcTimeTextBox.ReadOnly = true;
            this.rtcTimeTextBox.TabStop = false;
            // 
            // internetTimeSettingsGroupBox
            // 
            this.internetTimeSettingsGroupBox.Controls.Add(this.internetTimeSetButton);
            this.internetTimeSettingsGroupBox.Controls.Add(this.internetTimeGetButton);
            this.internetTimeSettingsGroupBox.Controls.Add(this.periodDimLabel);
            this.internetTimeSettingsGroupBox.Controls.Add(this.synchronizeWithAnInternetTimeServerCheckBox);
            this.internetTimeSettingsGroupBox.Controls.Add(this.useSynchronizationModuleCheckBox);
            this.internetTimeSettingsGroupBox.Controls.Add(this.periodLabel);
            this.internetTimeSettingsGroupBox.Controls.Add(this.periodTextBox);
            this.internetTimeSettingsGroupBox.Controls.Add(this.server4Label);
            this.internetTimeSettingsGroupBox.Controls.Add(this.server3Label);
            this.internetTimeSettingsGroupBox.Controls.Add(this.server2Label);
            this.internetTimeSettingsGroupBox.Controls.Add(this.server4TextBox);
            this.internetTimeSettingsGroupBox.Controls.Add(this.server3TextBox);
            this.internetTimeSettingsGroupBox.Controls.Add(this.server2TextBox);
            this.internetTimeSettingsGroupBox.Controls.Add(this.server1TextBox);
            this.internetTimeSettingsGroupBox.Controls.Add(this.server1Label);
            this.internetTimeSettingsGroupBox.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.internetTimeSettingsGroupBox, "internetTimeSettingsGroupBox");
            this.internetTimeSettingsGroupBox.Name = "internetTimeSettingsGroupBox";
            this.internetTimeSettingsGroupBox.TabStop = false;
            // 
            // internetTimeSetButton
            // 
            resources.ApplyResources(this.internetTimeSetButton, "internetTimeSetButton");
            this.internetTimeSetButton.Name = "internetTimeSetButton";
            this.internetTimeSetButton.UseVisualStyleBackColor = true;
            this.internetTimeSetButton.Click += new System.EventHandler(this.internetTimeSetButton_Click);
            // 
            // internetTimeGetButton
            // 
            resources.ApplyResources(this.internetTimeGetButton, "internetTimeGetButton");
            this.internetTimeGetButton.Name = "internetTimeGetButton";
            this.internetTimeGetButton.UseVisualStyleBackColor = true;
            this.internetTimeGetButton.Click += new System.EventHandler(this.internetTimeGetButton_Click);
            // 
            // periodDimLabel
            // 
            resources.ApplyResources(this.periodDimLabel, "periodDimLabel");
            this.periodDimLabel.Name = "periodDimLabel";
            // 
            // synchronizeWithAnInternetTimeServerCheckBox
            // 
            resources.ApplyResources(this.synchronizeWithAnInternetTimeServerCheckBox, "synchronizeWithAnInternetTimeServerCheckBox");
            this.synchronizeWithAnInternetTimeServerCheckBox.Name = "synchronizeWithAnInternetTimeServerCheckBox";
            this.synchronizeWithAnInternetTimeServerCheckBox.UseVisualStyleBackColor = true;
            // 
            // useSynchronizationModuleCheckBox
            // 
            resources.ApplyResources(this.useSynchronizationModuleCheckBox, "useSynchronizationModuleCheckBox");
            this.useSynchronizationModuleCheckBox.Name = "useSynchronizationModuleCheckBox";
            this.useSynchronizationModuleCheckBox.UseVisualStyleBackColor = true;
            // 
            // periodLabel
            // 
            resources.ApplyResources(this.periodLabel, "periodLabel");
            this.periodLabel.Name = "periodLabel";
            // 
            // periodTextBox
            // 
            this.periodTextBox.BackColor = System.Drawing.Color.White;
            this.periodTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.periodTextBox, "periodTextBox");
            this.periodTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.periodTextBox.Name = "periodTextBox";
            this.periodTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.periodTextBox_Validating);
            this.periodTextBox.Validated += new System.EventHandler(this.textBox_Validated);
            // 
            // server4Label
            // 
            resources.ApplyResources(this.server4Label, "server4Label");
            this.server4Label.Name = "server4Label";
            // 
            // server3Label
            // 
            resources.ApplyResources(this.server3Label, "server3Label");
            this.server3Label.Name = "server3Label";
            // 
            // server2Label
            // 
            resources.ApplyResources(this.server2Label, "server2Label");
            this.server2Label.Name = "server2Label";
            // 
            // server4TextBox
            // 
            this.server4TextBox.BackColor = System.Drawing.Color.White;
            this.server4TextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.server4TextBox, "server4TextBox");
            this.server4TextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.server4TextBox.Name = "server4TextBox";
            // 
            // server3TextBox
            // 
            this.server3TextBox.BackColor = System.Drawing.Color.White;
            this.server3TextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.server3TextBox, "server3TextBox");
            this.server3TextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.server3TextBox.Name = "server3TextBox";
            // 
            // server2TextBox
            // 
            this.server2TextBox.BackColor = System.Drawing.Color.White;
            this.server2TextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.server2TextBox, "server2TextBox");
            this.server2TextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.server2TextBox.Name = "server2TextBox";
            // 
            // server1TextBox
            // 
            this.server1TextBox.BackColor = System.Drawing.Color.White;
            this.server1TextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.server1TextBox, "server1TextBox");
            this.server1TextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.server1TextBox.Name = "server1TextBox";
            // 
            // server1Label
            // 
            resources.ApplyResources(this.server1Label, "server1Label");
            this.server1Label.Name = "server1Label";
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.AlwaysBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // ledPanel
            // 
            this.ledPanel.BackColor = System.Drawing.Color.Gray;
            this.ledPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.ledPanel, "ledPanel");
            this.ledPanel.Name = "ledPanel";
            // 
            // TimeForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ledPanel);
            this.Controls.Add(this.internetTimeGroupBox);
            this.Controls.Add(this.setButton);
            this.Controls.Add(this.getButton);
            this.Controls.Add(this.timeZoneGroupBox);
            this.Controls.Add(this.dstSettingsGroupBox);
            this.Controls.Add(this.setUtcButton);
            this.Controls.Add(this.dayOfYearTextBox);
            this.Controls.Add(this.dayOfYearLabel);
            this.Controls.Add(this.dayOfWeekTextBox);
            this.Controls.Add(this.dayOfWeekLabel);
            this.Controls.Add(this.dstTimeGroupBox);
            this.Controls.Add(this.localTimeTextBox);
            this.Controls.Add(this.daylightSavingTimeTextBox);
            this.Controls.Add(this.timeZoneTextBox);
            this.Controls.Add(this.utcTimeTextBox);
            this.Controls.Add(this.localTimeLabel);
            this.Controls.Add(this.daylightSavingTimeLabel);
            this.Controls.Add(this.timeZoneLabel);
            this.Controls.Add(this.utcTimeLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "TimeForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TimeForm_FormClosing);
            this.Load += new System.EventHandler(this.TimeForm_Load);
            this.dstTimeGroupBox.ResumeLayout(false);
            this.dstTimeGroupBox.PerformLayout();
            this.dstSettingsGroupBox.ResumeLayout(false);
            this.dstSettingsGroupBox.PerformLayout();
            this.timeZoneGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.minSpinEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hourSpinEdit.Properties)).EndInit();
            this.internetTimeGroupBox.ResumeLayout(false);
            this.internetTimeStatusGroupBox.ResumeLayout(false);
            this.internetTimeStatusGroupBox.PerformLayout();
            this.internetTimeSettingsGroupBox.ResumeLayout(false);
            this.internetTimeSettingsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label utcTimeLabel;
        private System.Windows.Forms.Label timeZoneLabel;
        private System.Windows.Forms.Label daylightSavingTimeLabel;
        private System.Windows.Forms.Label localTimeLabel;
        private System.Windows.Forms.TextBox utcTimeTextBox;
        private System.Windows.Forms.TextBox timeZoneTextBox;
        private System.Windows.Forms.TextBox daylightSavingTimeTextBox;
        private System.Windows.Forms.TextBox localTimeTextBox;
        private System.Windows.Forms.GroupBox dstTimeGroupBox;
        private System.Windows.Forms.TextBox enabledTextBox;
        private System.Windows.Forms.Label enabledLabel;
        private System.Windows.Forms.TextBox refTimeTextBox;
        private System.Windows.Forms.Label refTimeLabel;
        private System.Windows.Forms.TextBox endTextBox;
        private System.Windows.Forms.TextBox beginningTextBox;
        private System.Windows.Forms.Label endLabel;
        private System.Windows.Forms.Label beginningLabel;
        private System.Windows.Forms.Timer timeTimer;
        private System.Windows.Forms.TextBox dayOfWeekTextBox;
        private System.Windows.Forms.Label dayOfWeekLabel;
        private System.Windows.Forms.TextBox dayOfYearTextBox;
        private System.Windows.Forms.Label dayOfYearLabel;
        private System.Windows.Forms.Button setUtcButton;
        private System.Windows.Forms.GroupBox dstSettingsGroupBox;
        private System.Windows.Forms.Label regionLabel;
        private System.Windows.Forms.ComboBox regionComboBox;
        private System.Windows.Forms.CheckBox dstEnabledCheckBox;
        private System.Windows.Forms.GroupBox timeZoneGroupBox;
        private System.Windows.Forms.Label minLabel;
        private DevExpress.XtraEditors.SpinEdit minSpinEdit;
        private System.Windows.Forms.Label hourLabel;
        private DevExpress.XtraEditors.SpinEdit hourSpinEdit;
        private System.Windows.Forms.Button getButton;
        private System.Windows.Forms.Button setButton;
        private System.Windows.Forms.GroupBox internetTimeGroupBox;
        private System.Windows.Forms.GroupBox internetTimeStatusGroupBox;
        private System.Windows.Forms.Panel synchronizePanel;
        private System.Windows.Forms.Label synchronizeLabel;
        private System.Windows.Forms.Panel activePanel;
        private System.Windows.Forms.Label activeLabel;
        private System.Windows.Forms.Button updateNowButton;
        private System.Windows.Forms.Button startStopButton;
        private System.Windows.Forms.Label serverLabel;
        private System.Windows.Forms.TextBox serverTextBox;
        private System.Windows.Forms.TextBox timeDifferenceTextBox;
        private System.Windows.Forms.TextBox serverTimeTextBox;
        private System.Windows.Forms.Label timeDifferenceLabel;
        private System.Windows.Forms.Label serverTimeLabel;
        private System.Windows.Forms.Label rtcTimeLabel;
        private System.Windows.Forms.TextBox rtcTimeTextBox;
        private System.Windows.Forms.GroupBox internetTimeSettingsGroupBox;
        private System.Windows.Forms.Button internetTimeSetButton;
        private System.Windows.Forms.Button internetTimeGetButton;
        private System.Windows.Forms.Label periodDimLabel;
        private System.Windows.Forms.CheckBox synchronizeWithAnInternetTimeServerCheckBox;
        private System.Windows.Forms.CheckBox useSynchronizationModuleCheckBox;
        private System.Windows.Forms.Label periodLabel;
        private System.Windows.Forms.TextBox periodTextBox;
        private System.Windows.Forms.Label server4Label;
        private System.Windows.Forms.Label server3Label;
        private System.Windows.Forms.Label server2Label;
        private System.Windows.Forms.TextBox server4TextBox;
        private System.Windows.Forms.TextBox server3TextBox;
        private System.Windows.Forms.TextBox server2TextBox;
        private System.Windows.Forms.TextBox server1TextBox;
        private System.Windows.Forms.Label server1Label;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Panel ledPanel;
    }
}
