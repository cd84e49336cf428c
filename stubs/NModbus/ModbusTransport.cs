// Stand-in for NModbus (no registry serves it): the link under a master (TCP or RTU), with the
// timeouts and retries the program sets before every request.
using System;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using Modbus.Message;

namespace Modbus.Device
{
    /// <summary>
    /// Sends a request and waits for the matching reply. No reply within ReadTimeout: the request
    /// is sent again, Retries more times, then TimeoutException. An exception reply:
    /// SlaveException, not retried. A reply that does not fit the request (bad CRC, other function
    /// code, wrong byte count) also counts as a failed try; after the last one: IOException.
    /// </summary>
    public abstract class ModbusTransport : IDisposable
    {
        private readonly object _sync = new object();

        internal ModbusTransport()
        {
            Retries = 3;
            ReadTimeout = 1000;
            WriteTimeout = 1000;
        }

        /// <summary>
        /// Tries after the first one: 2 means 3 tries in all.
        /// </summary>
        public int Retries { get; set; }

        /// <summary>
        /// Milliseconds to wait for a reply (-1 waits for ever).
        /// </summary>
        public int ReadTimeout { get; set; }

        /// <summary>
        /// Milliseconds a send may take (-1 waits for ever).
        /// </summary>
        public int WriteTimeout { get; set; }

        /// <summary>
        /// Closes the link (TcpClient or SerialPort).
        /// </summary>
        public abstract void Dispose();

        /// <summary>
        /// One try: sends the request PDU and returns the reply PDU, or null when the reply is not
        /// for this request. Throws TimeoutException when nothing comes within ReadTimeout.
        /// </summary>
        internal abstract byte[] SendReceive(byte slaveAddress, byte[] request);

        /// <summary>
        /// Sends the request PDU and returns the checked reply PDU, trying Retries more times.
        /// </summary>
        internal byte[] UnicastMessage(byte slaveAddress, byte[] request)
        {
            lock (_sync)
            {
                for (int attempt = 0; ; attempt++)
                {
                    bool lastTry = attempt >= Retries;
                    byte[] response;
                    try
                    {
                        response = SendReceive(slaveAddress, request);
                    }
                    catch (TimeoutException)
                    {
                        if (lastTry)
                        {
                            throw;
                        }
                        continue;
                    }
                    if (response != null && response.Length == 2
                        && response[0] == (request[0] | FunctionCodes.ExceptionFlag))
                    {
                        throw new SlaveException(request[0], response[1]);
                    }
                    if (ModbusPdu.IsResponseTo(request, response))
                    {
                        return response;
                    }
                    if (lastTry)
                    {
                        throw new IOException("The device's reply did not match the request.");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Modbus TCP over a connected TcpClient.
    /// </summary>
    internal sealed class IpTransport : ModbusTransport
    {
        private readonly TcpClient _client;
        private readonly NetworkStream _stream;
        private ushort _transactionId;

        internal IpTransport(TcpClient client)
        {
            _client = client;
            _stream = client.GetStream();
        }

        internal override byte[] SendReceive(byte slaveAddress, byte[] request)
        {
            _stream.ReadTimeout = ReadTimeout;
            _stream.WriteTimeout = WriteTimeout;
            // Every try gets its own transaction id, so a late reply to an earlier try is skipped.
            ushort transactionId = ++_transactionId;
            byte[] frame = TcpFrame.Create(transactionId, slaveAddress, request);
            try
            {
                _stream.Write(frame, 0, frame.Length);
                while (true)
                {
                    ushort replyId;
                    byte unitId;
                    byte[] response = TcpFrame.Read(_stream, out replyId, out unitId);
                    if (replyId == transactionId)
                    {
                        return unitId == slaveAddress ? response : null;
                    }
                }
            }
            catch (IOException e)
            {
                // A socket timeout shows as IOException around SocketException TimedOut
                // (WouldBlock on Mono): that is a missing reply, not a broken link.
                SocketException socketError = e.InnerException as SocketException;
                if (socketError != null && (socketError.SocketErrorCode == SocketError.TimedOut
                    || socketError.SocketErrorCode == SocketError.WouldBlock))
                {
                    throw new TimeoutException("No reply within the read timeout.", e);
                }
                throw;
            }
        }

        public override void Dispose()
        {
            _client.Close();
        }
    }

    /// <summary>
    /// Modbus RTU over an open SerialPort.
    /// </summary>
    internal sealed class RtuTransport : ModbusTransport
    {
        private readonly SerialPort _port;

        internal RtuTransport(SerialPort port)
        {
            _port = port;
        }

        internal override byte[] SendReceive(byte slaveAddress, byte[] request)
        {
            _port.ReadTimeout = ReadTimeout;
            _port.WriteTimeout = WriteTimeout;
            // Anything still waiting is left from an earlier try and is not this request's reply.
            _port.DiscardInBuffer();
            byte[] frame = RtuFrame.Create(slaveAddress, request);
            _port.Write(frame, 0, frame.Length);
            byte address;
            byte[] response = RtuFrame.ReadResponse(_port.BaseStream, out address);
            return address == slaveAddress ? response : null;
        }

        public override void Dispose()
        {
            _port.Close();
        }
    }
}
