/*
 * Opens Read Info from the main window with a Device under several link setups, then checks the
 * text the main window shows afterwards. The ReadInfo helper runs the whole exchange inside Ui.Run
 * and returns the infoTextBox text. Through its out parameter it also reports the time Ui.Dialog
 * measured, which each test bounds to show the dialog ended without the step closing it.
 */
using System;
using Xunit;

namespace Downloader.Tests
{
    public class ReadInfoTests
    {
        /// <summary>
        /// Works through the locals info and took because C# does not let a lambda assign an out
        /// parameter, so open is set from took only after Ui.Run returns. The text is read after
        /// Ui.Dialog returns, while the main window still exists.
        /// </summary>
        private static string ReadInfo(int seconds, Func<ReadInfoForm, bool> step, out TimeSpan open)
        {
            string info = null;
            TimeSpan took = TimeSpan.Zero;
            Ui.Run(() =>
            {
                using (MainForm main = new MainForm())
                {
                    main.Show();
                    took = Ui.Dialog(main, "readInfoButton", step, seconds);
                    info = Ui.Text(main, "infoTextBox");
                }
            });
            open = took;
            return info;
        }

        [Fact]
        public void TheNineValuesReachTheMainWindow()
        {
            using (new Device())
            {
                TimeSpan open;
                // The step always returns false, so reaching the check below within 20 seconds
                // shows the dialog closed on its own.
                string info = ReadInfo(20, dialog => false, out open);
                Assert.True(open < TimeSpan.FromSeconds(20), "Read Info did not close by itself.");
                // Nine lines joined by CRLF, with none after the last.
                Assert.Equal("Name: SIM-CTRL-01\r\nVersion: 1.23\r\nSerial Number: 20261234\r\nBuild: Build 2026-12-01 14:00\r\n"
                    + "GUID: 3F2504E0-4F89-11D3-9A0C-0305E82C3301\r\nStatus: Running\r\nProgram CRC: 0xBEEF\r\n"
                    + "CPU Program Length: 123456\r\nCPU Program CRC: 0xBEEF", info);
            }
        }

        [Fact]
        public void TheValuesComeOverTheSerialLinkToo()
        {
            using (Device device = new Device())
            {
                device.UseSerial();
                TimeSpan open;
                string info = ReadInfo(20, dialog => false, out open);
                Assert.Contains("Name: SIM-CTRL-01\r\nVersion: 1.23\r\n", info);
                Assert.Contains("CPU Program CRC: 0xBEEF", info);
            }
        }

        /// <summary>
        /// The device answers only its own unit ID: every read times out and the dialog closes
        /// with no values.
        /// </summary>
        [Fact]
        public void AWrongUnitIdEndsInTheTimeoutPath()
        {
            using (Device device = new Device())
            {
                // Unit ID 7 instead of the 1 passed elsewhere in these tests, so the expected info
                // text is empty.
                Device.UseEthernet(device.Simulator.Port, 7);
                TimeSpan open;
                string info = ReadInfo(30, dialog => false, out open);
                Assert.True(open < TimeSpan.FromSeconds(30), "Read Info did not close by itself.");
                Assert.Equal("", info);
            }
        }

        [Fact]
        public void CancelWhileTheDeviceIsStoppedCloses()
        {
            int port;
            // Only the port is kept; the Device is disposed before Read Info opens, so the dialog
            // runs against the port of a Device already disposed.
            using (Device device = new Device())
            {
                port = device.Simulator.Port;
            }
            Device.UseEthernet(port, 1);
            bool clicked = false;
            TimeSpan open;
            ReadInfo(30, dialog =>
            {
                // The flag limits Cancel to one click however often the step is called.
                if (!clicked)
                {
                    Ui.Click(dialog, "readCancelButton");
                    clicked = true;
                }
                return false;
            }, out open);
            Assert.True(open < TimeSpan.FromSeconds(30), "Cancel did not close Read Info.");
        }
    }
}
