// Stand-in for the utilities library's directory lookups (outside code): whether this machine is
// in a directory domain and which domain controllers serve it, read from the directory file of
// the store (directory.txt, see the business layer stand-in).
using System;
using System.Collections;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.Entities;

namespace Obrotro.PasswordManager.Admin.Utilities
{
    /// <summary>
    /// The machine's domain.
    /// </summary>
    public sealed class Domain
    {
        private Domain()
        {
        }

        /// <summary>
        /// True when the directory holds a domain.
        /// </summary>
        public static bool IsADDomain()
        {
            foreach (Location location in CentralStore.ReadDirectory(ValueData.StoreInfo))
            {
                if (location.Type == LocationType.Domain)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// The directory store's servers.
    /// </summary>
    public sealed class StorageReferenceAD
    {
        /// <summary>The container that holds a domain's controllers.</summary>
        private const string c_domainControllers = "Domain Controllers";

        private StorageReferenceAD()
        {
        }

        /// <summary>
        /// The names of the domain's controllers: the machines of the directory that stand in a
        /// "Domain Controllers" container, e.g. "Machine|example.com/Domain Controllers/dc1".
        /// </summary>
        public static IList DomainControllers()
        {
            ArrayList controllers = new ArrayList();
            foreach (Location location in CentralStore.ReadDirectory(ValueData.StoreInfo))
            {
                string[] parts = location.PathName.Split('/');
                if (location.Type == LocationType.Machine && parts.Length >= 2 &&
                    string.Equals(parts[parts.Length - 2], c_domainControllers, StringComparison.OrdinalIgnoreCase))
                {
                    controllers.Add(parts[parts.Length - 1]);
                }
            }
            return controllers;
        }
    }
}
