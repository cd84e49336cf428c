// Device simulator: a plain stand-in for the controller. This is its command line.
using System;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace DeviceSimulator
{
    public static class Program
    {
        private const string Usage =
            "Usage: DeviceSimulator.exe --port N --data FILE [--unit ID] [--serial PATH --baud RATE]";

        /// <summary>
        /// Serves until the process is killed.
        /// </summary>
        public static int Main(string[] args)
        {
            int port = -1;
            string dataFile = null;
            byte unitId = 1;
            string serialPath = null;
            int baud = 19200;
            for (int i = 0; i < args.Length; i += 2)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                int number;
                bool ok = value != null;
                switch (args[i])
                {
                    case "--port":
                        ok = TryParseNumber(value, 65535, out port);
                        break;
                    case "--data":
                        dataFile = value;
                        break;
                    case "--unit":
                        ok = TryParseNumber(value, 255, out number);
                        unitId = (byte)number;
                        break;
                    case "--serial":
                        serialPath = value;
                        break;
                    case "--baud":
                        ok = TryParseNumber(value, int.MaxValue, out baud) && baud > 0;
                        break;
                    default:
                        ok = false;
                        break;
                }
                if (!ok)
                {
                    Console.Error.WriteLine(Usage);
                    return 2;
                }
            }
            if (port < 0 || dataFile == null)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }

            Simulator simulator;
            try
            {
                simulator = new Simulator(dataFile, unitId);
                simulator.Start(port);
                if (serialPath != null)
                {
                    simulator.StartSerial(serialPath, baud);
                }
            }
            catch (Exception e) when (e is IOException || e is FormatException || e is SocketException
                || e is UnauthorizedAccessException)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }

            string line = "Listening on 127.0.0.1:" + simulator.Port + ", unit " + unitId;
            if (serialPath != null)
            {
                line += ", serial " + serialPath + " at " + baud + " baud";
            }
            Console.WriteLine(line);
            Console.Out.Flush();
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        // A decimal number from 0 to max.
        private static bool TryParseNumber(string text, int max, out int value)
        {
            return int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out value) && value <= max;
        }
    }
}
