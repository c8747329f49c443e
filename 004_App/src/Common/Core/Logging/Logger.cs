using System;
using System.Diagnostics;

namespace Common.Core.Logging
{
    public static class Logger
    {
        /// <summary>
        /// Writes the message, with the time, to the trace listeners.
        /// </summary>
        public static void Log(string message)
        {
            Trace.WriteLine(string.Format("{0:O} {1}", DateTime.Now, message));
        }
    }
}
