// Stand-in for the diagnostics library's trace modules (Obrotro.Diagnostics, outside code).
using System;

namespace Obrotro.Diagnostics
{
    /// <summary>
    /// Names a trace module and gives its id; the trace facility reads it off the module's class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TracingModuleAttribute : Attribute
    {
        private string m_name;
        private Guid m_guid;

        public TracingModuleAttribute(string name, string guid)
        {
            m_name = name;
            m_guid = new Guid(guid);
        }

        public string Name
        {
            get { return m_name; }
        }

        public Guid Guid
        {
            get { return m_guid; }
        }
    }

    /// <summary>
    /// Base of a trace module: a class marked with TracingModuleAttribute, whose name the traces of
    /// its component carry.
    /// </summary>
    public abstract class TraceModule
    {
        /// <summary>
        /// The module's name from its TracingModuleAttribute; the class name when it has none.
        /// </summary>
        public static string GetModuleName(Type moduleType)
        {
            object[] attributes = moduleType.GetCustomAttributes(typeof(TracingModuleAttribute), false);
            if (attributes.Length == 0)
            {
                return moduleType.Name;
            }
            return ((TracingModuleAttribute)attributes[0]).Name;
        }
    }
}
