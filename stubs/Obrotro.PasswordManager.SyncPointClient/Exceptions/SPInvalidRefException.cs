// Stand-in for the sync point client's exception (outside code).
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;

namespace Obrotro.PasswordManager.SyncPointClient.Exceptions
{
    /// <summary>
    /// The sync point reference is not valid.
    /// </summary>
    public class SPInvalidRefException : AdminException
    {
        public SPInvalidRefException(string location)
            : base("SPInvalidRefException", "The sync point reference is not valid. " + location)
        {
        }
    }
}
