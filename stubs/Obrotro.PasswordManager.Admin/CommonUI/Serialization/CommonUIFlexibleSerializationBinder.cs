// Stand-in for the common UI library's serialization binder (outside code): lets saved console
// state written by another version of an assembly load into the current one.
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Obrotro.PasswordManager.Admin.CommonUI.Serialization
{
    /// <summary>
    /// Binds a saved type of the named assembly, whatever version saved it, to that assembly as
    /// it is now; types of other assemblies bind as saved.
    /// </summary>
    public class CommonUIFlexibleSerializationBinder : SerializationBinder
    {
        private string m_assemblyFullName;
        private string m_assemblySimpleName;

        /// <param name="assemblyFullName">The full name of the assembly as it is now.</param>
        public CommonUIFlexibleSerializationBinder(string assemblyFullName)
        {
            m_assemblyFullName = assemblyFullName;
            m_assemblySimpleName = new AssemblyName(assemblyFullName).Name;
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            string target = assemblyName;
            if (new AssemblyName(assemblyName).Name == m_assemblySimpleName)
            {
                target = m_assemblyFullName;
            }
            return Type.GetType(typeName + ", " + target);
        }
    }
}
