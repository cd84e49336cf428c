using System;
using System.IO;

namespace Common.Logging
{
    /// <summary>
    /// Appends timestamped lines to Downloader.log beside the program. One writer serves every
    /// thread, so each line is written under a lock, and reaches the file as it is written.
    /// </summary>
    public class LogWriter
    {
        private static readonly LogWriter instance = new LogWriter();
        private readonly object locker = new object();
        private StreamWriter writer;

        private LogWriter()
        {
            writer = new StreamWriter(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Downloader.log"), true) { AutoFlush = true };
        }

        public static LogWriter Instance
        {
            get { return instance; }
        }

        public void WriteToLog(string tag, string message, bool flush)
        {
            lock (locker)
            {
                writer.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} {1}: {2}", DateTime.Now, tag, message);
                if (flush)
                {
                    writer.Flush();
                }
            }
        }
    }
}
