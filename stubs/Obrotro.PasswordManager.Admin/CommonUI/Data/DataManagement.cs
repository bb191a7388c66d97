// Stand-in for the common UI library's data management (outside code): opens the central store
// before the console shows its tree.
using System;
using System.IO;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Entities;

namespace Obrotro.PasswordManager.Admin.CommonUI.Data
{
    /// <summary>
    /// Opens the central store of the console's settings (a new store gets its built-in
    /// policies). Data of a newer version throws DataVersionException.
    /// </summary>
    public class DataManagement
    {
        private DataManagement()
        {
        }

        /// <summary>
        /// True when the store can be used; else the error was shown.
        /// </summary>
        public static bool InitializeBeforeDiscovery()
        {
            IStorageReference store = ValueData.StoreInfo;
            if (!Helper.CheckDataStoreWithPrompt(store))
            {
                return false;
            }
            new PolicyManager().ReadAllPolicies(store, true);
            return true;
        }

        /// <summary>
        /// Opens the store of settings restored from a saved state.
        /// </summary>
        public static bool InitializeAfterLoadingPersistedData()
        {
            return InitializeBeforeDiscovery();
        }
    }
}
