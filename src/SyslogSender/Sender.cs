/*
 * Base for syslog transports: each delivers one fully built message as bytes.
 */
using System.Net.Sockets;

namespace SyslogSender
{
    public abstract class Sender
    {
        internal abstract void SendMessage(byte[] data);
    }
}
