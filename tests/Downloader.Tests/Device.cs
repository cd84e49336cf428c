using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Downloader.Properties;
using DeviceSimulator;

namespace Downloader.Tests
{
    /// <summary>
    /// The device simulator, in this process, on a free loopback port and seeded from its sample
    /// file, with the settings pointed at it as a user would set them.
    /// </summary>
    internal sealed class Device : IDisposable
    {
        public readonly Simulator Simulator;
        private Process socat;

        public Device(byte unitId = 1)
        {
            Simulator = new Simulator(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.txt"), unitId);
            Simulator.Start(0);
            UseEthernet(Simulator.Port, 1);
        }

        public ushort[] Registers
        {
            get { return Simulator.DataStore.HoldingRegisters; }
        }

        public static void UseEthernet(int port, byte unitId)
        {
            Settings settings = Settings.Default;
            settings.SerialEnable = false;
            settings.EthernetEnable = true;
            settings.IPAddress = new StringCollection { "127.0.0.1" };
            settings.IPAddressIndex = 0;
            settings.Port = new StringCollection { port.ToString() };
            settings.PortIndex = 0;
            settings.UnitID = new StringCollection { unitId.ToString() };
            settings.UnitIDIndex = 0;
            settings.EthernetTimeout = new StringCollection { "300" };
            settings.EthernetTimeoutIndex = 0;
            settings.UsePing = true;
            settings.NTP = true;
            settings.LogFile = false;
            settings.LogSyslog = false;
        }

        /// <summary>
        /// Serves RTU too, on one end of a socat pseudo-terminal pair; the settings name the other
        /// end, /dev/ttyUSB9, as the serial port.
        /// </summary>
        public void UseSerial()
        {
            // Links left by an earlier run that was killed would stop socat.
            File.Delete("/dev/ttyUSB9");
            File.Delete("/tmp/device-port");
            socat = Process.Start("socat", "pty,raw,echo=0,link=/dev/ttyUSB9 pty,raw,echo=0,link=/tmp/device-port");
            for (int i = 0; i < 50 && !(File.Exists("/dev/ttyUSB9") && File.Exists("/tmp/device-port")); i++)
            {
                Thread.Sleep(100);
            }
            Simulator.StartSerial("/tmp/device-port", 19200);
            Settings settings = Settings.Default;
            settings.SerialEnable = true;
            settings.EthernetEnable = false;
            settings.ComPort = "/dev/ttyUSB9";
            settings.BaudRate = 19200;
            settings.SerialAddress = new StringCollection { "1" };
            settings.SerialAddressIndex = 0;
            settings.SerialTimeout = new StringCollection { "300" };
            settings.SerialTimeoutIndex = 0;
        }

        /// <summary>
        /// Pulls the serial cable: the simulator stops and socat ends with both pseudo-terminals.
        /// </summary>
        public void StopSerial()
        {
            Simulator.Stop();
            Process.Start("kill", socat.Id.ToString()).WaitForExit();
            socat.WaitForExit();
            socat = null;
        }

        public void Dispose()
        {
            Simulator.Stop();
            if (socat != null)
            {
                Process.Start("kill", socat.Id.ToString()).WaitForExit();
                socat.WaitForExit();
            }
            UseEthernet(502, 1);
        }
    }
}
