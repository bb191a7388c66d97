// Stand-in for the business layer's application group manager (outside code): application
// groups kept in the central store, each in one deployment.
using System;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Helpers;
using Obrotro.PasswordManager.Admin.Utilities.Validations;

namespace Obrotro.PasswordManager.Admin.BusinessLayer
{
    /// <summary>
    /// Reads and writes application groups. Names are unique (in any case) within a deployment.
    /// A null deployment reads the groups of every deployment.
    /// </summary>
    public class ApplicationGroupManager
    {
        private const string Kind = "ApplicationGroup";

        public ApplicationGroupManager()
        {
        }

        public IApplicationGroupList ReadAllApplicationGroups(IStorageReference store, IDeployment deployment, bool shallow, bool catchErrors)
        {
            ApplicationGroupList result = new ApplicationGroupList();
            foreach (ApplicationGroup group in CentralStore.Read<ApplicationGroupList>(store, Kind))
            {
                if (deployment == null || CentralStore.SameGuid(group.DeploymentGuid, deployment.Guid))
                {
                    result.Add(group);
                }
            }
            return result;
        }

        public IApplicationGroupList ReadAllApplicationGroups(IStorageReference store, IDeployment deployment, bool shallow)
        {
            return ReadAllApplicationGroups(store, deployment, shallow, false);
        }

        public IApplicationGroup ReadApplicationGroupByName(IStorageReference store, IDeployment deployment, string name, bool shallow)
        {
            foreach (ApplicationGroup group in ReadAllApplicationGroups(store, deployment, shallow))
            {
                if (CentralStore.SameName(group.Name, name))
                {
                    return group;
                }
            }
            throw new EntityNotFoundException(Kind, name);
        }

        public IApplicationGroup ReadApplicationGroupByGuid(IStorageReference store, IDeployment deployment, string guid, bool shallow)
        {
            foreach (ApplicationGroup group in ReadAllApplicationGroups(store, deployment, shallow))
            {
                if (CentralStore.SameGuid(group.Guid, guid))
                {
                    return group;
                }
            }
            throw new EntityNotFoundException(Kind, guid);
        }

        /// <summary>
        /// Stores a new group in the deployment (which must be stored); refuses an invalid group
        /// and a name that the deployment already has.
        /// </summary>
        public IApplicationGroup CreateApplicationGroup(IStorageReference store, IDeployment deployment, IApplicationGroup group)
        {
            Validate(group);
            new DeploymentManager().ReadDeploymentByGuid(store, deployment.Guid, true);
            ApplicationGroupList groups = CentralStore.Read<ApplicationGroupList>(store, Kind);
            ApplicationGroup added = (ApplicationGroup)group;
            if (groups.Exists(delegate(ApplicationGroup g) { return CentralStore.SameGuid(g.Guid, added.Guid); }))
            {
                throw new EntityAlreadyExistsException(Kind, added.Name);
            }
            added.DeploymentGuid = deployment.Guid;
            CheckFree(groups, added);
            groups.Add(added);
            CentralStore.Write(store, Kind, groups);
            return ReadApplicationGroupByGuid(store, deployment, group.Guid, false);
        }

        public IApplicationGroup UpdateApplicationGroup(IStorageReference store, IDeployment deployment, IApplicationGroup group)
        {
            Validate(group);
            ApplicationGroupList groups = CentralStore.Read<ApplicationGroupList>(store, Kind);
            int index = Existing(groups, group);
            ApplicationGroup updated = (ApplicationGroup)group;
            updated.DeploymentGuid = groups[index].DeploymentGuid;
            CheckFree(groups, updated);
            groups[index] = updated;
            CentralStore.Write(store, Kind, groups);
            return updated;
        }

        public void DeleteApplicationGroup(IStorageReference store, IDeployment deployment, IApplicationGroup group)
        {
            ApplicationGroupList groups = CentralStore.Read<ApplicationGroupList>(store, Kind);
            groups.RemoveAt(Existing(groups, group));
            CentralStore.Write(store, Kind, groups);
        }

        /// <summary>
        /// Renames the group; the name setter refuses a reserved or invalid name.
        /// </summary>
        public IApplicationGroup RenameApplicationGroup(IStorageReference store, IDeployment deployment, IApplicationGroup group, string newName)
        {
            ApplicationGroupList groups = CentralStore.Read<ApplicationGroupList>(store, Kind);
            int index = Existing(groups, group);
            groups[index].Name = newName;
            CheckFree(groups, groups[index]);
            CentralStore.Write(store, Kind, groups);
            return groups[index];
        }

        /// <summary>
        /// Gives the target deployment a copy of each group of the source deployment.
        /// </summary>
        internal void CopyApplicationGroups(IStorageReference store, string sourceGuid, string targetGuid)
        {
            ApplicationGroupList groups = CentralStore.Read<ApplicationGroupList>(store, Kind);
            ApplicationGroupList copies = new ApplicationGroupList();
            foreach (ApplicationGroup group in groups)
            {
                if (CentralStore.SameGuid(group.DeploymentGuid, sourceGuid))
                {
                    ApplicationGroup copy = SerializationHelper.DeepCopy(group);
                    copy.NewIdentity();
                    copy.DeploymentGuid = targetGuid;
                    copies.Add(copy);
                }
            }
            groups.AddRange(copies);
            CentralStore.Write(store, Kind, groups);
        }

        internal void DeleteApplicationGroups(IStorageReference store, string deploymentGuid)
        {
            ApplicationGroupList groups = CentralStore.Read<ApplicationGroupList>(store, Kind);
            groups.RemoveAll(delegate(ApplicationGroup g) { return CentralStore.SameGuid(g.DeploymentGuid, deploymentGuid); });
            CentralStore.Write(store, Kind, groups);
        }

        private static void Validate(IApplicationGroup group)
        {
            ValidationIssueList issues = new ValidationIssueList();
            if (!group.Validate(issues))
            {
                throw new ValidationException(issues);
            }
        }

        private static int Existing(ApplicationGroupList groups, IApplicationGroup group)
        {
            int index = groups.FindIndex(delegate(ApplicationGroup g) { return CentralStore.SameGuid(g.Guid, group.Guid); });
            if (index < 0)
            {
                throw new EntityNotFoundException(Kind, group.Name);
            }
            return index;
        }

        private static void CheckFree(ApplicationGroupList groups, ApplicationGroup group)
        {
            foreach (ApplicationGroup other in groups)
            {
                if (!CentralStore.SameGuid(other.Guid, group.Guid) && CentralStore.SameGuid(other.DeploymentGuid, group.DeploymentGuid)
                    && CentralStore.SameName(other.Name, group.Name))
                {
                    throw new EntityAlreadyExistsException(Kind, group.Name);
                }
            }
        }
    }
}
