using System;

namespace BririDex.Shared.Core.Diagnostics
{
    /// <summary>
    /// Trace output of the whole app. Needs no registration, so it works from static constructors
    /// and early start-up. Lines go to the console's error stream, leaving standard output to the
    /// host.
    /// </summary>
    public static class Logger
    {
        private static readonly object c_oLock = new object();

        public static void Trace(string sMessage)
        {
            string sLine = String.Format("{0:HH:mm:ss.fff} [{1}] {2}", DateTime.Now, System.Threading.Thread.CurrentThread.ManagedThreadId, sMessage);

            lock (c_oLock)
            {
                Console.Error.WriteLine(sLine);
            }
        }
    }
}
