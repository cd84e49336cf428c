/*
 * Keeps one Modbus link open, serial RTU or TCP as the settings choose, and reopens it after
 * errors, doing all connecting on background threads. Connect starts a worker that first disposes
 * any previous mbClient and master, then retries once a second until the link is made or Close
 * stops it. On TCP with pinging on, it first waits for enough consecutive ping replies; on serial,
 * it waits until the configured COM port name is listed. CreateModbusClient opens the link, wraps
 * the master in a ModbusClient, subscribes to its queue's error event and raises the connect
 * event. That error handler drops the link and starts a new worker, while Close stops the worker
 * and releases the link on a thread of its own.
 */
using System;
using System.IO.Ports;
using System.Net.Sockets;
using System.Threading;
using Modbus.Device;
using Modbus.Message;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace Downloader
{
    /// <summary>
    /// The connect, disconnect and close events are raised on the thread that triggers them, not on
    /// the UI thread: a worker thread, the close thread, or whichever thread reports the queue
    /// error.
    /// </summary>
    public class ModbusClientApp
    {
        /*****************************************************/
        // Communication Objects

        //Modbus Master
        public ModbusMaster master;

        // serial Comm Objects
        public SerialPort serialPort;

        // TCP Comm Objects
        public TcpClient client;

        // Modbus Client
        public ModbusClient mbClient;

        // Connection Worker Thread
        private Thread worker;

        // Stop Worker Flag
        private bool stopWorker = false;

        // Connected Flag
        private bool connected;

        // No of Pings
        private int noOfPings = 3;

        /// <summary>
        /// Used only for its log; each message below is sent only when log.isEnabled() is true.
        /// </summary>
        private MainForm MyParentForm;

        // Events
        public event EventHandler _onDisconnectEvent;
        /// <summary>
        /// Raised from the error handler after pending requests are cleared and before the
        /// replacement worker starts.
        /// </summary>
        protected virtual void OnDisconnectEvent(EventArgs e)
        {
            if(_onDisconnectEvent != null)
            {
                _onDisconnectEvent(this, e);
            }
        }

        public event EventHandler _onConnectEvent;
        /// <summary>
        /// Raised at the end of CreateModbusClient on the worker thread, about 100 ms after the
        /// client exists.
        /// </summary>
        protected virtual void OnConnectEvent(EventArgs e)
        {
            if (_onConnectEvent != null)
            {
                _onConnectEvent(this, e);
            }
        }


        // Thread object for closing the Socket
        private Thread closeWorker = null;

        // Event for Close
        public event EventHandler _onCloseEvent;
        /// <summary>
        /// Raised by CloseWorker after the worker has ended and the client and master are released.
        /// </summary>
        protected virtual void OnCloseEvent(EventArgs e)
        {
            if (_onCloseEvent != null)
            {
                _onCloseEvent(this, e);
            }
        }

        /// <summary>
        /// No link is opened here; Connect must be called.
        /// </summary>
        public ModbusClientApp(MainForm form)
        {
            MyParentForm = form;
        }

        // Connect method
        public void Connect()
        {
            if (Properties.Settings.Default.SerialEnable)
            {
                // Connection Worker Thread
                worker = new Thread(SerialConnectionWorker);
                worker.Start();
            }
            else
            {
                // A first TCP connect needs one successful ping; the error handler raises this to
                // 3 for reconnects. The serial worker does not use it.
                noOfPings = 1;
                // Connection Worker Thread
                worker = new Thread(EthernetConnectionWorker);
                worker.Start();
            }
        }

        // Create Modbus Client
        private void CreateModbusClient()
        {
            // Runs only on a worker thread. Any failure, such as a port that cannot open, a
            // refused TCP connect or a non-numeric port setting, goes up to the worker, which logs
            // it and tries again a second later.
            if (Properties.Settings.Default.SerialEnable)
            {
                serialPort = new SerialPort(Properties.Settings.Default.ComPort);
                serialPort.BaudRate = Properties.Settings.Default.BaudRate;
                serialPort.DataBits = Properties.Settings.Default.DataBits;
                serialPort.Parity = Properties.Settings.Default.Parity;
                serialPort.StopBits = Properties.Settings.Default.StopBits;
                serialPort.Open();
                master = ModbusSerialMaster.CreateRtu(serialPort);
                master.Transport.Retries = 2;
            }
            else
            {
                // Host and port are picked by index from two setting lists; this constructor
                // connects at once and throws if the device is unreachable or refuses.
                client = new TcpClient(Properties.Settings.Default.IPAddress[Properties.Settings.Default.IPAddressIndex], 
                    int.Parse(Properties.Settings.Default.Port[Properties.Settings.Default.PortIndex]));
                master = ModbusIpMaster.CreateIp(client);
                master.Transport.Retries = 2;
                
            }
            // connected becomes true only after the transport is open; the error handler reads it
            // to decide whether to reconnect.
            mbClient = new ModbusClient(master);
            connected = true;
            mbClient._requestQueue.modbusError += new ModbusErrorEventHandler(_requestQueue_modbusError);

            Thread.Sleep(100);

            OnConnectEvent(new EventArgs());
        }

        // Modbus Error Event
        void _requestQueue_modbusError(object sender, ModbusErrorEventArgs eventArgs)
        {
            // Runs on whatever thread the request queue raises errors on. The message is logged,
            // then matched as exact text. The guard lets only one reconnect worker run, so errors
            // that arrive while a worker is still retrying start no second one.
            Exception e = eventArgs.exception;
            if (MyParentForm.log.isEnabled())
            {
                MyParentForm.log.SendMessage("ModbusClientApp", e.Message, false);
            }
            switch (e.Message)
            {
                // These two socket messages start the TCP worker whatever the serial setting, and
                // require three consecutive pings before reconnecting.
                case "The operation is not allowed on non-connected sockets.":
                case "Read resulted in 0 bytes returned.":
                    if ((connected && worker == null) || worker.IsAlive == false)
                    {
                        connected = false;
                        // Requests still pending for the dropped link are discarded before
                        // listeners hear of the disconnect.
                        mbClient.ClearQueue();
                        OnDisconnectEvent(new EventArgs());
                        noOfPings = 3;
                        // Connection Worker Thread
                        worker = new Thread(EthernetConnectionWorker);
                        worker.Start();
                    }
                    break;
                // The trailing CR LF is part of the matched text; this message starts the serial
                // worker.
                case "The device is not connected.\r\n":
                    if ((connected && worker == null) || worker.IsAlive == false)
                    {
                        connected = false;
                        mbClient.ClearQueue();
                        OnDisconnectEvent(new EventArgs());
                        // Connection Worker Thread
                        worker = new Thread(SerialConnectionWorker);
                        worker.Start();
                    }
                    break;
                // Any other error restarts the worker of the link in use, serial or TCP, and keeps
                // the current noOfPings.
                default:
                    if ((connected && worker == null) || worker.IsAlive == false)
                    {
                        connected = false;
                        mbClient.ClearQueue();
                        OnDisconnectEvent(new EventArgs());
                        // Connection Worker Thread
                        worker = Properties.Settings.Default.SerialEnable ? new Thread(SerialConnectionWorker) : new Thread(EthernetConnectionWorker);
                        worker.Start();
                    }
                    break;

            }
        }

        // Ethernet/TCP Connection worker
        private void EthernetConnectionWorker()
        {
            // Runs on the worker thread until a TCP link is made or stopWorker is set. Cleanup
            // comes first, and the 1 s pause below is taken only if a client or master was
            // actually released.
            bool cleanedUp = false;
            int pingSuccessCounter = 0;

            // Clean Up any previous connection
            try
            {
                // Clean Up any previous connection
                if (mbClient != null)
                {
                    // The client is closed before the master it wraps is disposed.
                    mbClient.Close();
                    mbClient = null;
                    cleanedUp = true;
                }
                if (master != null)
                {
                    master.Dispose();
                    master = null;
                    cleanedUp = true;
                }
                // Allow the device to shutdown
                if (cleanedUp)
                {
                    Thread.Sleep(1000);
                }
            }
            catch (Exception ignore)
            {
                // A cleanup failure is only logged; the worker still goes on to connect.
                if (MyParentForm.log.isEnabled())
                {
                    MyParentForm.log.SendMessage("ModbusClientApp", ignore.Message, false);
                }
            }
            finally
            {
                // master is cleared even when Dispose or the client's Close threw.
                master = null;
            }

            // do forever
            while (true)
            {
                // stopWorker is checked once per pass, so Close may wait for a whole ping and
                // one-second pause, or a blocking connect, before this returns.
                if (stopWorker)
                {
                    // exit the worker
                    return;
                }
                // With pinging off, this connects at once. A failed connect is logged and tried
                // again a second later.
                if (Properties.Settings.Default.UsePing == false)
                {
                    // create the Modbus client and get out
                    try
                    {
                        CreateModbusClient();
                        break;
                    }
                    catch (Exception e)
                    {
                        if (MyParentForm.log.isEnabled())
                        {
                            MyParentForm.log.SendMessage("ModbusClientApp", e.Message, false);
                        }
                    }
                    Thread.Sleep(1000);
                    continue;
                }
                // Ping the device
                Ping pingSender = new Ping();
                // The pinged address is the same one CreateModbusClient connects to.
                String IPToPing = Properties.Settings.Default.IPAddress[Properties.Settings.Default.IPAddressIndex];
                try
                {
                    // Send uses the Ping class's default timeout; an unresolvable host throws,
                    // which is logged below and leaves the counter unchanged.
                    PingReply reply = pingSender.Send(IPToPing);
                    if (MyParentForm.log.isEnabled())
                    {
                        MyParentForm.log.SendMessage("ModbusClientApp", "Ping: " + reply.Status.ToString(), false);
                    }
                    if (reply.Status == IPStatus.Success)
                    {
                        // Only a non-success reply resets the count. With noOfPings 3, the replies
                        // Success, Success, TimedOut, Success, Success, Success connect on the
                        // sixth pass; a pass that throws neither adds nor resets.
                        if (++pingSuccessCounter >= noOfPings)
                        {
                            // continous pings have been received, ok to try and create the connection
                            if (MyParentForm.log.isEnabled())
                            {
                                MyParentForm.log.SendMessage("ModbusClientApp", "Pings OK!", false);
                            }
                            // If this throws, the catch logs it and pingSuccessCounter stays at
                            // noOfPings or above, so the next successful ping tries to connect
                            // again at once.
                            CreateModbusClient();
                            break;
                        }
                    }
                    else
                    {
                        pingSuccessCounter = 0;
                    }
                }
                catch (Exception e)
                {
                    if (MyParentForm.log.isEnabled())
                    {
                        MyParentForm.log.SendMessage("ModbusClientApp", e.Message, false);
                    }
                }
                finally
                {
                    pingSender.Dispose();
                }
                // Pause for 1 second and try again
                Thread.Sleep(1000);
            }

        }

        // Serial Connection Worker
        private void SerialConnectionWorker()
        {
            // Same cleanup as the TCP worker, then once a second checks whether the configured
            // port name is listed by the system and tries to open it; stopWorker is checked once
            // per pass.
            bool cleanedUp = false;
            // Clean Up any previous connection
            try
            {
                // Clean Up any previous connection
                if (mbClient != null)
                {
                    mbClient.Close();
                    mbClient = null;
                    cleanedUp = true;
                }
                if (master != null)
                {
                    master.Dispose();
                    master = null;
                    cleanedUp = true;
                }
                // Allow the device to shutdown
                if (cleanedUp)
                {
                    Thread.Sleep(1000);
                }
            }
            catch (Exception ignore)
            {
                if (MyParentForm.log.isEnabled())
                {
                    MyParentForm.log.SendMessage("ModbusClientApp", ignore.Message, false);
                }
            }
            finally
            {
                master = null;
            }

            // do forever
            while (true)
            {
                if (stopWorker)
                {
                    // exit the worker
                    return;
                }

                try
                {
                    string[] ports = SerialPort.GetPortNames();
                    if (MyParentForm.log.isEnabled())
                    {
                        MyParentForm.log.SendMessage("ModbusClientApp", "Checking Serial Ports...", false);
                    }
                    // With no ports listed, the pass does nothing but wait.
                    if (ports.Length > 0)
                    {
                        foreach (string port in ports)
                        {
                            // The comparison is exact, so a setting that differs in case or
                            // spacing never matches.
                            if (port == Properties.Settings.Default.ComPort)
                            {
                                try
                                {
                                    if (MyParentForm.log.isEnabled())
                                    {
                                        MyParentForm.log.SendMessage("ModbusClientApp", "COMM Port Found!", false);
                                    }
                                    CreateModbusClient();
                                    // return, not break, because success ends the worker outright.
                                    return;
                                }
                                catch (Exception e)
                                {
                                    if (MyParentForm.log.isEnabled())
                                    {
                                        MyParentForm.log.SendMessage("ModbusClientApp", e.Message, false);
                                    }
                                    // Leaves the port scan after a failed open; the outer loop
                                    // waits a second and scans again.
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    if (MyParentForm.log.isEnabled())
                    {
                        MyParentForm.log.SendMessage("ModbusClientApp", e.Message, false);
                    }
                }

                // Pause for 1 second and try again
                Thread.Sleep(1000);
            }
        }

        // Close method
        public void Close()
        {
            // Returns at once; the Join on the worker happens on a new thread, so the caller is
            // not blocked. Each call starts another close thread.
            closeWorker = new Thread(CloseWorker);
            closeWorker.Start();
        }

        private void CloseWorker()
        {
            try
            {
                // Make sure the thread has stopped
                if (worker != null)
                {
                    // stopWorker is never set back to false, so after Close a worker started by
                    // Connect or the error handler returns at its first check without connecting.
                    stopWorker = true;
                    // Can block until the worker's current ping, sleep or connect attempt
                    // finishes.
                    worker.Join();
                }
                try
                {
                    if (mbClient != null)
                    {
                        mbClient.Close();
                        mbClient = null;
                    }
                    if (master != null)
                    {
                        master.Dispose();
                        master = null;
                    }
                }
                catch (Exception e)
                {
                    if (MyParentForm.log.isEnabled())
                    {
                        MyParentForm.log.SendMessage("ModbusClientApp", e.Message, false);
                    }
                }

                // raise event
                OnCloseEvent(new EventArgs());
            }
            catch (Exception e)
            {
                // Any failure outside the inner cleanup, including one thrown by a close event
                // handler, is shown in a message box from this background thread.
                MessageBox.Show(e.Message, FormStrings.strWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }


    }
}
