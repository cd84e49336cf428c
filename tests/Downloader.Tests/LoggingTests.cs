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
        private readonly Device device = new Device();

        public void Dispose()
        {
            device.Dispose();
            Settings.Default.LogFile = false;
            Settings.Default.LogSyslog = false;
            Settings.Default.RFC3164 = true;
        }

        /// <summary>
        /// Runs Read Info, which closes by itself, from a main window built with the settings as
        /// they are; then runs after while that window is still open.
        /// </summary>
        private static void OpenAndCloseADialog(Action after = null)
        {
            Ui.Run(() =>
            {
                using (MainForm main = new MainForm())
                {
                    main.Show();
                    Ui.Dialog<ReadInfoForm>(main, "readInfoButton", dialog => false, 20);
                    if (after != null)
                    {
                        after();
                    }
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

        /// <summary>
        /// A dialog's lines are in the file once it has closed, while the program keeps running.
        /// </summary>
        [Fact]
        public void WithLogFileOnTheDialogsWriteToTheLogFile()
        {
            Settings.Default.LogFile = true;
            string log = null;
            OpenAndCloseADialog(() => log = LogFile());
            Assert.Matches(@"\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3} Read Info: Form Load\.\n(.*\n)*.*Read Info: On Close Event\n", log);
        }

        /// <summary>
        /// With Syslog on, the messages go by UDP to port 514 of the server in Settings, in the
        /// format chosen there: each header field, one space apart, for a tag with a space.
        /// </summary>
        [Theory]
        [InlineData(true, new[] { "<135>[A-Z][a-z]{2}", @"\d\d", @"\d\d:\d\d:\d\d", @"\S+", @"Read Info: Form Load\." })]
        [InlineData(false, new[] { "<135>1", @"\d{4}-\d\d-\d\dT\d\d:\d\d:\d\d\.\d{6}[+-]\d\d:\d\d", @"\S+", "ApplicationName", "ProcessID", "Read_Info", "-", @"\uFEFFForm Load\." })]
        public void WithSyslogOnMessagesReachTheServerInTheChosenFormat(bool rfc3164, string[] fields)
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
            string[] header = received[0].Split(new[] { ' ' }, fields.Length);
            Assert.Equal(fields.Length, header.Length);
            for (int i = 0; i < fields.Length; i++)
            {
                Assert.Matches("^" + fields[i] + "$", header[i]);
            }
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
