/*
 * Sends one syslog-style line over UDP to port 514 of a given host, with no reply and no retry.
 * The text is the priority name, a timestamp, the local host name and the body, encoded as ASCII.
 * A null or very short address falls back to the first address of the local host.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Diagnostics;
using System.Net.NetworkInformation;

namespace Utils.SysLogSender
{
	public class Sender
	{
		private static string machine = Dns.GetHostName() + " ";
		private static string sysLogIpAddress;
		private static System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
		public enum PriorityType {
			   Emergency = 0,
			   Alert,
			   Critical,
			   Error,
			   Warning,
			   Notice,
			   Informational,
			   Debug
		};

		private Sender()
		{
			sysLogIpAddress = Dns.GetHostEntry(Dns.GetHostName()).AddressList[0].ToString();
		}
		public static string SysLogIpAddress
		{
			get{return sysLogIpAddress;}
			set{sysLogIpAddress=value;}
		}
		public static void Send(string ipAddress, string body)
		{
			// Fewer than five characters counts as no address, so "abc" also sends to the local
			// machine.
			if(ipAddress == null || ipAddress.Length < 5)
				ipAddress = Dns.GetHostEntry(Dns.GetHostName()).AddressList[0].ToString();
			Send(ipAddress, PriorityType.Warning, DateTime.Now, body);
		}
		public static void Send(string ipAddress, PriorityType priority, DateTime time, string body)
		{
			if(ipAddress == null || ipAddress.Length < 5)
				ipAddress = Dns.GetHostEntry(Dns.GetHostName()).AddressList[0].ToString();
			// Each call has a client of its own, so concurrent calls from different threads do
			// not close each other's client.
			UdpClient udp = new UdpClient(ipAddress, 514);
			byte[] sendbytes;

			// The priority goes out by name, as in "Warning: ", not as its number; ASCIIEncoding
			// turns any non-ASCII character of the body into '?'.
			string[] strings = {
					priority.ToString() + ": ", 
					time.ToString("yy-MM-dd HH:mm:ss.fff "),
					machine,
					body};

			sendbytes=ascii.GetBytes(String.Concat(strings));
			try
			{
				udp.Send(sendbytes, sendbytes.Length);
			}
			finally
			{
				udp.Close();
			}
		}
	}
}
