// Stand-in for the diagnostics library's trace output (Obrotro.Diagnostics.Tracing, outside code):
// writes each trace line to standard error.
using System;
using System.Globalization;

namespace Obrotro.Diagnostics.Tracing
{
    /// <summary>
    /// Writes trace lines to standard error, one line each, with the time, source and severity.
    /// </summary>
    public static class TraceWriter
    {
        private static readonly object c_lock = new object();

        public static void Write(string source, string severity, string message)
        {
            lock (c_lock)
            {
                Console.Error.WriteLine("{0} [{1}] {2}: {3}",
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture),
                    source, severity, message);
                Console.Error.Flush();
            }
        }
    }
}
