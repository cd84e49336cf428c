/*
 * Sends log messages to a file writer, a syslog server over UDP, or both, as chosen by application
 * settings read once in the constructor. The constructor creates each enabled sink and resolves
 * the syslog server from a literal IP address or a DNS name. If neither works, it shows an error
 * box and leaves syslog off. Each SendMessage overload forwards to whichever sinks exist, filling
 * in Debug level or uint.MaxValue as the pid when those are omitted.
 */
using System;
using System.Net;
using System.Windows.Forms;
using Common.Logging;

namespace Downloader
{
    public class Logger
    {
        /// <summary>
        /// Stays null unless syslog is enabled and the server address resolves, so every send
        /// checks it first.
        /// </summary>
        private SyslogSender.Syslog sl;
        private LogWriter lw;
        /// <summary>
        /// Set only when the syslog sender is created, and read only by SendSyslog.
        /// </summary>
        private bool rfc3164;

        public Logger()
        {
            this.sl = null;
            this.lw = null;

            if (Properties.Settings.Default.LogFile)
                this.lw = LogWriter.Instance;

            if (Properties.Settings.Default.LogSyslog)
            {
                // A null list entry makes Parse throw ArgumentNullException, which is caught below
                // and turns syslog off.
                string syslogServer = Properties.Settings.Default.SyslogServer[Properties.Settings.Default.SyslogServerIndex];
                IPAddress addr;
                try
                {
                    addr = IPAddress.Parse(syslogServer);
                }
                catch (ArgumentNullException) { addr = IPAddress.None; }
                catch (FormatException)
                {
                    try
                    {
                        // The string is not a literal IP address, so it is looked up as a host
                        // name and the first address is taken; any lookup failure turns syslog
                        // off.
                        addr = Dns.GetHostEntry(syslogServer).AddressList[0];
                    }
                    catch (Exception) { addr = IPAddress.None; }
                }

                if (addr != IPAddress.None)
                {
                    this.sl = new SyslogSender.Syslog(new SyslogSender.SenderUdp(new IPEndPoint(addr, 514)));
                    this.sl.AppName = "ApplicationName";
                    this.sl.ProcID = "ProcessID";
                    this.rfc3164 = Properties.Settings.Default.RFC3164;
                }
                else
                    MessageBox.Show("Logger.\nSet Syslog Server Address!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The file writer gets only the tag, the message and the flush flag, never the level or
        /// the pid.
        /// </summary>
        public void SendMessage(SyslogSender.Level level, string tag, uint pid, string message, bool flush = false)
        {
            if (this.sl != null)
            {
                SendSyslog(level, tag, pid, message);
            }

            if (this.lw != null)
            {
                this.lw.WriteToLog(tag, message, flush);
            }
        }

        /// <summary>
        /// With no pid given, uint.MaxValue is passed on in its place.
        /// </summary>
        public void SendMessage(SyslogSender.Level level, string tag, string message, bool flush = false)
        {
            if (this.sl != null)
            {
                SendSyslog(level, tag, uint.MaxValue, message);
            }

            if (this.lw != null)
            {
                this.lw.WriteToLog(tag, message, flush);
            }
        }

        /// <summary>
        /// With no level given, Debug is used.
        /// </summary>
        public void SendMessage(string tag, uint pid, string message, bool flush = false)
        {
            if (this.sl != null)
            {
                SendSyslog(SyslogSender.Level.Debug, tag, pid, message);
            }

            if (this.lw != null)
            {
                this.lw.WriteToLog(tag, message, flush);
            }
        }

        public void SendMessage(string tag, string message, bool flush = false)
        {
            if (this.sl != null)
            {
                SendSyslog(SyslogSender.Level.Debug, tag, uint.MaxValue, message);
            }

            if (this.lw != null)
            {
                this.lw.WriteToLog(tag, message, flush);
            }
        }

        /// <summary>
        /// Sends in the format chosen in Settings: RFC 3164 with tag and pid, or RFC 5424 with the
        /// tag as message ID, its spaces made '_' since a message ID is one word.
        /// </summary>
        private void SendSyslog(SyslogSender.Level level, string tag, uint pid, string message)
        {
            if (this.rfc3164)
                this.sl.SendMessage(level, SyslogSender.Facility.Local0, tag, pid, message);
            else
                this.sl.SendMessage(level, SyslogSender.Facility.Local0, tag.Replace(' ', '_'), message);
        }

        /// <summary>
        /// True if the constructor set up at least one sink.
        /// </summary>
        public bool isEnabled()
        {
            return this.lw != null || this.sl != null;
        }
    }
}
