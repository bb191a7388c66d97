// Stand-in for the sync point client's exception (outside code).
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;

namespace Obrotro.PasswordManager.SyncPointClient.Exceptions
{
    /// <summary>
    /// The sync point location is already used by another deployment.
    /// </summary>
    public class SyncPointLocationInUseException : AdminException
    {
        public SyncPointLocationInUseException(string location)
            : base("SyncPointLocationInUseException", "The sync point location is already used by another deployment. " + location)
        {
        }
    }
}
