// Stand-in for the entities library's store reference (outside code): names the folder of the
// central store.
using System;
using Obrotro.PasswordManager.SyncPoint;

namespace Obrotro.PasswordManager.Admin.Entities
{
    /// <summary>
    /// A central store kept in files in one folder, reached as a file-share sync point.
    /// </summary>
    [Serializable]
    public class StorageReference : IStorageReference
    {
        private string m_location;
        private ISyncPointReference m_syncPointReference;

        public StorageReference(string location)
        {
            m_location = location;
            m_syncPointReference = new SyncPointReference(SyncPointType.ImprovedFileShare_NT, location, null, null, null);
        }

        public ISyncPointReference SyncPointReference
        {
            get { return m_syncPointReference; }
        }

        public string Location
        {
            get { return m_location; }
        }
    }
}
