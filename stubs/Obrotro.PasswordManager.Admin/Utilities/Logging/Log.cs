// Stand-in for the utilities library's log (Obrotro.PasswordManager.Admin.Utilities, outside
// code): hands each entry to the adapters that Initialize set up. Its users (MmcExtension,
// ServiceRunningPage, ServiceLocationControl) all import this namespace.
using System;
using Obrotro.Diagnostics.ExceptionHandler;

namespace Obrotro.PasswordManager.Admin.Utilities
{
    /// <summary>
    /// The process-wide log. Entries written before Initialize go nowhere.
    /// </summary>
    public static class Log
    {
        private static EnhancedLogAdapterCollection m_adapters = new EnhancedLogAdapterCollection();

        /// <summary>
        /// Sets the adapters that later entries are written to.
        /// </summary>
        public static void Initialize(EnhancedLogAdapterCollection adapters)
        {
            m_adapters = adapters;
        }

        /// <summary>
        /// Logs an exception as an error, with its inner exceptions and stack.
        /// </summary>
        public static void Error(Exception exception)
        {
            Write(SeverityFilter.Error, ExceptionText.Format(exception), null);
        }

        /// <summary>
        /// Logs a debug trace, formatted with the args.
        /// </summary>
        public static void Trace(string format, params object[] args)
        {
            Write(SeverityFilter.Debug, format, args);
        }

        private static void Write(SeverityFilter severity, string format, object[] args)
        {
            EnhancedLogAdapterCollection adapters = m_adapters;
            foreach (IEnhancedLogAdapter adapter in adapters)
            {
                adapter.Write(severity, format, args);
            }
        }
    }
}
