// Stand-in for the entities library's store reference (outside code).
namespace Obrotro.PasswordManager.Admin.Entities
{
    /// <summary>
    /// A reference to the central store that the managers read and write.
    /// </summary>
    public interface IStorageReference
    {
        /// <summary>
        /// The sync point that the store is reached through.
        /// </summary>
        ISyncPointReference SyncPointReference { get; }

        /// <summary>
        /// The folder that holds the store's files.
        /// </summary>
        string Location { get; }
    }
}
