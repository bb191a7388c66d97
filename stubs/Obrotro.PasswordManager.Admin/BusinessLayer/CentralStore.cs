// Stand-in for the central store behind the business layer (outside code and server): keeps
// each kind of entity in one file of the store folder, in the binary form of
// SerializationHelper, and the directory in a plain text file (see README).
using System;
using System.Collections.Generic;
using System.IO;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Helpers;
using Obrotro.PasswordManager.SyncPointClient.Exceptions;

namespace Obrotro.PasswordManager.Admin.BusinessLayer
{
    /// <summary>
    /// Reads and writes the entity files of a store folder. A folder without a version file is
    /// a new store: it gets the version file and the two built-in policies.
    /// </summary>
    internal static class CentralStore
    {
        public const int DataVersion = 1;
        public const string VersionFile = "version.txt";
        public const string DirectoryFile = "directory.txt";

        private static readonly object m_lock = new object();

        /// <summary>
        /// The store's folder, made a store when it is new. A missing folder throws
        /// DirectoryNotFoundException; data of a newer version throws DataVersionException.
        /// </summary>
        public static string Open(IStorageReference store)
        {
            if (store == null || store.Location == null || !Directory.Exists(store.Location))
            {
                throw new DirectoryNotFoundException("The central store folder '" + ((store == null) ? null : store.Location) + "' does not exist.");
            }
            lock (m_lock)
            {
                string versionPath = Path.Combine(store.Location, VersionFile);
                if (!File.Exists(versionPath))
                {
                    PolicyList builtIns = new PolicyList();
                    builtIns.Add(new Policy(PolicyManager.DefaultPolicyGuidValue, PolicyManager.DefaultPolicyName));
                    builtIns.Add(new Policy(PolicyManager.DomainPolicyGuidValue, PolicyManager.DomainPolicyName));
                    SerializationHelper.WriteFile(Path.Combine(store.Location, "Policy.dat"), builtIns);
                    File.WriteAllText(versionPath, DataVersion.ToString());
                }
                else if (ReadVersion(store.Location) > DataVersion)
                {
                    throw new DataVersionException(ReadVersion(store.Location).ToString(), DataVersion.ToString());
                }
            }
            return store.Location;
        }

        public static int ReadVersion(string folder)
        {
            int version;
            string path = Path.Combine(folder, VersionFile);
            return (File.Exists(path) && int.TryParse(File.ReadAllText(path).Trim(), out version)) ? version : 0;
        }

        /// <summary>
        /// A fresh copy of every entity of the kind (the file is named after the kind).
        /// </summary>
        public static TList Read<TList>(IStorageReference store, string kind) where TList : new()
        {
            string path = Path.Combine(Open(store), kind + ".dat");
            lock (m_lock)
            {
                return File.Exists(path) ? (TList)SerializationHelper.ReadFile(path) : new TList();
            }
        }

        public static void Write(IStorageReference store, string kind, object entities)
        {
            string path = Path.Combine(Open(store), kind + ".dat");
            lock (m_lock)
            {
                SerializationHelper.WriteFile(path, entities);
            }
        }

        public static bool SameName(string a, string b)
        {
            return string.Compare(a, b, StringComparison.OrdinalIgnoreCase) == 0;
        }

        public static bool SameGuid(string a, string b)
        {
            return string.Compare(a, b, StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// The directory's entries, one a line: type|path[|sid[|groups]]. The type is a LocationType
        /// name, the path runs from the root domain with '/' between parts, the SID is optional;
        /// groups are the paths of the groups that a user belongs to, separated by commas. Empty
        /// lines and lines starting with '#' are skipped. A store without the file has an empty
        /// directory.
        /// </summary>
        public static LocationList ReadDirectory(IStorageReference store)
        {
            LocationList entries = new LocationList();
            string path = Path.Combine(Open(store), DirectoryFile);
            if (!File.Exists(path))
            {
                return entries;
            }
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                string[] parts = line.Split('|');
                if (parts.Length < 2 || !Enum.IsDefined(typeof(LocationType), parts[0].Trim()))
                {
                    throw new SPInvalidRefException(line);
                }
                LocationType type = (LocationType)Enum.Parse(typeof(LocationType), parts[0].Trim());
                Location entry = new Location(type, parts[1].Trim().Trim('/'), (parts.Length > 2 && parts[2].Trim().Length > 0) ? parts[2].Trim() : null);
                if (parts.Length > 3)
                {
                    entry.MemberOf = parts[3].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < entry.MemberOf.Length; i++)
                    {
                        entry.MemberOf[i] = entry.MemberOf[i].Trim().Trim('/');
                    }
                }
                entries.Add(entry);
            }
            return entries;
        }

        /// <summary>
        /// The directory entry at that path. A path with an empty part throws
        /// SPInvalidRefException; a path that is not there throws SPLocationNotFoundException.
        /// </summary>
        public static Location FindLocation(IStorageReference store, string pathName)
        {
            if (pathName == null || pathName.Trim().Trim('/').Length == 0 || pathName.Trim().Trim('/').Contains("//"))
            {
                throw new SPInvalidRefException(pathName);
            }
            string wanted = pathName.Trim().Trim('/');
            foreach (Location location in ReadDirectory(store))
            {
                if (SameName(location.PathName, wanted) || SameName(location.UniqueId, wanted))
                {
                    return location;
                }
            }
            throw new SPLocationNotFoundException(pathName);
        }
    }
}
