/*
 * Reads a fixed set of identity and program registers from a Modbus device and shows a progress
 * bar while the replies arrive. Loading the form builds a ModbusClientApp from the saved serial or
 * Ethernet settings and connects. The connect event then queues nine holding-register reads, each
 * with its own reply handler plus shared error and timeout handlers. Every handler first moves
 * onto the UI thread with BeginInvoke and advances the shared request counter; on success it
 * decodes its registers into one of the public string fields and marks the result OK. Closing runs
 * in two passes: the first shuts the Modbus client and keeps the form open, and the second copies
 * the stored result into DialogResult.
 */
using System;
using System.Windows.Forms;
using Modbus.Device;
using Modbus.Data;
using Modbus.Message;
using Modbus.Utility;

namespace Downloader
{
    public partial class ReadInfoForm : Form
    {
        /// <summary>
        /// Supplies the log used by every handler and is passed to the ModbusClientApp built in the
        /// Load handler.
        /// </summary>
        public MainForm MyParentForm;
        /// <summary>
        /// The Modbus unit to query and the per-request timeout are both parsed in the Load
        /// handler, from whichever settings list is enabled, serial or Ethernet.
        /// </summary>
        private byte slaveAddress;
        private int timeout;
        /// <summary>
        /// Set by the Cancel button; replies that arrive afterwards call Cancel instead of storing
        /// data.
        /// </summary>
        private bool cancel;

        /// <summary>
        /// Decoded values filled in by the reply handlers, for the caller to read after the dialog
        /// ends; a field is not set here if its read failed, timed out or was cancelled.
        /// </summary>
        public string deviceName;
        public string softwareVersion;
        public string serialNumber;
        public string compilationInfo;
        public string guid;
        public string status;
        public string programCrc;
        public string cpuProgramLength;
        public string cpuProgramCrc;

        /// <summary>
        /// Number of queued reads and number of replies counted so far; their ratio drives the
        /// progress bar, and the error paths close the form when the two are equal.
        /// </summary>
        private int requests;
        private int request;

        /// <summary>
        /// Marks that the first close pass has already shut the client, so the next FormClosing
        /// lets the form go.
        /// </summary>
        private bool closing;
        private ModbusClientApp mbApp;
        /// <summary>
        /// Result to hand back to the caller; it starts as Cancel and becomes OK once any read
        /// succeeds.
        /// </summary>
        private DialogResult dialogResult;
        /// <summary>
        /// Follows the connect and disconnect events; the Cancel button uses it to decide whether
        /// to wait for a reply.
        /// </summary>
        private bool connected;
        /// <summary>
        /// Makes a cancel take effect once, whether it comes from the button or from the first
        /// reply after the button was pressed.
        /// </summary>
        private bool canceling;

        /// <summary>
        /// Only keeps the parent form; nothing connects until the Load event.
        /// </summary>
        public ReadInfoForm(MainForm form)
        {
            InitializeComponent();

            MyParentForm = form;
        }

        private void OnConnect(object sender, EventArgs eventArgs)
        {
            try
            {
                // The client may raise this event off the UI thread, so the call is re-posted to
                // the form's thread and only that copy does the work; every handler below follows
                // the same pattern.
                if (InvokeRequired)
                {
                    BeginInvoke(new EventHandler<EventArgs>(OnConnect), new[] { sender, eventArgs });
                }
                else
                {
                    if (MyParentForm.log.isEnabled())
                        MyParentForm.log.SendMessage("Read Info", "On Connect Event", false);

                    connected = true;

                    // Each start register and count matches its decoder: 10 registers give the
                    // 20-character name, 1 the version, 2 the 32-bit serial number, 20 the
                    // 40-character build text, 8 the GUID and 15 the 30-character status.
                    mbApp.mbClient.TryReadHoldingRegisters(slaveAddress, 65502, 
                        10, timeout,
                        onDeviceName, _onException, _onTimeout);
                    mbApp.mbClient.TryReadHoldingRegisters(slaveAddress, 65000, 
                        1, timeout,
                        onSoftwareVersion, _onException, _onTimeout);
                    mbApp.mbClient.TryReadHoldingRegisters(slaveAddress, 65002, 
                        2, timeout,
                        onSerialNumber, _onException, _onTimeout);
                    mbApp.mbClient.TryReadHoldingRegisters(slaveAddress, 65400,
                        20, timeout,
                        onCompilationInfo, _onException, _onTimeout);
                    mbApp.mbClient.TryReadHoldingRegisters(slaveAddress, 65512,
                        8, timeout,
                        onGuid, _onException, _onTimeout);
                    mbApp.mbClient.TryReadHoldingRegisters(slaveAddress, 65485,
                        15, timeout,
                        onStatus, _onException, _onTimeout);

                    // This read waits one second longer than the configured timeout; with a
                    // timeout of 1000 it waits 2000.
                    mbApp.mbClient.TryReadHoldingRegisters(slaveAddress, 65423,
                        1, timeout + 1000, onCheckCpuProgramCrc, _onException, _onTimeout);
                    mbApp.mbClient.TryReadHoldingRegisters(slaveAddress, 65420,
                        2, timeout, onCpuProgramLength, _onException, _onTimeout);
                    mbApp.mbClient.TryReadHoldingRegisters(slaveAddress, 65422,
                        1, timeout, onCpuProgramCrc, _onException, _onTimeout);

                    // 9 Registers
                    requests = 9;
                    // The counters are set after queuing; replies that are handed over through
                    // BeginInvoke are only processed after this handler returns.
                    request = 0;
                }
            }
            catch (Exception e)
            {
                // Exceptions are only logged and swallowed here, as in every handler of this form.
                if (MyParentForm.log.isEnabled())
                    MyParentForm.log.SendMessage("ReadInfo", "Exception: " + e.Message, false);
            }
        }

