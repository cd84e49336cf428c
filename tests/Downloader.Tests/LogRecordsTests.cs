/*
 * Drives the log records dialog against the in-process device simulator, whose seeded data holds
 * the three records the tests expect. Each test opens the dialog from the main window's button
 * through Ui.Steps, with steps that read the dialog's boxes and the device's holding registers.
 * One test delays the device's answer to show that the dialog's polling gets past a timeout.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Downloader.Properties;
using Xunit;

namespace Downloader.Tests
{
    public class LogRecordsTests
    {
        /// <summary>
        /// The text is read with CRLF turned into LF, so the expected strings can use \n alone.
        /// </summary>
        private static string Log(LogRecordsForm dialog)
        {
            return Ui.Text(dialog, "logRecordsRichTextBox").Replace("\r\n", "\n");
        }

        /// <summary>
        /// The three records are paged in, the 300-byte one with its continuation read, in HEX;
        /// the mode chosen is kept, and the next time they print in ASCII.
        /// </summary>
        [Fact]
        public void RecordsArePrintedInHexThenAscii()
        {
            using (new Device())
            {
                // HEX is set first, so the first opening starts in hex mode whatever an earlier
                // run left behind.
                Settings.Default.LogRecordsTextMode = "HEX";
                string hex = null;
                Ui.Steps<LogRecordsForm>("logRecordsButton", dialog =>
                {
                    hex = Log(dialog);
                    // The 300-byte record counts up from 00 and wraps after FF: 256 bytes 00 to
                    // FF, then 44 more, 00 to 2B. A text ending in 28 29 2A 2B therefore means the
                    // whole record, continuation included, is shown.
                    return Ui.Text(dialog, "indexTextBox") == "3" && hex.EndsWith("28 29 2A 2B");
                },
                dialog =>
                {
                    Ui.Field<RadioButton>(dialog, "asciiRadioButton").Checked = true;
                    return true;
                });
                // Each record prints a time, then its index, length and direction, then its bytes.
                // The second time also carries the gap since the first: 02:03.789 minus 02:03.456
                // gives +00:00.333.
                Assert.StartsWith("02:03.456\nIndex=0, Length=8, TX\n01 03 00 00 00 0A C5 CD\n02:03.789 +00:00.333\nIndex=1, Length=15, RX\n02 48 65", hex);
                Assert.Contains("\nIndex=2, Length=300, RX\n00 01 02 03 ", hex);
                Assert.Contains(" F0 F1 F2 F3 F4 F5 F6 F7 F8 F9 FA FB FC FD FE FF 00 01 02 ", hex);
                // Choosing ASCII in the dialog is written back to the settings, so the next
                // opening uses it.
                Assert.Equal("ASCII", Settings.Default.LogRecordsTextMode);

                string ascii = null;
                Ui.Steps<LogRecordsForm>("logRecordsButton", dialog =>
                {
                    ascii = Log(dialog);
                    // In ASCII the same last four bytes, 0x28 to 0x2B, read ()*+.
                    return Ui.Text(dialog, "indexTextBox") == "3" && ascii.EndsWith("()*+");
                });
                // Control bytes print as their names in angle brackets, and bytes above 0x7F print
                // as <0x..>.
                Assert.Contains("Index=0, Length=8, TX\n<SOH><ETX><NUL><NUL><NUL><LF><0xC5><0xCD>\n", ascii);
                Assert.Contains("Index=1, Length=15, RX\n<STX>Hello meter<CR><LF><ETX>\n", ascii);
            }
        }

        [Fact]
        public void SetDisableEnableClearSaveAndClearTheView()
        {
            using (Device device = new Device())
            {
                // A unique temp path for the RTF file the save step writes; the file is deleted
                // when the test ends.
                string saved = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".rtf");
                Ui.SaveAs = saved;
                // The meter type text may carry trailing NUL characters, which are trimmed before
                // the comparison.
                Ui.Steps<LogRecordsForm>("logRecordsButton", dialog => Ui.Text(dialog, "heatMeterTypeTextBox").TrimEnd('\0') == "HM-TEST"
                        && Ui.Text(dialog, "indexTextBox") == "3",
                    dialog =>
                    {
                        Ui.Field<SpinEdit>(dialog, "meterNumberSpinEdit").Value = 5;
                        Ui.Field<CheckBox>(dialog, "stopIfBufferFullCheckBox").Checked = true;
                        // After Set, the next step waits for registers 64202 and 64203 to hold 1
                        // and 5, matching the checked box and the number 5.
                        Ui.Click(dialog, "setButton");
                        return true;
                    },
                    dialog => device.Registers[64202] == 1 && device.Registers[64203] == 5,
                    dialog =>
                    {
                        // Disable is expected to put 1 in register 64201, turn the button text
                        // into Enable and check the disabled box.
                        Ui.Click(dialog, "logDisableButton");
                        return true;
                    },
                    dialog => device.Registers[64201] == 1 && Ui.Text(dialog, "logDisableButton") == "Enable"
                        && Ui.Field<CheckBox>(dialog, "logDisabledCheckBox").Checked,
                    dialog =>
                    {
                        Ui.Click(dialog, "logDisableButton");
                        // Enabling again puts 0 back in 64201, and clearing the records is
                        // expected to leave 1 in 64230.
                        Ui.Click(dialog, "clearLogRecordsButton");
                        return true;
                    },
                    dialog => device.Registers[64201] == 0 && device.Registers[64230] == 1 && Ui.Text(dialog, "logDisableButton") == "Disable",
                    dialog =>
                    {
                        Ui.Click(dialog, "saveButton");
                        // The saved file must be RTF and must hold the long record's header line.
                        Assert.StartsWith("{\\rtf", File.ReadAllText(saved));
                        Assert.Contains("Index=2, Length=300, RX", File.ReadAllText(saved));
                        Ui.Click(dialog, "clearButton");
                        // Clear empties only the view; this step holds once the log text is empty.
                        return Log(dialog) == "";
                    });
                File.Delete(saved);
            }
        }
    
        /// <summary>
        /// A request of the record drain that times out does not end the polling: a later tick
        /// fetches the records.
        /// </summary>
        [Fact]
        public void ATimedOutRecordRequestLetsThePollingGoOn()
        {
            using (Device device = new Device())
            {
                bool late = true;
                device.Simulator.DataStore.HoldingRegistersWritten += (sender, e) =>
                {
                    // The first record index write is answered after the timeout.
                    if (late)
                    {
                        // The flag is cleared before sleeping, so only the first write is held up.
                        late = false;
                        // 1500 ms is well beyond the 300 ms Ethernet timeout that Device writes
                        // into the settings.
                        Thread.Sleep(1500);
                    }
                };
                // The dialog still reaching index 3 shows that polling went on after the timed-out
                // request.
                Ui.Steps<LogRecordsForm>("logRecordsButton", dialog => Ui.Text(dialog, "indexTextBox") == "3");
                // late being false proves that the delayed write took place.
                Assert.False(late);
            }
        }
    }
}
