// Stand-in for the entities library's directory entries (outside code): locations, users and
// groups read from the directory.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Obrotro.PasswordManager.Admin.Entities
{
    public enum LocationType
    {
        Domain,
        Microsoft_Organization,
        Microsoft_Container,
        Organization,
        Container,
        User,
        Group,
        Machine
    }

    public interface ILocation
    {
        string Name { get; set; }
        string UniqueId { get; }
        string PathName { get; set; }
        LocationType Type { get; set; }
    }

    /// <summary>
    /// An entry of the directory. PathName is its path from the root domain, parts separated by
    /// '/' (e.g. "example.com/Sales/alice"); its UniqueId is the same path unless given.
    /// </summary>
    [Serializable]
    public class Location : ILocation
    {
        private string m_name;
        private string m_uniqueId;
        private string m_pathName;
        private string m_sid;
        private string[] m_memberOf = new string[0];
        private LocationType m_type = LocationType.Container;

        /// <summary>
        /// shallow: the entry is read without its children (always so here).
        /// </summary>
        public Location(bool shallow)
        {
        }

        public Location(LocationType type, string pathName, string sid)
        {
            m_type = type;
            m_pathName = pathName;
            m_sid = sid;
            int slash = pathName.LastIndexOf('/');
            m_name = pathName.Substring(slash + 1);
        }

        public string Name { get { return m_name; } set { m_name = value; } }
        public string UniqueId { get { return (m_uniqueId != null) ? m_uniqueId : m_pathName; } set { m_uniqueId = value; } }
        public string PathName { get { return m_pathName; } set { m_pathName = value; } }
        public LocationType Type { get { return m_type; } set { m_type = value; } }
        public string Sid { get { return m_sid; } set { m_sid = value; } }

        /// <summary>
        /// The paths of the groups that this entry (a user) belongs to.
        /// </summary>
        public string[] MemberOf { get { return m_memberOf; } set { m_memberOf = (value != null) ? value : new string[0]; } }

        /// <summary>
        /// True when the entry belongs to the group of that path (in any case).
        /// </summary>
        public bool IsMemberOf(string groupPath)
        {
            foreach (string group in m_memberOf)
            {
                if (string.Compare(group, groupPath, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The path of the entry that holds this one; null for a root.
        /// </summary>
        public string ParentPathName
        {
            get
            {
                int slash = (m_pathName != null) ? m_pathName.LastIndexOf('/') : -1;
                return (slash < 0) ? null : m_pathName.Substring(0, slash);
            }
        }

        /// <summary>
        /// The account name, DOMAIN\name, with the root's first label as the domain.
        /// </summary>
        public string AccountName
        {
            get
            {
                string root = m_pathName.Split('/')[0];
                return root.Split('.')[0].ToUpperInvariant() + "\\" + m_name;
            }
        }
    }

    public interface ILocationList : IEnumerable
    {
        int Count { get; }
    }

    [Serializable]
    public class LocationList : List<Location>, ILocationList
    {
    }

    public interface IUserLocation
    {
        string FqdnName { get; }
        ILocation Location { get; }
    }

    /// <summary>
    /// A user of the directory.
    /// </summary>
    [Serializable]
    public class UserLocation : IUserLocation
    {
        private Location m_location;

        public UserLocation(Location location)
        {
            m_location = location;
        }

        public string FqdnName { get { return m_location.AccountName; } }
        public ILocation Location { get { return m_location; } }
    }

    public interface IGroup
    {
        string Name { get; }
        string UniqueId { get; }
        string Sid { get; }
    }

    /// <summary>
    /// A directory group that a group deployment reaches its users through.
    /// </summary>
    [Serializable]
    public class Group : IGroup
    {
        private string m_name;
        private string m_uniqueId;
        private string m_sid;

        public Group(string name, string uniqueId, string sid)
        {
            m_name = name;
            m_uniqueId = uniqueId;
            m_sid = sid;
        }

        public string Name { get { return m_name; } }
        public string UniqueId { get { return m_uniqueId; } }
        public string Sid { get { return m_sid; } }
    }
}
