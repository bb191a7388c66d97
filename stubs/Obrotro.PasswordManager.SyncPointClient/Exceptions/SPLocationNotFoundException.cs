// Stand-in for the sync point client's exception (outside code).
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;

namespace Obrotro.PasswordManager.SyncPointClient.Exceptions
{
    /// <summary>
    /// The sync point location was not found.
    /// </summary>
    public class SPLocationNotFoundException : AdminException
    {
        public SPLocationNotFoundException(string location)
            : base("SPLocationNotFoundException", "The sync point location was not found. " + location)
        {
        }
    }
}
