/*
 * Tests the Modbus client stack against the device simulator on loopback. It covers
 * ModbusClientApp and ModbusClient as the dialogs use them, and the ProducerConsumerQueue that
 * runs requests one at a time on a master. Requests to unit 7 are expected to time out, since
 * Device sets the simulator up for unit 1. A read of ten registers from 65530 runs past the last
 * address and comes back as exception 2, while a read of 65000 from unit 1 is answered. The last
 * tests drop the link, by stopping the simulator or its serial pseudo-terminals, and check what
 * follows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Downloader.Properties;
using Modbus.Device;
using Xunit;

namespace Downloader.Tests
{
    public class ModbusTests
    {
        /// <summary>
        /// Opens a link as the dialogs do; its connect and close events set the two handles.
        /// </summary>
        private static ModbusClientApp Connect(EventWaitHandle connected, EventWaitHandle closed)
        {
            // The handlers are attached before Connect, so an early connect or close event is not
            // missed.
            ModbusClientApp app = new ModbusClientApp(new MainForm());
            app._onConnectEvent += (sender, e) => connected.Set();
            app._onCloseEvent += (sender, e) => closed.Set();
            app.Connect();
            return app;
        }

        /// <summary>
        /// Every public call of ModbusClient, made on the link ModbusClientApp opens as the dialogs
        /// do, returns the device's data through its good reply callback.
        /// </summary>
        [Fact]
        public void EachClientCallReturnsTheDevicesData()
        {
            using (Device device = new Device())
            {
                // With coils 10 and 12 set, a three-coil read from 10 gives true, false, true.
                // With input 21 set, a two-input read from 20 gives false, true.
                device.Simulator.DataStore.Coils[10] = true;
                device.Simulator.DataStore.Coils[12] = true;
                device.Simulator.DataStore.InputDiscretes[21] = true;
                device.Simulator.DataStore.InputRegisters[30] = 7;
                List<ModbusEventArgs> replies = new List<ModbusEventArgs>();
                ManualResetEvent connected = new ManualResetEvent(false);
                ManualResetEvent closed = new ManualResetEvent(false);
                ManualResetEvent last = new ManualResetEvent(false);
                // Replies are added in the order they arrive, which the index-based asserts after
                // Ui.Run rely on.
                ModbusEventHandler reply = (sender, e) => replies.Add(e);
                Ui.Run(() =>
                {
                    ModbusClientApp app = Connect(connected, closed);
                    Assert.True(connected.WaitOne(10000), "No connection.");
                    ModbusClient client = app.mbClient;
                    // Each call passes unit 1, its addresses or values and a 300 ms timeout, with
                    // reply as its first callback and null for the other two.
                    client.TryReadCoils(1, 10, 3, 300, reply, null, null);
                    client.TryReadInputs(1, 20, 2, 300, reply, null, null);
                    client.TryReadHoldingRegisters(1, 65000, 1, 300, reply, null, null);
                    client.TryReadInputRegisters(1, 30, 1, 300, reply, null, null);
                    client.TryWriteSingleCoil(1, 40, true, 300, reply, null, null);
                    client.TryWriteSingleRegister(1, 100, 4242, 300, reply, null, null);
                    // The read-write call at the end reads 110 to 112 back, so this write of 1, 2,
                    // 3 has to be done before it; that call also writes 9, 8 at 120.
                    client.TryWriteMultipleRegisters(1, 110, new ushort[] { 1, 2, 3 }, 300, reply, null, null);
                    client.TryWriteMultipleCoils(1, 50, new bool[] { true, false, true }, 300, reply, null, null);
                    // Adding the lambda to reply makes the ninth reply both recorded and the
                    // signal that releases the wait; the calls are sent in order, so by then all
                    // nine have been answered.
                    client.TryReadWriteMultipleRegisters(1, 110, 3, 120, new ushort[] { 9, 8 }, 300, reply + ((sender, e) => last.Set()), null, null);
                    Assert.True(last.WaitOne(10000), "The last call got no reply.");
                    app.Close();
                    Assert.True(closed.WaitOne(10000), "The link did not close.");
                });
                Assert.Equal(9, replies.Count);
                Assert.Equal(new[] { true, false, true }, replies[0].boolData);
                Assert.Equal(new[] { false, true }, replies[1].boolData);
                // Register 65000 reads 123 in the device's seeded data.
                Assert.Equal(new ushort[] { 123 }, replies[2].ushortData);
                Assert.Equal(new ushort[] { 7 }, replies[3].ushortData);
                Assert.True(device.Simulator.DataStore.Coils[40]);
                Assert.Equal(4242, device.Registers[100]);
                Assert.True(device.Simulator.DataStore.Coils[50] && !device.Simulator.DataStore.Coils[51] && device.Simulator.DataStore.Coils[52]);
                Assert.Equal(new ushort[] { 1, 2, 3 }, replies[8].ushortData);
                Assert.Equal(new ushort[] { 9, 8 }, new[] { device.Registers[120], device.Registers[121] });
            }
        }

        /// <summary>
        /// A queue on a master connected to the device, as ModbusClient makes it.
        /// </summary>
        private static ProducerConsumerQueue Queue(Device device)
        {
            // The master gets 2 retries and the queue wraps it, as ModbusClient builds it.
            ModbusMaster master = ModbusIpMaster.CreateIp(new TcpClient("127.0.0.1", device.Simulator.Port));
            master.Transport.Retries = 2;
            return new ProducerConsumerQueue(master);
        }

        private static ModbusRequestData Read(byte unitId, ushort start, ushort count, ModbusEventHandler onGoodReply, ModbusEventHandler onException, ModbusEventHandler onTimeout)
        {
            // A read holding registers request with a 300 ms timeout; any of the three callbacks
            // may be null.
            ModbusRequestData request = new ModbusRequestData();
            request.function = ModbusFunctionCodes.ReadHoldingRegisters;
            request.slaveAddress = unitId;
            request.startAddress = start;
            request.numberOfPoints = count;
            request.timeout = 300;
            request.onGoodReply = onGoodReply;
            request.onException = onException;
            request.onTimeout = onTimeout;
            return request;
        }

        /// <summary>
        /// While one request runs, sixteen more wait and the seventeenth is refused; the stop
        /// request then drops the waiting ones and ends the worker once the running one is done.
        /// </summary>
        [Fact]
        public void SixteenWaitingRequestsAtMostAndStopDropsThem()
        {
            using (Device device = new Device())
            {
                ProducerConsumerQueue queue = Queue(device);
                int timeouts = 0;
                int replies = 0;
                // Unit 7 gets no answer, so this request keeps the worker busy for its whole
                // timeout. The 200 ms pause lets the worker take it off the queue, so it does not
                // count among the waiting ones.
                Assert.True(queue.EnqueRequest(Read(7, 65000, 1, null, null, (sender, e) => timeouts++)));
                Thread.Sleep(200);
                for (int i = 0; i < 16; i++)
                {
                    Assert.True(queue.EnqueRequest(Read(1, 65000, 1, (sender, e) => replies++, null, null)));
                }
                // The seventeenth waiting request is refused, and EnqueRequest returns false.
                Assert.False(queue.EnqueRequest(Read(1, 65000, 1, (sender, e) => replies++, null, null)));
                // Close is expected to wait for the running request, whose timeout callback has
                // run by the time Close returns. It drops the sixteen waiting ones without calling
                // their callbacks.
                queue.Close();
                Assert.Equal(1, timeouts);
                Assert.Equal(0, replies);
            }
        }

        [Fact]
        public void TimeoutsAndSlaveExceptionsGoToTheirCallbacks()
        {
            using (Device device = new Device())
            {
                ProducerConsumerQueue queue = Queue(device);
                List<string> calls = new List<string>();
                ushort code = 0;
                ManualResetEvent done = new ManualResetEvent(false);
                ModbusEventHandler good = (sender, e) => calls.Add("reply");
                ModbusEventHandler exception = (sender, e) => { calls.Add("exception"); code = e.ushortData[0]; };
                ModbusEventHandler timeout = (sender, e) => calls.Add("timeout");
                queue.modbusError += (sender, e) => calls.Add("error");
                queue.EnqueRequest(Read(7, 65000, 1, good, exception, timeout));
                // 65530 plus 10 reaches 65540, past the last register 65535, so the device answers
                // with exception code 2, which the exception callback reads from ushortData[0].
                queue.EnqueRequest(Read(1, 65530, 10, good, exception, timeout));
                queue.EnqueRequest(Read(1, 65000, 1, good + ((sender, e) => done.Set()), exception, timeout));
                Assert.True(done.WaitOne(10000), "No reply after the timeout and the exception.");
                queue.Close();
                // The callbacks come in the order the requests were queued, and modbusError is not
                // raised for a timeout or an exception response.
                Assert.Equal(new[] { "timeout", "exception", "reply" }, calls);
                Assert.Equal(2, code);
            }
        }

        /// <summary>
        /// A reply, timeout or exception callback that throws is called for its own request only,
        /// and the worker goes on with the next requests.
        /// </summary>
        [Fact]
        public void ACallbackThatThrowsIsDetachedAndTheWorkerGoesOn()
        {
            using (Device device = new Device())
            {
                ProducerConsumerQueue queue = Queue(device);
                int calls = 0;
                ManualResetEvent done = new ManualResetEvent(false);
                ModbusEventHandler throwing = (sender, e) => { calls++; throw new InvalidOperationException("The callback failed."); };
                ModbusEventHandler other = (sender, e) => { };
                // The three throwing callbacks sit on a good reply, a timeout and an exception in
                // turn. The next two requests repeat the timeout and exception cases with a
                // harmless handler, and the last one releases the wait.
                queue.EnqueRequest(Read(1, 65000, 1, throwing, null, null));
                queue.EnqueRequest(Read(7, 65000, 1, null, null, throwing));
                queue.EnqueRequest(Read(1, 65530, 10, null, throwing, null));
                queue.EnqueRequest(Read(7, 65000, 1, null, null, other));
                queue.EnqueRequest(Read(1, 65530, 10, null, other, null));
                queue.EnqueRequest(Read(1, 65000, 1, (sender, e) => done.Set(), null, null));
                Assert.True(done.WaitOne(10000), "The worker stopped.");
                queue.Close();
                // Each throwing callback ran once, for its own request.
                Assert.Equal(3, calls);
            }
        }

        [Fact]
        public void ALostLinkRaisesModbusError()
        {
            using (Device device = new Device())
            {
                ProducerConsumerQueue queue = Queue(device);
                Exception error = null;
                ManualResetEvent raised = new ManualResetEvent(false);
                queue.modbusError += (sender, e) => { error = e.exception; raised.Set(); };
                // Stopping the simulator closes its side of the queue's TCP connection. The next
                // read then gets zero bytes and the master throws an IOException, which the queue
                // reports through modbusError.
                device.Simulator.Stop();
                queue.EnqueRequest(Read(1, 65000, 1, null, null, null));
                Assert.True(raised.WaitOne(10000), "modbusError was not raised.");
                queue.Close();
                Assert.IsType<IOException>(error);
                Assert.Equal("Read resulted in 0 bytes returned.", error.Message);
            }
        }

        /// <summary>
        /// With Use Ping off, a device that refuses the connection is tried again until it
        /// listens.
        /// </summary>
        [Fact]
        public void WithPingOffARefusedConnectIsTriedAgain()
        {
            using (Device device = new Device())
            {
                // The port is kept so the simulator can be started on the same one later.
                int port = device.Simulator.Port;
                device.Simulator.Stop();
                // UseEthernet in Device.Dispose turns UsePing back on for later tests.
                Settings.Default.UsePing = false;
                ManualResetEvent connected = new ManualResetEvent(false);
                ManualResetEvent closed = new ManualResetEvent(false);
                Ui.Run(() =>
                {
                    ModbusClientApp app = Connect(connected, closed);
                    // For 1.5 s the connect attempts are refused; once the simulator starts on the
                    // same port, one of them must succeed.
                    Thread.Sleep(1500);
                    device.Simulator.Start(port);
                    Assert.True(connected.WaitOne(10000), "No connection once the device listened.");
                    app.Close();
                    Assert.True(closed.WaitOne(10000), "The link did not close.");
                });
            }
        }

        /// <summary>
        /// A serial link that fails is opened again by the serial worker, which finds the port,
        /// not by the TCP one, which pings first and so needs the device's IP address to answer.
        /// </summary>
        [Fact]
        public void ALostSerialLinkIsOpenedAgainOnTheSerialPort()
        {
            using (Device device = new Device())
            {
                device.UseSerial();
                Settings.Default.LogFile = true;
                string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Downloader.log");
                long logged = 0;
                // An AutoResetEvent, so the first connect is used up by the first wait, and the
                // second wait needs a new connect.
                AutoResetEvent connected = new AutoResetEvent(false);
                ManualResetEvent replied = new ManualResetEvent(false);
                ManualResetEvent closed = new ManualResetEvent(false);
                Ui.Run(() =>
                {
                    ModbusClientApp app = Connect(connected, closed);
                    Assert.True(connected.WaitOne(10000), "No serial link.");
                    // The log's length at this point marks where lines about the lost link begin;
                    // only the text after it is checked.
                    logged = new FileInfo(log).Length;
                    device.StopSerial();
                    // A request on the dead port lets the client notice the failure; it needs no
                    // callbacks.
                    app.mbClient.TryReadHoldingRegisters(1, 65000, 1, 300, null, null, null);
                    Thread.Sleep(1500);
                    // UseSerial makes new pseudo-terminals at the same paths and restarts the
                    // simulator's serial side.
                    device.UseSerial();
                    Assert.True(connected.WaitOne(15000), "The serial link was not opened again.");
                    app.mbClient.TryReadHoldingRegisters(1, 65000, 1, 300, (sender, e) => replied.Set(), null, null);
                    Assert.True(replied.WaitOne(5000), "No reply on the new serial link.");
                    app.Close();
                    Assert.True(closed.WaitOne(10000), "The link did not close.");
                });
                string after = File.ReadAllText(log).Substring((int)logged);
                Assert.Contains("ModbusClientApp: COMM Port Found!", after);
                // The reconnect must have gone through the COM port search, with no ping tried.
                Assert.DoesNotContain("Ping", after);
            }
        }
    }
}
