// Stand-in for the web service proxy of the sync point service (account association) (outside code,
// Obrotro.PasswordManager.Service.Proxy): the members the deployment pages call to check that
// the service answers at an address.
using System;
using System.Net;

namespace Obrotro.PasswordManager.Service.Proxy
{
    /// <summary>
    /// The proxy of the sync point service (account association) at one address.
    /// </summary>
    public class SyncPointSvc
    {
        #region Fields
        private string m_url;
        private ICredentials m_credentials;
        private bool m_preAuthenticate;
        private int m_timeout = 100000;
        #endregion

        public SyncPointSvc(string url)
        {
            m_url = url;
        }

        #region Properties
        public ICredentials Credentials
        {
            get { return m_credentials; }
            set { m_credentials = value; }
        }

        public bool PreAuthenticate
        {
            get { return m_preAuthenticate; }
            set { m_preAuthenticate = value; }
        }

        /// <summary>
        /// Milliseconds.
        /// </summary>
        public int Timeout
        {
            get { return m_timeout; }
            set { m_timeout = value; }
        }
        #endregion

        /// <summary>
        /// Asks the service at the address; throws WebException when it cannot be reached.
        /// </summary>
        public void Ping()
        {
            ServicePing.Ping(m_url, m_credentials, m_preAuthenticate, m_timeout);
        }
    }
}
