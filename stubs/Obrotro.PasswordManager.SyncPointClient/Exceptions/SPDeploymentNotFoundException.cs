// Stand-in for the sync point client's exception (outside code).
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;

namespace Obrotro.PasswordManager.SyncPointClient.Exceptions
{
    /// <summary>
    /// No deployment applies to the user.
    /// </summary>
    public class SPDeploymentNotFoundException : AdminException
    {
        public SPDeploymentNotFoundException(string user)
            : base("DeploymentNotFound", "No deployment was found for " + user + ".")
        {
        }
    }
}
