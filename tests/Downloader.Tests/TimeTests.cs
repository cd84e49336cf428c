/*
 * Drives the Time dialog with a Device and compares what the dialog shows and writes with the
 * Device's register array. Each test passes Ui.Steps a sequence of lambdas: checks on the dialog
 * or the registers, and actions that click or change a register or the Device before the next
 * check. The Seconds helper rebuilds a shown time from two registers, so checks can compare dialog
 * text with register values exactly.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Xunit;

namespace Downloader.Tests
{
    public class TimeTests
    {
        /// <summary>
        /// Joins two registers, high word first, into seconds since 1970-01-01 and formats them
        /// with G in the current UI culture, the form the dialog text is compared in. For 0x0001
        /// and 0x0000 that is 65536 s, shown as 1970-01-01 18:12:16.
        /// </summary>
        private static string Seconds(ushort[] registers, int index)
        {
            uint seconds = ((uint)registers[index] << 16) | registers[index + 1];
            return new DateTime(1970, 1, 1).AddSeconds(seconds).ToString("G", Thread.CurrentThread.CurrentUICulture);
        }

        [Fact]
        public void TheClockIsShownAndSetUtcWritesThePcTime()
        {
            using (Device device = new Device())
            {
                Ui.Steps<TimeForm>("timeButton", dialog => Ui.Text(dialog, "utcTimeTextBox") == Seconds(device.Registers, 65110)
                        && Ui.Text(dialog, "timeZoneTextBox") == "+01:00" && Ui.Text(dialog, "dayOfYearTextBox") == "166"
                        && Ui.Field<Panel>(dialog, "ledPanel").BackColor == Color.Lime,
                    dialog =>
                    {
                        Ui.Click(dialog, "setUtcButton");
                        return true;
                    },
                    dialog => Math.Abs((long)(((uint)device.Registers[65110] << 16) | device.Registers[65111])
                            - (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds) < 5
                        && Ui.Text(dialog, "utcTimeTextBox") == Seconds(device.Registers, 65110),
                    dialog =>
                    {
                        // 0xFFFF over 0xF8F8, the ushort form of -1800, is -1800 as a signed
                        // 32-bit pair, and -1800 seconds is shown as -00:30.
                        device.Registers[65112] = 0xFFFF;
                        device.Registers[65113] = unchecked((ushort)-1800);
                        return true;
                    },
                    dialog => Ui.Text(dialog, "timeZoneTextBox") == "-00:30");
            }
        }

        /// <summary>
        /// A negative zone with minutes, DST and the region are written by Set and come back by Get.
        /// </summary>
        [Fact]
        public void ZoneDstAndRegionRoundTrip()
        {
            using (Device device = new Device())
            {
                string unitedStates = null;
                Ui.Steps<TimeForm>("timeButton", dialog => Ui.Field<ComboBox>(dialog, "regionComboBox").Text.Contains("(DE,")
                        && Ui.Field<SpinEdit>(dialog, "hourSpinEdit").Value == 1 && Ui.Field<Button>(dialog, "setButton").Enabled,
                    dialog =>
                    {
                        ComboBox region = Ui.Field<ComboBox>(dialog, "regionComboBox");
                        unitedStates = (string)region.Items[region.FindString("United States")];
                        region.Text = unitedStates;
                        // Hours and minutes carry the same sign and add up: -3 × 3600 - 30 × 60 =
                        // -12600 seconds.
                        Ui.Field<SpinEdit>(dialog, "hourSpinEdit").Value = -3;
                        Ui.Field<SpinEdit>(dialog, "minSpinEdit").Value = -30;
                        Ui.Field<CheckBox>(dialog, "dstEnabledCheckBox").Checked = false;
                        Ui.Click(dialog, "setButton");
                        return true;
                    },
                    dialog => device.Registers[65125] == 0xFFFF && device.Registers[65126] == unchecked((ushort)-12600)
                        && device.Registers[65127] == 0 && device.Registers[65128] == 0x5553,
                    dialog =>
                    {
                        // Sets every field to other values, so Get must read all four back from
                        // the registers.
                        Ui.Field<ComboBox>(dialog, "regionComboBox").Text = "";
                        Ui.Field<SpinEdit>(dialog, "hourSpinEdit").Value = 5;
                        Ui.Field<SpinEdit>(dialog, "minSpinEdit").Value = 0;
                        Ui.Field<CheckBox>(dialog, "dstEnabledCheckBox").Checked = true;
                        Ui.Click(dialog, "getButton");
                        return true;
                    },
                    dialog => Ui.Field<ComboBox>(dialog, "regionComboBox").Text == unitedStates
                        && Ui.Field<SpinEdit>(dialog, "hourSpinEdit").Value == -3 && Ui.Field<SpinEdit>(dialog, "minSpinEdit").Value == -30
                        && !Ui.Field<CheckBox>(dialog, "dstEnabledCheckBox").Checked);
            }
        }

        [Fact]
        public void SntpSettingsStatusAndCommands()
        {
            using (Device device = new Device())
            {
                // With 64999 at 0xFFFF the module check box must show checked; unchecking it later
                // writes 0 there.
                device.Registers[64999] = 0xFFFF;
                // Server names are compared with trailing NUL characters trimmed.
                Ui.Steps<TimeForm>("timeButton", dialog => Ui.Text(dialog, "server2TextBox").TrimEnd('\0') == "time.example.net"
                        && Ui.Text(dialog, "periodTextBox") == "3600" && Ui.Field<CheckBox>(dialog, "useSynchronizationModuleCheckBox").Checked
                        && Ui.Text(dialog, "serverTextBox").TrimEnd('\0') == "pool.ntp.org" && Ui.Text(dialog, "timeDifferenceTextBox") == "+0 00:00:02"
                        && Ui.Field<Panel>(dialog, "synchronizePanel").BackColor == Color.Lime && Ui.Text(dialog, "startStopButton") == FormStrings.strStop,
                    dialog =>
                    {
                        Ui.Field<TextBox>(dialog, "server2TextBox").Text = "ntp.test.org";
                        Ui.Field<TextBox>(dialog, "periodTextBox").Text = "60";
                        Ui.Field<CheckBox>(dialog, "useSynchronizationModuleCheckBox").Checked = false;
                        Ui.Click(dialog, "internetTimeSetButton");
                        return true;
                    },
                    dialog => device.Registers[64916] == 0x6E74 && device.Registers[64922] == 0 && device.Registers[64965] == 60000
                        && device.Registers[64966] == 0 && device.Registers[64967] == 1 && device.Registers[64999] == 0,
                    dialog =>
                    {
                        Ui.Click(dialog, "startStopButton");
                        Ui.Click(dialog, "updateNowButton");
                        return true;
                    },
                    dialog => device.Registers[64990] == 0 && device.Registers[64991] == 1);
            }
        }

        [Fact]
        public void APeriodUnder15SecondsIsRefused()
        {
            using (new Device())
            {
                Ui.Steps<TimeForm>("timeButton", dialog => Ui.Text(dialog, "periodTextBox") == "3600",
                    dialog =>
                    {
                        TextBox period = Ui.Field<TextBox>(dialog, "periodTextBox");
                        ErrorProvider error = Ui.Field<ErrorProvider>(dialog, "errorProvider");
                        period.Text = "14";
                        // 15 is the lowest period accepted and int.MaxValue the highest named in
                        // the message. 14 fails validation and sets the error text, while 15
                        // passes and clears it to an empty string.
                        Assert.False(dialog.ValidateChildren());
                        Assert.Equal(FormStrings.strIntFrom + "15" + FormStrings.strIntTo + int.MaxValue, error.GetError(period));
                        period.Text = "15";
                        Assert.True(dialog.ValidateChildren());
                        Assert.Equal("", error.GetError(period));
                        return true;
                    });
            }
        }

        /// <summary>
        /// Stopping the device while Time is open drops the link; starting it again brings the
        /// link and the clock back.
        /// </summary>
        [Fact]
        public void TheLinkComesBackWhenTheDeviceRestarts()
        {
            using (Device device = new Device())
            {
                // Kept so the Device can be started again on the same port.
                int port = device.Simulator.Port;
                Ui.Steps<TimeForm>("timeButton", dialog => Ui.Field<Panel>(dialog, "ledPanel").BackColor == Color.Lime && Ui.Text(dialog, "utcTimeTextBox") != "",
                    dialog =>
                    {
                        device.Simulator.Stop();
                        return true;
                    },
                    dialog => Ui.Field<Panel>(dialog, "ledPanel").BackColor == Color.Gray,
                    dialog =>
                    {
                        // Moves the stored clock forward 60 seconds while the Device is stopped,
                        // so the match below shows a fresh read after the restart rather than the
                        // text shown before.
                        device.Registers[65111] += 60;
                        device.Simulator.Start(port);
                        return true;
                    },
                    dialog => Ui.Field<Panel>(dialog, "ledPanel").BackColor == Color.Lime
                        && Ui.Text(dialog, "utcTimeTextBox") == Seconds(device.Registers, 65110));
            }
        }
    }
}
