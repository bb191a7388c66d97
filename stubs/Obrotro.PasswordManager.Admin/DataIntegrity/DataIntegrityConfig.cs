// Stand-in for the data-integrity settings of a sync point (outside code).
using System;

namespace Obrotro.PasswordManager.Admin.DataIntegrity
{
    public enum DataIntegrityStatus
    {
        Disabled,
        Enabled
    }

    /// <summary>
    /// Whether the data of a sync point is signed.
    /// </summary>
    [Serializable]
    public class DataIntegrityConfig
    {
        private DataIntegrityStatus m_status;

        public DataIntegrityConfig(DataIntegrityStatus status)
        {
            m_status = status;
        }

        public DataIntegrityStatus Status
        {
            get { return m_status; }
        }
    }
}
