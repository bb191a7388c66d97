// Stand-in for the sync point library's sync point reference (outside code).
using System;
using Obrotro.PasswordManager.Admin.DataIntegrity;
using Obrotro.PasswordManager.Admin.Entities;

namespace Obrotro.PasswordManager.SyncPoint
{
    /// <summary>
    /// A sync point: its kind, its location and its data-integrity settings.
    /// </summary>
    [Serializable]
    public class SyncPointReference : ISyncPointReference
    {
        private SyncPointType m_type;
        private string m_location;
        private DataIntegrityConfig m_dataIntegrity;

        /// <summary>
        /// The last two arguments (credentials of the sync point) are kept by nothing here.
        /// </summary>
        public SyncPointReference(SyncPointType type, string location, DataIntegrityConfig dataIntegrity, object credentials, object options)
        {
            m_type = type;
            m_location = location;
            m_dataIntegrity = dataIntegrity;
        }

        public SyncPointType SyncPointType
        {
            get { return m_type; }
        }

        public string AdditionalInfo
        {
            get { return m_location; }
        }

        public DataIntegrityConfig DataIntegrity
        {
            get { return m_dataIntegrity; }
        }

        public override string ToString()
        {
            return m_location;
        }
    }
}
