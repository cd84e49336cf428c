/*
 * Exercises the TCP client and the syslog sender over real loopback sockets. Each TCP test builds
 * its client through Client, which appends every connection status change to a shared list under a
 * lock and pulses an AutoResetEvent. WaitFor then blocks until a given state shows up in that
 * list, so the tests can follow the sequence of events the client raises from its own threads. The
 * syslog tests bind UDP port 514 on loopback, so that port has to be free while they run.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Utils.SysLogSender;
using Xunit;

namespace Downloader.Tests
{
    public class HelperTests
    {
        private static AsynchronousTCPClient Client(List<ConnectionStatusChangedEventArgs> states, AutoResetEvent changed)
        {
            AsynchronousTCPClient client = new AsynchronousTCPClient();
            // The log is set first, as the client's comment asks.
            client.Log = new Logger();
            client.connectionStatusChangedEvent += (sender, e) =>
            {
                // Status events arrive on the client's threads while the test thread reads the
                // list through Has, so both sides lock the same list object.
                lock (states)
                {
                    states.Add(e);
                }
                changed.Set();
            };
            return client;
        }

        /// <summary>
        /// The list is checked before each wait, so a state raised before the call returns at once.
        /// A pulse for some other state just loops and checks again, and the test fails only when
        /// five seconds pass with no status change at all.
        /// </summary>
        private static void WaitFor(List<ConnectionStatusChangedEventArgs> states, AutoResetEvent changed, ConnectionStatus state)
        {
            while (!Has(states, state))
            {
                Assert.True(changed.WaitOne(5000), "No " + state + ".");
            }
        }

        private static bool Has(List<ConnectionStatusChangedEventArgs> states, ConnectionStatus state)
        {
            lock (states)
            {
                return states.Exists(e => e.state == state);
            }
        }

        /// <summary>
        /// Connect, Send, data from the server and Disconnect each raise their events, the states
        /// in order.
        /// </summary>
        [Fact]
        public void TcpClientConnectsSendsReceivesAndDisconnects()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint for
            // the client.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            List<ConnectionStatusChangedEventArgs> states = new List<ConnectionStatusChangedEventArgs>();
            AutoResetEvent changed = new AutoResetEvent(false);
            ManualResetEvent sentEvent = new ManualResetEvent(false);
            ManualResetEvent receivedEvent = new ManualResetEvent(false);
            byte[] sent = null;
            byte[] received = null;
            AsynchronousTCPClient client = Client(states, changed);
            client.dataSentEvent += (sender, e) => { sent = e.data; sentEvent.Set(); };
            client.dataReceivedEvent += (sender, e) => { received = e.data; receivedEvent.Set(); };
            client.ConnectToServer("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            // AcceptTcpClient blocks until the client's asynchronous connect reaches the listener;
            // the accepted socket is the server side the test reads from and writes to.
            using (TcpClient peer = listener.AcceptTcpClient())
            {
                WaitFor(states, changed, ConnectionStatus.Connected);
                client.Send(Encoding.ASCII.GetBytes("ping"));
                Assert.True(sentEvent.WaitOne(5000));
                byte[] buffer = new byte[4];
                // The peer reads the four bytes the client sent, then answers with four of its
                // own, which should arrive through dataReceivedEvent.
                peer.GetStream().Read(buffer, 0, 4);
                peer.GetStream().Write(Encoding.ASCII.GetBytes("pong"), 0, 4);
                Assert.True(receivedEvent.WaitOne(5000));
                // A disconnect from the client side is expected to pass through Disconnecting and
                // end in DisconnectedByUser, as the joined list below checks.
                client.Disconnect();
                WaitFor(states, changed, ConnectionStatus.DisconnectedByUser);
                Assert.Equal("ping", Encoding.ASCII.GetString(buffer));
            }
            listener.Stop();
            Assert.Equal("ping", Encoding.ASCII.GetString(sent));
            Assert.Equal("pong", Encoding.ASCII.GetString(received));
            Assert.Equal("Connecting, Connected, Disconnecting, DisconnectedByUser", string.Join(", ", states.ConvertAll(e => e.state)));
        }

        [Fact]
        public void TcpClientReportsTheFailureWhenNothingListens()
        {
            // The port is taken and released at once, so nothing listens on it and the connect is
            // refused.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            List<ConnectionStatusChangedEventArgs> states = new List<ConnectionStatusChangedEventArgs>();
            AutoResetEvent changed = new AutoResetEvent(false);
            AsynchronousTCPClient client = Client(states, changed);
            client.ConnectToServer("127.0.0.1", port);
            WaitFor(states, changed, ConnectionStatus.DisconnectedByHost);
            // states[0] is Connecting, so the refusal is the second event; its errorCode must
            // equal the socket error number for a refused connection.
            Assert.Equal((int)SocketError.ConnectionRefused, states[1].errorCode);
            // A Send on a client that failed to connect must add no status change, as the list
            // checked next shows.
            client.Send(new byte[] { 1 });
            Assert.Equal("Connecting, DisconnectedByHost", string.Join(", ", states.ConvertAll(e => e.state)));
        }

        /// <summary>
        /// The server closing the connection is reported as DisconnectedByHost, and a data
        /// handler that throws as Error.
        /// </summary>
        [Fact]
        public void TcpClientReportsTheHostClosingAndAFailedHandler()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            List<ConnectionStatusChangedEventArgs> states = new List<ConnectionStatusChangedEventArgs>();
            AutoResetEvent changed = new AutoResetEvent(false);
            AsynchronousTCPClient client = Client(states, changed);
            client.ConnectToServer("127.0.0.1", port);
            using (TcpClient peer = listener.AcceptTcpClient())
            {
                WaitFor(states, changed, ConnectionStatus.Connected);
            }
            // Leaving the using block disposes the peer and closes the server side; the client is
            // expected to see that close as DisconnectedByHost.
            WaitFor(states, changed, ConnectionStatus.DisconnectedByHost);
            Assert.Equal("Connecting, Connected, DisconnectedByHost", string.Join(", ", states.ConvertAll(e => e.state)));

            // The second client reuses the same list and event; a stale pulse left in the event
            // only makes WaitFor check once more.
            states.Clear();
            client = Client(states, changed);
            client.dataReceivedEvent += (sender, e) => { throw new InvalidOperationException("The handler failed."); };
            client.ConnectToServer("127.0.0.1", port);
            using (TcpClient peer = listener.AcceptTcpClient())
            {
                WaitFor(states, changed, ConnectionStatus.Connected);
                // One byte from the server fires dataReceivedEvent, whose handler throws; the
                // client is expected to report that as Error.
                peer.GetStream().Write(new byte[] { 1 }, 0, 1);
                WaitFor(states, changed, ConnectionStatus.Error);
            }
            listener.Stop();
            // Index 2 comes after Connecting and Connected, and its message is the handler's
            // exception message.
            Assert.Equal("The handler failed.", states[2].message);
        }

        [Fact]
        public void SysLogSenderSendsItsLineToPort514()
        {
            // The UDP socket on loopback port 514 acts as the syslog server; the two-second
            // receive timeout makes Receive throw instead of hanging when no datagram comes.
            using (UdpClient server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 514)))
            {
                server.Client.ReceiveTimeout = 2000;
                Sender.Send("127.0.0.1", "hello there");
                IPEndPoint from = null;
                // The whole datagram must be a Warning prefix, a date, a time with milliseconds,
                // this machine's host name and then the message.
                Assert.Matches(@"^Warning: \d\d-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3} " + Dns.GetHostName() + " hello there$", Encoding.ASCII.GetString(server.Receive(ref from)));

                // Threads sending at once each use a client of their own.
                Exception error = null;
                List<Thread> threads = new List<Thread>();
                // Four threads send 200 lines each, 800 in all; the server never reads them,
                // because only an exception from Send can fail this part.
                for (int i = 0; i < 4; i++)
                {
                    threads.Add(new Thread(() =>
                    {
                        try
                        {
                            for (int n = 0; n < 200; n++)
                            {
                                Sender.Send("127.0.0.1", "at once");
                            }
                        }
                        catch (Exception e)
                        {
                            // A thread's exception is kept here, and a later one replaces an
                            // earlier one.
                            error = e;
                        }
                    }));
                }
                threads.ForEach(thread => thread.Start());
                threads.ForEach(thread => thread.Join());
                Assert.Null(error);
            }
        }

        /// <summary>
        /// A syslog sender whose client could not be made fails in its constructor, and its
        /// finalizer then runs without a client.
        /// </summary>
        [Fact]
        public void ASyslogSenderWithoutAClientIsFinalized()
        {
            // The constructor throws on the null client, yet the object it was building still gets
            // finalized. Collecting and then waiting for pending finalizers makes that finalizer
            // run now, and an exception thrown there would end the test process, so the test
            // passes only if the finalizer copes without a client.
            Assert.Throws<ArgumentNullException>(() => new SyslogSender.SenderUdp(null, new IPEndPoint(IPAddress.Loopback, 514)));
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }
}