        /// <summary>
        /// On disconnect, marks the link as down and starts closing; the first close pass detaches
        /// this handler.
        /// </summary>
        private void OnDisconnect(object sender, EventArgs eventArgs)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new EventHandler<EventArgs>(OnDisconnect), new[] { sender, eventArgs });
                }
                else
                {
                    if (MyParentForm.log.isEnabled())
                        MyParentForm.log.SendMessage("Read Info", "On Disconnect Event", false);

                    connected = false;

                    Close();
                }
            }
            catch (Exception e)
            {
                if (MyParentForm.log.isEnabled())
                    MyParentForm.log.SendMessage("ReadInfo", "Exception: " + e.Message, false);
            }
        }

        /// <summary>
        /// Not detached in the first close pass, so a close event raised after mbApp.Close still
        /// reaches this handler, and its Close call makes the second pass that lets the form shut.
        /// </summary>
        private void OnClose(object sender, EventArgs eventArgs)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new EventHandler<EventArgs>(OnClose), new[] { sender, eventArgs });
                }
                else
                {
                    if (MyParentForm.log.isEnabled())
                        MyParentForm.log.SendMessage("Read Info", "On Close Event", false);

                    Close();
                }
            }
            catch (Exception e)
            {
                if (MyParentForm.log.isEnabled())
                    MyParentForm.log.SendMessage("ReadInfo", "Exception: " + e.Message, false);
            }
        }

        private void ReadInfoForm_Load(object sender, EventArgs e)
        {
            if (MyParentForm.log.isEnabled())
                MyParentForm.log.SendMessage("Read Info", "Form Load.", false);

            // Starts as Cancel so that the dialog reports failure unless some read succeeds.
            dialogResult = DialogResult.Cancel;

            mbApp = new ModbusClientApp(MyParentForm);

            // Serial and Ethernet each keep a list of choices plus a selected index; the chosen
            // string is parsed, and byte.Parse throws for an address outside 0–255.
            if (Downloader.Properties.Settings.Default.SerialEnable)
            {
                slaveAddress = byte.Parse(Downloader.Properties.Settings.Default.SerialAddress[Downloader.Properties.Settings.Default.SerialAddressIndex]);
                timeout = Int32.Parse(Downloader.Properties.Settings.Default.SerialTimeout[Downloader.Properties.Settings.Default.SerialTimeoutIndex]);
            }
            else
            {
                slaveAddress = byte.Parse(Downloader.Properties.Settings.Default.UnitID[Downloader.Properties.Settings.Default.UnitIDIndex]);
                timeout = Int32.Parse(Downloader.Properties.Settings.Default.EthernetTimeout[Downloader.Properties.Settings.Default.EthernetTimeoutIndex]);
            }

            try
            {
                // Handlers are attached before Connect, so the connect event has a listener when
                // it fires.
                mbApp._onConnectEvent += OnConnect;
                mbApp._onDisconnectEvent += OnDisconnect;
                mbApp._onCloseEvent += OnClose;

                mbApp.Connect();
            }
            catch (Exception excp)
            {
                if (MyParentForm.log.isEnabled())
                    MyParentForm.log.SendMessage("Read Info", "Exception: " + excp.Message, false);

                // The client's master may not exist if the connection failed early, hence the null
                // check.
                if (mbApp.master != null)
                {
                    mbApp.master.Dispose();
                }

                MessageBox.Show(FormStrings.strConnectionError, FormStrings.strWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                // Removing the closing handler skips the two-pass shutdown, so this Close ends the
                // form at once without calling mbApp.Close.
                FormClosing -= ReadInfoForm_FormClosing;
                Close();
            }
        }

        /// <summary>
        /// Shared by all nine reads for a reply that reports an error. It counts the read toward
        /// progress without storing any data, and closes the form when that count reaches the
        /// total.
        /// </summary>
        private void _onException(object sender, ModbusEventArgs eventArgs)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new EventHandler<ModbusEventArgs>(_onException), new[] { sender, eventArgs });
                }
                else
                {
                    // Once Cancel was pressed the reply is dropped; Cancel clears the queue and
                    // closes, and the canceling flag makes later replies do nothing.
                    if (cancel)
                    {
                        Cancel();
                    }
                    else
                    {
                        // Switching the bar back to the default look and feel changes its
                        // appearance to mark that a read failed; it is not switched back.
                        progressBarControl.LookAndFeel.UseDefaultLookAndFeel = true;
                        // With requests at 9, the third reply gives 3*100/9 = 33 and the ninth
                        // gives 100; integer division rounds down.
                        progressBarControl.Position = ((++request) * 100) / requests;
                        // If this failure is the ninth counted reply, no read remains, so the form
                        // closes here.
                        if (request == requests)
                        {
                            Close();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (MyParentForm.log.isEnabled())
                    MyParentForm.log.SendMessage("ReadInfo", "Exception: " + e.Message, false);
            }
        }

        /// <summary>
        /// Same as _onException, but for a read that got no reply within its timeout.
        /// </summary>
        private void _onTimeout(object sender, ModbusEventArgs eventArgs)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new EventHandler<ModbusEventArgs>(_onTimeout), new[] { sender, eventArgs });
                }
                else
                {
                    if (cancel)
                    {
                        Cancel();
                    }
                    else
                    {
                        progressBarControl.LookAndFeel.UseDefaultLookAndFeel = true;
                        progressBarControl.Position = ((++request) * 100) / requests;
                        if (request == requests)
                        {
                            Close();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (MyParentForm.log.isEnabled())
                    MyParentForm.log.SendMessage("ReadInfo", "Exception: " + e.Message, false);
            }
        }

        private void onDeviceName(object sender, ModbusEventArgs eventArgs)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new EventHandler<ModbusEventArgs>(onDeviceName), new[] { sender, eventArgs });
                }
                else
                {
                    // Each register holds two ASCII characters, high byte first: 0x4142 yields 'A'
                    // then 'B'. Zero bytes are kept in the string as '\0' characters.
                    var deviceNames = new char[20];

                    if (cancel)
                    {
                        Cancel();
                    }
                    else
                    {
                        // Progress is advanced before decoding, so a reply that throws inside the
                        // loop still counts.
                        progressBarControl.Position = ((++request) * 100) / requests;
                        for (var i = 0; i < 20; i += 2)
                        {
                            deviceNames[i] = (char)(eventArgs.ushortData[i / 2] >> 8);
                            deviceNames[i + 1] = (char)(eventArgs.ushortData[i / 2] & 255);
                        }
                        deviceName = new string(deviceNames);
                        // A single successful read is enough for the dialog to return OK.
                        dialogResult = DialogResult.OK;
                    }
                }
            }
            catch (Exception e)
            {
                if (MyParentForm.log.isEnabled())
                    MyParentForm.log.SendMessage("ReadInfo", "Exception: " + e.Message, false);
            }
        }

        private void onSoftwareVersion(object sender, ModbusEventArgs eventArgs)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new EventHandler<ModbusEventArgs>(onSoftwareVersion), new[] { sender, eventArgs });
                }
                else
                {
                    if (cancel)
                    {
                        Cancel();
                    }
                    else
                    {
                        progressBarControl.Position = ((++request) * 100) / requests;
                        // The register holds the version times 100: 123 becomes 1.23, formatted
                        // with the current culture's decimal separator.
                        softwareVersion = String.Format("{0:F2}", (float)eventArgs.ushortData[0] / 100);
                        dialogResult = DialogResult.OK;
                    }
                }
            }
            catch (Exception e)
            {
                if (MyParentForm.log.isEnabled())
                    MyParentForm.log.SendMessage("ReadInfo", "Exception: " + e.Message, false);
            }
        }

        private void onSerialNumber(object sender, ModbusEventArgs eventArgs)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new EventHandler<ModbusEventArgs>(onSerialNumber), new[] { sender, eventArgs });
                }
                else
                {
                    if (cancel)
                    {
                        Cancel();
                    }
                    else
                    {
                        progressBarControl.Position = ((++request) * 100) / requests;
                        // GetUInt32 takes the high word first: registers 0x0001 and 0x0002 give
                        // 65538.
                        serialNumber = ModbusUtility.GetUInt32(eventArgs.ushortData[0], eventArgs.ushortData[1]).ToString();
                        dialogResult = DialogResult.OK;
                    }
                }
            }
            catch (Exception e)
            {
                if (MyParentForm.log.isEnabled())
                    MyParentForm.log.SendMessage("ReadInfo", "Exception: " + e.Message, false);
            }
        }

        private void onCompilationInfo(object sender, ModbusEventArgs eventArgs)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new EventHandler<ModbusEventArgs>(onCompilationInfo), new[] { sender, eventArgs });
                }
                else
                {
                    var compInfo = new char[40];

                    if (cancel)
                    {
                        Cancel();
                    }
                    else
                    {
                        progressBarControl.Position = ((++request) * 100) / requests;
                        // Twenty registers, two characters each, give the 40-character text,
                        // decoded as for the device name.
                        for (var i = 0; i < 40; i += 2)
                        {
                            compInfo[i] = (char)(eventArgs.ushortData[i / 2] >> 8);
                            compInfo[i + 1] = (char)(eventArgs.ushortData[i / 2] & 255);
                        }
                        compilationInfo = new string(compInfo);
                        dialogResult = DialogResult.OK;
                    }
                }
            }
            catch (Exception e)
            {
                if (MyParentForm.log.isEnabled())
                    MyParentForm.log.SendMessage("ReadInfo", "Exception: " + e.Message, false);
            }
        }

        private void onGuid(object sender, ModbusEventArgs eventArgs)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new EventHandler<ModbusEventArgs>(onGuid), new[] { sender, eventArgs });
                }
                else
                {
                    if (cancel)
                    {
                        Cancel();
                    }
                    else
                    {
                        progressBarControl.Position = ((++request) * 100) / requests;
                        // Registers 0–1 form the first 32-bit GUID part, and the cast to int turns
                        // values above int.MaxValue negative; registers 2 and 3 are the two 16-bit
                        // parts.
                        var _guid = (int)ModbusUtility.GetUInt32(eventArgs.ushortData[0], eventArgs.ushortData[1]);
                        var _serverId = (short)eventArgs.ushortData[2];
                        var _subId = (short)eventArgs.ushortData[3];

                        var data = new byte[8];
                        // Registers 4–7 are split high byte first into the eight trailing bytes
                        // that the Guid constructor requires.
                        for (var i = 0; i < 8; i += 2)
                        {
                            data[i] = (byte)(eventArgs.ushortData[4 + i / 2] >> 8);
                            data[i + 1] = (byte)(eventArgs.ushortData[4 + i / 2] & 255);
                        }

                        var newGuid = new System.Guid(_guid, _serverId, _subId, data);
                        // Printed in the default hyphenated form and upper-cased.
                        guid = newGuid.ToString().ToUpper();
                        dialogResult = DialogResult.OK;
                    }
                }
            }
            catch (Exception e)
            {
                if (MyParentForm.log.isEnabled())
                    MyParentForm.log.SendMessage("ReadInfo", "Exception: " + e.Message, false);
            }
        }

        private void onStatus(object sender, ModbusEventArgs eventArgs)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new EventHandler<ModbusEventArgs>(onStatus), new[] { sender, eventArgs });
                }
                else
                {
                    if (cancel)
                    {
                        Cancel();
                    }
                    else
                    {
                        progressBarControl.Position = ((++request) * 100) / requests;
                        var _status = new char[30];
                        // Fifteen registers give 30 characters, decoded as for the device name.
                        for (var i = 0; i < 30; i += 2)
                        {
                            _status[i] = (char)(eventArgs.ushortData[i / 2] >> 8);
                            _status[i + 1] = (char)(eventArgs.ushortData[i / 2] & 255);
                        }
                        status = new string(_status);
                        dialogResult = DialogResult.OK;
                    }
                }
            }
            catch (Exception e)
            {
                if (MyParentForm.log.isEnabled())
                    MyParentForm.log.SendMessage("ReadInfo", "Exception: " + e.Message, false);
            }
        }

        private void onCheckCpuProgramCrc(object sender, ModbusEventArgs eventArgs)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new EventHandler<ModbusEventArgs>(onCheckCpuProgramCrc), new[] { sender, eventArgs });
                }
                else
                {
                    if (cancel)
                    {
                        Cancel();
                    }
                    else
                    {
                        progressBarControl.Position = ((++request) * 100) / requests;
                        // Formatted as four hex digits: 4660 becomes 0x1234.
                        programCrc = String.Format("0x{0:X4}", eventArgs.ushortData[0]);
                        dialogResult = DialogResult.OK;
                    }
                }
            }
            catch (Exception e)
            {
                if (MyParentForm.log.isEnabled())
                    MyParentForm.log.SendMessage("ReadInfo", "Exception: " + e.Message, false);
            }
        }

        private void onCpuProgramLength(object sender, ModbusEventArgs eventArgs)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new EventHandler<ModbusEventArgs>(onCpuProgramLength), new[] { sender, eventArgs });
                }
                else
                {
                    if (cancel)
                    {
                        Cancel();
                    }
                    else
                    {
                        progressBarControl.Position = ((++request) * 100) / requests;
                        // Two registers are combined high word first, as for the serial number.
                        cpuProgramLength = ModbusUtility.GetUInt32(eventArgs.ushortData[0], eventArgs.ushortData[1]).ToString();
                        dialogResult = DialogResult.OK;
                    }
                }
            }
            catch (Exception e)
            {
                if (MyParentForm.log.isEnabled())
                    MyParentForm.log.SendMessage("ReadInfo", "Exception: " + e.Message, false);
            }
        }

        /// <summary>
        /// Handles the last read queued in OnConnect, and is the only success handler that closes
        /// the form, whatever the request count.
        /// </summary>
        private void onCpuProgramCrc(object sender, ModbusEventArgs eventArgs)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new EventHandler<ModbusEventArgs>(onCpuProgramCrc), new[] { sender, eventArgs });
                }
                else
                {
                    if (cancel)
                    {
                        Cancel();
                    }
                    else
                    {
                        progressBarControl.Position = ((++request) * 100) / requests;
                        cpuProgramCrc = String.Format("0x{0:X4}", eventArgs.ushortData[0]);
                        dialogResult = DialogResult.OK;

                        // This Close starts the two-pass shutdown in ReadInfoForm_FormClosing
                        // rather than ending the form at once.
                        Close();
                    }
                }
            }
            catch (Exception e)
            {
                if (MyParentForm.log.isEnabled())
                    MyParentForm.log.SendMessage("ReadInfo", "Exception: " + e.Message, false);
            }
        }

        /// <summary>
        /// The first pass detaches connect and disconnect, closes the client, marks the title and
        /// cancels this close. The second pass hands the stored result to DialogResult and lets the
        /// form shut.
        /// </summary>
        private void ReadInfoForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (MyParentForm.log.isEnabled())
                MyParentForm.log.SendMessage("Read Info", "Progress Form Closing.", false);

            if (!closing)
            {
                closing = true;
                // With these detached, a disconnect raised while the client shuts down no longer
                // calls Close; only the close event can.
                mbApp._onConnectEvent -= OnConnect;
                mbApp._onDisconnectEvent -= OnDisconnect;

                mbApp.Close();

                // The title shows that shutdown is in progress; the text is added once, because
                // closing is already set.
                Text = Text + FormStrings.strClosing;

                e.Cancel = true;
            }
            else
            {
                // Copying the stored result here decides what the caller of ShowDialog receives.
                DialogResult = dialogResult;
            }
        }

        /// <summary>
        /// When connected, only the flag is set and the next reply or failure carries out the
        /// cancel. Before a connection no reads are queued, so the form closes at once, and
        /// canceling blocks a second cancel.
        /// </summary>
        private void readCancelButton_Click(object sender, EventArgs e)
        {
            cancel = true;

            if (!connected)
            {
                canceling = true;
                dialogResult = DialogResult.Cancel;
                Close();
            }
        }

        /// <summary>
        /// Takes effect once per form: it drops reads still waiting in the client's queue, sets the
        /// result to Cancel and starts closing.
        /// </summary>
        private void Cancel()
        {
            if (!canceling)
            {
                canceling = true;
                mbApp.mbClient.ClearQueue();
                dialogResult = DialogResult.Cancel;
                Close();
            }
        }
    }
}
