// Stand-in for the business layer's directory access (outside code and server): the locations,
// users and groups of the directory data file in the store folder.
using System;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.SyncPointClient.Exceptions;

namespace Obrotro.PasswordManager.Admin.BusinessLayer
{
    public interface ILocationManager
    {
        ILocation ReadLocationByUniqueId(IStorageReference store, string uniqueId, bool shallow);
        ILocation ReadLocationByPathName(IStorageReference store, string pathName, bool shallow);
        ILocation ReadLocationByName(IStorageReference store, string name, bool shallow);
        ILocationList ReadRootLocations(IStorageReference store, bool shallow);
        ILocationList ReadChildLocations(IStorageReference store, string pathName, bool shallow, bool showUsers);
        ILocationList ReadChildUserLocations(IStorageReference store, string pathName, bool shallow);
    }

    /// <summary>
    /// Reads the directory. An entry that is not there throws SPLocationNotFoundException, a
    /// path with an empty part SPInvalidRefException.
    /// </summary>
    public class LocationManager : ILocationManager
    {
        public LocationManager()
        {
        }

        public ILocation ReadLocationByUniqueId(IStorageReference store, string uniqueId, bool shallow)
        {
            foreach (Location location in CentralStore.ReadDirectory(store))
            {
                if (CentralStore.SameName(location.UniqueId, uniqueId))
                {
                    return location;
                }
            }
            throw new SPLocationNotFoundException(uniqueId);
        }

        public ILocation ReadLocationByPathName(IStorageReference store, string pathName, bool shallow)
        {
            return CentralStore.FindLocation(store, pathName);
        }

        /// <summary>
        /// The first entry of that name (the last part of its path) or account name (DOMAIN\name).
        /// </summary>
        public ILocation ReadLocationByName(IStorageReference store, string name, bool shallow)
        {
            foreach (Location location in CentralStore.ReadDirectory(store))
            {
                if (CentralStore.SameName(location.Name, name) || CentralStore.SameName(location.AccountName, name))
                {
                    return location;
                }
            }
            throw new SPLocationNotFoundException(name);
        }

        /// <summary>
        /// Every entry of the directory.
        /// </summary>
        public ILocationList ReadAllEntries(IStorageReference store)
        {
            return CentralStore.ReadDirectory(store);
        }

        /// <summary>
        /// The entries at the top of the directory (the domains).
        /// </summary>
        public ILocationList ReadRootLocations(IStorageReference store, bool shallow)
        {
            return Children(store, null, true);
        }

        /// <summary>
        /// The entries directly under the path (under a group, its members too); users only when
        /// showUsers.
        /// </summary>
        public ILocationList ReadChildLocations(IStorageReference store, string pathName, bool shallow, bool showUsers)
        {
            return Children(store, pathName.Trim('/'), showUsers);
        }

        /// <summary>
        /// The entries directly under the path, users among them.
        /// </summary>
        public ILocationList ReadChildUserLocations(IStorageReference store, string pathName, bool shallow)
        {
            return Children(store, pathName.Trim('/'), true);
        }

        private static LocationList Children(IStorageReference store, string parent, bool withUsers)
        {
            LocationList children = new LocationList();
            foreach (Location location in CentralStore.ReadDirectory(store))
            {
                string itsParent = location.ParentPathName;
                bool under = (parent == null) ? itsParent == null : ((itsParent != null && CentralStore.SameName(itsParent, parent)) || location.IsMemberOf(parent));
                if (under && (withUsers || location.Type != LocationType.User))
                {
                    children.Add(location);
                }
            }
            return children;
        }
    }

    /// <summary>
    /// Reads the users of the directory.
    /// </summary>
    public class UserLocationManager
    {
        public UserLocationManager()
        {
        }

        /// <summary>
        /// The user at that path; SPLocationNotFoundException when no user is there.
        /// </summary>
        public IUserLocation ReadUserByLocationPath(IStorageReference store, string path)
        {
            Location location = CentralStore.FindLocation(store, path);
            if (location.Type != LocationType.User)
            {
                throw new SPLocationNotFoundException(path);
            }
            return new UserLocation(location);
        }

        /// <summary>
        /// The user that the name gives: its account name (DOMAIN\name, the FqdnName of a user),
        /// its path or its unique id; SPLocationNotFoundException when no user has it.
        /// </summary>
        public IUserLocation ReadUserByFqdn(IStorageReference store, string fqdn)
        {
            foreach (Location location in CentralStore.ReadDirectory(store))
            {
                if (location.Type == LocationType.User && (CentralStore.SameName(location.AccountName, fqdn)
                    || CentralStore.SameName(location.PathName, fqdn) || CentralStore.SameName(location.UniqueId, fqdn)))
                {
                    return new UserLocation(location);
                }
            }
            throw new SPLocationNotFoundException(fqdn);
        }
    }
}
