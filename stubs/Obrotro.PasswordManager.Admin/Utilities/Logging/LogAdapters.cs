// Stand-in for the utilities library's log adapters (Obrotro.PasswordManager.Admin.Utilities,
// outside code): the CDF trace and the event log, both written to standard error.
using System;
using System.Collections;
using System.Globalization;
using Obrotro.CDF;
using Obrotro.Diagnostics.Tracing;
using Obrotro.PasswordManager.Admin.Utilities.Diagnostics;

namespace Obrotro.PasswordManager.Admin.Utilities
{
    /// <summary>
    /// The severities of log entries; an adapter writes the ones in its filter.
    /// </summary>
    [Flags]
    public enum SeverityFilter
    {
        Error = 1,
        Warning = 2,
        Information = 4,
        Debug = 8
    }

    /// <summary>
    /// A place that log entries go to.
    /// </summary>
    public interface IEnhancedLogAdapter
    {
        /// <summary>
        /// The culture (locale id) that the entries' values are formatted in.
        /// </summary>
        int LCID { get; set; }

        /// <summary>
        /// The severities that the adapter writes.
        /// </summary>
        SeverityFilter SeverityFilter { get; set; }

        /// <summary>
        /// Writes an entry of the given severity, if the filter lets it through.
        /// </summary>
        void Write(SeverityFilter severity, string format, object[] args);
    }

    /// <summary>
    /// The adapters that the log writes to.
    /// </summary>
    public class EnhancedLogAdapterCollection : CollectionBase
    {
        public IEnhancedLogAdapter this[int index]
        {
            get { return (IEnhancedLogAdapter)List[index]; }
        }

        public int Add(IEnhancedLogAdapter adapter)
        {
            return List.Add(adapter);
        }
    }

    /// <summary>
    /// Writes the entries to the CDF trace of a trace module.
    /// </summary>
    public class CDFLogAdapter : EnhancedLogAdapterBase
    {
        private CdfTrace m_trace;

        public CDFLogAdapter(Type traceModule)
        {
            m_trace = new CdfTrace(traceModule);
        }

        protected override void WriteEntry(SeverityFilter severity, string message)
        {
            m_trace.Write(severity.ToString(), message);
        }
    }

    /// <summary>
    /// Writes the entries to an event log of a machine under a source. There is no event log
    /// here, so the entries go to standard error with the log, machine and source named.
    /// </summary>
    public class EventLogAdapter : EnhancedLogAdapterBase
    {
        private string m_source;

        public EventLogAdapter(string logName, string machineName, string source)
        {
            m_source = string.Format("EventLog {0}\\{1} {2}", machineName, logName, source);
        }

        protected override void WriteEntry(SeverityFilter severity, string message)
        {
            TraceWriter.Write(m_source, severity.ToString(), message);
        }
    }
}
