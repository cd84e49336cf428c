/*
 * Shows the downloader's connection and logging settings for editing. It reads them from the
 * application's Settings.Default on load and writes them back only when the form closes after OK
 * is pressed. Load fills each control from its stored value and falls back to a fixed entry when
 * that value is not offered. FormClosing reverses that mapping and then calls Save.
 * Most-recently-used lists are stored in reverse order, with the selected index counted from the
 * other end, and load and save use mirrored formulas for that index. Click handlers make the
 * serial/Ethernet pair and the two syslog format boxes act like radio buttons, and they enable the
 * syslog controls only while syslog is on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.IO.Ports;

namespace Downloader
{
    public partial class SettingsForm : Form
    {
        /// <summary>
        /// The owning form, whose log is used by Load, QueryPopUp and FormClosing. It is
        /// dereferenced without a check, so it must be non-null before the form loads or closes.
        /// </summary>
        public MainForm MyParentForm;

        public SettingsForm(MainForm form)
        {
            // Must run first, because the lines below move and resize controls that it creates.
            InitializeComponent();
            MyParentForm = form;
            // When the stored Downloader flag is set, three group boxes are hidden, and the OK
            // button and the form are pulled in by fixed pixel amounts so the remaining groups
            // fill the window. Load and FormClosing do not check this flag, so the hidden controls
            // are still loaded and saved.
            if (Downloader.Properties.Settings.Default.Downloader)
            {
                passwordGroupBox.Visible = false;
                downloaderGroupBox.Visible = false;
                additionalGroupBox.Visible = false;
                okButton.Location = new System.Drawing.Point(okButton.Location.X - 117, okButton.Location.Y - 67);
                this.Size = new System.Drawing.Size(Size.Width - 235, Size.Height - 67);
            }
        }

        private void SettingsForm_Load(object sender, EventArgs e)
        {
            // Each log call is guarded by isEnabled, so no message string is built or sent while
            // logging is off.
            if (MyParentForm.log.isEnabled())
            {
                MyParentForm.log.SendMessage("Settings", "Form Load.", false);
            }

            serialCheckBox.Checked = Downloader.Properties.Settings.Default.SerialEnable;

            if (MyParentForm.log.isEnabled())
            {
                MyParentForm.log.SendMessage("Settings", "Loading COM Port Settings.", false);
            }
            try
            {
                // The saved port goes into Text before the list is filled. That lets QueryPopUp
                // keep it if the port still exists, replace it with the first available port, or
                // clear it when no ports are present.
                comPortComboBoxEdit.Text = Downloader.Properties.Settings.Default.ComPort;
                // QueryPopUp never reads its event argument, so passing null is harmless; it
                // clears the items and refills them from the ports present right now.
                comPortComboBoxEdit_QueryPopUp(sender, null);
                // Text can come back empty or unchanged, so IndexOf may return -1; in that case
                // the selection is left as it was.
                int index = comPortComboBoxEdit.Properties.Items.IndexOf(comPortComboBoxEdit.Text);
                if (index != -1)
                {
                    comPortComboBoxEdit.SelectedIndex = index;
                }
                if (MyParentForm.log.isEnabled())
                {
                    MyParentForm.log.SendMessage("Settings", "Index = " + index.ToString(), false);
                }
            }
            catch (Exception ex)
            {
                // A failure here is only logged, and loading continues with the baud rate and the
                // remaining settings.
                if (MyParentForm.log.isEnabled())
                {
                    MyParentForm.log.SendMessage("Settings", ex.Message, false);
                    MyParentForm.log.SendMessage("Settings", "COM Port: " + Downloader.Properties.Settings.Default.ComPort, false);
                    MyParentForm.log.SendMessage("Settings", "Selected Index = " + comPortComboBoxEdit.SelectedIndex.ToString(), false);
                }
            }
            if (MyParentForm.log.isEnabled())
            {
                MyParentForm.log.SendMessage("Settings", "COM Port = " + comPortComboBoxEdit.SelectedItem, false);
            }
            
            
            if (MyParentForm.log.isEnabled())
            {
                MyParentForm.log.SendMessage("Settings", "Loading Baud Rate Settings.", false);
            }
            // Text is set before the items exist, and the check below compares it against the
            // fixed rate list.
            baudRateComboBoxEdit.Text = Downloader.Properties.Settings.Default.BaudRate.ToString();
            string[] baudRates = new string[] { "110", "300", "600", "1200", "2400", "4800", "9600", "14400", "19200", "38400", "56000", "57600", "115200", "128000", "256000" };
            baudRateComboBoxEdit.Properties.Items.AddRange(baudRates);

            if (baudRateComboBoxEdit.Properties.Items.Contains(baudRateComboBoxEdit.Text))
            {
                baudRateComboBoxEdit.SelectedIndex = baudRateComboBoxEdit.Properties.Items.IndexOf(baudRateComboBoxEdit.Text);
            }
            else
            {
                // Index 8 of the rate list is "19200". A stored rate that is not listed, such as
                // 250000, is therefore shown as 19200, and that value is saved if OK is pressed.
                baudRateComboBoxEdit.SelectedIndex = 8;
            }

            if (MyParentForm.log.isEnabled())
            {
                MyParentForm.log.SendMessage("Settings", "Baud Rate = " + baudRateComboBoxEdit.SelectedItem, false);
            }

            if (MyParentForm.log.isEnabled())
            {
                MyParentForm.log.SendMessage("Settings", "Loading Data Bit Settings.", false);
            }
            dataBitsComboBoxEdit.Text = Downloader.Properties.Settings.Default.DataBits.ToString();
            string[] dataBits = new string[] { "5", "6", "7", "8" }; 
            dataBitsComboBoxEdit.Properties.Items.AddRange(dataBits);

            if (dataBitsComboBoxEdit.Properties.Items.Contains(dataBitsComboBoxEdit.Text))
            {
                dataBitsComboBoxEdit.SelectedIndex = dataBitsComboBoxEdit.Properties.Items.IndexOf(dataBitsComboBoxEdit.Text);
            }
            else
            {
                // Index 3 is "8", so an unlisted stored width shows as 8 data bits.
                dataBitsComboBoxEdit.SelectedIndex = 3;
            }

            if (MyParentForm.log.isEnabled())
            {
                MyParentForm.log.SendMessage("Settings", "Data Bits = " + dataBitsComboBoxEdit.SelectedItem, false);
            }

            if (MyParentForm.log.isEnabled())
            {
                MyParentForm.log.SendMessage("Settings", "Loading Parity Settings.", false);
            }
            parityComboBoxEdit.Text = Enum.GetName(typeof(Parity), Downloader.Properties.Settings.Default.Parity);
            // Enum.GetNames orders names by value, so index 0, used as the fallback below, is
            // None.
            parityComboBoxEdit.Properties.Items.AddRange(Enum.GetNames(typeof(Parity)));

            if (parityComboBoxEdit.Properties.Items.Contains(parityComboBoxEdit.Text))
            {
                parityComboBoxEdit.SelectedIndex = parityComboBoxEdit.Properties.Items.IndexOf(parityComboBoxEdit.Text);
            }
            else
            {
                parityComboBoxEdit.SelectedIndex = 0;
            }

            if (MyParentForm.log.isEnabled())
            {
                MyParentForm.log.SendMessage("Settings", "Parity = " + parityComboBoxEdit.SelectedItem, false);
            }

            if (MyParentForm.log.isEnabled())
            {
                MyParentForm.log.SendMessage("Settings", "Loading Stop Bits Settings.", false);
            }
            stopBitsComboBoxEdit.Text = Enum.GetName(typeof(StopBits), Downloader.Properties.Settings.Default.StopBits);
            stopBitsComboBoxEdit.Properties.Items.AddRange(Enum.GetNames(typeof(StopBits)));

            // The first StopBits name is None, which SerialPort does not accept as a stop-bit
            // setting. Removing it leaves One at index 0, so a stored None falls back to One.
            stopBitsComboBoxEdit.Properties.Items.RemoveAt(0);

            if (stopBitsComboBoxEdit.Properties.Items.Contains(stopBitsComboBoxEdit.Text))
            {
                stopBitsComboBoxEdit.SelectedIndex = stopBitsComboBoxEdit.Properties.Items.IndexOf(stopBitsComboBoxEdit.Text);
            }
            else
            {
                stopBitsComboBoxEdit.SelectedIndex = 0;
            }

            if (MyParentForm.log.isEnabled())
            {
                MyParentForm.log.SendMessage("Settings", "Stop Bits = " + stopBitsComboBoxEdit.SelectedItem, false);
            }

            if (MyParentForm.log.isEnabled())
            {
                MyParentForm.log.SendMessage("Settings", "Loading Modbus Address Settings.", false);
            }
            if (Downloader.Properties.Settings.Default.SerialAddress.Count > 0)
            {
                // Each MRU list is stored in reverse of the order shown, and its index is counted
                // from the opposite end. Count - index - 1 maps it back: with 3 entries a stored
                // index of 2 selects 0, and a stored 3 (nothing was selected) gives -1. An empty
                // stored list skips this and leaves nothing selected.
                addressMruEdit.Properties.Items.AddRange(Downloader.Properties.Settings.Default.SerialAddress);
                addressMruEdit.SelectedIndex = addressMruEdit.Properties.Items.Count - Downloader.Properties.Settings.Default.SerialAddressIndex - 1;
            }

            if (MyParentForm.log.isEnabled())
            {
                MyParentForm.log.SendMessage("Settings", "Modbus Address = " + addressMruEdit.SelectedItem, false);
            }

            if (MyParentForm.log.isEnabled())
            {
                MyParentForm.log.SendMessage("Settings", "Loading Serial Timeout Settings.", false);
            }
            if (Downloader.Properties.Settings.Default.SerialTimeout.Count > 0)
            {
                serialTimeoutMruEdit.Properties.Items.AddRange(Downloader.Properties.Settings.Default.SerialTimeout);
                serialTimeoutMruEdit.SelectedIndex = serialTimeoutMruEdit.Properties.Items.Count - Downloader.Properties.Settings.Default.SerialTimeoutIndex - 1;
            }

            if (MyParentForm.log.isEnabled())
            {
                MyParentForm.log.SendMessage("Settings", "Serial Timeout = " + serialTimeoutMruEdit.SelectedItem, false);
            }

            // Serial and Ethernet flags load independently; only the click handlers keep them
            // exclusive once the user clicks one.
            ethernetCheckBox.Checked = Downloader.Properties.Settings.Default.EthernetEnable;

            if (Downloader.Properties.Settings.Default.IPAddress.Count > 0)
            {
                ipAddressMruEdit.Properties.Items.AddRange(Downloader.Properties.Settings.Default.IPAddress);
                ipAddressMruEdit.SelectedIndex = ipAddressMruEdit.Properties.Items.Count - Downloader.Properties.Settings.Default.IPAddressIndex - 1;
            }

            if (Downloader.Properties.Settings.Default.Port.Count > 0)
            {
                portMruEdit.Properties.Items.AddRange(Downloader.Properties.Settings.Default.Port);
                portMruEdit.SelectedIndex = portMruEdit.Properties.Items.Count - Downloader.Properties.Settings.Default.PortIndex - 1;
            }

            usePingCheckBox.Checked = Downloader.Properties.Settings.Default.UsePing;

            if (Downloader.Properties.Settings.Default.UnitID.Count > 0)
            {
                unitIdMruEdit.Properties.Items.AddRange(Downloader.Properties.Settings.Default.UnitID);
                unitIdMruEdit.SelectedIndex = unitIdMruEdit.Properties.Items.Count - Downloader.Properties.Settings.Default.UnitIDIndex - 1;
            }

            if (Downloader.Properties.Settings.Default.EthernetTimeout.Count > 0)
            {
                ethernetTimeoutMruEdit.Properties.Items.AddRange(Downloader.Properties.Settings.Default.EthernetTimeout);
                ethernetTimeoutMruEdit.SelectedIndex = ethernetTimeoutMruEdit.Properties.Items.Count - Downloader.Properties.Settings.Default.EthernetTimeoutIndex - 1;
            }

            fileCheckBox.Checked = Downloader.Properties.Settings.Default.LogFile;

            syslogCheckBox.Checked = Downloader.Properties.Settings.Default.LogSyslog;
            // The server and format controls follow the loaded state, as they do on a click.
            syslogCheckBox_Click(sender, e);
            
            if (Downloader.Properties.Settings.Default.SyslogServer.Count > 0)
            {
                syslogServerMruEdit.Properties.Items.AddRange(Downloader.Properties.Settings.Default.SyslogServer);
                syslogServerMruEdit.SelectedIndex = syslogServerMruEdit.Properties.Items.Count - Downloader.Properties.Settings.Default.SyslogServerIndex - 1;
            }
            // Only the RFC3164 flag is read. The 5424 box is set to its opposite, so exactly one
            // format is checked when the form opens, whatever RFC5424 holds.
            rfc3164CheckBox.Checked = Downloader.Properties.Settings.Default.RFC3164;
            rfc5424CheckBox.Checked = !rfc3164CheckBox.Checked;

            verifyCheckBox.Checked = Downloader.Properties.Settings.Default.Verify;
            ntpCheckBox.Checked = Downloader.Properties.Settings.Default.NTP;

            passwordCheckBox.Checked = Downloader.Properties.Settings.Default.PasswordEnable;
            // The passwords are stored as numbers and shown as their decimal text.
            passwordIITextBox.Text = Downloader.Properties.Settings.Default.PasswordII.ToString();
            passwordIIITextBox.Text = Downloader.Properties.Settings.Default.PasswordIII.ToString();
            usePasswordCheckBox.Checked = Downloader.Properties.Settings.Default.UsePassword;
        }

        /// <summary>
        /// Runs before every drop-down opens, so the list always reflects the ports currently
        /// present. Clearing first stops repeated opens from duplicating entries.
        /// </summary>
        private void comPortComboBoxEdit_QueryPopUp(object sender, CancelEventArgs e)
        {
            comPortComboBoxEdit.Properties.Items.Clear();
            try
            {
                string[] availablePorts = SerialPort.GetPortNames();

                if (availablePorts.Length == 0)
                {
                    comPortComboBoxEdit.Text = string.Empty;
                }
                else
                {
                    comPortComboBoxEdit.Properties.Items.AddRange(availablePorts);
                
                    // An empty Text and a saved port that no longer exists both fall back to the
                    // first port returned.
                    if (comPortComboBoxEdit.Text == string.Empty)
                    {
                        comPortComboBoxEdit.Text = availablePorts[0];
                    }
                    else if (!comPortComboBoxEdit.Properties.Items.Contains(comPortComboBoxEdit.Text))
                    {
                        comPortComboBoxEdit.Text = availablePorts[0];
                    }
                }
            }
            catch (Exception ex)
            {
                if (MyParentForm.log.isEnabled())
                {
                    MyParentForm.log.SendMessage("Settings", ex.Message, false);
                }
                // The items were cleared before the try, so after a failure both the list and the
                // text are empty.
                comPortComboBoxEdit.Text = String.Empty;
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // FormClosing saves only when DialogResult is OK, so this assignment is what commits
            // the edits. On a form shown modally, setting DialogResult also closes it.
            this.DialogResult = DialogResult.OK;
        }

        private void SettingsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (MyParentForm.log.isEnabled())
            {
                MyParentForm.log.SendMessage("Settings", "Form Closing.", true);
            }

            // Any other way of closing, such as the title bar button, leaves Settings.Default
            // unchanged.
            if (this.DialogResult == DialogResult.OK)
            {
                Downloader.Properties.Settings.Default.SerialEnable = serialCheckBox.Checked;

                // The port may be saved empty when no ports were found.
                Downloader.Properties.Settings.Default.ComPort = comPortComboBoxEdit.Text;
                // Values are parsed back from the combo text; with HideTextEditor the user can
                // only pick listed entries.
                Downloader.Properties.Settings.Default.BaudRate = int.Parse(baudRateComboBoxEdit.Text);
                Downloader.Properties.Settings.Default.DataBits = int.Parse(dataBitsComboBoxEdit.Text);
                Downloader.Properties.Settings.Default.Parity = (Parity)Enum.Parse(typeof(Parity), parityComboBoxEdit.Text);
                Downloader.Properties.Settings.Default.StopBits = (StopBits)Enum.Parse(typeof(StopBits), stopBitsComboBoxEdit.Text);

                // The list is cleared and rebuilt from the control rather than merged, so entries
                // removed in the control are dropped from the settings too.
                Downloader.Properties.Settings.Default.SerialAddress.Clear();
                int i;
                for (i = 0; i < addressMruEdit.Properties.Items.Count; i++)
                {
                    // Inserting each item at position 0 stores the list reversed. Items [10, 20,
                    // 30] become [30, 20, 10].
                    Downloader.Properties.Settings.Default.SerialAddress.Insert(0, (string)addressMruEdit.Properties.Items[i]);
                }
                // After the loop, i equals the item count. With 20 selected (index 1) this gives 3
                // - 1 - 1 = 1, which is still "20" in the reversed list. With no selection (-1) it
                // gives 3, which Load maps back to -1.
                Downloader.Properties.Settings.Default.SerialAddressIndex = i - addressMruEdit.SelectedIndex - 1;

                // The same reversed list and mirrored index scheme applies to each MRU control
                // below.
                Downloader.Properties.Settings.Default.SerialTimeout.Clear();
                for (i = 0; i < serialTimeoutMruEdit.Properties.Items.Count; i++)
                {
                    Downloader.Properties.Settings.Default.SerialTimeout.Insert(0, (string)serialTimeoutMruEdit.Properties.Items[i]);
                }
                Downloader.Properties.Settings.Default.SerialTimeoutIndex = i - serialTimeoutMruEdit.SelectedIndex - 1;

                Downloader.Properties.Settings.Default.EthernetEnable = ethernetCheckBox.Checked;

                Downloader.Properties.Settings.Default.IPAddress.Clear();
                for (i = 0; i < ipAddressMruEdit.Properties.Items.Count; i++)
                {
                    Downloader.Properties.Settings.Default.IPAddress.Insert(0, (string)ipAddressMruEdit.Properties.Items[i]);
                }
                Downloader.Properties.Settings.Default.IPAddressIndex = i - ipAddressMruEdit.SelectedIndex - 1;

                Downloader.Properties.Settings.Default.Port.Clear();
                for (i = 0; i < portMruEdit.Properties.Items.Count; i++)
                {
                    Downloader.Properties.Settings.Default.Port.Insert(0, (string)portMruEdit.Properties.Items[i]);
                }
                Downloader.Properties.Settings.Default.PortIndex = i - portMruEdit.SelectedIndex - 1;

                Downloader.Properties.Settings.Default.UsePing = usePingCheckBox.Checked;

                Downloader.Properties.Settings.Default.UnitID.Clear();
                for (i = 0; i < unitIdMruEdit.Properties.Items.Count; i++)
                {
                    Downloader.Properties.Settings.Default.UnitID.Insert(0, (string)unitIdMruEdit.Properties.Items[i]);
                }
                Downloader.Properties.Settings.Default.UnitIDIndex = i - unitIdMruEdit.SelectedIndex - 1;

                Downloader.Properties.Settings.Default.EthernetTimeout.Clear();
                for (i = 0; i < ethernetTimeoutMruEdit.Properties.Items.Count; i++)
                {
                    Downloader.Properties.Settings.Default.EthernetTimeout.Insert(0, (string)ethernetTimeoutMruEdit.Properties.Items[i]);
                }
                Downloader.Properties.Settings.Default.EthernetTimeoutIndex = i - ethernetTimeoutMruEdit.SelectedIndex - 1;

                Downloader.Properties.Settings.Default.LogFile = fileCheckBox.Checked;

                Downloader.Properties.Settings.Default.LogSyslog = syslogCheckBox.Checked;

                Downloader.Properties.Settings.Default.SyslogServer.Clear();
                for (i = 0; i < syslogServerMruEdit.Properties.Items.Count; i++)
                {
                    Downloader.Properties.Settings.Default.SyslogServer.Insert(0, (string)syslogServerMruEdit.Properties.Items[i]);
                }
                Downloader.Properties.Settings.Default.SyslogServerIndex = i - syslogServerMruEdit.SelectedIndex - 1;
                
                Downloader.Properties.Settings.Default.RFC3164 = rfc3164CheckBox.Checked;
                // Both format flags are stored, although Load reads only RFC3164 and derives the
                // other from it.
                Downloader.Properties.Settings.Default.RFC5424 = rfc5424CheckBox.Checked;

                Downloader.Properties.Settings.Default.Verify = verifyCheckBox.Checked;
                Downloader.Properties.Settings.Default.NTP = ntpCheckBox.Checked;
                
                Downloader.Properties.Settings.Default.PasswordEnable = passwordCheckBox.Checked;

                uint tempUInt;
                // Text that is not a valid unsigned 32-bit number is stored as 0. This includes
                // empty, negative, fractional and values above 4294967295.
                if (uint.TryParse(passwordIITextBox.Text, out tempUInt))
                {
                    Downloader.Properties.Settings.Default.PasswordII = tempUInt;
                }
                else 
                {
                    Downloader.Properties.Settings.Default.PasswordII = 0;
                }

                if (uint.TryParse(passwordIIITextBox.Text, out tempUInt))
                {
                    Downloader.Properties.Settings.Default.PasswordIII = tempUInt;
                }
                else
                {
                    Downloader.Properties.Settings.Default.PasswordIII = 0;
                }

                Downloader.Properties.Settings.Default.UsePassword = usePasswordCheckBox.Checked;

                // Writes the changed values to the user settings store; without this call they
                // would last only in memory for this run.
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// AutoCheck is off for this box, so Checked still holds the old state when Click fires.
        /// Clicking it while unchecked checks it and clears Ethernet; clicking it while checked
        /// changes nothing, so a click never leaves both boxes cleared.
        /// </summary>
        private void serialCheckBox_Click(object sender, EventArgs e)
        {
            if (!serialCheckBox.Checked)
            {
                serialCheckBox.Checked = true;
                ethernetCheckBox.Checked = false;
            }
        }

        /// <summary>
        /// Mirror of serialCheckBox_Click: a click checks Ethernet and clears Serial, and it never
        /// unchecks Ethernet itself.
        /// </summary>
        private void ethernetCheckBox_Click(object sender, EventArgs e)
        {
            if (!ethernetCheckBox.Checked)
            {
                ethernetCheckBox.Checked = true;
                serialCheckBox.Checked = false;
            }
        }

        private void fileCheckBox_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// AutoCheck is on here, so Checked already holds the new state when Click fires. The
        /// server field and both format boxes are usable only while syslog is checked, and Load
        /// calls this so the initial state matches.
        /// </summary>
        private void syslogCheckBox_Click(object sender, EventArgs e)
        {
            if (!syslogCheckBox.Checked)
            {
                syslogServerMruEdit.Enabled = false;
                rfc3164CheckBox.Enabled = false;
                rfc5424CheckBox.Enabled = false;
            }
            else
            {
                syslogServerMruEdit.Enabled = true;
                rfc3164CheckBox.Enabled = true;
                rfc5424CheckBox.Enabled = true;
            }
        }

        /// <summary>
        /// Same radio-like scheme as the serial pair, so one syslog format stays selected after any
        /// click on either box.
        /// </summary>
        private void rfc3164CheckBox_Click(object sender, EventArgs e)
        {
            if (!rfc3164CheckBox.Checked)
            {
                rfc3164CheckBox.Checked = true;
                rfc5424CheckBox.Checked = false;
            }
        }

        /// <summary>
        /// Mirror of rfc3164CheckBox_Click: selecting 5424 clears 3164.
        /// </summary>
        private void rfc5424CheckBox_Click(object sender, EventArgs e)
        {
            if (!rfc5424CheckBox.Checked)
            {
                rfc5424CheckBox.Checked = true;
                rfc3164CheckBox.Checked = false;
            }
        }
    }
}
