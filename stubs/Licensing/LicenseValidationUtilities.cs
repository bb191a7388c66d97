// Stand-in for the licence library that LicensingUtilities calls (outside code, native licence
// server client). It always refuses: it keeps the server location it is given and tells whether
// that server answers, but it holds no licence files, so no product, edition or lease period is
// ever found licensed. Nothing here makes or accepts a key.
using System;
using System.Net.Sockets;

namespace Licensing
{
    /// <summary>
    /// Talks to one licence server: SetLSLocation names it, and the other members ask about it.
    /// Return codes as the callers read them: SetLSLocation 0 = location kept; IsValidLicenseServer
    /// -1 error, 0 valid, 1 not found, 2 wrong version; IsValidLicFileAndLeasePeriod -1 error,
    /// 0 valid, 1 half valid, 2 invalid, 3 licence not found.
    /// </summary>
    public class LicenseValidationUtilities
    {
        #region Private Fields
        private const int c_ok = 0;
        private const int c_error = -1;
        private const int c_serverNotFound = 1;
        private const int c_licenceNotFound = 3;
        /// <summary>How long a connection attempt to the server may take, in milliseconds.</summary>
        private const int c_connectTimeout = 3000;

        private string m_server;
        private int m_port;
        #endregion

        #region Public Methods
        /// <summary>
        /// Keeps the licence server's name and port for the later calls. An empty name or a port
        /// outside 1-65535 is refused with -1.
        /// </summary>
        public int SetLSLocation(string server, int port)
        {
            if (server == null || server.Trim().Length == 0 || port < 1 || port > 65535)
            {
                return c_error;
            }
            m_server = server.Trim();
            m_port = port;
            return c_ok;
        }

        /// <summary>
        /// The server's name as it was set: this stand-in has no server to ask for its own spelling.
        /// </summary>
        public string GetCaseSensitiveServerName()
        {
            return m_server;
        }

        /// <summary>
        /// -1 before a location is set; 0 when the server accepts a connection on its port;
        /// 1 when it does not.
        /// </summary>
        public int IsValidLicenseServer()
        {
            if (m_server == null)
            {
                return c_error;
            }
            return ServerAnswers() ? c_ok : c_serverNotFound;
        }

        /// <summary>
        /// Always "licence not found" (3): the stand-in holds no licence for any family, product or
        /// model. The lease bounds are left as they were passed in.
        /// </summary>
        public int IsValidLicFileAndLeasePeriod(string family, string product, int model, bool enableCcuLease,
            int leasePeriod, ref IntPtr minLease, ref IntPtr maxLease)
        {
            if (m_server == null)
            {
                return c_error;
            }
            return c_licenceNotFound;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Tries a TCP connection to the server's port within c_connectTimeout.
        /// </summary>
        private bool ServerAnswers()
        {
            TcpClient client = new TcpClient();
            try
            {
                IAsyncResult attempt = client.BeginConnect(m_server, m_port, null, null);
                if (!attempt.AsyncWaitHandle.WaitOne(c_connectTimeout, false))
                {
                    return false;
                }
                client.EndConnect(attempt);
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
            finally
            {
                client.Close();
            }
        }
        #endregion
    }
}
