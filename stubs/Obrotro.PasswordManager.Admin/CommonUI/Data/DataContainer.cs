// Stand-in for the common UI library's console settings (outside code): the central store and
// the service settings that the configuration pages fill and the console saves.
using System;
using System.ComponentModel;

namespace Obrotro.PasswordManager.Admin.CommonUI.Data
{
    /// <summary>
    /// The kinds of central store (synchronisation point) the console can manage.
    /// </summary>
    public enum SyncTypes
    {
        CentralStore,
        NetworkShare,
        FileShare,
        NetworkStore,
        AD_LDS,
        AD_Domain,
        AD_Store,
        AD_GroupPolicy,
        NOVELL,
        PSync,
        Xmlfile
    }

    /// <summary>
    /// Where the central store is: its kind, the name shown for the kind, and its details (for
    /// a file-share store, the folder that holds its files).
    /// </summary>
    [Serializable, TypeConverter(typeof(ExpandableObjectConverter))]
    public class SynchronizationSettings
    {
        private SyncTypes m_type = SyncTypes.FileShare;
        private string m_centralStoreType = string.Empty;
        private string m_centralStoreDetails = string.Empty;

        public SyncTypes Type { get { return m_type; } set { m_type = value; } }
        public string CentralStoreType { get { return m_centralStoreType; } set { m_centralStoreType = value; } }
        public string CentralStoreDetails { get { return m_centralStoreDetails; } set { m_centralStoreDetails = value; } }
    }

    /// <summary>
    /// How the console reaches the services: whether data integrity is on, and the service's
    /// location.
    /// </summary>
    [Serializable, TypeConverter(typeof(ExpandableObjectConverter))]
    public class ServiceSettings
    {
        private bool m_dataIntegrity;
        private string m_serviceLocationString = string.Empty;

        public bool DataIntegrity { get { return m_dataIntegrity; } set { m_dataIntegrity = value; } }
        public string ServiceLocationString { get { return m_serviceLocationString; } set { m_serviceLocationString = value; } }
    }

    /// <summary>
    /// The console's settings, saved with its state.
    /// </summary>
    [Serializable]
    public class DataContainer
    {
        private bool m_fullyConfigured;
        private SynchronizationSettings m_synchronizationType = new SynchronizationSettings();
        private ServiceSettings m_serviceConfiguration = new ServiceSettings();

        public DataContainer()
        {
        }

        /// <summary>
        /// Takes every value of the source.
        /// </summary>
        public void Load(DataContainer source)
        {
            m_fullyConfigured = source.m_fullyConfigured;
            m_synchronizationType.Type = source.m_synchronizationType.Type;
            m_synchronizationType.CentralStoreType = source.m_synchronizationType.CentralStoreType;
            m_synchronizationType.CentralStoreDetails = source.m_synchronizationType.CentralStoreDetails;
            m_serviceConfiguration.DataIntegrity = source.m_serviceConfiguration.DataIntegrity;
            m_serviceConfiguration.ServiceLocationString = source.m_serviceConfiguration.ServiceLocationString;
        }

        [Browsable(false)]
        public bool FullyConfigured { get { return m_fullyConfigured; } set { m_fullyConfigured = value; } }

        public SynchronizationSettings SynchronizationType { get { return m_synchronizationType; } }

        public ServiceSettings ServiceConfiguration { get { return m_serviceConfiguration; } }
    }
}
