/*
 * Displays the communication log kept in a Modbus meter and lets the user change the meter's
 * logging settings. On load the form creates its own ModbusClientApp and connects. Once connected,
 * it reads a 16-register settings block, then a one-second timer polls the meter's write index.
 * Whenever that index differs from the local read index, the form drains records one at a time: it
 * writes the read index, reads the record header and first data chunk, reads further chunks as
 * needed, then advances the index. Every request is asynchronous, and its reply handler re-posts
 * to the UI thread, updates the status LEDs, clears readProgress and issues the next request.
 * Closing takes two steps: the first close request is cancelled while the client shuts down, and
 * the client's close event then closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Downloader.Properties;
using Modbus.Utility;

namespace Downloader
{
    /// <summary>
    /// Every Modbus callback re-posts itself with BeginInvoke before touching fields or controls,
    /// so the state below is read and written on the UI thread.
    /// </summary>
    public class LogRecordsForm : Form
    {
        /// <summary>
        /// periodicTimer is created with this container, so disposing the container also disposes
        /// the timer.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.RichTextBox logRecordsRichTextBox;
        private System.Windows.Forms.TextBox heatMeterTypeTextBox;
        private System.Windows.Forms.Label heatMeterTypeLabel;
        private System.Windows.Forms.TextBox logBufferLengthTextBox;
        private System.Windows.Forms.Label logBufferLengthLabel;
        private System.Windows.Forms.TextBox maxLogRecordsTextBox;
        private System.Windows.Forms.Label maxLogRecordsLabel;
        private System.Windows.Forms.Label meterNumberLabel;
        private DevExpress.XtraEditors.SpinEdit meterNumberSpinEdit;
        private System.Windows.Forms.CheckBox logDisabledCheckBox;
        private System.Windows.Forms.CheckBox stopIfBufferFullCheckBox;
        private System.Windows.Forms.TextBox logRecordsTextBox;
        private System.Windows.Forms.Label logRecordsLabel;
        private System.Windows.Forms.Button clearLogRecordsButton;
        private System.Windows.Forms.Timer periodicTimer;
        private System.Windows.Forms.GroupBox logRecordsGroupBox;
        private System.Windows.Forms.Button logDisableButton;
        private System.Windows.Forms.GroupBox setGroupBox;
        private System.Windows.Forms.Button setButton;
        private System.Windows.Forms.Panel responsePanel;
        private System.Windows.Forms.Label responseLabel;
        private System.Windows.Forms.Panel exceptionPanel;
        private System.Windows.Forms.Label exceptionLabel;
        private System.Windows.Forms.Panel timeoutPanel;
        private System.Windows.Forms.Label timeoutLabel;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.Button clearButton;
        private System.Windows.Forms.RadioButton hexRadioButton;
        private System.Windows.Forms.RadioButton asciiRadioButton;
        private System.Windows.Forms.TextBox indexTextBox;

        /// <summary>
        /// Supplies the shared diagnostic log used throughout the form and is handed to
        /// ModbusClientApp in Load, so it has to be set before the form loads.
        /// </summary>
        public MainForm MyParentForm;
        /// <summary>
        /// Filled in Load from either the serial or the Ethernet settings and passed unchanged to
        /// every request.
        /// </summary>
        private byte slaveAddress;
        private int timeout;
        /// <summary>
        /// Set on the first FormClosing pass; once true, reply handlers stop chaining follow-up
        /// requests and the timer is not switched back on.
        /// </summary>
        private bool closing;
        /// <summary>
        /// Raised when a Try* request is accepted and cleared by whichever reply, exception or
        /// timeout handler runs for it; the timer tick does not poll while it is set.
        /// </summary>
        private bool readProgress;
        private ModbusClientApp mbApp;
        /// <summary>
        /// Set only in FormClosing, so OnClose closes the form only when the shutdown began from a
        /// close request.
        /// </summary>
        private bool closeForm;
        /// <summary>
        /// Number of slots in the meter's circular record buffer, taken from settings register 5;
        /// readIndex wraps to 0 on reaching it.
        /// </summary>
        private ushort maxLogRecords;
        /// <summary>
        /// The meter's current write slot, from register 0 of the settings block and refreshed by
        /// every poll; the drain runs until readIndex equals it.
        /// </summary>
        private ushort writeIndex;
        /// <summary>
        /// Next slot to fetch; it starts at 0 and is advanced through NextLogRecord.
        /// </summary>
        private ushort readIndex;
        /// <summary>
        /// Bytes of the current record still to be fetched; clamped to logBufferLength, then
        /// reduced by each chunk as it is displayed.
        /// </summary>
        private ushort dataLength;
        /// <summary>
        /// Buffer length reported in settings register 4, used as the upper bound for a record's
        /// data length.
        /// </summary>
        private ushort logBufferLength;
        /// <summary>
        /// Picked from the record's TX flag in onReadLogRecord1 and reused for every data chunk of
        /// that record.
        /// </summary>
        private Color messageColor;

        /// <summary>
        /// The settings block at 64200 holds, in order: write index, disabled flag, stop-if-full
        /// flag, meter number, buffer length, max records, then ten registers of meter type text.
        /// The disable flag (64201) and the writable settings (64202) are addresses inside this
        /// block.
        /// </summary>
        private const ushort ReadLogSettingsAddress = 64200;
        private const ushort ReadLogSettingsLength = 16;
        /// <summary>
        /// Reading two registers from 64200 returns only the write index and the disabled flag.
        /// </summary>
        private const ushort ReadWriteIndexLength = 2;
        private const ushort LogDisableAddress = 64201;
        private const ushort WriteLogSettingsAddress = 64202;
        private const ushort LogResetAddress = 64230;
        private const ushort WriteLogRecordIndexAddress = 64231;
        /// <summary>
        /// A record read at 64240 returns 125 registers: two for the timestamp, one index/direction
        /// word, one length word, then 121 data registers. The 121 data registers give the 242-byte
        /// first chunk.
        /// </summary>
        private const ushort ReadLogRecordAddress = 64240;
        private const ushort ReadLogRecordLength = 125;
        private const ushort ReadLogRecord1Length = 242;
        /// <summary>
        /// Continuation data starts right after the first window (64240 + 125 = 64365). Each
        /// continuation read carries at most 125 registers, which is 250 bytes.
        /// </summary>
        private const ushort MoreLogRecordAddress = 64365;
        private const ushort ReadLogRecord2Length = 250;

        /// <summary>
        /// Timestamp of the last record shown; Zero means no record has been shown yet, and the
        /// time delta is left off.
        /// </summary>
        private TimeSpan prevRecordTime = TimeSpan.Zero;

        public LogRecordsForm(MainForm form)
        {
            InitializeComponent();
            // Mono's RichTextBox throws when text is added to the end of a wrapped line, as the
            // continuation reads of a long record do, so lines are not wrapped but scrolled.
            logRecordsRichTextBox.WordWrap = false;
            logRecordsRichTextBox.ScrollBars = RichTextBoxScrollBars.Both;
            // Load logs through this form and passes it to ModbusClientApp, so it is assigned here
            // rather than later.
            MyParentForm = form;
        }

        /// <summary>
        /// Disposing components also disposes periodicTimer, so no tick can fire after the form is
        /// gone.
        /// </summary>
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
        /// Builds the controls. The meter number spin edit takes whole numbers up to 10, the timer
        /// interval is 1000 ms with the timer left disabled, and the HEX/ASCII choice set here is
        /// replaced in Load from the saved setting.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogRecordsForm));
            this.logRecordsRichTextBox = new System.Windows.Forms.RichTextBox();
            this.heatMeterTypeTextBox = new System.Windows.Forms.TextBox();
            this.heatMeterTypeLabel = new System.Windows.Forms.Label();
            this.logBufferLengthTextBox = new System.Windows.Forms.TextBox();
            this.logBufferLengthLabel = new System.Windows.Forms.Label();
            this.maxLogRecordsTextBox = new System.Windows.Forms.TextBox();
            this.maxLogRecordsLabel = new System.Windows.Forms.Label();
            this.meterNumberLabel = new System.Windows.Forms.Label();
            this.meterNumberSpinEdit = new DevExpress.XtraEditors.SpinEdit();
            this.logDisabledCheckBox = new System.Windows.Forms.CheckBox();
            this.stopIfBufferFullCheckBox = new System.Windows.Forms.CheckBox();
            this.logRecordsTextBox = new System.Windows.Forms.TextBox();
            this.logRecordsLabel = new System.Windows.Forms.Label();
            this.clearLogRecordsButton = new System.Windows.Forms.Button();
            this.periodicTimer = new System.Windows.Forms.Timer(this.components);
            this.logRecordsGroupBox = new System.Windows.Forms.GroupBox();
            this.logDisableButton = new System.Windows.Forms.Button();
            this.setGroupBox = new System.Windows.Forms.GroupBox();
            this.setButton = new System.Windows.Forms.Button();
            this.responsePanel = new System.Windows.Forms.Panel();
            this.responseLabel = new System.Windows.Forms.Label();
            this.exceptionPanel = new System.Windows.Forms.Panel();
            this.exceptionLabel = new System.Windows.Forms.Label();
            this.timeoutPanel = new System.Windows.Forms.Panel();
            this.timeoutLabel = new System.Windows.Forms.Label();
            this.saveButton = new System.Windows.Forms.Button();
            this.clearButton = new System.Windows.Forms.Button();
            this.hexRadioButton = new System.Windows.Forms.RadioButton();
            this.asciiRadioButton = new System.Windows.Forms.RadioButton();
            this.indexTextBox = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.meterNumberSpinEdit.Properties)).BeginInit();
            this.logRecordsGroupBox.SuspendLayout();
            this.setGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // logRecordsRichTextBox
            // 
            this.logRecordsRichTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.logRecordsRichTextBox.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
            this.logRecordsRichTextBox.Location = new System.Drawing.Point(10, 9);
            this.logRecordsRichTextBox.Name = "logRecordsRichTextBox";
            this.logRecordsRichTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.logRecordsRichTextBox.Size = new System.Drawing.Size(660, 283);
            this.logRecordsRichTextBox.TabIndex = 0;
            this.logRecordsRichTextBox.Text = "";
            // 
            // heatMeterTypeTextBox
            // 
            this.heatMeterTypeTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.heatMeterTypeTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.heatMeterTypeTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.heatMeterTypeTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.heatMeterTypeTextBox.ForeColor = System.Drawing.Color.Blue;
            this.heatMeterTypeTextBox.Location = new System.Drawing.Point(92, 312);
            this.heatMeterTypeTextBox.Name = "heatMeterTypeTextBox";
            this.heatMeterTypeTextBox.ReadOnly = true;
            this.heatMeterTypeTextBox.Size = new System.Drawing.Size(253, 20);
            this.heatMeterTypeTextBox.TabIndex = 31;
            this.heatMeterTypeTextBox.TabStop = false;
            this.heatMeterTypeTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // heatMeterTypeLabel
            // 
            this.heatMeterTypeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.heatMeterTypeLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.heatMeterTypeLabel.Location = new System.Drawing.Point(11, 315);
            this.heatMeterTypeLabel.Name = "heatMeterTypeLabel";
            this.heatMeterTypeLabel.Size = new System.Drawing.Size(75, 13);
            this.heatMeterTypeLabel.TabIndex = 30;
            this.heatMeterTypeLabel.Text = "Meter Type:";
            this.heatMeterTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // logBufferLengthTextBox
            // 
            this.logBufferLengthTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.logBufferLengthTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.logBufferLengthTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.logBufferLengthTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.logBufferLengthTextBox.ForeColor = System.Drawing.Color.Blue;
            this.logBufferLengthTextBox.Location = new System.Drawing.Point(92, 338);
            this.logBufferLengthTextBox.Name = "logBufferLengthTextBox";
            this.logBufferLengthTextBox.ReadOnly = true;
            this.logBufferLengthTextBox.Size = new System.Drawing.Size(47, 20);
            this.logBufferLengthTextBox.TabIndex = 33;
            this.logBufferLengthTextBox.TabStop = false;
            this.logBufferLengthTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // logBufferLengthLabel
            // 
            this.logBufferLengthLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.logBufferLengthLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.logBufferLengthLabel.Location = new System.Drawing.Point(11, 341);
            this.logBufferLengthLabel.Name = "logBufferLengthLabel";
            this.logBufferLengthLabel.Size = new System.Drawing.Size(75, 13);
            this.logBufferLengthLabel.TabIndex = 32;
            this.logBufferLengthLabel.Text = "Buffer Length:";
            this.logBufferLengthLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // maxLogRecordsTextBox
            // 
            this.maxLogRecordsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.maxLogRecordsTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.maxLogRecordsTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.maxLogRecordsTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.maxLogRecordsTextBox.ForeColor = System.Drawing.Color.Blue;
            this.maxLogRecordsTextBox.Location = new System.Drawing.Point(226, 338);
            this.maxLogRecordsTextBox.Name = "maxLogRecordsTextBox";
            this.maxLogRecordsTextBox.ReadOnly = true;
            this.maxLogRecordsTextBox.Size = new System.Drawing.Size(47, 20);
            this.maxLogRecordsTextBox.TabIndex = 35;
            this.maxLogRecordsTextBox.TabStop = false;
            this.maxLogRecordsTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // maxLogRecordsLabel
            // 
            this.maxLogRecordsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.maxLogRecordsLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.maxLogRecordsLabel.Location = new System.Drawing.Point(145, 341);
            this.maxLogRecordsLabel.Name = "maxLogRecordsLabel";
            this.maxLogRecordsLabel.Size = new System.Drawing.Size(75, 13);
            this.maxLogRecordsLabel.TabIndex = 34;
            this.maxLogRecordsLabel.Text = "Max Records:";
            this.maxLogRecordsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // meterNumberLabel
            // 
            this.meterNumberLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.meterNumberLabel.Location = new System.Drawing.Point(6, 21);
            this.meterNumberLabel.Name = "meterNumberLabel";
            this.meterNumberLabel.Size = new System.Drawing.Size(78, 13);
            this.meterNumberLabel.TabIndex = 37;
            this.meterNumberLabel.Text = "Meter Number:";
            this.meterNumberLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // meterNumberSpinEdit
            // 
            this.meterNumberSpinEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.meterNumberSpinEdit.Location = new System.Drawing.Point(90, 19);
            this.meterNumberSpinEdit.Name = "meterNumberSpinEdit";
            this.meterNumberSpinEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.meterNumberSpinEdit.Properties.IsFloatValue = false;
            this.meterNumberSpinEdit.Properties.Mask.EditMask = "N00";
            this.meterNumberSpinEdit.Properties.MaxLength = 2;
            this.meterNumberSpinEdit.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.meterNumberSpinEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.meterNumberSpinEdit.Size = new System.Drawing.Size(38, 20);
            this.meterNumberSpinEdit.TabIndex = 36;
            // 
            // logDisabledCheckBox
            // 
            this.logDisabledCheckBox.AutoSize = true;
            this.logDisabledCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.logDisabledCheckBox.Location = new System.Drawing.Point(8, 20);
            this.logDisabledCheckBox.Name = "logDisabledCheckBox";
            this.logDisabledCheckBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.logDisabledCheckBox.Size = new System.Drawing.Size(88, 17);
            this.logDisabledCheckBox.TabIndex = 38;
            this.logDisabledCheckBox.Text = "Log Disabled";
            this.logDisabledCheckBox.UseVisualStyleBackColor = true;
            // 
            // stopIfBufferFullCheckBox
            // 
            this.stopIfBufferFullCheckBox.AutoSize = true;
            this.stopIfBufferFullCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.stopIfBufferFullCheckBox.Location = new System.Drawing.Point(134, 20);
            this.stopIfBufferFullCheckBox.Name = "stopIfBufferFullCheckBox";
            this.stopIfBufferFullCheckBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.stopIfBufferFullCheckBox.Size = new System.Drawing.Size(107, 17);
            this.stopIfBufferFullCheckBox.TabIndex = 39;
            this.stopIfBufferFullCheckBox.Text = "Stop If Buffer Full";
            this.stopIfBufferFullCheckBox.UseVisualStyleBackColor = true;
            // 
            // logRecordsTextBox
            // 
            this.logRecordsTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.logRecordsTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.logRecordsTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.logRecordsTextBox.ForeColor = System.Drawing.Color.Red;
            this.logRecordsTextBox.Location = new System.Drawing.Point(196, 17);
            this.logRecordsTextBox.Name = "logRecordsTextBox";
            this.logRecordsTextBox.ReadOnly = true;
            this.logRecordsTextBox.Size = new System.Drawing.Size(47, 20);
            this.logRecordsTextBox.TabIndex = 41;
            this.logRecordsTextBox.TabStop = false;
            this.logRecordsTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // logRecordsLabel
            // 
            this.logRecordsLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.logRecordsLabel.Location = new System.Drawing.Point(115, 20);
            this.logRecordsLabel.Name = "logRecordsLabel";
            this.logRecordsLabel.Size = new System.Drawing.Size(76, 13);
            this.logRecordsLabel.TabIndex = 40;
            this.logRecordsLabel.Text = "Log Records:";
            this.logRecordsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // clearLogRecordsButton
            // 
            this.clearLogRecordsButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.clearLogRecordsButton.Location = new System.Drawing.Point(137, 43);
            this.clearLogRecordsButton.Name = "clearLogRecordsButton";
            this.clearLogRecordsButton.Size = new System.Drawing.Size(106, 23);
            this.clearLogRecordsButton.TabIndex = 42;
            this.clearLogRecordsButton.Text = "Clear Log Records";
            this.clearLogRecordsButton.UseVisualStyleBackColor = true;
            this.clearLogRecordsButton.Click += new System.EventHandler(this.clearLogRecordsButton_Click);
            // 
            // periodicTimer
            // 
            this.periodicTimer.Interval = 1000;
            this.periodicTimer.Tick += new System.EventHandler(this.periodicTimer_Tick);
            // 
            // logRecordsGroupBox
            // 
            this.logRecordsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.logRecordsGroupBox.Controls.Add(this.logDisableButton);
            this.logRecordsGroupBox.Controls.Add(this.clearLogRecordsButton);
            this.logRecordsGroupBox.Controls.Add(this.logRecordsTextBox);
            this.logRecordsGroupBox.Controls.Add(this.logDisabledCheckBox);
            this.logRecordsGroupBox.Controls.Add(this.logRecordsLabel);
            this.logRecordsGroupBox.Location = new System.Drawing.Point(418, 337);
            this.logRecordsGroupBox.Name = "logRecordsGroupBox";
            this.logRecordsGroupBox.Size = new System.Drawing.Size(252, 76);
            this.logRecordsGroupBox.TabIndex = 43;
            this.logRecordsGroupBox.TabStop = false;
            // 
            // logDisableButton
            // 
            this.logDisableButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.logDisableButton.Location = new System.Drawing.Point(8, 43);
            this.logDisableButton.Name = "logDisableButton";
            this.logDisableButton.Size = new System.Drawing.Size(106, 23);
            this.logDisableButton.TabIndex = 43;
            this.logDisableButton.Text = "Disable";
            this.logDisableButton.UseVisualStyleBackColor = true;
            this.logDisableButton.Click += new System.EventHandler(this.logDisableButton_Click);
            // 
            // setGroupBox
            // 
            this.setGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.setGroupBox.Controls.Add(this.setButton);
            this.setGroupBox.Controls.Add(this.meterNumberLabel);
            this.setGroupBox.Controls.Add(this.meterNumberSpinEdit);
            this.setGroupBox.Controls.Add(this.stopIfBufferFullCheckBox);
            this.setGroupBox.Location = new System.Drawing.Point(10, 364);
            this.setGroupBox.Name = "setGroupBox";
            this.setGroupBox.Size = new System.Drawing.Size(335, 49);
            this.setGroupBox.TabIndex = 44;
            this.setGroupBox.TabStop = false;
            // 
            // setButton
            // 
            this.setButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.setButton.Location = new System.Drawing.Point(268, 16);
            this.setButton.Name = "setButton";
            this.setButton.Size = new System.Drawing.Size(61, 23);
            this.setButton.TabIndex = 44;
            this.setButton.Text = "Set";
            this.setButton.UseVisualStyleBackColor = true;
            this.setButton.Click += new System.EventHandler(this.setButton_Click);
            // 
            // responsePanel
            // 
            this.responsePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.responsePanel.BackColor = System.Drawing.Color.Gray;
            this.responsePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.responsePanel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.responsePanel.Location = new System.Drawing.Point(418, 312);
            this.responsePanel.Name = "responsePanel";
            this.responsePanel.Size = new System.Drawing.Size(18, 19);
            this.responsePanel.TabIndex = 46;
            // 
            // responseLabel
            // 
            this.responseLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.responseLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.responseLabel.Location = new System.Drawing.Point(442, 316);
            this.responseLabel.Name = "responseLabel";
            this.responseLabel.Size = new System.Drawing.Size(62, 13);
            this.responseLabel.TabIndex = 37;
            this.responseLabel.Text = "Response";
            this.responseLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // exceptionPanel
            // 
            this.exceptionPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.exceptionPanel.BackColor = System.Drawing.Color.Gray;
            this.exceptionPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.exceptionPanel.Location = new System.Drawing.Point(510, 312);
            this.exceptionPanel.Name = "exceptionPanel";
            this.exceptionPanel.Size = new System.Drawing.Size(18, 19);
            this.exceptionPanel.TabIndex = 47;
            // 
            // exceptionLabel
            // 
            this.exceptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.exceptionLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.exceptionLabel.Location = new System.Drawing.Point(534, 315);
            this.exceptionLabel.Name = "exceptionLabel";
            this.exceptionLabel.Size = new System.Drawing.Size(60, 13);
            this.exceptionLabel.TabIndex = 48;
            this.exceptionLabel.Text = "Exception";
            this.exceptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // timeoutPanel
            // 
            this.timeoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.timeoutPanel.BackColor = System.Drawing.Color.Gray;
            this.timeoutPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.timeoutPanel.Location = new System.Drawing.Point(600, 313);
            this.timeoutPanel.Name = "timeoutPanel";
            this.timeoutPanel.Size = new System.Drawing.Size(18, 19);
            this.timeoutPanel.TabIndex = 49;
            // 
            // timeoutLabel
            // 
            this.timeoutLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.timeoutLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.timeoutLabel.Location = new System.Drawing.Point(624, 315);
            this.timeoutLabel.Name = "timeoutLabel";
            this.timeoutLabel.Size = new System.Drawing.Size(51, 13);
            this.timeoutLabel.TabIndex = 50;
            this.timeoutLabel.Text = "Timeout";
            this.timeoutLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // saveButton
            // 
            this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.saveButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.saveButton.Location = new System.Drawing.Point(351, 361);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(61, 23);
            this.saveButton.TabIndex = 51;
            this.saveButton.Text = "Save";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // clearButton
            // 
            this.clearButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.clearButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.clearButton.Location = new System.Drawing.Point(351, 390);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(61, 23);
            this.clearButton.TabIndex = 52;
            this.clearButton.Text = "Clear";
            this.clearButton.UseVisualStyleBackColor = true;
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
            // 
            // hexRadioButton
            // 
            this.hexRadioButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.hexRadioButton.AutoSize = true;
            this.hexRadioButton.Checked = true;
            this.hexRadioButton.Location = new System.Drawing.Point(360, 316);
            this.hexRadioButton.Name = "hexRadioButton";
            this.hexRadioButton.Size = new System.Drawing.Size(47, 17);
            this.hexRadioButton.TabIndex = 53;
            this.hexRadioButton.TabStop = true;
            this.hexRadioButton.Text = "HEX";
            this.hexRadioButton.UseVisualStyleBackColor = true;
            // 
            // asciiRadioButton
            // 
            this.asciiRadioButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.asciiRadioButton.AutoSize = true;
            this.asciiRadioButton.Location = new System.Drawing.Point(360, 337);
            this.asciiRadioButton.Name = "asciiRadioButton";
            this.asciiRadioButton.Size = new System.Drawing.Size(52, 17);
            this.asciiRadioButton.TabIndex = 54;
            this.asciiRadioButton.Text = "ASCII";
            this.asciiRadioButton.UseVisualStyleBackColor = true;
            // 
            // indexTextBox
            // 
            this.indexTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.indexTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.indexTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.indexTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.indexTextBox.ForeColor = System.Drawing.Color.Blue;
            this.indexTextBox.Location = new System.Drawing.Point(298, 338);
            this.indexTextBox.Name = "indexTextBox";
            this.indexTextBox.ReadOnly = true;
            this.indexTextBox.Size = new System.Drawing.Size(47, 20);
            this.indexTextBox.TabIndex = 55;
            this.indexTextBox.TabStop = false;
            this.indexTextBox.Text = "0";
            this.indexTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // LogRecordsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(682, 426);
            this.Controls.Add(this.indexTextBox);
            this.Controls.Add(this.asciiRadioButton);
            this.Controls.Add(this.hexRadioButton);
            this.Controls.Add(this.clearButton);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.timeoutLabel);
            this.Controls.Add(this.timeoutPanel);
            this.Controls.Add(this.exceptionLabel);
            this.Controls.Add(this.exceptionPanel);
            this.Controls.Add(this.responsePanel);
            this.Controls.Add(this.responseLabel);
            this.Controls.Add(this.setGroupBox);
            this.Controls.Add(this.logRecordsGroupBox);
            this.Controls.Add(this.maxLogRecordsTextBox);
            this.Controls.Add(this.maxLogRecordsLabel);
            this.Controls.Add(this.logBufferLengthTextBox);
            this.Controls.Add(this.logBufferLengthLabel);
            this.Controls.Add(this.heatMeterTypeTextBox);
            this.Controls.Add(this.heatMeterTypeLabel);
            this.Controls.Add(this.logRecordsRichTextBox);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(690, 200);
            this.Name = "LogRecordsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Log Records";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LogRecordsForm_FormClosing);
            this.Load += new System.EventHandler(this.LogRecordsForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.meterNumberSpinEdit.Properties)).EndInit();
            this.logRecordsGroupBox.ResumeLayout(false);
            this.logRecordsGroupBox.PerformLayout();
            this.setGroupBox.ResumeLayout(false);
            this.setGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Communications
        #region OnConnect
        /// <summary>
        /// Event handler for OnConnect event.
        /// gets called when ModbusClientApp.Connect() succeeded.
        /// </summary>
        /// <remarks>
        /// This method calls the Invoke members, so this method
        /// is safe to call from a background thread.
        /// </remarks>
        private void OnConnect(object sender, EventArgs eventArgs)
        {
            // Marshal to the correct thread using Invoke().
            if (this.InvokeRequired)
            {
                // BeginInvoke queues this same handler on the UI thread and returns at once, so
                // the client's thread never waits for UI work; the other handlers marshal the same
                // way.
                this.BeginInvoke(new EventHandler<EventArgs>(OnConnect), new Object[] { sender, eventArgs });
            }
            else
            {
                if (MyParentForm.log.isEnabled())
                {
                    MyParentForm.log.SendMessage("LogRecords", "On Connect Event", false);
                }

                // The timer stays off until the settings reply supplies maxLogRecords and
                // logBufferLength, which the record drain depends on; onReadLogSettings switches
                // it on.
                periodicTimer.Enabled = false;
                ReadLogSettings();
            } // end if
        }
        #endregion

        #region OnDisconnect
        /// <summary>
        /// Event handler for disconnect events.
        /// occurs after ModbusClientApp.Disconnect() succeeded.
        /// </summary>
        /// <remarks>
        /// This method calls the Invoke members, so this method
        /// is safe to call from a background thread.
        /// </remarks>
        private void OnDisconnect(object sender, EventArgs eventArgs)
        {
            // Marshal to the correct thread using Invoke().
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<EventArgs>(OnDisconnect), new Object[] { sender, eventArgs });
            }
            else
            {
                if (MyParentForm.log.isEnabled())
                {
                    MyParentForm.log.SendMessage("LogRecords", "On Disconnect Event", false);
                }

                // Stopping the timer keeps ticks from issuing requests on a disconnected client.
                periodicTimer.Enabled = false;
            } // end if
        }
        #endregion

        #region OnClose
        /// <summary>
        /// Event handler for close events.
        /// occurs after ModbusClientApp.Close() succeeded.
        /// </summary>
        /// <remarks>
        /// This method calls the Invoke members, so this method
        /// is safe to call from a background thread.
        /// </remarks>
        private void OnClose(object sender, EventArgs eventArgs)
        {
            // Marshal to the correct thread using Invoke().
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<EventArgs>(OnClose), new Object[] { sender, eventArgs });
            }
            else
            {
                if (MyParentForm.log.isEnabled())
                {
                    MyParentForm.log.SendMessage("LogRecords", "On Close Event", false);
                }

                // Close the form now.
                if (this.closeForm)
                {
                    // This re-enters LogRecordsForm_FormClosing with closing already true, so the
                    // close is let through and the text mode is saved.
                    this.Close();
                }
            } // end if			
        }
        #endregion
        #endregion

        #region Form Event Processing
        /// <summary>
        /// On Load Event
        /// </summary>
        private void LogRecordsForm_Load(object sender, System.EventArgs e)
        {
            if (MyParentForm.log.isEnabled())
            {
                MyParentForm.log.SendMessage("LogRecords", "Form Load.", false);
            }

            // Each form instance gets its own client, which is connected here and closed in
            // FormClosing.
            mbApp = new ModbusClientApp(MyParentForm);

            if (Settings.Default.SerialEnable)
            {
                // Each setting is a list of choices indexed by the selected position; these parses
                // run before the try block below.
                slaveAddress = byte.Parse(Settings.Default.SerialAddress[Settings.Default.SerialAddressIndex]);
                timeout = int.Parse(Settings.Default.SerialTimeout[Settings.Default.SerialTimeoutIndex]);
            }
            else
            {
                slaveAddress = byte.Parse(Settings.Default.UnitID[Settings.Default.UnitIDIndex]);
                timeout = int.Parse(Settings.Default.EthernetTimeout[Settings.Default.EthernetTimeoutIndex]);
            }

            // Any stored mode other than "ASCII" selects HEX, so an unset value defaults to HEX.
            hexRadioButton.Checked = !(Settings.Default.LogRecordsTextMode == "ASCII");
            asciiRadioButton.Checked = (Settings.Default.LogRecordsTextMode == "ASCII");

            //
            // Open the communication port and connect to the slave.
            //
            try
            {
                // The event handlers are attached before Connect so that a connection completing
                // during the call still reaches OnConnect.
                mbApp._onConnectEvent += OnConnect;
                mbApp._onDisconnectEvent += OnDisconnect;
                mbApp._onCloseEvent += OnClose;
                mbApp.Connect();
            }
            catch (Exception ex)
            {
                if (MyParentForm.log.isEnabled())
                {
                    MyParentForm.log.SendMessage("LogRecords", "Exception: " + ex.Message, false);
                }

                if (mbApp.master != null)
                {
                    // The partly opened master is disposed here, because the normal two-step close
                    // will not run for this form.
                    mbApp.master.Dispose();
                }

                MessageBox.Show(FormStrings.strConnectionError, FormStrings.strWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Detaching the closing handler makes this form close directly, without
                // mbApp.Close and without saving the text mode.
                this.FormClosing -= LogRecordsForm_FormClosing;
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }

        }
        #endregion

        #region Modbus Request Complete Methods

        /// <summary>
        /// Each LED helper lights one of the three indicator panels and turns the other two gray.
        /// </summary>
        private void GoodReplyLeds()
        {
            responsePanel.BackColor = System.Drawing.Color.Green;
            exceptionPanel.BackColor = System.Drawing.Color.Gray;
            timeoutPanel.BackColor = System.Drawing.Color.Gray;
        }

        private void ExceptionLeds()
        {
            responsePanel.BackColor = System.Drawing.Color.Gray;
            exceptionPanel.BackColor = System.Drawing.Color.Red;
            timeoutPanel.BackColor = System.Drawing.Color.Gray;
        }

        private void TimeoutLeds()
        {
            responsePanel.BackColor = System.Drawing.Color.Gray;
            exceptionPanel.BackColor = System.Drawing.Color.Gray;
            timeoutPanel.BackColor = System.Drawing.Color.Red;
        }

        /// <summary>
        /// Gets a byte array from a Modbus Register array
        /// </summary>
        /// <param name="usRegisters">source array</param>
        /// <param name="offset">source array element offset, In registers</param>
        /// <param name="arrayLength">destination array length, in bytes</param>
        private byte[] GetByteArrayFromRegisters(ushort[] usRegisters, int offset, int arrayLength)
        {
            // Unpacks registers high byte first. regsInArray rounds up, and the countdown drops
            // the low byte of the last register when arrayLength is odd: for arrayLength 5,
            // registers r0..r2 give hi(r0) lo(r0) hi(r1) lo(r1) hi(r2). usRegisters must hold at
            // least offset + regsInArray entries, and a length of 0 returns an empty array.
            byte[] byteArray = new byte[arrayLength];
            int firstByte;
            int secondByte;
            UInt16 regValue;
            int regsInArray = (arrayLength + 1) / 2;

            //
            // Loop through the register array.
            //
            for (int regsIndex = 0; regsIndex < regsInArray; regsIndex++)
            {
                regValue = usRegisters[offset + regsIndex];

                firstByte = regValue >> 8;       // high byte of mb register
                secondByte = regValue & 0x00FF;  // low byte of mb register

                byteArray[(regsIndex * 2) + 0] = (byte)firstByte;
                // arrayLength now counts the bytes still to be placed, so the low byte is skipped
                // once it reaches zero.
                arrayLength -= 1;
                if (arrayLength != 0)
                {
                    byteArray[(regsIndex * 2) + 1] = (byte)secondByte;
                    arrayLength -= 1;
                }
            }

            return byteArray;
        }

        /// <summary>
        /// Convert a raw byte buffer into a readable string.
        /// replace non printable characters 
        /// </summary>
        private string asciiString(byte[] hexData)
        {
            // Names for bytes 0x00 to 0x1F, looked up by the byte value itself, so the table must
            // keep exactly 32 entries in order.
            string[] asciiChar = new string[]
            {
                "NUL",   		// 00
                "SOH",
                "STX",
                "ETX",
                "EOT",
                "ENQ",
                "ACK",
                "BEL",	
                "BS",
                "TAB",   		// 09
                "LF",
                "VT",
                "FF",
                "CR",
                "SO",
                "SI",
                "DLE",
                "DC1",
                "DC2",
                "DC3",
                "DC4",
                "NAK",
                "SYN",
                "ETB",
                "CAN",
                "EM",
                "SUB",
                "ESC",
                "FS",
                "GS",
                "RS",
                "US"   		// 1F
            };

            StringBuilder sb = new StringBuilder();
            // Only an initial size hint; the builder grows if many bytes expand into bracketed
            // names.
            sb.Capacity = hexData.Length + (hexData.Length / 2);

            // Fill the StringBuilder with 'readable' characters
            for (int i = 0; i < hexData.Length; ++i)
            {
                // For example, the bytes 0x0D 0x41 0x9A produce "<CR>A<0x9A>". 0x7F falls in the
                // middle branch and is appended as a character.
                if (hexData[i] < 32)
                {
                    sb.AppendFormat("<{0}>", asciiChar[hexData[i]]); // 0x00 to 0x1f
                }
                else if (hexData[i] < 128)
                {
                    sb.Append((char)hexData[i]);    // 0x20 to 0x7f
                }
                else
                {
                    sb.AppendFormat("<0x{0:X2}>", hexData[i]);
                }
            } // end for loop

            return sb.ToString();
        }
        #endregion

        #region onGoodReplyLogRecords
        /// <summary>
        /// Event handler for good replys events.
        /// </summary>
        /// <remarks>
        /// This method calls the Invoke members, so this method
        /// is safe to call from a background thread.
        /// </remarks>
        private void onGoodReplyLogRecords(object sender, ModbusEventArgs eventArgs)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<ModbusEventArgs>(onGoodReplyLogRecords), new Object[] { sender, eventArgs });
            }
            else
            {
                // Used for the disable and clear-log writes. Only the LEDs and the busy flag
                // change here; the new disabled state appears when the next poll reads register
                // 64201 back.
                GoodReplyLeds();
                readProgress = false;
            } // end if
        }
        #endregion

        #region onExceptionLogRecords
        /// <summary>
        /// Event handler for exception reply events.
        /// </summary>
        /// <remarks>
        /// This method calls the Invoke members, so this method
        /// is safe to call from a background thread.
        /// </remarks>
        private void _onExceptionLogRecords(object sender, ModbusEventArgs eventArgs)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<ModbusEventArgs>(_onExceptionLogRecords), new Object[] { sender, eventArgs });
            }
            else
            {
                // Shared by the settings write, the disable toggle and the log clear; none of them
                // is retried.
                ExceptionLeds();
                readProgress = false;
            } // end if
        }
        #endregion

        #region onTimeoutLogRecords
        /// <summary>
        /// Event handler for request timeout events.
        /// </summary>
        /// <remarks>
        /// This method calls the Invoke members, so this method
        /// is safe to call from a background thread.
        /// </remarks>
        private void _onTimeoutLogRecords(object sender, ModbusEventArgs eventArgs)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<ModbusEventArgs>(_onTimeoutLogRecords), new Object[] { sender, eventArgs });
            }
            else
            {
                TimeoutLeds();
                readProgress = false;
            } // end if
        }
        #endregion

        #region onReadLogSettings methods

        private void ReadLogSettings()
        {
            // readProgress is raised only when the request was accepted, which keeps the timer
            // from polling while this read is outstanding.
            if (mbApp.mbClient.TryReadHoldingRegisters(slaveAddress, ReadLogSettingsAddress, ReadLogSettingsLength, timeout,
                onReadLogSettings, _onExceptionReadLogSettings, _onTimeoutReadLogSettings))
            {
                readProgress = true;
            }
        }

        #region onReadLogSettings
        /// <summary>
        /// Event handler for response events.
        /// The response to ReadLogSettings() request.
        /// </summary>
        /// <remarks>
        /// This method calls the Invoke members, so this method
        /// is safe to call from a background thread.
        /// </remarks>
        private void onReadLogSettings(object sender, ModbusEventArgs eventArgs)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<ModbusEventArgs>(onReadLogSettings), new Object[] {sender,eventArgs});
            }
            else
            {
                GoodReplyLeds();
                readProgress = false;

                // Register 0 is the meter's write index; the poll in onReadWriteIndex later
                // refreshes this same box from the same register.
                logRecordsTextBox.Text = eventArgs.ushortData[0].ToString();
                logDisabledCheckBox.Checked = !(eventArgs.ushortData[1] == 0);
                // The button offers the opposite of the current state, and logDisableButton_Click
                // writes that opposite value.
                logDisableButton.Text = logDisabledCheckBox.Checked ? "Enable" : "Disable";
                stopIfBufferFullCheckBox.Checked = !(eventArgs.ushortData[2] == 0);
                meterNumberSpinEdit.Value = eventArgs.ushortData[3];
                logBufferLength = eventArgs.ushortData[4];
                logBufferLengthTextBox.Text = logBufferLength.ToString();
                maxLogRecords = eventArgs.ushortData[5];
                maxLogRecordsTextBox.Text = maxLogRecords.ToString();
                // Registers 6 to 15 give 20 characters, two per register and high byte first; they
                // are shown as they arrive, padding included.
                char[] heatMeterTypeChars = new Char[2 * (ReadLogSettingsLength - 6)];

                for (int i = 0; i < 2 * (ReadLogSettingsLength - 6); i += 2)
                {
                    heatMeterTypeChars[i] = (char)(eventArgs.ushortData[6 + (i / 2)] >> 8);
                    heatMeterTypeChars[i + 1] = (char)(eventArgs.ushortData[6 + (i / 2)] & 0xFF);
                }
                heatMeterTypeTextBox.Text = new string(heatMeterTypeChars);

                // Polling starts only after a successful settings read, and not once closing has
                // begun.
                if (!closing)
                {
                    periodicTimer.Enabled = true;
                }
            } // end if
        }
        #endregion

        /// <summary>
        /// Blanks only the displayed settings; the stored maxLogRecords and logBufferLength fields
        /// keep their last values.
        /// </summary>
        private void _clearLogSettingsValues()
        {
            logRecordsTextBox.Text = "";
            logDisabledCheckBox.Checked = false;
            stopIfBufferFullCheckBox.Checked = false;
            meterNumberSpinEdit.Value = 0;
            logBufferLengthTextBox.Text = "";
            maxLogRecordsTextBox.Text = "";
            heatMeterTypeTextBox.Text = "";
        }

        #region onExceptionReadLogSettings
        /// <summary>
        /// Event handler for exception reply events.
        /// The exception reply to the ReadLogSettings() request.
        /// </summary>
        /// <remarks>
        /// This method calls the Invoke members, so this method
        /// is safe to call from a background thread.
        /// </remarks>
        private void _onExceptionReadLogSettings(object sender, ModbusEventArgs eventArgs)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<ModbusEventArgs>(_onExceptionReadLogSettings), new Object[] {sender, eventArgs});
            }
            else
            {
                // Unlike the success path, this leaves the timer off, so polling does not start
                // from this read.
                _clearLogSettingsValues();
                ExceptionLeds();
                readProgress = false;
            } // end if
        }
        #endregion

        #region onTimeoutReadLogSettings
        /// <summary>
        /// Event handler for request timeout events.
        /// The timeout reply to the ReadLogSettings() request.
        /// </summary>
        /// <remarks>
        /// This method calls the Invoke members, so this method
        /// is safe to call from a background thread.
        /// </remarks>
        private void _onTimeoutReadLogSettings(object sender, ModbusEventArgs eventArgs)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<ModbusEventArgs>(_onTimeoutReadLogSettings), new Object[] { sender, eventArgs});
            }
            else
            {
                _clearLogSettingsValues();
                TimeoutLeds();
                readProgress = false;
            } // end if
        }
        #endregion
        #endregion

        #region onWriteLogSettings methods

        private void WriteLogSettings()
        {
            ushort[] outputsArray = new ushort[2];
            // Writes two consecutive registers from 64202: stop-if-full as 0 or 1, then the meter
            // number. These line up with registers 2 and 3 of the settings block read at 64200.
            outputsArray[0] = (UInt16)(stopIfBufferFullCheckBox.Checked ? 1 : 0);
            outputsArray[1] = (UInt16)meterNumberSpinEdit.Value;

            // Failures go to the generic handlers, which only set the LEDs and clear the busy
            // flag.
            if (mbApp.mbClient.TryWriteMultipleRegisters(slaveAddress, WriteLogSettingsAddress, outputsArray, timeout,
                onWriteLogSettings, _onExceptionLogRecords, _onTimeoutLogRecords))
            {
                readProgress = true;
            }
        }

        #region onWriteLogSettings
        /// <summary>
        /// Event handler for response events.
        /// The response to WriteLogSettings() request.
        /// </summary>
        /// <remarks>
        /// This method calls the Invoke members, so this method
        /// is safe to call from a background thread.
        /// </remarks>
        private void onWriteLogSettings(object sender, ModbusEventArgs eventArgs)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<ModbusEventArgs>(onWriteLogSettings), new Object[] {sender, eventArgs});
            }
            else
            {
                GoodReplyLeds();
                readProgress = false;

                if (!closing)
                {
                    // Reading the block back makes the display show what the meter actually
                    // stored.
                    ReadLogSettings();  // Read this back.
                }
            } // end if
        }
        #endregion
        #endregion

        #region periodicTimer_Tick()
        private void periodicTimer_Tick(object sender, EventArgs e)
        {
            // While a request or a drain is in flight the tick does nothing; the drain also
            // disables the timer outright until it finishes.
            if (!readProgress)
            {
                ReadWriteIndex();   // This will cause the next message to be retrieved when different from the read index.
            }
        }
        #endregion

        #region onWriteLogRecordIndex methods
        private void WriteLogRecordIndex()
        {
            ushort[] outputsArray = new ushort[1];
            // Selects which slot the next read at 64240 returns.
            outputsArray[0] = readIndex;

            // A failed index write lands in the record-read failure handlers, which switch the
            // timer back on so polling resumes.
            if (mbApp.mbClient.TryWriteMultipleRegisters(slaveAddress, WriteLogRecordIndexAddress, outputsArray, timeout,
                onWriteLogRecordIndex, _onExceptionReadLogRecord, _onTimeoutReadLogRecord))
            {
                readProgress = true;
            }
        }

        #region onWriteLogRecordIndex
        /// <summary>
        /// Event handler for response events.
        /// The response to WriteLogRecordIndex() request.
        /// </summary>
        /// <remarks>
        /// This method calls the Invoke members, so this method
        /// is safe to call from a background thread.
        /// </remarks>
        private void onWriteLogRecordIndex(object sender, ModbusEventArgs eventArgs)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<ModbusEventArgs>(onWriteLogRecordIndex), new Object[] { sender, eventArgs });
            }
            else
            {
                GoodReplyLeds();
                readProgress = false;

                if (!closing)
                {
                    ReadLogRecord1();
                }
            } // end if
        }
        #endregion
        #endregion

        #region onReadWriteIndex methods

        private void ReadWriteIndex()
        {
            // Reads only the first two registers of the settings block, the write index and the
            // disabled flag, rather than all 16.
            if (mbApp.mbClient.TryReadHoldingRegisters(slaveAddress, ReadLogSettingsAddress, ReadWriteIndexLength, timeout,
                onReadWriteIndex, onExceptionReadWriteIndex, onTimeoutReadWriteIndex))
            {
                readProgress = true;
            }
        }

        #region onReadWriteIndex
        /// <summary>
        /// Event handler for response events.
        /// The response to ReadWriteIndex() request.
        /// </summary>
        /// <remarks>
        /// This method calls the Invoke members, so this method
        /// is safe to call from a background thread.
        /// </remarks>
        private void onReadWriteIndex(object sender, ModbusEventArgs eventArgs)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<ModbusEventArgs>(onReadWriteIndex), new Object[] { sender, eventArgs });
            }
            else
            {
                GoodReplyLeds();
                readProgress = false;

                writeIndex = eventArgs.ushortData[0];
                logRecordsTextBox.Text = writeIndex.ToString();
                // Each poll also refreshes the disabled flag and the button text, which is how the
                // disable toggle becomes visible.
                logDisabledCheckBox.Checked = !(eventArgs.ushortData[1] == 0);
                logDisableButton.Text = logDisabledCheckBox.Checked ? "Enable" : "Disable";

                // When the indexes are the same there are no new messages in the modbus log record buffer.
                if (writeIndex != readIndex)
                {
                    // The timer stays off while records are drained. Each reply starts the next
                    // request, and NextLogRecord turns the timer back on once readIndex catches
                    // up, as a failed index write or record read does.
                    periodicTimer.Enabled = false;

                    if (!closing)
                    {
                        WriteLogRecordIndex();
                    }
                }
            } // end if
        }
        #endregion

        #region onExceptionReadWriteIndex
        /// <summary>
        /// Event handler for exception reply events.
        /// The exception reply to the ReadWriteIndex() request.
        /// </summary>
        /// <remarks>
        /// This method calls the Invoke members, so this method
        /// is safe to call from a background thread.
        /// </remarks>
        private void onExceptionReadWriteIndex(object sender, ModbusEventArgs eventArgs)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<ModbusEventArgs>(onExceptionReadWriteIndex), new Object[] { sender, eventArgs });
            }
            else
            {
                // The timer keeps running during ordinary polling, so the next tick simply tries
                // again.
                ExceptionLeds();
                readProgress = false;

            } // end if
        }
        #endregion

        #region onTimeoutReadWriteIndex
        private void onTimeoutReadWriteIndex(object sender, ModbusEventArgs eventArgs)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<ModbusEventArgs>(onTimeoutReadWriteIndex), new Object[] {sender, eventArgs});
            }
            else
            {
                // As with the exception case, the next tick retries the poll.
                TimeoutLeds();
                readProgress = false;
            } // end if
        }
        #endregion
        #endregion

        #region _onExceptionReadLogRecord methods

        #region onExceptionReadLogRecord
        /// <summary>
        /// Event handler for exception reply events.
        /// </summary>
        /// <remarks>
        /// This method calls the Invoke members, so this method
        /// is safe to call from a background thread.
        /// </remarks>
        private void _onExceptionReadLogRecord(object sender, ModbusEventArgs eventArgs)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<ModbusEventArgs>(_onExceptionReadLogRecord), new Object[] { sender, eventArgs });
            }
            else
            {
                // Reached when either the index write or a record read fails, which ends the
                // current drain.
                ExceptionLeds();
                readProgress = false;

                // The drain stops here with the timer off, so polling resumes. A later tick
                // fetches this slot again.
                if (!closing)
                {
                    periodicTimer.Enabled = true;
                }
            } // end if
        }
        #endregion

        #region onTimeoutReadLogRecord
        /// <summary>
        /// Event handler for request timeout events.
        /// </summary>
        /// <remarks>
        /// This method calls the Invoke members, so this method
        /// is safe to call from a background thread.
        /// </remarks>
        private void _onTimeoutReadLogRecord(object sender, ModbusEventArgs eventArgs)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<ModbusEventArgs>(_onTimeoutReadLogRecord), new Object[] { sender, eventArgs });
            }
            else
            {
                TimeoutLeds();
                readProgress = false;

                // The drain stops here with the timer off, so polling resumes. A later tick
                // fetches this slot again.
                if (!closing)
                {
                    periodicTimer.Enabled = true;
                }
            } // end if
        }

        /// <summary>
        /// Advances readIndex around the circular buffer; with maxLogRecords 100, slot 99 becomes
        /// 0. While records remain, it writes the new index and continues the drain. When readIndex
        /// reaches writeIndex, it restarts the timer and polls at once, so records written during
        /// the drain are found without waiting a tick.
        /// </summary>
        private void NextLogRecord()
        {
            ++readIndex;

            if (readIndex >= maxLogRecords)
            {
                readIndex = 0;
            }

            indexTextBox.Text = readIndex.ToString();
            if (readIndex != writeIndex)
            {
                WriteLogRecordIndex();
            }
            else
            {
                periodicTimer.Enabled = true;
                ReadWriteIndex();
            }
        }
        #endregion
        #endregion

        #region ReadLogRecord1() methods

        private void ReadLogRecord1()
        {
            // The reply holds the four header registers plus the first 121 data registers of the
            // slot chosen by WriteLogRecordIndex.
            if (mbApp.mbClient.TryReadHoldingRegisters(slaveAddress, ReadLogRecordAddress, ReadLogRecordLength, timeout,
                onReadLogRecord1, _onExceptionReadLogRecord, _onTimeoutReadLogRecord))
            {
                readProgress = true;
            }
        }

        #region onReadLogRecord1
        /// <summary>
        /// Event handler for response events.
        /// The response to ReadLogRecord1() request.
        /// </summary>
        /// <remarks>
        /// This method calls the Invoke members, so this method
        /// is safe to call from a background thread.
        /// </remarks>
        private void onReadLogRecord1(object sender, ModbusEventArgs eventArgs)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<ModbusEventArgs>(onReadLogRecord1), new Object[] { sender, eventArgs });
            }
            else
            {
                GoodReplyLeds();
                readProgress = false;

                // Four zero header registers mark an empty slot. readIndex is forced to
                // maxLogRecords so the increment in NextLogRecord wraps it to 0, and the drain
                // carries on from the start of the buffer.
                if (eventArgs.ushortData[0] == 0 && eventArgs.ushortData[1] == 0 && eventArgs.ushortData[2] == 0 && eventArgs.ushortData[3] == 0)
                {
                    readIndex = maxLogRecords;  // This will cause the index to wrap around.
                    if (!closing)
                    {
                        NextLogRecord();
                    }
                }
                else
                {
                    // Registers 0 and 1 form the record's timestamp in milliseconds.
                    uint sysTickTime = ModbusUtility.GetUInt32(eventArgs.ushortData[0], eventArgs.ushortData[1]);

                    TimeSpan timeMatch = TimeSpan.FromMilliseconds(sysTickTime);
                    string timeString;
                    string formatString;

                    // Only minutes, seconds and milliseconds are printed, so whole hours drop out:
                    // 3,723,456 ms prints as 02:03.456. A leading line break separates this record
                    // from earlier text unless the box is empty.
                    formatString = (logRecordsRichTextBox.Text == String.Empty) ? "{0:D2}:{1:D2}.{2:D3}" : "\r\n{0:D2}:{1:D2}.{2:D3}";
                    timeString = String.Format(formatString, timeMatch.Minutes, timeMatch.Seconds, timeMatch.Milliseconds);
                    // The delta uses the same components: a previous time of 02:03.456 and a
                    // current time of 02:05.000 add " +00:01.544".
                    if (prevRecordTime != TimeSpan.Zero)
                    {
                        TimeSpan deltaTime = timeMatch.Subtract(prevRecordTime);
                        timeString += String.Format(" +{0:D2}:{1:D2}.{2:D3}", deltaTime.Minutes, deltaTime.Seconds, deltaTime.Milliseconds);
                    }
                    timeString += "\r\n";
                    prevRecordTime = timeMatch;

                    // Putting the caret at the end with an empty selection and then setting
                    // SelectedText appends the text in SelectionColor; both header lines are
                    // black.
                    logRecordsRichTextBox.SelectionStart = logRecordsRichTextBox.TextLength;
                    logRecordsRichTextBox.SelectionLength = 0;
                    logRecordsRichTextBox.SelectionColor = Color.Black;
                    logRecordsRichTextBox.SelectedText = timeString;

                    UInt16 indexData;
                    UInt16 dataLenData;
                    bool isTxFrame;

                    indexData = eventArgs.ushortData[2];
                    dataLenData = eventArgs.ushortData[3];
                    // Bit 15 of the index word marks a transmitted frame and the low 15 bits are
                    // the index: 0x8005 prints "Index=5, Length=…, TX", with its data in blue,
                    // while received data is green.
                    isTxFrame = ((indexData & 0x8000) == 0x8000);
                    messageColor = (isTxFrame ? Color.Blue : Color.Green);
                    timeString = String.Format((isTxFrame ? "Index={0}, Length={1}, TX\r\n" : "Index={0}, Length={1}, RX\r\n"), indexData & 0x7FFF, dataLenData);
                    logRecordsRichTextBox.SelectionStart = logRecordsRichTextBox.TextLength;
                    logRecordsRichTextBox.SelectionLength = 0;
                    logRecordsRichTextBox.SelectionColor = Color.Black;
                    logRecordsRichTextBox.SelectedText = timeString;

                    dataLength = dataLenData;

                    // A reported length larger than the meter's buffer is cut down to the buffer
                    // length.
                    if (dataLength > logBufferLength)
                    {
                        dataLength = logBufferLength;
                    }

                    // A zero-length record shows only its two header lines and moves straight on
                    // to the next slot.
                    if (dataLength == 0)
                    {
                        if (!closing)
                        {
                            NextLogRecord();
                        }
                    }
                    else
                    {
                        byte[] rxData;

                        // The first chunk is at most 242 bytes, taken from register 4 onward.
                        dataLenData = (dataLength >= ReadLogRecord1Length ? ReadLogRecord1Length : dataLength);
                        rxData = GetByteArrayFromRegisters(eventArgs.ushortData, 4, dataLenData);
                        logRecordsRichTextBox.SelectionStart = logRecordsRichTextBox.TextLength;
                        logRecordsRichTextBox.SelectionLength = 0;
                        logRecordsRichTextBox.SelectionColor = messageColor;
                        // ASCII text is appended once for the chunk before the branch. HEX is
                        // appended inside each branch so that a chunk followed by more data ends
                        // with a space, keeping bytes separated across chunks.
                        if (asciiRadioButton.Checked)
                        {
                            logRecordsRichTextBox.SelectedText = asciiString(rxData);
                        }

                        // Longer records continue in further reads. For 600 bytes, 242 are shown
                        // here and 358 remain; onReadLogRecord2 shows 250, leaving 108.
                        // ReadLogRecord3 then reads 54 registers, and onReadLogRecord2 shows those
                        // 108 bytes and ends the record.
                        if (dataLength > ReadLogRecord1Length)
                        {
                            if (hexRadioButton.Checked)
                            {
                                logRecordsRichTextBox.SelectedText = BitConverter.ToString(rxData).Replace("-", " ") + " ";
                            }

                            dataLength -= ReadLogRecord1Length;
                            if (!closing)
                            {
                                ReadLogRecord2();
                            }
                        }
                        else
                        {
                            if (hexRadioButton.Checked)
                            {
                                logRecordsRichTextBox.SelectedText = BitConverter.ToString(rxData).Replace("-", " ");
                            }

                            if (!closing)
                            {
                                NextLogRecord();
                            }
                        }
                    }
                }
            } // end if
        }
        #endregion
        #endregion

        #region ReadLogRecord2() methods

        private void ReadLogRecord2()
        {
            ushort readCount;

            // With fewer than 250 bytes left, it reads just enough registers, rounding up (9 bytes
            // need 5 registers); otherwise it reads a full 125-register window.
            if (dataLength < ReadLogRecord2Length)
            {
                readCount = (ushort)((dataLength + 1) / 2);
            }
            else
            {
                readCount = ReadLogRecordLength;
            }

            if (mbApp.mbClient.TryReadHoldingRegisters(slaveAddress, MoreLogRecordAddress, readCount, timeout,
                onReadLogRecord2, _onExceptionReadLogRecord, _onTimeoutReadLogRecord))
            {
                readProgress = true;
            }
        }

        #region onReadLogRecord2
        /// <summary>
        /// Event handler for response events.
        /// The response to ReadLogRecord2() request.
        /// </summary>
        /// <remarks>
        /// This method calls the Invoke members, so this method
        /// is safe to call from a background thread.
        /// </remarks>
        private void onReadLogRecord2(object sender, ModbusEventArgs eventArgs)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<ModbusEventArgs>(onReadLogRecord2), new Object[] { sender, eventArgs });
            }
            else
            {
                GoodReplyLeds();
                readProgress = false;

                int rxLength;
                // This chunk is capped at the 250 bytes that one window carries.
                rxLength = dataLength >= ReadLogRecord2Length ? ReadLogRecord2Length : dataLength;

                byte[] rxData = GetByteArrayFromRegisters(eventArgs.ushortData, 0, rxLength);

                logRecordsRichTextBox.SelectionStart = logRecordsRichTextBox.TextLength;
                logRecordsRichTextBox.SelectionLength = 0;
                logRecordsRichTextBox.SelectionColor = messageColor;
                if (asciiRadioButton.Checked)
                {
                    logRecordsRichTextBox.SelectedText = asciiString(rxData);
                }

                // More than 250 bytes left means this chunk is full and another read follows;
                // otherwise this chunk ends the record.
                if (dataLength > ReadLogRecord2Length)
                {
                    if (hexRadioButton.Checked)
                    {
                        logRecordsRichTextBox.SelectedText = BitConverter.ToString(rxData).Replace("-", " ") + " ";
                    }

                    dataLength -= ReadLogRecord2Length;
                    if (!closing)
                    {
                        ReadLogRecord3();
                    }
                }
                else
                {
                    if (hexRadioButton.Checked)
                    {
                        logRecordsRichTextBox.SelectedText = BitConverter.ToString(rxData).Replace("-", " ");
                    }

                    if (!closing)
                    {
                        NextLogRecord();
                    }
                }
            } // end if
        }
        #endregion
        #endregion

        #region ReadLogRecord3() methods

        private void ReadLogRecord3()
        {
            ushort readCount;

            // Reads (dataLength + 1) / 2 registers from the same continuation address. Its reply
            // goes to onReadLogRecord2, which either takes another 250 bytes or finishes the
            // record.
            readCount = (ushort)((dataLength + 1) / 2);
            if (mbApp.mbClient.TryReadHoldingRegisters(slaveAddress, MoreLogRecordAddress, readCount, timeout,
                onReadLogRecord2, _onExceptionReadLogRecord, _onTimeoutReadLogRecord))
            {
                readProgress = true;
            }
        }

        #region onReadLogRecord3
        /// <summary>
        /// Event handler for response events.
        /// The response to ReadLogRecord3() request.
        /// </summary>
        /// <remarks>
        /// This method calls the Invoke members, so this method
        /// is safe to call from a background thread.
        /// </remarks>
        private void onReadLogRecord3(object sender, ModbusEventArgs eventArgs)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<ModbusEventArgs>(onReadLogRecord3), new Object[] { sender, eventArgs });
            }
            else
            {
                GoodReplyLeds();
                readProgress = false;

                // Treats all of the remaining dataLength as one final chunk, so this handler
                // always ends the record with NextLogRecord.
                int rxLength = dataLength;

                byte[] rxData = GetByteArrayFromRegisters(eventArgs.ushortData, 0, rxLength);

                logRecordsRichTextBox.SelectionStart = logRecordsRichTextBox.TextLength;
                logRecordsRichTextBox.SelectionLength = 0;
                logRecordsRichTextBox.SelectionColor = messageColor;
                if (asciiRadioButton.Checked)
                {
                    logRecordsRichTextBox.SelectedText = asciiString(rxData);
                }
                else
                {
                    logRecordsRichTextBox.SelectedText = BitConverter.ToString(rxData).Replace("-", " ");
                }

                if (!closing)
                {
                    NextLogRecord();
                }
            } // end if
        }
        #endregion
        #endregion

        #region WriteLogMessage(string text)
        /// <remarks>
        /// Adds a line to the status log.
        /// </remarks>
        private void WriteLogMessage(String text)
        {
            // Appends a red line at the end of the log box, ending it with "\n" rather than the
            // "\r\n" the record text uses.
            logRecordsRichTextBox.SelectionStart = logRecordsRichTextBox.TextLength;
            logRecordsRichTextBox.SelectionLength = 0;
            logRecordsRichTextBox.SelectionColor = Color.Red;
            logRecordsRichTextBox.SelectedText = text + "\n";
        }
        #endregion

        #region WriteLogMessage(string text, int number)
        /// <remarks>
        /// Adds a line to the status log.
        /// </remarks>
        private void WriteLogMessage(String text, int number)
        {
            logRecordsRichTextBox.SelectionStart = logRecordsRichTextBox.TextLength;
            logRecordsRichTextBox.SelectionLength = 0;
            logRecordsRichTextBox.SelectionColor = Color.Red;
            logRecordsRichTextBox.SelectedText = text + " = " + number.ToString() + "\n";
        }
        #endregion

        #region LogRecordsForm_FormClosing()
        private void LogRecordsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (MyParentForm.log.isEnabled())
            {
                MyParentForm.log.SendMessage("LogRecords", "Progress Form Closing.", false);
            }

            // First pass: it stops the timer, detaches the connect and disconnect handlers, and
            // asks the client to close. The close event is kept attached so OnClose can finish the
            // shutdown.
            if (!closing)
            {
                closing = true;
                periodicTimer.Enabled = false;
                mbApp._onConnectEvent -= OnConnect;
                mbApp._onDisconnectEvent -= OnDisconnect;
                closeForm = true;
                mbApp.Close();
                this.Text = this.Text + FormStrings.strClosing;
                // Cancelling keeps the form open until OnClose calls Close again, which takes the
                // else branch.
                e.Cancel = true;
            }
            else
            {
                // The text mode is saved only on the final pass, once the form really closes.
                Settings.Default.LogRecordsTextMode = hexRadioButton.Checked ? "HEX" : "ASCII";
                Settings.Default.Save();
            }
        }
        #endregion

        #region Button Click Events
        private void clearButton_Click(object sender, EventArgs e)
        {
            // Clears only the display; prevRecordTime is kept, so the next record's delta is still
            // measured from the last record shown.
            logRecordsRichTextBox.Clear();
        }

        private void setButton_Click(object sender, EventArgs e)
        {
            WriteLogSettings();
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            DialogResult result;
            string fileName;

            using (SaveFileDialog saveFileDialog1 = new SaveFileDialog())
            {
                saveFileDialog1.InitialDirectory = @"C:\";
                saveFileDialog1.Title = "Save Log File";
                saveFileDialog1.CheckFileExists = false;
                saveFileDialog1.CheckPathExists = true;
                saveFileDialog1.DefaultExt = "rtf";
                saveFileDialog1.Filter = "Rtf files (*.rtf)|*.rtf|All files (*.*)|*.*";
                saveFileDialog1.FilterIndex = 1;
                saveFileDialog1.RestoreDirectory = true;
                saveFileDialog1.AddExtension = true;
                saveFileDialog1.OverwritePrompt = true;
                result = saveFileDialog1.ShowDialog();
                // The name is captured before the dialog is disposed at the end of the using
                // block.
                fileName = saveFileDialog1.FileName;
            }

            if (result == DialogResult.OK)
            {
                if (fileName == string.Empty)
                {
                    MessageBox.Show("Invalid File Name", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // RichTextBox.SaveFile with just a path writes rich text, keeping the black,
                    // blue and green colouring.
                    logRecordsRichTextBox.SaveFile(fileName);
                }
            }
        }

        private void logDisableButton_Click(object sender, EventArgs e)
        {
            ushort[] outputsArray = new ushort[1];
            // Toggles the flag by writing 0 when the log is currently shown as disabled and 1
            // otherwise to 64201; the checkbox and button change only when the next poll reads the
            // flag back.
            outputsArray[0] = (UInt16)(logDisabledCheckBox.Checked ? 0 : 1);

            if (mbApp.mbClient.TryWriteMultipleRegisters(slaveAddress, LogDisableAddress, outputsArray, timeout,
                onGoodReplyLogRecords, _onExceptionLogRecords, _onTimeoutLogRecords))
            {
                readProgress = true;
            }
        }

        private void clearLogRecordsButton_Click(object sender, EventArgs e)
        {
            ushort[] outputsArray = new ushort[1];
            // Writes 1 to the reset register at 64230; the local readIndex and the log box are
            // left as they are.
            outputsArray[0] = 1;

            if (mbApp.mbClient.TryWriteMultipleRegisters(slaveAddress, LogResetAddress, outputsArray, timeout,
                onGoodReplyLogRecords, _onExceptionLogRecords, _onTimeoutLogRecords))
            {
                readProgress = true;
            }
        }
        #endregion
    }
}
