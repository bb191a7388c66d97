// Stand-in for the business layer's store upgrade check (outside code).
using System;
using System.IO;
using Obrotro.PasswordManager.Admin.Entities;

namespace Obrotro.PasswordManager.Admin.BusinessLayer
{
    public interface IUpgradeManager
    {
        bool IsCentralStoreNeedsUpgrade(IStorageReference store);
    }

    /// <summary>
    /// Compares the data version written in the store with the one this console writes.
    /// </summary>
    public class UpgradeManager : IUpgradeManager
    {
        private UpgradeManager()
        {
        }

        public static IUpgradeManager GetUpgradeManager(IStorageReference store)
        {
            return new UpgradeManager();
        }

        /// <summary>
        /// True when the store holds data of an older version.
        /// </summary>
        public bool IsCentralStoreNeedsUpgrade(IStorageReference store)
        {
            return CentralStore.ReadVersion(CentralStore.Open(store)) < CentralStore.DataVersion;
        }
    }
}
