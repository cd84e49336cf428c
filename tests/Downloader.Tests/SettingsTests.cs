/*
 * Checks the Settings dialog against the stored application settings and against its own control
 * rules. Values are seeded through Settings.Default and Save, and the dialog is driven with
 * Ui.Steps. Afterwards a new Settings instance is read to see what was stored. One test follows a
 * saved port through to Read Info, one checks the paired check boxes and the syslog enabling, and
 * one compares the dialog's width and groups with Downloader mode off and on.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Downloader.Properties;
using Xunit;

namespace Downloader.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// The saved values load; closing without OK keeps them; OK saves a newly typed port as
        /// the selected entry, shown next time and used by Read Info, and a password that is no
        /// number as 0.
        /// </summary>
        [Fact]
        public void ValuesLoadAndOnlyOkSavesThem()
        {
            using (Device device = new Device())
            {
                // Starts from port 502 with unit ID 1, so the later port change has a known first
                // entry.
                Device.UseEthernet(502, 1);
                Downloader.Properties.Settings.Default.PasswordII = 42;
                Downloader.Properties.Settings.Default.Verify = false;
                Downloader.Properties.Settings.Default.Save();
                Ui.Steps<SettingsForm>("settingsButton", dialog =>
                {
                    Assert.Equal("42", Ui.Text(dialog, "passwordIITextBox"));
                    Assert.False(Ui.Field<CheckBox>(dialog, "verifyCheckBox").Checked);
                    Assert.Equal("502", Ui.Text(dialog, "portMruEdit"));
                    Assert.Equal("300", Ui.Text(dialog, "ethernetTimeoutMruEdit"));
                    // Typed here but never confirmed with OK, so 42 must still be stored.
                    Ui.Field<TextBox>(dialog, "passwordIITextBox").Text = "7";
                    return true;
                });
                // A new Settings instance loads the stored values rather than the in-memory ones
                // of Settings.Default.
                Assert.Equal(42u, new Settings().PasswordII);

                Ui.Steps<SettingsForm>("settingsButton", dialog =>
                {
                    Ui.Field<TextBox>(dialog, "passwordIITextBox").Text = "seven";
                    Ui.Field<MRUEdit>(dialog, "portMruEdit").Text = device.Simulator.Port.ToString();
                    // Validation runs before OK so the typed port and password are taken.
                    dialog.ValidateChildren();
                    Ui.Click(dialog, "okButton");
                    return true;
                });
                Settings saved = new Settings();
                // "seven" is no number and is stored as 0. The typed port becomes the selected
                // entry next to 502, which makes two entries.
                Assert.Equal(0u, saved.PasswordII);
                Assert.Equal(device.Simulator.Port.ToString(), saved.Port[saved.PortIndex]);
                Assert.Equal(2, saved.Port.Count);
                Ui.Steps<SettingsForm>("settingsButton", dialog => Ui.Text(dialog, "portMruEdit") == device.Simulator.Port.ToString());

                string info = null;
                Ui.Run(() =>
                {
                    using (MainForm main = new MainForm())
                    {
                        main.Show();
                        // Read Info through the saved port reaches the Device, showing the port is
                        // used and not only listed.
                        Ui.Dialog<ReadInfoForm>(main, "readInfoButton", dialog => false, 20);
                        info = Ui.Text(main, "infoTextBox");
                    }
                });
                Assert.StartsWith("Name: SIM-CTRL-01", info);
            }
        }

        /// <summary>
        /// Serial and Ethernet, like RFC 3164 and 5424, stay one of two; the syslog check enables
        /// the server and format controls.
        /// </summary>
        [Fact]
        public void PairsStayOneOfTwoAndSyslogEnablesItsControls()
        {
            Device.UseEthernet(502, 1);
            Downloader.Properties.Settings.Default.RFC3164 = true;
            Ui.Steps<SettingsForm>("settingsButton", dialog =>
            {
                Ui.Check(dialog, "serialCheckBox");
                Assert.True(Ui.Field<CheckBox>(dialog, "serialCheckBox").Checked);
                Assert.False(Ui.Field<CheckBox>(dialog, "ethernetCheckBox").Checked);
                // Checking serial a second time leaves it on, so a pair never ends with both boxes
                // off.
                Ui.Check(dialog, "serialCheckBox");
                Assert.True(Ui.Field<CheckBox>(dialog, "serialCheckBox").Checked);
                Ui.Check(dialog, "rfc5424CheckBox");
                Assert.True(Ui.Field<CheckBox>(dialog, "rfc5424CheckBox").Checked);
                Assert.False(Ui.Field<CheckBox>(dialog, "rfc3164CheckBox").Checked);
                // The first Check turns syslog on and enables the server box; the second turns it
                // off and disables the server box and both format boxes.
                Ui.Check(dialog, "syslogCheckBox");
                Assert.True(Ui.Field<CheckBox>(dialog, "syslogCheckBox").Checked);
                Assert.True(Ui.Field<MRUEdit>(dialog, "syslogServerMruEdit").Enabled);
                Ui.Check(dialog, "syslogCheckBox");
                Assert.False(Ui.Field<MRUEdit>(dialog, "syslogServerMruEdit").Enabled);
                Assert.False(Ui.Field<CheckBox>(dialog, "rfc3164CheckBox").Enabled);
                Assert.False(Ui.Field<CheckBox>(dialog, "rfc5424CheckBox").Enabled);
                return true;
            });
        }

        [Fact]
        public void DownloaderModeHidesItsThreeGroups()
        {
            // The width is measured in the normal mode, which the finally block below restores.
            int fullWidth = 0;
            Ui.Steps<SettingsForm>("settingsButton", dialog =>
            {
                fullWidth = dialog.Width;
                return true;
            });
            Downloader.Properties.Settings.Default.Downloader = true;
            try
            {
                Ui.Steps<SettingsForm>("settingsButton", dialog =>
                {
                    Assert.False(Ui.Field<GroupBox>(dialog, "passwordGroupBox").Visible);
                    Assert.False(Ui.Field<GroupBox>(dialog, "downloaderGroupBox").Visible);
                    Assert.False(Ui.Field<GroupBox>(dialog, "additionalGroupBox").Visible);
                    Assert.True(Ui.Field<GroupBox>(dialog, "logGroupBox").Visible);
                    // Hiding the three groups narrows the dialog by exactly 235 pixels, while OK
                    // stays inside it.
                    Assert.Equal(fullWidth - 235, dialog.Width);
                    Button ok = Ui.Field<Button>(dialog, "okButton");
                    Assert.True(dialog.ClientRectangle.Contains(ok.Bounds), ok.Bounds + " in " + dialog.ClientRectangle);
                    return true;
                });
            }
            finally
            {
                // Settings.Default is shared by every test in the process, so the mode is switched
                // back even when an assertion fails.
                Downloader.Properties.Settings.Default.Downloader = false;
            }
        }
    }
}
