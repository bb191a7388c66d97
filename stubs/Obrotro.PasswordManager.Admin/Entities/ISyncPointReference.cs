// Stand-in for the entities library's sync point reference (outside code).
using Obrotro.PasswordManager.SyncPoint;

namespace Obrotro.PasswordManager.Admin.Entities
{
    /// <summary>
    /// Where the agents synchronise: the kind of sync point and its location.
    /// </summary>
    public interface ISyncPointReference
    {
        SyncPointType SyncPointType { get; }

        /// <summary>
        /// The location of the sync point (the share path for a file share).
        /// </summary>
        string AdditionalInfo { get; }
    }
}
