// Stand-in for the utilities library's diagnostics (Obrotro.PasswordManager.Admin.Utilities.Diagnostics,
// outside code): the common part of the log adapters.
using System;
using System.Globalization;

namespace Obrotro.PasswordManager.Admin.Utilities.Diagnostics
{
    /// <summary>
    /// Base of the adapters: the filter, the culture and the formatting of an entry. Errors and
    /// warnings pass by default, in the user's culture.
    /// </summary>
    public abstract class EnhancedLogAdapterBase : IEnhancedLogAdapter
    {
        private int m_lcid = CultureInfo.CurrentCulture.LCID;
        private SeverityFilter m_severityFilter = SeverityFilter.Error | SeverityFilter.Warning;

        public int LCID
        {
            get { return m_lcid; }
            set { m_lcid = value; }
        }

        public SeverityFilter SeverityFilter
        {
            get { return m_severityFilter; }
            set { m_severityFilter = value; }
        }

        public void Write(SeverityFilter severity, string format, object[] args)
        {
            if ((m_severityFilter & severity) == 0)
            {
                return;
            }
            string message = (args == null || args.Length == 0)
                ? format
                : string.Format(CultureInfo.GetCultureInfo(m_lcid), format, args);
            WriteEntry(severity, message);
        }

        /// <summary>
        /// Writes one entry that passed the filter.
        /// </summary>
        protected abstract void WriteEntry(SeverityFilter severity, string message);
    }
}
