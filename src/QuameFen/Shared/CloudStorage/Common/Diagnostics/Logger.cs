using System;
using System.Collections.Generic;

namespace QuameFen.Shared.CloudStorage.Common.Diagnostics
{
    /// <summary>
    /// A sink for the cloud-storage library's trace messages. The app adds its own (see
    /// CloudStorageLogger) to Logger.Loggers.
    /// </summary>
    public interface ICloudStorageLogger
    {
        void Trace(string sMessage);
    }

    /// <summary>
    /// The cloud-storage library's own logger: every message goes to each logger in Loggers.
    /// </summary>
    public static class Logger
    {
        public static List<ICloudStorageLogger> Loggers { get; } = new List<ICloudStorageLogger>();

        public static void Trace(string sMessage)
        {
            ICloudStorageLogger[] oLoggers;

            // Copied under the lock, so a logger added while a message is written does not break
            // the loop.
            lock (Loggers)
            {
                oLoggers = Loggers.ToArray();
            }

            foreach (var oLogger in oLoggers)
            {
                try
                {
                    oLogger.Trace(sMessage);
                }
                catch (Exception)
                {
                    // A failing logger must not break the caller
                }
            }
        }
    }
}
