/*
 * Sends each syslog message as a single UDP datagram to SyslogServer, optionally from a given
 * local endpoint.
 */
using System.Net;
using System.Net.Sockets;

namespace SyslogSender
{
    public class SenderUdp : Sender
    {
        private UdpClient client = null;
        public IPEndPoint SyslogServer { get; set; }

        public SenderUdp(IPEndPoint local, IPEndPoint syslogServer)
        {
            client = new UdpClient(local);
            this.SyslogServer = syslogServer;
        }
        public SenderUdp( IPEndPoint syslogServer)
        {
            client = new UdpClient();
            this.SyslogServer = syslogServer;
        }

        ~SenderUdp()
        {
            // A constructor that threw leaves no client to close.
            if (client != null)
            {
                client.Close();
            }
        }

        internal override void SendMessage(byte[] data)
        {
            // The destination is read on every send, so setting SyslogServer redirects later
            // messages.
            client.Send(data, data.Length, SyslogServer);
        }
    }
}
