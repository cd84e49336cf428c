/*
 * Shows and edits a Modbus device's clock, time-zone and daylight-saving settings, and its SNTP
 * client settings and status. On load the form picks the unit address and timeout from the serial
 * or Ethernet settings, creates a ModbusClientApp, attaches its connect, disconnect and close
 * events, and connects. The connect handler starts a one-second timer that polls the time block at
 * 65110 and, when the NTP setting is on, the SNTP status block at 64968. Each request takes
 * success, exception and timeout callbacks that re-enter the UI thread through BeginInvoke, and
 * the readProgress and readSNTPProgress flags keep polls from overlapping. Buttons write back to
 * 65110, 65125, 64900 and the SNTP control registers, and closing is deferred until the connection
 * reports that it has closed.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Modbus.Device;
using Modbus.Utility;

namespace Downloader
{
    public partial class TimeForm : Form
    {
        #region Members

        /// <summary>
        /// Parent window whose log receives trace messages; it is also handed to ModbusClientApp
        /// when the form loads.
        /// </summary>
        public MainForm MyParentForm;

        /// <summary>
        /// Unit address and reply timeout, chosen in TimeForm_Load and passed with every request
        /// this form sends.
        /// </summary>
        private byte slaveAddress;
        private int timeout;

        /// <summary>
        /// Set by the first FormClosing so that the later Close from OnClose is not cancelled
        /// again.
        /// </summary>
        private bool closing = false;
        /// <summary>
        /// True while a time poll or a status poll is pending; the timer skips that poll, and the
        /// success, exception and timeout callbacks clear the flag.
        /// </summary>
        private bool readProgress = false;
        private bool readSNTPProgress = false;

        /// <summary>
        /// Connection wrapper: its mbClient issues every request, and its events drive OnConnect,
        /// OnDisconnect and OnClose.
        /// </summary>
        ModbusClientApp mbApp;

        /// <summary>
        /// Lets OnClose close the form only after TimeForm_FormClosing has started closing the
        /// connection; close events raised before that leave the form open.
        /// </summary>
        private bool closeForm = false;

        /// <summary>
        /// Formatted text from the last time read, built in onReadTime before any text box is
        /// updated.
        /// </summary>
        private string utcTime;
        private string timeZone;
        private string dstTime;
        private string localTime;
        private string dayOfWeek;
        private string dayOfYear;
        private string dstEnabled;
        private string dstRefTime;
        private string dstBeginning;
        private string dstEnd;

        #endregion

        /// <summary>
        /// The form passed in must have a usable log, because every handler writes through
        /// MyParentForm.log.
        /// </summary>
        public TimeForm(MainForm form)
        {
            InitializeComponent();
            MyParentForm = form;
        }
        /// <summary>
        /// Runs once the connection is up and starts all reading.
        /// </summary>
        private void OnConnect(object sender, EventArgs eventArgs)
        {
            // Raise the event in a thread-safe manner using the ISynchronizeInvoke interface.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<EventArgs>(OnConnect), new Object[] { sender, eventArgs });
                return;
            }

            if (MyParentForm.log.isEnabled())
                MyParentForm.log.SendMessage("Time", "On Connect Event", false);

            // A lime LED marks an open connection, and the timer then keeps polling every second.
            ledPanel.BackColor = Color.Lime;
            timeTimer.Enabled = true;
            // Reads at once instead of waiting for the first tick; getButton_Click also loads the
            // editable zone and DST settings.
            ReadTime();
            getButton_Click(sender, EventArgs.Empty);
            // SNTP data is read only when the NTP application setting is on; timeTimer_Tick
            // applies the same test.
            if (Downloader.Properties.Settings.Default.NTP)
            {
                ReadSNTPStatus();
                internetTimeGetButton_Click(sender, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Shows a grey LED and stops polling; the text boxes keep their last values.
        /// </summary>
        private void OnDisconnect(object sender, EventArgs eventArgs)
        {
            // Raise the event in a thread-safe manner using the ISynchronizeInvoke interface.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<EventArgs>(OnDisconnect), new Object[] { sender, eventArgs });
                return;
            }

            if (MyParentForm.log.isEnabled())
                MyParentForm.log.SendMessage("Time", "On Disconnect Event", false);

            ledPanel.BackColor = Color.Gray;
            timeTimer.Enabled = false;
        }
        private void OnClose(object sender, EventArgs eventArgs)
        {
            // Raise the event in a thread-safe manner using the ISynchronizeInvoke interface.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<EventArgs>(OnClose), new Object[] { sender, eventArgs });
                return;
            }

            if (MyParentForm.log.isEnabled())
                MyParentForm.log.SendMessage("Time", "On Close Event", false);

            // closeForm is true only after TimeForm_FormClosing closed the connection, so this
            // Close finishes the deferred close, and because closing is already true it is not
            // cancelled.
            if (closeForm)
                Close();
        }
        private void TimeForm_Load(object sender, EventArgs e)
        {
            if (MyParentForm.log.isEnabled())
                MyParentForm.log.SendMessage("Time", "Form Load.", false);

            // A new connection wrapper is created on every load of the form.
            mbApp = new ModbusClientApp(this.MyParentForm);

            // Each setting is a list plus a selected index; the selected entry is parsed as the
            // unit address and the timeout.
            if (Downloader.Properties.Settings.Default.SerialEnable)
            {
                slaveAddress = byte.Parse(Downloader.Properties.Settings.Default.SerialAddress[Downloader.Properties.Settings.Default.SerialAddressIndex]);
                timeout = int.Parse(Downloader.Properties.Settings.Default.SerialTimeout[Downloader.Properties.Settings.Default.SerialTimeoutIndex]);
            }
            else
            {
                slaveAddress = byte.Parse(Downloader.Properties.Settings.Default.UnitID[Downloader.Properties.Settings.Default.UnitIDIndex]);
                timeout = int.Parse(Downloader.Properties.Settings.Default.EthernetTimeout[Downloader.Properties.Settings.Default.EthernetTimeoutIndex]);
            }

            // Handlers are attached before Connect so that the connect event has a receiver
            // whenever it is raised.
            try
            {
                mbApp._onConnectEvent += OnConnect;
                mbApp._onDisconnectEvent += OnDisconnect;
                mbApp._onCloseEvent += OnClose;
                mbApp.Connect();
            }
            catch (Exception ex)
            {
                if (MyParentForm.log.isEnabled())
                    MyParentForm.log.SendMessage("LogRecords", "Exception: " + ex.Message, false);

                if (mbApp.master != null)
                    mbApp.master.Dispose();

                MessageBox.Show(FormStrings.strConnectionError, FormStrings.strWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // On failure the closing handler is removed so the form closes at once instead of
                // waiting on mbApp.Close; setting DialogResult closes a form shown as a dialog.
                this.FormClosing -= TimeForm_FormClosing;
                DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Requests 15 holding registers from 65110; readProgress is set only when the request is
        /// accepted, so a refused request is tried again on the next tick.
        /// </summary>
        private void ReadTime()
        {
            if (mbApp.mbClient.TryReadHoldingRegisters(slaveAddress, 65110, 15, timeout, onReadTime, _onExceptionReadTime, _onTimeoutReadTime))
                readProgress = true;
        }
        /// <summary>
        /// Register layout: 0-1 UTC seconds since 1970, 2-3 signed zone offset in seconds, 4 DST
        /// offset in seconds, 5-6 local seconds, 8 zero-based day of year, 9 DST enabled, 10 DST
        /// reference, 11-12 DST start and 13-14 DST end.
        /// </summary>
        private void onReadTime(object sender, ModbusEventArgs eventArgs)
        {
            // Raise the event in a thread-safe manner using the ISynchronizeInvoke interface.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<ModbusEventArgs>(onReadTime), new Object[] { sender, eventArgs });
                return;
            }

            // UTC Time
            uint u = ModbusUtility.GetUInt32(eventArgs.ushortData[0], eventArgs.ushortData[1]);
            // Times are seconds from this epoch, so a value of 3600 shows 01:00:00 on the epoch
            // day; "G" uses the UI culture's short date and long time.
            DateTime startDate = new DateTime(1970, 1, 1, 0, 0, 0);
            utcTime = startDate.AddSeconds(u).ToString("G", System.Threading.Thread.CurrentThread.CurrentUICulture);

            // Time Zone
            int secs = (int)ModbusUtility.GetUInt32(eventArgs.ushortData[2], eventArgs.ushortData[3]);
            // The unsigned register pair is cast to int, so 0xFFFFCEC8 becomes -12600 and a
            // negative offset keeps its sign.
            TimeSpan z = TimeSpan.FromSeconds(secs);
            // The sign comes from secs and the parts are shown without theirs; -12600 s shows
            // "-03:30", -1800 s shows "-00:30" and 19800 s shows "+05:30".
            timeZone = String.Format(secs < 0 ? "-{0:D2}:{1:D2}" : "+{0:D2}:{1:D2}", Math.Abs(z.Hours), Math.Abs(z.Minutes));

            // Daylight Saving Time
            TimeSpan d = TimeSpan.FromSeconds(eventArgs.ushortData[4]);
            // Register 4 is unsigned seconds, so the text always starts with "+": 3600 shows
            // "+01:00".
            dstTime = String.Format("+{0:D2}:{1:D2}", d.Hours, d.Minutes);

            // Local Time
            uint l = ModbusUtility.GetUInt32(eventArgs.ushortData[5], eventArgs.ushortData[6]);
            startDate = new DateTime(1970, 1, 1, 0, 0, 0);
            // Local time uses the same epoch encoding, and the day name shown next comes from this
            // local value, not from UTC.
            DateTime localDateTime = startDate.AddSeconds(l);
            localTime = localDateTime.ToString("G", System.Threading.Thread.CurrentThread.CurrentUICulture);

            // Day of the week
            dayOfWeek = localDateTime.ToString("dddd", System.Threading.Thread.CurrentThread.CurrentUICulture);

            // Day of the year
            ushort doy = eventArgs.ushortData[8];
            // The device counts days from zero, so a register value of 0 shows "1".
            dayOfYear = (doy + 1).ToString();

            // Daylight Saving Time Enabled
            ushort enabled = eventArgs.ushortData[9];
            // Any nonzero register counts as enabled; the same rule picks local over UTC for the
            // reference below.
            dstEnabled = (enabled>0)?FormStrings.strYes:FormStrings.strNo;

            // Daylight Saving Time Reference
            ushort reference = eventArgs.ushortData[10];
            dstRefTime = (reference>0)?FormStrings.strLocal:FormStrings.strUTC;

            // DST start and end use the same two-register epoch encoding as the clock.
            uint dstBeg = ModbusUtility.GetUInt32(eventArgs.ushortData[11], eventArgs.ushortData[12]);
            startDate = new DateTime(1970, 1, 1, 0, 0, 0);
            dstBeginning = startDate.AddSeconds(dstBeg).ToString("G", System.Threading.Thread.CurrentThread.CurrentUICulture);

            uint dstEnd = ModbusUtility.GetUInt32(eventArgs.ushortData[13], eventArgs.ushortData[14]);
            startDate = new DateTime(1970, 1, 1, 0, 0, 0);
            this.dstEnd = startDate.AddSeconds(dstEnd).ToString("G", System.Threading.Thread.CurrentThread.CurrentUICulture);

            // Text boxes are filled only after every value has been formatted.
            utcTimeTextBox.Text = utcTime;
            timeZoneTextBox.Text = timeZone;
            daylightSavingTimeTextBox.Text = dstTime;
            localTimeTextBox.Text = localTime;
            dayOfWeekTextBox.Text = dayOfWeek;
            dayOfYearTextBox.Text = dayOfYear;
            
            enabledTextBox.Text = dstEnabled;
            refTimeTextBox.Text = dstRefTime;
            beginningTextBox.Text = dstBeginning;
            endTextBox.Text = this.dstEnd;

            // Clearing the flag lets the next tick start a new time read.
            readProgress = false;
        }

        /// <summary>
        /// Blanks every time field so that a failed read is not shown with stale values.
        /// </summary>
        private void _clearTimeValues()
        {
                utcTimeTextBox.Text = String.Empty;
                timeZoneTextBox.Text = String.Empty;
                daylightSavingTimeTextBox.Text = String.Empty;
                localTimeTextBox.Text = String.Empty;
                dayOfWeekTextBox.Text = String.Empty;
                dayOfYearTextBox.Text = String.Empty;
                enabledTextBox.Text = String.Empty;
                refTimeTextBox.Text = String.Empty;
                beginningTextBox.Text = String.Empty;
                endTextBox.Text = String.Empty;
        }

        /// <summary>
        /// Exception and timeout replies are handled the same way for the time read.
        /// </summary>
        private void _onExceptionReadTime(object sender, ModbusEventArgs eventArgs)
        {
            // Raise the event in a thread-safe manner using the ISynchronizeInvoke interface.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<ModbusEventArgs>(_onExceptionReadTime), new Object[] { sender, eventArgs });
                return;
            }

            _clearTimeValues();

            readProgress = false;
        }
        private void _onTimeoutReadTime(object sender, ModbusEventArgs eventArgs)
        {
            // Raise the event in a thread-safe manner using the ISynchronizeInvoke interface.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<ModbusEventArgs>(_onTimeoutReadTime), new Object[] { sender, eventArgs });
                return;
            }

            _clearTimeValues();

            readProgress = false;
        }

        /// <summary>
        /// The designer sets a 1000 ms interval; each tick starts at most one new read of each
        /// kind, and only while the previous one of that kind is not pending.
        /// </summary>
        private void timeTimer_Tick(object sender, EventArgs e)
        {
            if (!readProgress)
                ReadTime();
            if (Downloader.Properties.Settings.Default.NTP && !readSNTPProgress) 
                ReadSNTPStatus();
        }

        /// <summary>
        /// First close request: stop polling, close the connection and cancel; OnClose later calls
        /// Close again, and that pass goes through.
        /// </summary>
        private void TimeForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (MyParentForm.log.isEnabled())
                MyParentForm.log.SendMessage("Time", "Progress Form Closing.", false);

            if (!closing)
            {
                closing = true;
                timeTimer.Enabled = false;
                // Connect and disconnect handlers are detached so polling cannot restart during
                // shutdown; the close handler stays attached because it completes the close.
                mbApp._onConnectEvent -= OnConnect;
                mbApp._onDisconnectEvent -= OnDisconnect;
                closeForm = true;
                mbApp.Close();            
                // The title suffix shows that closing is pending.
                Text += FormStrings.strClosing;
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Writes the PC's current UTC clock, as seconds since 1970, to the two UTC registers; the
        /// success callback is null, so only failures are reported.
        /// </summary>
        private void setUtcButton_Click(object sender, EventArgs e)
        {
            DateTime origin = new DateTime(1970, 1, 1, 0, 0, 0);
            DateTime current = DateTime.UtcNow;
            TimeSpan span = current - origin;

            ushort[] data = new ushort[2];
            // The cast drops fractional seconds.
            uint t = (uint)span.TotalSeconds;
            // High word first: 0x12345678 gives 0x1234 then 0x5678, the order in which onReadTime
            // combines registers 0 and 1.
            data[0] = (ushort)((t >> 16) & 0xFFFF);
            data[1] = (ushort)(t & 0xFFFF);

            mbApp.mbClient.TryWriteMultipleRegisters(slaveAddress, 65110, data, timeout, null, _onExceptionWriteUtcTime, _onTimeoutWriteUtcTime);
        }
        /// <summary>
        /// Shared failure handler used by most writes and settings reads; it shows a warning only.
        /// </summary>
        private void _onExceptionWriteUtcTime(object sender, ModbusEventArgs eventArgs)
        {
            // Raise the event in a thread-safe manner using the ISynchronizeInvoke interface.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<ModbusEventArgs>(_onExceptionWriteUtcTime), new Object[] { sender, eventArgs });
                return;
            }

            MessageBox.Show(FormStrings.strException, FormStrings.strWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        private void _onTimeoutWriteUtcTime(object sender, ModbusEventArgs eventArgs)
        {
            // Raise the event in a thread-safe manner using the ISynchronizeInvoke interface.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<ModbusEventArgs>(_onTimeoutWriteUtcTime), new Object[] { sender, eventArgs });
                return;
            }

            MessageBox.Show(FormStrings.strTimeout, FormStrings.strWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Reads the four setting registers at 65125: zone offset (two registers), DST enabled and
        /// the region tag; failures go to the shared warning handlers.
        /// </summary>
        private void getButton_Click(object sender, EventArgs e)
        {
            mbApp.mbClient.TryReadHoldingRegisters(slaveAddress, 65125, 4, timeout, onReadTimeSettings, _onExceptionWriteUtcTime, _onTimeoutWriteUtcTime);
        }
        private void onReadTimeSettings(object sender, ModbusEventArgs eventArgs)
        {
            // Raise the event in a thread-safe manner using the ISynchronizeInvoke interface.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<ModbusEventArgs>(onReadTimeSettings), new Object[] { sender, eventArgs });
                return;
            }

            // Time Zone
            int secs = (int)ModbusUtility.GetUInt32(eventArgs.ushortData[0], eventArgs.ushortData[1]);
            // Hours and minutes carry the sign of the offset: -12600 s gives Hours -3 and Minutes
            // -30.
            TimeSpan ts = TimeSpan.FromSeconds(secs);
            hourSpinEdit.Value = ts.Hours;
            minSpinEdit.Value = ts.Minutes;
            
            // Daylight Saving Time
            dstEnabledCheckBox.Checked = (eventArgs.ushortData[2] > 0);

            // The tag register holds two ASCII characters, high byte first; on a little-endian
            // machine GetBytes of 0x6162 yields 0x62, 0x61, and Reverse restores "ab".
            byte[] tag = BitConverter.GetBytes(eventArgs.ushortData[3]);
            Array.Reverse(tag);
            // The code is matched as "(ab," inside the combo items; the first item containing it
            // is shown, and the Unknown text stays if none match.
            string strRegion = "(" + Encoding.ASCII.GetString(tag) + ",";

            regionComboBox.Text = FormStrings.strUnknown;
            for (int j = 0; j < regionComboBox.Items.Count; j++)
            {
                string str = (string)regionComboBox.Items[j];
                if (str.Contains(strRegion))
                {
                    regionComboBox.Text = str;
                    break;
                }
            }

            // Enables setButton once the settings have been read.
            setButton.Enabled = true;
        }

        /// <summary>
        /// Builds the four registers in the same layout that onReadTimeSettings reads.
        /// </summary>
        private void setButton_Click(object sender, EventArgs e)
        {
            byte[] tag = new byte[2]{0x00,0x00};

            ushort[] data = new ushort[4];
            // Hours and minutes are added with the same sign: -3 h and 30 min give -9000 s, which
            // reads back as -02:30.
            TimeSpan t = TimeSpan.FromHours((double)hourSpinEdit.Value) + TimeSpan.FromMinutes((double)minSpinEdit.Value);
            int s = (int)(t.TotalSeconds);
            // -9000 gives 0xFFFF and 0xDCD8; the arithmetic shift keeps the sign bits, so the int
            // cast on reading yields -9000 again.
            data[0] = (ushort)(s >> 16);
            data[1] = (ushort)(s & 0xFFFF);
            data[2] = (ushort)(dstEnabledCheckBox.Checked?1:0);

            // Takes the two characters after the first '(' in the text: "(ab" gives 0x61, 0x62 and
            // a register of 0x6162; with no '(' the tag stays zero.
            int begin = regionComboBox.Text.IndexOf('(');
            if (begin != -1) 
                tag = Encoding.ASCII.GetBytes(regionComboBox.Text.Substring(begin + 1, 2));
            data[3] = (ushort)((tag[0] << 8) + (tag[1] & 0xFF));

            mbApp.mbClient.TryWriteMultipleRegisters(slaveAddress, 65125, data, timeout, null, _onExceptionWriteUtcTime, _onTimeoutWriteUtcTime);
        }
        /// <summary>
        /// Reads 68 registers at 64900: four 16-register server names, the period in milliseconds
        /// at 64-65 and two flags at 66-67.
        /// </summary>
        private void internetTimeGetButton_Click(object sender, EventArgs e)
        {
            mbApp.mbClient.TryReadHoldingRegisters(slaveAddress, 64900, 68, timeout, onReadSNTPSettings, _onExceptionWriteUtcTime, _onTimeoutWriteUtcTime);
        }
        /// <summary>
        /// length counts characters, so length/2 registers are read starting at index, high byte
        /// then low byte; 32 characters take 16 registers, and zero bytes stay in the string as
        /// '\0' characters.
        /// </summary>
        private string stringFromRegisters(ushort[] registers, int index, int length)
        {
            char[] chars = new char[length];
            for (int i = 0; i < chars.Length; i += 2)
            {
                chars[i] = (char)(registers[index] >> 8); 
                chars[i+1] = (char)(registers[index] & 0xFF);
                index++;
            }
            return new string(chars);
        }
        /// <summary>
        /// length counts registers; two characters go into each, high byte first, and only the low
        /// 8 bits of each character are kept: "abc" with length 2 gives 0x6162 and 0x6300, and text
        /// beyond 2*length characters is dropped.
        /// </summary>
        private void RegistersFromString(ushort[] registers, int index, int length, string str)
        {
            char[] chars = str.ToCharArray();
            int j = 0;
            for (int i = 0; i < length; i++)
            {
                if (j < chars.Length) registers[index] = (ushort)(chars[j] << 8); else registers[index] = 0;
                j++;
                if (j < chars.Length) registers[index] |= (ushort)(chars[j] & 0xFF);
                j++;
                index++;
            }
        }
        private void onReadSNTPSettings(object sender, ModbusEventArgs eventArgs)
        {
            // Raise the event in a thread-safe manner using the ISynchronizeInvoke interface.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<ModbusEventArgs>(onReadSNTPSettings), new Object[] { sender, eventArgs });
                return;
            }

            // SNTP Data
            server1TextBox.Text = stringFromRegisters(eventArgs.ushortData,  0, 32);
            server2TextBox.Text = stringFromRegisters(eventArgs.ushortData, 16, 32);
            server3TextBox.Text = stringFromRegisters(eventArgs.ushortData, 32, 32);
            server4TextBox.Text = stringFromRegisters(eventArgs.ushortData, 48, 32);
            uint t = ModbusUtility.GetUInt32(eventArgs.ushortData[64], eventArgs.ushortData[65]);
            // The period is stored in milliseconds, so 60000 shows "60"; integer division drops
            // any remainder.
            periodTextBox.Text = (t / 1000).ToString();
            useSynchronizationModuleCheckBox.Checked = (eventArgs.ushortData[66] > 0);
            synchronizeWithAnInternetTimeServerCheckBox.Checked = (eventArgs.ushortData[67] > 0);

            // Enables internetTimeSetButton once the SNTP settings have been read.
            internetTimeSetButton.Enabled = true;
        }
        private void internetTimeSetButton_Click(object sender, EventArgs e)
        {
            // Same layout as onReadSNTPSettings; slots left unset stay zero.
            ushort[] data = new ushort[68];

            RegistersFromString(data,  0, 16, server1TextBox.Text);
            RegistersFromString(data, 16, 16, server2TextBox.Text);
            RegistersFromString(data, 32, 16, server3TextBox.Text);
            RegistersFromString(data, 48, 16, server4TextBox.Text);

            uint t;
            // Empty or non-numeric text falls back to 15 seconds: 15000 ms gives data[64] = 0 and
            // data[65] = 15000.
            if (!uint.TryParse(periodTextBox.Text, out t)) t = 15;
            t = t * 1000;
            data[64] = (ushort)(t >> 16);
            data[65] = (ushort)(t & 0xFFFF);
            data[66] = (ushort)(useSynchronizationModuleCheckBox.Checked?1:0);
            data[67] = (ushort)(synchronizeWithAnInternetTimeServerCheckBox.Checked ? 1 : 0);

            // The success callback is null, and the reinit write below is issued straight after
            // without waiting for this one to finish.
            mbApp.mbClient.TryWriteMultipleRegisters(slaveAddress, 64900, data, timeout, null, _onExceptionWriteUtcTime, _onTimeoutWriteUtcTime);

            // Send reinit command
            mbApp.mbClient.TryWriteSingleRegister(slaveAddress, 64999, 0, timeout, null, _onExceptionWriteUtcTime, _onTimeoutWriteUtcTime);
        }

        /// <summary>
        /// Reads 22 registers at 64968: 0 active, 1 synchronizing, 2-3 device clock, 4-5 server
        /// time and 6-21 the server name.
        /// </summary>
        private void ReadSNTPStatus()
        {
            if (mbApp.mbClient.TryReadHoldingRegisters(slaveAddress, 64968, 22, timeout, onReadSNTPStatus, _onExceptionReadSNTPStatus, _onTimeoutReadSNTPStatus))
                readSNTPProgress = true;
        }
        private void onReadSNTPStatus(object sender, ModbusEventArgs eventArgs)
        {
            // Raise the event in a thread-safe manner using the ISynchronizeInvoke interface.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<ModbusEventArgs>(onReadSNTPStatus), new Object[] { sender, eventArgs });
                return;
            }

            // Both times use the 1970 epoch encoding; the flags below show lime when nonzero and
            // the control color when zero.
            DateTime startDate = new DateTime(1970, 1, 1, 0, 0, 0);

            // SNTP Status
            activePanel.BackColor = ((eventArgs.ushortData[0]==0) ? SystemColors.Control : Color.Lime);
            synchronizePanel.BackColor = ((eventArgs.ushortData[1]==0) ? SystemColors.Control : Color.Lime);

            // SNTP Data
            uint cur = ModbusUtility.GetUInt32(eventArgs.ushortData[2], eventArgs.ushortData[3]);
            rtcTimeTextBox.Text = startDate.AddSeconds(cur).ToString("G", System.Threading.Thread.CurrentThread.CurrentUICulture);

            uint srv = ModbusUtility.GetUInt32(eventArgs.ushortData[4], eventArgs.ushortData[5]);
            serverTimeTextBox.Text = startDate.AddSeconds(srv).ToString("G", System.Threading.Thread.CurrentThread.CurrentUICulture);

            // The difference is taken in double so unsigned subtraction cannot wrap: device 1000
            // and server 940 give "+0 00:01:00", and the sign is minus when the device clock is
            // behind.
            TimeSpan ts = TimeSpan.FromSeconds(Math.Abs((double)cur - (double)srv));
            timeDifferenceTextBox.Text = String.Format((cur < srv) ? "-{0} {1:D2}:{2:D2}:{3:D2}" : "+{0} {1:D2}:{2:D2}:{3:D2}", ts.Days, ts.Hours, ts.Minutes, ts.Seconds);

            // Sixteen registers give the 32-character server name.
            serverTextBox.Text = stringFromRegisters(eventArgs.ushortData, 6, 32);
 
            // Enable/disable proper controls
            if (activePanel.BackColor == SystemColors.Control)
            {
                // While the client is inactive, both buttons are disabled and the button reads
                // Start.
                startStopButton.Enabled = false;
                startStopButton.Text = FormStrings.strStart;
                updateNowButton.Enabled = false;
            }
            else
            {
                // While active, the button offers Stop only when synchronizing, and Update Now is
                // enabled only then; each status poll rebuilds these states, which also re-enables
                // the button after a start or stop write.
                startStopButton.Enabled = true;
                startStopButton.Text = ((synchronizePanel.BackColor == Color.Lime) ? FormStrings.strStop : FormStrings.strStart);
                updateNowButton.Enabled = (synchronizePanel.BackColor == Color.Lime);
            }

            readSNTPProgress = false;
        }

        /// <summary>
        /// Resets the status LEDs and blanks the status fields after a failed status read.
        /// </summary>
        private void _clearSNTPStatus()
        {
            // SNTP Status
            activePanel.BackColor = SystemColors.Control;
            synchronizePanel.BackColor = SystemColors.Control;

            rtcTimeTextBox.Text = String.Empty;
            serverTimeTextBox.Text = String.Empty;
            timeDifferenceTextBox.Text = String.Empty;

            serverTextBox.Text = String.Empty;
        }

        private void _onExceptionReadSNTPStatus(object sender, ModbusEventArgs eventArgs)
        {
            // Raise the event in a thread-safe manner using the ISynchronizeInvoke interface.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<ModbusEventArgs>(_onExceptionReadSNTPStatus), new Object[] { sender, eventArgs });
                return;
            }

            _clearSNTPStatus();

            readSNTPProgress = false;
        }

        private void _onTimeoutReadSNTPStatus(object sender, ModbusEventArgs eventArgs)
        {
            // Raise the event in a thread-safe manner using the ISynchronizeInvoke interface.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<ModbusEventArgs>(_onTimeoutReadSNTPStatus), new Object[] { sender, eventArgs });
                return;
            }

            _clearSNTPStatus();

            readSNTPProgress = false;
        }

        /// <summary>
        /// A failed start or stop write re-enables the button disabled in startStopButton_Click;
        /// after a successful write the next status poll re-enables it.
        /// </summary>
        private void _onExceptionSNTPStartStop(object sender, ModbusEventArgs eventArgs)
        {
            // Raise the event in a thread-safe manner using the ISynchronizeInvoke interface.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<ModbusEventArgs>(_onExceptionSNTPStartStop), new Object[] { sender, eventArgs });
                return;
            }

            startStopButton.Enabled = true;
        }

        private void _onTimeoutSNTPStartStop(object sender, ModbusEventArgs eventArgs)
        {
            // Raise the event in a thread-safe manner using the ISynchronizeInvoke interface.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<ModbusEventArgs>(_onTimeoutSNTPStartStop), new Object[] { sender, eventArgs });
                return;
            }

            startStopButton.Enabled = true;
        }

        private void startStopButton_Click(object sender, EventArgs e)
        {
            ushort s;
            // The value comes from the button text set by onReadSNTPStatus: Start writes 1 and any
            // other text writes 0.
            s = (ushort)((startStopButton.Text == FormStrings.strStart) ? 1 : 0);
            if (mbApp.mbClient.TryWriteSingleRegister(slaveAddress, 64990, s, timeout, null, _onExceptionSNTPStartStop, _onTimeoutSNTPStartStop))
            {
                // The button is disabled only when the request is accepted, so it cannot be sent
                // twice before a reply.
                startStopButton.Enabled = false;
            }
        }

        private void updateNowButton_Click(object sender, EventArgs e)
        {
            // Writes 1 to 64991; failures go to the shared warning handler.
            mbApp.mbClient.TryWriteSingleRegister(slaveAddress, 64991, 1, timeout, null, _onExceptionWriteUtcTime, _onTimeoutWriteUtcTime);
        }

        /// <summary>
        /// Checks in order: empty text, integer parse, then range; each failure sets its own error
        /// on the text box, and pvalue changes only on success, so "10" against 15..max fails while
        /// "20" passes.
        /// </summary>
        private bool ValidateIntValue(TextBox textBox, int minValue, int maxValue, ref int pvalue)
        {
            string tmp = textBox.Text;

            if (tmp.Equals(String.Empty))
            {
                errorProvider.SetError(textBox, FormStrings.strIntEmpty);

                return false;
            }

            int val;
            try
            {
                // int.Parse throws for non-digits and for values outside int, and both cases give
                // the same error text.
                val = int.Parse(tmp);
            }
            catch (Exception)
            {
                errorProvider.SetError(textBox, FormStrings.strIntError);
                return false;
            }

            if (val < minValue || val > maxValue)
            {
                errorProvider.SetError(textBox, String.Format("{0}{1}{2}{3}", FormStrings.strIntFrom, minValue, FormStrings.strIntTo, maxValue));

                return false;
            }

            pvalue = val;

            return true;
        }

        private void periodTextBox_Validating(object sender, CancelEventArgs e)
        {
            int tempValue = 0;

            // The minimum of 15 matches the fallback used in internetTimeSetButton_Click; setting
            // Cancel keeps focus in the box until the value is fixed.
            if (sender is TextBox && !ValidateIntValue((TextBox)sender, 15, Int32.MaxValue, ref tempValue))
                e.Cancel = true;
        }

        /// <summary>
        /// Clears the error icon once validation has passed.
        /// </summary>
        private void textBox_Validated(object sender, EventArgs e)
        {
            if (sender is TextBox)
                errorProvider.SetError((TextBox)sender, String.Empty);
        }
    }
}
