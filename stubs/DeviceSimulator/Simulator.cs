// Device simulator: a plain stand-in for the controller. It answers Modbus TCP on loopback and,
// optionally, Modbus RTU on a serial device, from the memory of an NModbus DataStore.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Modbus.Data;
using Modbus.Message;

namespace DeviceSimulator
{
    /// <summary>
    /// The simulated device. Memory is seeded from a data file (see DataFile); the one rule beyond
    /// memory is the log record window: a write covering RecordSelectAddress copies record N
    /// (N = the new value there) into the registers from RecordAddress on.
    /// </summary>
    public class Simulator
    {
        /// <summary>
        /// Writing N here shows log record N from RecordAddress on.
        /// </summary>
        public const ushort RecordSelectAddress = 64231;

        public const ushort RecordAddress = 64240;

        /// <summary>
        /// The record window is 64240 to 64489.
        /// </summary>
        public const int RecordRegisters = 250;

        // A started frame whose next byte is this late (ms) is dropped, so the RTU line resyncs.
        private const int SerialQuietTime = 100;

        private readonly Dictionary<ushort, ushort[]> _records;
        private readonly object _sync = new object();
        private readonly List<TcpClient> _clients = new List<TcpClient>();
        private TcpListener _listener;
        private Thread _acceptThread;
        private SerialPort _serialPort;
        private Thread _serialThread;

        public Simulator(string dataFile, byte unitId = 1)
            : this(File.ReadAllLines(dataFile), unitId)
        {
        }

        public Simulator(string[] dataLines, byte unitId)
        {
            UnitId = unitId;
            DataStore = new DataStore();
            _records = DataFile.Load(dataLines, DataStore.HoldingRegisters, RecordRegisters);
            DataStore.HoldingRegistersWritten += OnHoldingRegistersWritten;
        }

        /// <summary>
        /// The device memory. Lock DataStore.SyncRoot to change it while clients are served.
        /// </summary>
        public DataStore DataStore { get; private set; }

        /// <summary>
        /// The only unit id / slave address answered; requests for others get no reply.
        /// </summary>
        public byte UnitId { get; private set; }

        /// <summary>
        /// TCP port listened on, after Start.
        /// </summary>
        public int Port { get; private set; }

        /// <summary>
        /// Serves Modbus TCP on 127.0.0.1:port (0 picks a free port, see Port), one thread for each
        /// client connection.
        /// </summary>
        public void Start(int port)
        {
            lock (_sync)
            {
                if (_listener != null)
                {
                    throw new InvalidOperationException("The simulator is already listening.");
                }
                TcpListener listener = new TcpListener(IPAddress.Loopback, port);
                // Lets Start after Stop bind the same port again while old connections linger.
                listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                listener.Start();
                _listener = listener;
                Port = ((IPEndPoint)listener.LocalEndpoint).Port;
                _acceptThread = new Thread(() => AcceptClients(listener));
                _acceptThread.IsBackground = true;
                _acceptThread.Start();
            }
        }

        /// <summary>
        /// Serves Modbus RTU on the serial device at path (8N1, baud as given).
        /// </summary>
        public void StartSerial(string path, int baud)
        {
            lock (_sync)
            {
                if (_serialPort != null)
                {
                    throw new InvalidOperationException("The simulator is already serving a serial port.");
                }
                SerialPort port = new SerialPort(path, baud, Parity.None, 8, StopBits.One);
                port.ReadTimeout = SerialQuietTime;
                port.Open();
                _serialPort = port;
                _serialThread = new Thread(() => ServeSerial(port));
                _serialThread.IsBackground = true;
                _serialThread.Start();
            }
        }

        /// <summary>
        /// Closes the listener, every client connection and the serial port. Start may be called
        /// again afterwards, on the same port too.
        /// </summary>
        public void Stop()
        {
            TcpListener listener;
            Thread acceptThread;
            List<TcpClient> clients;
            SerialPort serialPort;
            Thread serialThread;
            lock (_sync)
            {
                listener = _listener;
                acceptThread = _acceptThread;
                clients = new List<TcpClient>(_clients);
                serialPort = _serialPort;
                serialThread = _serialThread;
                _listener = null;
                _acceptThread = null;
                _clients.Clear();
                _serialPort = null;
                _serialThread = null;
            }
            if (listener != null)
            {
                listener.Stop();
            }
            foreach (TcpClient client in clients)
            {
                Disconnect(client);
            }
            if (serialPort != null)
            {
                serialPort.Close();
            }
            if (acceptThread != null)
            {
                acceptThread.Join(2000);
            }
            if (serialThread != null)
            {
                serialThread.Join(2000);
            }
        }

        private void AcceptClients(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException
                    || e is InvalidOperationException)
                {
                    // Stop closed the listener.
                    return;
                }
                lock (_sync)
                {
                    if (_listener != listener)
                    {
                        Disconnect(client);
                        return;
                    }
                    _clients.Add(client);
                }
                Thread thread = new Thread(() => ServeClient(client));
                thread.IsBackground = true;
                thread.Start();
            }
        }

        // Answers requests on one connection until it closes.
        private void ServeClient(TcpClient client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                while (true)
                {
                    ushort transactionId;
                    byte unitId;
                    byte[] request = TcpFrame.Read(stream, out transactionId, out unitId);
                    if (unitId != UnitId)
                    {
                        continue;
                    }
                    byte[] frame = TcpFrame.Create(transactionId, unitId, DataStore.Execute(request));
                    stream.Write(frame, 0, frame.Length);
                }
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException
                || e is InvalidOperationException)
            {
                // The client left, sent something that is not Modbus TCP, or Stop closed it.
            }
            finally
            {
                lock (_sync)
                {
                    _clients.Remove(client);
                }
                Disconnect(client);
            }
        }

        // Answers RTU requests until the port is closed.
        private void ServeSerial(SerialPort port)
        {
            try
            {
                while (true)
                {
                    byte address;
                    byte[] request;
                    try
                    {
                        request = RtuFrame.ReadRequest(port.BaseStream, out address);
                    }
                    catch (TimeoutException)
                    {
                        // Idle line, or a frame cut short: start again at the next byte.
                        continue;
                    }
                    if (request == null || address != UnitId)
                    {
                        continue;
                    }
                    byte[] frame = RtuFrame.Create(address, DataStore.Execute(request));
                    port.Write(frame, 0, frame.Length);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException
                || e is InvalidOperationException)
            {
                lock (_sync)
                {
                    if (_serialPort == port)
                    {
                        Console.Error.WriteLine("Serial port " + port.PortName + " failed: " + e.Message);
                    }
                }
            }
        }

        private static void Disconnect(TcpClient client)
        {
            // Client is null once the TcpClient is closed (Stop and the serving thread both call this).
            Socket socket = client.Client;
            if (socket != null)
            {
                try
                {
                    // Shutdown sends FIN at once and wakes the thread blocked reading this socket.
                    socket.Shutdown(SocketShutdown.Both);
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                }
            }
            client.Close();
        }

        // The device rule: selecting a log record fills the record window.
        private void OnHoldingRegistersWritten(object sender, RegistersWrittenEventArgs e)
        {
            if (RecordSelectAddress < e.StartAddress || RecordSelectAddress >= e.StartAddress + e.Count)
            {
                return;
            }
            ushort[] registers = DataStore.HoldingRegisters;
            ushort[] record;
            _records.TryGetValue(registers[RecordSelectAddress], out record);
            for (int i = 0; i < RecordRegisters; i++)
            {
                registers[RecordAddress + i] = (record != null && i < record.Length) ? record[i] : (ushort)0;
            }
        }
    }
}
