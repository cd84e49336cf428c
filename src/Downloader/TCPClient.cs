/*
 * Runs one TCP connection with the asynchronous Begin/End socket calls and reports on it through
 * three events: state changes, received data and completed sends. ConnectToServer resolves the
 * host and starts the connect; its callback sets Connected and starts a read loop. Each completed
 * read copies its bytes out, raises DataReceived and starts the next read, until zero bytes or an
 * error ends the loop. Every state change goes through the ConnectionState setter, which raises
 * its event only on a real change. Send and Disconnect act only while Connected.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Net.Sockets;

namespace Downloader
{
	// State object for receiving data from remote device.
	public class StateObject
	{
		public TcpClient client = null;
		public byte[] buffer = null;
		/// <summary>
		/// For sends this holds the array being written, and buffer then serves only for its
		/// length; reads leave it null and fill buffer instead.
		/// </summary>
		public byte[] pointer = null;
		public StateObject(TcpClient client, int bufferSize)
		{
			this.client = client;
			this.buffer = new byte[bufferSize];
		}
		public StateObject(TcpClient client, int bufferSize, byte[] pointer)
		{
			this.client = client;
			this.buffer = new byte[bufferSize];
			this.pointer = pointer;
		}
	}

	public class AsynchronousTCPClient : IDisposable
	{
		public delegate void ConnectionStatusChangedEventHandler(object sender, ConnectionStatusChangedEventArgs me);
		public delegate void DataReceivedEventHandler(object sender, DataReceivedEventArgs me);
		public delegate void DataSentEventHandler(object sender, DataSentEventArgs me);

		/// <summary>
		/// Handlers can run on the thread that completes an asynchronous connect, read or write,
		/// not only on the thread that called into this class.
		/// </summary>
		public event ConnectionStatusChangedEventHandler connectionStatusChangedEvent;
		public event DataSentEventHandler dataSentEvent;
		public event DataReceivedEventHandler dataReceivedEvent;

		private TcpClient tcpClient;
		private string hostname;
		private int port;
		private bool connected = false;
		private bool disconnecting = false;
		private ConnectionStatus connectionState;
		/// <summary>
		/// errorCode and message describe the latest outcome and are copied into the next
		/// state-change event, which is why each path sets them before it sets ConnectionState.
		/// </summary>
		private int errorCode;
		private string message;
		private Logger _log;

		public ConnectionStatus ConnectionState
		{
			get { return connectionState; }
			private set
			{
				// The event fires only when the value differs, so setting Error twice in a row
				// reports once, carrying the errorCode and message of the first failure.
				bool changed = value != connectionState;
				connectionState = value;
				if(changed)
				{
					OnConnectionStatusChanged(new ConnectionStatusChangedEventArgs(tcpClient, connectionState, errorCode, message));
					if(_log.isEnabled())
						_log.SendMessage("edTCPClient", "Connection State = " + connectionState.ToString(), false);
				}
			}
		}

		public AsynchronousTCPClient()
		{
		}
		public AsynchronousTCPClient(string hostname, int port)
		{
			this.hostname = hostname;
			this.port = port;
			this.errorCode = 0;
			this.message = String.Empty;
			this.ConnectionState = ConnectionStatus.NeverConnected;
		}

		public Logger Log 
		{ 
			get { return _log; }
			set { _log = value; } 
		}
		/// <summary>
		/// Dns.GetHostAddresses runs synchronously on the caller's thread; a name that does not
		/// resolve throws SocketException here and ends in Error without any callback. Every call
		/// makes a new TcpClient and replaces the field.
		/// </summary>
		public void ConnectToServer(string hostname, int port)
		{
			if(_log.isEnabled())
				_log.SendMessage("edTCPClient", "Connect To Server", false);
			try
			{
				errorCode = 0;
				message = String.Empty;
				ConnectionState = ConnectionStatus.Connecting;
				this.tcpClient = new TcpClient(AddressFamily.InterNetwork);
				IPAddress[] ipAddresses = Dns.GetHostAddresses(hostname);

				// All resolved addresses go to BeginConnect, which tries them in turn; the client
				// itself is the async state, so the callback ends and closes this exact instance.
				tcpClient.BeginConnect(ipAddresses, port, new AsyncCallback(ConnectCallback), this.tcpClient);
			}
			catch (SocketException e)
			{
				if(_log.isEnabled())
					_log.SendMessage("edTCPClient", "Connect To Server Socket Exception: " + e.Message, false);
				errorCode = e.ErrorCode;
				message = e.Message;
				ConnectionState = ConnectionStatus.Error;
			}
			catch (Exception e)
			{
				if(_log.isEnabled())
					_log.SendMessage("edTCPClient", "Connect To Server Exception: " + e.Message, false);
				errorCode = 0;
				message = e.Message;
				ConnectionState = ConnectionStatus.Error;
			}
		}
		public void ConnectToServer()
		{
			ConnectToServer(this.hostname, this.port);
		}
		/// <summary>
		/// Outside the Connected state this only logs, so a client that is Connecting or in Error
		/// is neither closed nor reported here.
		/// </summary>
		public void Disconnect(TcpClient client)
		{
			if(_log.isEnabled())
				_log.SendMessage("edTCPClient", "Disconnect", false);
			if(ConnectionState == ConnectionStatus.Connected)
			{
				try
				{
					errorCode = 0;
					message = String.Empty;
					ConnectionState = ConnectionStatus.Disconnecting;
					// reuseSocket is true; the callback receives this.tcpClient as its state, not
					// the client argument, and closes that one.
					client.Client.BeginDisconnect(true, new AsyncCallback(DisconnectCallback), this.tcpClient);
				}
				catch (SocketException e)
				{ 	
					if(_log.isEnabled())
						_log.SendMessage("edTCPClient", "Disconnect Socket Exception: " + e.Message, false);
					// A failed BeginDisconnect closes the client and reports Error, so Connect
					// can start again.
					client.Close();
					errorCode = e.ErrorCode;
					message = e.Message;
					ConnectionState = ConnectionStatus.Error;
				}
				catch(Exception e)
				{
					if(_log.isEnabled())
						_log.SendMessage("edTCPClient", "Disconnect Exception: " + e.Message, false);
					client.Close();
					errorCode = 0;
					message = e.Message;
					ConnectionState = ConnectionStatus.Error;
				}
			}
		}
		/// <summary>
		/// Any failure in EndDisconnect or Close is reported as DisconnectedByHost, not Error, with
		/// the exception's code and text.
		/// </summary>
		private void DisconnectCallback(IAsyncResult ar)
		{
			if(_log.isEnabled())
				_log.SendMessage("edTCPClient", "Disconnect Callback", false);
			try
			{
				// Retrieve the socket from the state object.
				TcpClient client = (TcpClient)ar.AsyncState;
				client.Client.EndDisconnect(ar);
				client.Close();
				client = null;

				errorCode = 0;
				message = String.Empty;
				ConnectionState = ConnectionStatus.DisconnectedByUser;
			}
			catch (SocketException e)
			{
				if(_log.isEnabled())
					_log.SendMessage("edTCPClient", "Connect Callback Socket Exception: " + e.Message, false);
				errorCode = e.ErrorCode;
				message = e.Message;
				ConnectionState = ConnectionStatus.DisconnectedByHost;
			}
			catch (Exception e)
			{
				if(_log.isEnabled())
					_log.SendMessage("edTCPClient", "Connect Callback Exception: " + e.Message, false);
				errorCode = 0;
				message = e.Message;
				ConnectionState = ConnectionStatus.DisconnectedByHost;
			}
		}
		public void Disconnect()
		{
			Disconnect(this.tcpClient);
		}
		private void ConnectCallback(IAsyncResult ar)
		{
			if(_log.isEnabled())
				_log.SendMessage("edTCPClient", "Connect Callback", false);
			try
			{
				// Retrieve the socket from the state object.
				TcpClient client = (TcpClient)ar.AsyncState;
				// Throws here when no address accepted the connection; the catch blocks close the
				// client and report DisconnectedByHost.
				client.EndConnect(ar);
				NetworkStream tcpStream = client.GetStream();

				errorCode = 0;
				message = String.Empty;
				ConnectionState = ConnectionStatus.Connected;

				// The state is Connected before the first read starts, so data or a closed
				// connection is reported after the Connected event.
				StateObject state = new StateObject(client, client.ReceiveBufferSize);
				// One receive buffer of ReceiveBufferSize bytes is reused by every read of this
				// connection's loop.
				tcpStream.BeginRead(state.buffer, 0, state.buffer.Length, new AsyncCallback(ReadCallback), state);
			}
			catch (SocketException e)
			{
				if(_log.isEnabled())
					_log.SendMessage("edTCPClient", "Connect Callback Socket Exception: " + e.Message, false);
				((TcpClient)ar.AsyncState).Close();
				errorCode = e.ErrorCode;
				message = e.Message;
				ConnectionState = ConnectionStatus.DisconnectedByHost;
			}
			catch(Exception e)
			{
				if(_log.isEnabled())
					_log.SendMessage("edTCPClient", "Connect Callback Exception: " + e.Message, false);
				((TcpClient)ar.AsyncState).Close();
				errorCode = 0;
				message = e.Message;
				ConnectionState = ConnectionStatus.DisconnectedByHost;
			}
		}

		protected void OnConnectionStatusChanged(ConnectionStatusChangedEventArgs e)
		{
			if(connectionStatusChangedEvent != null)
				connectionStatusChangedEvent(this, e);
		}
		protected void OnDataSent(DataSentEventArgs e)
		{
			if(dataSentEvent != null)
				dataSentEvent(this, e);
		}
		protected void OnDataReceived(DataReceivedEventArgs e)
		{
			if(dataReceivedEvent != null)
				dataReceivedEvent(this, e);
		}

		/// <summary>
		/// A socket that is no longer connected ends the loop without EndRead or any event; this is
		/// how a disconnect by the user stops it.
		/// </summary>
		private void ReadCallback(IAsyncResult ar)
		{
			if(_log.isEnabled())
				_log.SendMessage("edTCPClient", "Read Callback", false);
			try
			{
				StateObject state = (StateObject)ar.AsyncState;
				if(state.client.Client.Connected == false)
					return;
				NetworkStream tcpStream = state.client.GetStream();

				// EndRead returns 0 once the peer has closed its side; a positive count is how
				// much of state.buffer was filled.
				int numBytes = tcpStream.EndRead(ar);
				if(numBytes > 0)
				{
					if(_log.isEnabled())
						_log.SendMessage("edTCPClient", "Read Callback Bytes Read = " + numBytes.ToString(), false);

					// The copy is needed because the next BeginRead refills state.buffer; with an
					// 8192-byte buffer and 17 bytes read, handlers get their own 17-byte array.
					byte[] buffer = new byte[numBytes];
					Array.Copy(state.buffer, buffer, numBytes);
					OnDataReceived(new DataReceivedEventArgs(state.client, buffer));
					// The next read starts only after the handlers return, so received chunks
					// arrive in order and never overlap.
					tcpStream.BeginRead(state.buffer, 0, state.buffer.Length, new AsyncCallback(ReadCallback), state);
				}
				else //no actual data, connections must have died
				{
					if(_log.isEnabled())
						_log.SendMessage("edTCPClient", "Read Callback Bytes Read = " + numBytes.ToString(), false);

					// The host closed the connection. A close of our own is already Disconnecting.
					if(ConnectionState == ConnectionStatus.Connected)
					{
						state.client.Close();
						ConnectionState = ConnectionStatus.DisconnectedByHost;
					}
				}
			}
			catch(System.IO.IOException IOe)
			{
				if(_log.isEnabled())
					_log.SendMessage("edTCPClient", "Read Callback IOException: " + IOe.Message, false);
				((StateObject)ar.AsyncState).client.Close();
				errorCode = 0;
				message = IOe.Message;
				ConnectionState = ConnectionStatus.Error;
			}
			catch(Exception e)
			{
				if(_log.isEnabled())
					_log.SendMessage("edTCPClient", "Read Callback Exception: " + e.Message, false);
				// A handler that threw, or a stream closed under the read, ends the read loop.
				((StateObject)ar.AsyncState).client.Close();
				errorCode = 0;
				message = e.Message;
				ConnectionState = ConnectionStatus.Error;
			}
		}

		/// <summary>
		/// Bytes are written as given, with no framing; when not Connected they are dropped with
		/// only a log line.
		/// </summary>
		public void Send(byte[] data)
		{
			if(ConnectionState != ConnectionStatus.Connected)
			{
				if(_log.isEnabled())
					_log.SendMessage("edTCPClient", "Send Cannot send data, socket is not connected", false);
				return;
			}
			if(_log.isEnabled())
				_log.SendMessage("edTCPClient", "Send", false);
			try
			{
				NetworkStream tcpStream = tcpClient.GetStream();

				StateObject state = new StateObject(this.tcpClient, data.Length, data);
				// The caller's array itself is written, so its contents should stay unchanged
				// until the DataSent event for it.
				tcpStream.BeginWrite(data, 0, data.Length, new AsyncCallback(cbSendComplete), state);
			}
			catch (System.ObjectDisposedException ODEe)
			{
				// A disposed client or stream is only logged and leaves ConnectionState as it was;
				// InvalidOperationException and IOException move it to Error instead.
				if(_log.isEnabled())
					_log.SendMessage("edTCPClient", "Send ObjectDisposedException: " + ODEe.Message, false);
			}
			catch (System.InvalidOperationException IOe)
			{
				if(_log.isEnabled())
					_log.SendMessage("edTCPClient", "Send InvalidOperationException: " + IOe.Message, false);
				errorCode = 0;
				message = IOe.Message;
				ConnectionState = ConnectionStatus.Error;
			}
			catch (System.IO.IOException IOe)
			{
				if(_log.isEnabled())
					_log.SendMessage("edTCPClient", "Send IOException: " + IOe.Message, false);
				errorCode = 0;
				message = IOe.Message;
				ConnectionState = ConnectionStatus.Error;
			}
			catch (Exception e)
			{
				if(_log.isEnabled())
					_log.SendMessage("edTCPClient", "Send Exception: " + e.Message, false);
			}
		}
		/// <summary>
		/// state.buffer was sized to the sent array and serves here only for its length; the bytes
		/// come from state.pointer, copied so handlers get an array apart from the caller's.
		/// </summary>
		private void cbSendComplete(IAsyncResult ar)
		{
			if(_log.isEnabled())
				_log.SendMessage("edTCPClient", "Callback Send Complete", false);
			try
			{
				StateObject state = (StateObject)ar.AsyncState;
				NetworkStream tcpStream = state.client.GetStream();

				tcpStream.EndWrite(ar);

				byte[] data = new byte[state.buffer.Length];
				Array.Copy(state.pointer, data, state.buffer.Length);
				OnDataSent(new DataSentEventArgs(state.client, data));
			}
			catch(System.IO.IOException IOe)
			{
				// A failure completing the write moves to Error but, unlike a failed read, does
				// not close the client.
				if(_log.isEnabled())
					_log.SendMessage("edTCPClient", "Callback Send Complete IO Exception: " + IOe.Message, false);
				errorCode = 0;
				message = IOe.Message;
				ConnectionState = ConnectionStatus.Error;
			}
			catch (Exception e)
			{
				if(_log.isEnabled())
					_log.SendMessage("edTCPClient", "Callback Send Complete Exception: " + e.Message, false);
			}
		}

		#region IDisposable Members

		/// <summary>
		/// Closes the client made by the last ConnectToServer call and raises no state-change
		/// event.
		/// </summary>
		public void Dispose()
		{
			tcpClient.Close();
			tcpClient.Client.Dispose();
		}

		#endregion
	}
	
	internal static class Helper
	{
		/// <summary>
		/// Fills the 12-byte SIO_KEEPALIVE_VALS structure of three 32-bit values: the on/off flag,
		/// the idle time before the first probe and the interval between probes, both in
		/// milliseconds. For example KeepAliveTime 5000 and KeepAliveInterval 1000 put 1 in bytes 0
		/// to 3, 5000 in bytes 4 to 7 and 1000 in bytes 8 to 11, each in the machine's byte order.
		/// </summary>
		public static void SetSocketKeepAliveValues(TcpClient tcpc, int KeepAliveTime, int KeepAliveInterval)
		{
			//KeepAliveTime: default value is 2hr
			//KeepAliveInterval: default value is 1s and Detect 5 times

			uint dummy = 0; //length = 4
			byte[] inOptionValues = new byte[System.Runtime.InteropServices.Marshal.SizeOf(dummy) * 3];//size = 12

			bool OnOff = true;
			BitConverter.GetBytes((uint)(OnOff ? 1 : 0)).CopyTo(inOptionValues, 0);
			BitConverter.GetBytes((uint)KeepAliveTime).CopyTo(inOptionValues, System.Runtime.InteropServices.Marshal.SizeOf(dummy));
			BitConverter.GetBytes((uint)KeepAliveInterval).CopyTo(inOptionValues, System.Runtime.InteropServices.Marshal.SizeOf(dummy) * 2);
			// The flag is always 1 here, so this only switches keep-alive on with new timing and
			// cannot turn it off.
			tcpc.Client.IOControl(IOControlCode.KeepAliveValues, inOptionValues, null);
		}
	}

	#region EventArgs
	public class ConnectionStatusChangedEventArgs : EventArgs
	{
		public DateTime time;
		public TcpClient client;
		public ConnectionStatus state;
		public int errorCode;
		public string message;
		/// <summary>
		/// time is stamped when the args are built, which is the moment of the state change, not
		/// when a handler reads it.
		/// </summary>
		public ConnectionStatusChangedEventArgs(TcpClient client, ConnectionStatus connectionState, int errorCode, string message)
		{
			this.time = DateTime.Now;
			this.client = client;
			this.state = connectionState;
			this.errorCode = errorCode;
			this.message = message;
		}
	}
	public class DataSentEventArgs : EventArgs
	{
		public DateTime time;
		public TcpClient client;
		public byte[] data;
		public DataSentEventArgs(TcpClient client, byte[] data)
		{
			this.time = DateTime.Now;
			this.client = client;
			this.data = data;
		}
	}
	public class DataReceivedEventArgs : EventArgs
	{
		public DateTime time;
		public TcpClient client;
		public byte[] data;
		public DataReceivedEventArgs(TcpClient client, byte[] data)
		{
			this.time = DateTime.Now;
			this.client = client;
			this.data = data;
		}
	}
	public class PortDataEventArgs : EventArgs
	{
		public DateTime time;
		public byte[] data;
		public PortDataEventArgs(byte[] data)
		{
			this.time = DateTime.Now;
			this.data = data;
		}
	}
	#endregion
}
