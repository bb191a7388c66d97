// Stand-in for the console snap-in library's registration attributes (Ironring.Management.MMC,
// outside code): what the console's registration reads off an extension class.
using System;

namespace Ironring.Management.MMC
{
    /// <summary>
    /// Makes a class an extension of the snap-in with the given class id, at the named node type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class SnapinImportAttribute : Attribute
    {
        private string m_snapinClsid;
        private string m_nodeName;

        public SnapinImportAttribute(string snapinClsid, string nodeName)
        {
            m_snapinClsid = snapinClsid;
            m_nodeName = nodeName;
        }

        public string SnapinClsid
        {
            get { return m_snapinClsid; }
        }

        public string NodeName
        {
            get { return m_nodeName; }
        }
    }

    /// <summary>
    /// The name, vendor and version under which a snap-in is registered.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SnapinInAttribute : Attribute
    {
        private string m_name;
        private string m_vendor;
        private bool m_standAlone;
        private string m_version;

        public SnapinInAttribute(string name, string vendor, bool standAlone, string version)
        {
            m_name = name;
            m_vendor = vendor;
            m_standAlone = standAlone;
            m_version = version;
        }

        public string Name
        {
            get { return m_name; }
        }

        public string Vendor
        {
            get { return m_vendor; }
        }

        public bool StandAlone
        {
            get { return m_standAlone; }
        }

        public string Version
        {
            get { return m_version; }
        }
    }

    /// <summary>
    /// Names the snap-in class that an About class describes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AboutSnapinAttribute : Attribute
    {
        private Type m_snapinType;

        public AboutSnapinAttribute(Type snapinType)
        {
            m_snapinType = snapinType;
        }

        public Type SnapinType
        {
            get { return m_snapinType; }
        }
    }
}
