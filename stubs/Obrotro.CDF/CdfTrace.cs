// Stand-in for the Central Diagnostic Facility's trace (Obrotro.CDF, outside code): writes the
// traces of a registered module to standard error.
using System;
using Obrotro.CDF.Exceptions;
using Obrotro.Diagnostics;
using Obrotro.Diagnostics.Tracing;

namespace Obrotro.CDF
{
    /// <summary>
    /// The trace of one module. The module is a TraceModule class marked with its
    /// TracingModuleAttribute; its name goes with each line.
    /// </summary>
    public class CdfTrace
    {
        private string m_moduleName;

        public CdfTrace(Type traceModule)
        {
            if (traceModule == null || !typeof(TraceModule).IsAssignableFrom(traceModule)
                || traceModule.GetCustomAttributes(typeof(TracingModuleAttribute), false).Length == 0)
            {
                throw new CdfModuleException(traceModule);
            }
            m_moduleName = TraceModule.GetModuleName(traceModule);
        }

        public string ModuleName
        {
            get { return m_moduleName; }
        }

        public void Write(string severity, string message)
        {
            TraceWriter.Write("CDF " + m_moduleName, severity, message);
        }
    }
}
