// Stand-in for the Central Diagnostic Facility's exceptions (Obrotro.CDF.Exceptions, outside code).
using System;

namespace Obrotro.CDF.Exceptions
{
    /// <summary>
    /// Thrown when a trace is opened for a class that is not a registered trace module.
    /// </summary>
    [Serializable]
    public class CdfModuleException : Exception
    {
        public CdfModuleException(Type traceModule)
            : base("Not a trace module with a TracingModule attribute: " + (traceModule == null ? "null" : traceModule.FullName))
        {
        }
    }
}
