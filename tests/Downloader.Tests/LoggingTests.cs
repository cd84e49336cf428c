using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using DevExpress.XtraEditors;
using Downloader.Properties;
using Xunit;

namespace Downloader.Tests
{
    public class LoggingTests : IDisposable
    {
        public LoggingTests()
        {
            Device.UseEthernet(502, 1);
            Settings.Default.SearchPath = Path.GetTempPath();
        }

        public void Dispose()
        {
            Settings.Default.LogFile = false;
            Settings.Default.LogSyslog = false;
            Settings.Default.RFC3164 = true;
        }

        /// <summary>
        /// Opens and closes Search Directory from a main window built with the settings as they are.
        /// </summary>
        private static void OpenAndCloseADialog()
        {
            Ui.Run(() =>
            {
                using (MainForm main = new MainForm())
                {
                    main.Show();
                    Ui.Dialog<SearchDirectoryForm>(main, "searchDirectoryButton", dialog => true);
                }
            });
        }

        private static string LogFile()
        {
            using (FileStream stream = new FileStream(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Downloader.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return new StreamReader(stream).ReadToEnd();
            }
        }

        [Fact]
        public void WithLogFileOnTheDialogsWriteToTheLogFile()
        {
            Settings.Default.LogFile = true;
            OpenAndCloseADialog();
            Assert.Matches(@"\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3} SearchDirectory: Form Load\.\n.*SearchDirectory: Form Closing\.", LogFile());
        }

        /// <summary>
        /// With Syslog on, the messages go by UDP to port 514 of the server in Settings, in the
        /// format chosen there.
        /// </summary>
        [Theory]
        [InlineData(true, @"^<135>[A-Z][a-z]{2} \d\d \d\d:\d\d:\d\d +\S+ SearchDirectory: Form Load\.$")]
        [InlineData(false, @"^<135>1 \d{4}-\d\d-\d\dT\d\d:\d\d:\d\d\.\d{6}[+-]\d\d:\d\d \S+ ApplicationName ProcessID SearchDirectory - \uFEFFForm Load\.$")]
        public void WithSyslogOnMessagesReachTheServerInTheChosenFormat(bool rfc3164, string form)
        {
            Settings.Default.LogSyslog = true;
            Settings.Default.SyslogServer = new StringCollection { "127.0.0.1" };
            Settings.Default.SyslogServerIndex = 0;
            Settings.Default.RFC3164 = rfc3164;
            Settings.Default.RFC5424 = !rfc3164;
            List<string> received = new List<string>();
            using (UdpClient server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 514)))
            {
                OpenAndCloseADialog();
                server.Client.ReceiveTimeout = 2000;
                IPEndPoint from = null;
                received.Add(Encoding.UTF8.GetString(server.Receive(ref from)));
            }
            Assert.Matches(form, received[0]);
        }

        /// <summary>
        /// A syslog server name that does not resolve gives the Logger's message when Settings
        /// closes with OK, and the log file still gets the messages.
        /// </summary>
        [Fact]
        public void AnUnresolvableSyslogServerIsReportedAndTheLogFileStillWorks()
        {
            Settings.Default.LogFile = true;
            Ui.Run(() =>
            {
                using (MainForm main = new MainForm())
                {
                    main.Show();
                    Ui.Dialog<SettingsForm>(main, "settingsButton", dialog =>
                    {
                        Ui.Check(dialog, "syslogCheckBox");
                        Ui.Field<MRUEdit>(dialog, "syslogServerMruEdit").Text = "no-such-host.invalid";
                        dialog.ValidateChildren();
                        Ui.Click(dialog, "okButton");
                        return true;
                    });
                    Assert.Equal(new[] { "Logger.\nSet Syslog Server Address!" }, Ui.Messages);
                    Assert.True(main.log.isEnabled());
                    main.log.SendMessage("Test", "after the syslog error", true);
                }
            });
            Assert.Contains("Test: after the syslog error", LogFile());
        }
    }
}
