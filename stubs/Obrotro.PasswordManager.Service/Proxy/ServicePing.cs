// Stand-in for the web service proxies' common ping (outside code, the password manager's service
// proxies): asks the service's address over HTTP(S) and fails as the web request fails.
using System;
using System.Net;

namespace Obrotro.PasswordManager.Service.Proxy
{
    /// <summary>
    /// The Ping of the service proxies: a GET of the service's address. A service that answers,
    /// even with an HTTP error status, is reached; a name that does not resolve, a refused or
    /// timed-out connection throw the request's WebException, as the SOAP proxy's call would.
    /// </summary>
    internal sealed class ServicePing
    {
        private ServicePing()
        {
        }

        public static void Ping(string url, ICredentials credentials, bool preAuthenticate, int timeout)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "GET";
            request.Credentials = credentials;
            request.PreAuthenticate = preAuthenticate;
            request.Timeout = timeout;
            HttpWebResponse response = null;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException exception)
            {
                if (exception.Status != WebExceptionStatus.ProtocolError)
                {
                    throw;
                }
                response = (HttpWebResponse)exception.Response;
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
            }
        }
    }
}
