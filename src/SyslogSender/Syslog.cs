/*
 * Builds syslog lines and hands the bytes to a Sender. The overload taking a tag and pid builds a
 * BSD-style line with an English month timestamp and ASCII text. The overload taking a message ID
 * builds an RFC 5424 line with version, offset timestamp, app name, process id, nil structured
 * data and UTF-8 text. Both compute the priority as facility times 8 plus level and look up the
 * host name for every message. Send failures are swallowed, and only the first three across both
 * overloads show a message box.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Threading;
using System.Text;

namespace SyslogSender
{
    public class Syslog
    {
        private const string NILVALUE = "-";
        public const int VERSION = 1;

        private Sender transport;

        public string AppName { get; set; }
        public string ProcID { get; set; }

        private int errorCnt = 3;

        public Syslog(Sender transport)
        {
            this.transport = transport;
        }

        /// <summary>
        /// With (int)facility 4 and (int)level 2 the priority is 34, written "&lt;34&gt;".
        /// </summary>
        private byte[] ConstructMessage(Level level, Facility facility, string tag, uint pid = uint.MaxValue, string message = "")
        {
            //Calc priority
            int priVal = ((int)facility * 8 + (int)level);
            string priStr = string.Format("<{0}>", priVal);

            //Time Stamp
            string timeStr = DateTime.Now.ToString("MMM dd HH:mm:ss");
            CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;
            // The culture is switched to en-US around the formatting so MMM yields English month
            // abbreviations, then restored.
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            timeStr = DateTime.Now.ToString("MMM dd HH:mm:ss");
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;

            //Host
            string hostStr = Dns.GetHostEntry(Dns.GetHostName()).HostName;

            // The priority is followed directly by the timestamp, then a space, the host and a
            // trailing space.
            string header = string.Format("{0}{1} {2} ", priStr, timeStr, hostStr);

            //TAG + PID
            string tagPidStr;
            // uint.MaxValue means no pid: tag "app" gives "app: ", and pid 42 gives "app[42]: ".
            if (pid == uint.MaxValue)
            {
                tagPidStr = string.Format("{0}: ", tag);
            }
            else
            {
                tagPidStr = string.Format("{0}[{1}]: ", tag, pid);
            }

            List<byte> data = new List<byte>();

            data.AddRange(System.Text.Encoding.ASCII.GetBytes(header));
            data.AddRange(System.Text.Encoding.ASCII.GetBytes(tagPidStr));
            
            // An empty message adds nothing after the tag; ASCII encoding turns non-ASCII
            // characters into '?'.
            if (message != "")
            {
                data.AddRange(System.Text.Encoding.ASCII.GetBytes(message));
            }

            return data.ToArray();
        }

        public void SendMessage(Level level, Facility facility, string tag, uint pid = uint.MaxValue, string message = "")
        {
            try
            {
                transport.SendMessage(ConstructMessage(level, facility, tag, pid, message));
            }
            catch (Exception e)
            {
                // errorCnt is shared by both overloads and only counts down, so after three shown
                // errors later failures pass silently.
                if (errorCnt > 0)
                {
                    System.Windows.Forms.MessageBox.Show("Exception: " + e.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    errorCnt--;
                }
            }
        }

        /// <summary>
        /// Construct a message in RFC 5424 format.
        /// https://tools.ietf.org/html/rfc5424
        /// </summary>
        private byte[] ConstructMessage(Level level, Facility facility, string messageID, string message = "")
        {
            //Calc priority
            int priVal = ((int)facility * 8 + (int)level);

            // Blank fields fall back: app name to "-", process id to the current process's id,
            // message ID to "-". The timestamp has six fraction digits and an offset in the form
            // +hh:mm.
            string header;
            {
                string priStr = string.Format("<{0}>", priVal);

                //Time Stamp has the least restrictive requirements.
                //https://tools.ietf.org/html/rfc5424#section-6.2.3
                string timeStr = new DateTimeOffset(DateTime.Now, TimeZoneInfo.Local.GetUtcOffset(DateTime.Now)).ToString("yyyy-MM-ddTHH:mm:ss.ffffffzzz");

                //Host
                string hostStr = Dns.GetHostEntry(Dns.GetHostName()).HostName;

                //APP-NAME
                string appNameStr = (!String.IsNullOrWhiteSpace(this.AppName)) ? this.AppName : NILVALUE;

                //procID
                string procIDStr = (!String.IsNullOrWhiteSpace(this.ProcID)) ? this.ProcID : Process.GetCurrentProcess().Id.ToString();

                //MSGID
                string messageIDStr = (!String.IsNullOrWhiteSpace(messageID)) ? messageID : NILVALUE;

                // With priority 34, AppName and ProcID unset and message ID "START", the header
                // reads "<34>1", the timestamp, the host, "-", the process id and "START",
                // separated by single spaces.
                header = string.Format("{0}{1} {2} {3} {4} {5} {6}", priStr, VERSION, timeStr, hostStr, appNameStr, procIDStr, messageIDStr);
            }

            //Structrued Data
            string structuredData = NILVALUE;

            List<byte> buffer = new List<byte>();

            buffer.AddRange(System.Text.Encoding.ASCII.GetBytes(header));
            buffer.AddRange(System.Text.Encoding.ASCII.GetBytes(" "));
            buffer.AddRange(System.Text.Encoding.ASCII.GetBytes(structuredData));

            // An empty message leaves the line ending at the nil structured data.
            if (message != "")
            {
                buffer.AddRange(new byte[] { 0x20, 0xEF, 0xBB, 0xBF }); //MSG starts with BOM (UTF-8), see https://tools.ietf.org/html/rfc5424#section-6.4
                buffer.AddRange(System.Text.Encoding.UTF8.GetBytes(message));
            }

            return buffer.ToArray();
        }

        /// <summary>
        /// Same failure handling as the other overload.
        /// </summary>
        public void SendMessage(Level level, Facility facility, string messageId, string message = "")
        {
            try
            {
                transport.SendMessage(ConstructMessage(level, facility, messageId, message));
            }
            catch (Exception e)
            {
                if (errorCnt > 0)
                {
                    System.Windows.Forms.MessageBox.Show("Exception: " + e.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    errorCnt--;
                }
            }
        }
    }
}
