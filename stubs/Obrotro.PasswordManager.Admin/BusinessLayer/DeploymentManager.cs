// Stand-in for the business layer's deployment manager (outside code): deployments kept in the
// central store, each at a location of the directory (its sync point location) or reaching its
// users through directory groups.
using System;
using System.Collections.Generic;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Helpers;
using Obrotro.PasswordManager.Admin.Utilities.Validations;
using Obrotro.PasswordManager.SyncPointClient.Exceptions;

namespace Obrotro.PasswordManager.Admin.BusinessLayer
{
    public interface IDeploymentManager
    {
        IDeploymentList ReadAllDeployments(IStorageReference store, bool shallow);
        IDeployment ReadDeploymentByName(IStorageReference store, string name, bool shallow);
        IDeployment ReadDeploymentByGuid(IStorageReference store, string guid, bool shallow);
        IDeployment ReadDeploymentByLocation(IStorageReference store, string uniqueId, bool shallow);
        bool ExistsDeployment(IStorageReference store, string name);
    }

    /// <summary>
    /// Reads and writes deployments. Names are unique (in any case), and a sync point location
    /// serves one deployment only (SyncPointLocationInUseException).
    /// </summary>
    public class DeploymentManager : IDeploymentManager
    {
        private const string Kind = "Deployment";

        public DeploymentManager()
        {
        }

        /// <summary>
        /// The deployments in the order written, but for the group deployments, which take the
        /// places that group deployments hold in priority order.
        /// </summary>
        public IDeploymentList ReadAllDeployments(IStorageReference store, bool shallow, bool catchErrors)
        {
            DeploymentList deployments = CentralStore.Read<DeploymentList>(store, Kind);
            List<Deployment> groups = deployments.FindAll(delegate(Deployment d) { return d.IsGroupDeployment; });
            groups.Sort(delegate(Deployment x, Deployment y) { return x.Priority.CompareTo(y.Priority); });
            int next = 0;
            for (int i = 0; i < deployments.Count; i++)
            {
                if (deployments[i].IsGroupDeployment)
                {
                    deployments[i] = groups[next++];
                }
            }
            return deployments;
        }

        public IDeploymentList ReadAllDeployments(IStorageReference store, bool shallow)
        {
            return ReadAllDeployments(store, shallow, false);
        }

        public IDeployment ReadDeploymentByName(IStorageReference store, string name, bool shallow)
        {
            foreach (Deployment deployment in CentralStore.Read<DeploymentList>(store, Kind))
            {
                if (CentralStore.SameName(deployment.Name, name))
                {
                    return deployment;
                }
            }
            throw new EntityNotFoundException(Kind, name);
        }

        public IDeployment ReadDeploymentByGuid(IStorageReference store, string guid, bool shallow)
        {
            DeploymentList deployments = CentralStore.Read<DeploymentList>(store, Kind);
            int index = IndexOf(deployments, guid);
            if (index < 0)
            {
                throw new EntityNotFoundException(Kind, guid);
            }
            return deployments[index];
        }

        /// <summary>
        /// The deployment whose sync point location is uniqueId; EntityNotFoundException when the
        /// location serves none.
        /// </summary>
        public IDeployment ReadDeploymentByLocation(IStorageReference store, string uniqueId, bool shallow)
        {
            foreach (Deployment deployment in CentralStore.Read<DeploymentList>(store, Kind))
            {
                if (deployment.UniqueId != null && CentralStore.SameName(deployment.UniqueId, uniqueId))
                {
                    return deployment;
                }
            }
            throw new EntityNotFoundException(Kind, uniqueId);
        }

        /// <summary>
        /// The deployment that serves the user: among the group deployments on the user's groups
        /// (the directory file names them) the one first in priority order; else the one at the
        /// nearest location above the user. SPDeploymentNotFoundException when none serves the user.
        /// </summary>
        public IDeployment ReadDeploymentByUser(IStorageReference store, IUserLocation user)
        {
            Deployment found = null;
            Deployment byGroup = null;
            Location location = (Location)user.Location;
            string path = location.PathName.ToLowerInvariant();
            foreach (Deployment deployment in CentralStore.Read<DeploymentList>(store, Kind))
            {
                if (deployment.UniqueId != null && path.StartsWith(deployment.UniqueId.ToLowerInvariant() + "/")
                    && (found == null || deployment.UniqueId.Length > found.UniqueId.Length))
                {
                    found = deployment;
                }
                foreach (IGroup group in deployment.GroupList)
                {
                    if (location.IsMemberOf(group.UniqueId) && (byGroup == null || deployment.Priority < byGroup.Priority))
                    {
                        byGroup = deployment;
                    }
                }
            }
            if (byGroup != null)
            {
                return byGroup;
            }
            if (found == null)
            {
                throw new SPDeploymentNotFoundException(user.FqdnName);
            }
            return found;
        }

        public bool ExistsDeployment(IStorageReference store, string name)
        {
            foreach (Deployment deployment in CentralStore.Read<DeploymentList>(store, Kind))
            {
                if (CentralStore.SameName(deployment.Name, name))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Stores a new deployment; refuses an invalid one (ValidationException), a name already
        /// there and a location already used.
        /// </summary>
        public IDeployment CreateDeployment(IStorageReference store, IDeployment deployment)
        {
            Validate(deployment);
            DeploymentList deployments = CentralStore.Read<DeploymentList>(store, Kind);
            if (IndexOf(deployments, deployment.Guid) >= 0)
            {
                throw new EntityAlreadyExistsException(Kind, deployment.Name);
            }
            CheckFree(deployments, (Deployment)deployment);
            SetPriority(deployments, (Deployment)deployment);
            deployments.Add((Deployment)deployment);
            CentralStore.Write(store, Kind, deployments);
            return ReadDeploymentByGuid(store, deployment.Guid, false);
        }

        /// <summary>
        /// Stores a copy under a new name at the location of that path, with copies of its
        /// application groups. The path must name a directory entry (SPInvalidRefException,
        /// SPLocationNotFoundException).
        /// </summary>
        public IDeployment CopyDeploymentOnSyncPoint(IStorageReference store, IDeployment deployment, string newName, string newLocation)
        {
            Location location = CentralStore.FindLocation(store, newLocation);
            Deployment copy = SerializationHelper.DeepCopy((Deployment)deployment);
            copy.NewIdentity();
            copy.Name = newName;
            copy.GroupList = null;
            copy.UniqueId = location.UniqueId;
            return StoreCopy(store, deployment, copy);
        }

        /// <summary>
        /// Stores a copy under a new name that reaches its users through the groups given, at no
        /// location, with copies of its application groups.
        /// </summary>
        public IDeployment CopyGroupDeploymentOnSyncPoint(IStorageReference store, IDeployment deployment, string newName, List<IGroup> groups)
        {
            Deployment copy = SerializationHelper.DeepCopy((Deployment)deployment);
            copy.NewIdentity();
            copy.Name = newName;
            copy.GroupList = new List<IGroup>(groups);
            copy.UniqueId = null;
            return StoreCopy(store, deployment, copy);
        }

        private IDeployment StoreCopy(IStorageReference store, IDeployment source, Deployment copy)
        {
            DeploymentList deployments = CentralStore.Read<DeploymentList>(store, Kind);
            CheckFree(deployments, copy);
            SetPriority(deployments, copy);
            deployments.Add(copy);
            CentralStore.Write(store, Kind, deployments);
            new ApplicationGroupManager().CopyApplicationGroups(store, source.Guid, copy.Guid);
            return ReadDeploymentByGuid(store, copy.Guid, false);
        }

        /// <summary>
        /// Moves the deployment to the location of that path.
        /// </summary>
        public IDeployment MoveDeploymentOnSyncPoint(IStorageReference store, IDeployment deployment, string newLocation)
        {
            Location location = CentralStore.FindLocation(store, newLocation);
            DeploymentList deployments = CentralStore.Read<DeploymentList>(store, Kind);
            int index = Existing(deployments, deployment);
            deployments[index].UniqueId = location.UniqueId;
            deployments[index].GroupList = null;
            CheckFree(deployments, deployments[index]);
            CentralStore.Write(store, Kind, deployments);
            return deployments[index];
        }

        public IDeployment UpdateDeployment(IStorageReference store, IDeployment deployment, UpdateProgress progress)
        {
            Validate(deployment);
            DeploymentList deployments = CentralStore.Read<DeploymentList>(store, Kind);
            int index = Existing(deployments, deployment);
            CheckFree(deployments, (Deployment)deployment);
            ProgressNotification.Notify(progress, ProgressType.Updating, deployment.Name, 1, 1);
            deployments[index] = (Deployment)deployment;
            CentralStore.Write(store, Kind, deployments);
            return ReadDeploymentByGuid(store, deployment.Guid, false);
        }

        /// <summary>
        /// Deletes the deployment and its application groups.
        /// </summary>
        public void DeleteDeployment(IStorageReference store, IDeployment deployment, UpdateProgress progress)
        {
            DeploymentList deployments = CentralStore.Read<DeploymentList>(store, Kind);
            int index = Existing(deployments, deployment);
            ProgressNotification.Notify(progress, ProgressType.Deleting, deployment.Name, 1, 1);
            new ApplicationGroupManager().DeleteApplicationGroups(store, deployment.Guid);
            deployments.RemoveAt(index);
            CentralStore.Write(store, Kind, deployments);
        }

        public IDeployment RenameDeployment(IStorageReference store, IDeployment deployment, string newName, UpdateProgress progress)
        {
            DeploymentList deployments = CentralStore.Read<DeploymentList>(store, Kind);
            int index = Existing(deployments, deployment);
            deployments[index].Name = newName;
            CheckFree(deployments, deployments[index]);
            ProgressNotification.Notify(progress, ProgressType.Renaming, newName, 1, 1);
            CentralStore.Write(store, Kind, deployments);
            return deployments[index];
        }

        /// <summary>
        /// Sends the deployment's users to another sync point: its location becomes the path that
        /// their data is redirected to.
        /// </summary>
        public IDeployment RedirectUsers(IStorageReference store, IDeployment deployment, UpdateProgress progress, ISyncPointReference syncPoint)
        {
            if (syncPoint == null || syncPoint.AdditionalInfo == null || syncPoint.AdditionalInfo.Trim().Length == 0)
            {
                throw new SPInvalidRefException((syncPoint == null) ? null : syncPoint.AdditionalInfo);
            }
            DeploymentList deployments = CentralStore.Read<DeploymentList>(store, Kind);
            int index = Existing(deployments, deployment);
            ProgressNotification.Notify(progress, ProgressType.Redirecting, deployment.Name, 1, 1);
            deployments[index].RedirectUserPath = syncPoint.AdditionalInfo;
            CentralStore.Write(store, Kind, deployments);
            return deployments[index];
        }

        private static void Validate(IDeployment deployment)
        {
            ValidationIssueList issues = new ValidationIssueList();
            if (!deployment.Validate(issues))
            {
                throw new ValidationException(issues);
            }
        }

        private static int IndexOf(DeploymentList deployments, string guid)
        {
            return deployments.FindIndex(delegate(Deployment d) { return CentralStore.SameGuid(d.Guid, guid); });
        }

        private static int Existing(DeploymentList deployments, IDeployment deployment)
        {
            int index = IndexOf(deployments, deployment.Guid);
            if (index < 0)
            {
                throw new EntityNotFoundException(Kind, deployment.Name);
            }
            return index;
        }

        /// <summary>
        /// A new group deployment comes last in priority order (1 is first).
        /// </summary>
        private static void SetPriority(DeploymentList deployments, Deployment deployment)
        {
            if (!deployment.IsGroupDeployment)
            {
                return;
            }
            deployment.Priority = 1;
            foreach (Deployment other in deployments)
            {
                if (other.IsGroupDeployment && other.Priority >= deployment.Priority)
                {
                    deployment.Priority = other.Priority + 1;
                }
            }
        }

        /// <summary>
        /// Refuses a name or a sync point location that another deployment has.
        /// </summary>
        private static void CheckFree(DeploymentList deployments, Deployment deployment)
        {
            foreach (Deployment other in deployments)
            {
                if (CentralStore.SameGuid(other.Guid, deployment.Guid))
                {
                    continue;
                }
                if (CentralStore.SameName(other.Name, deployment.Name))
                {
                    throw new EntityAlreadyExistsException(Kind, deployment.Name);
                }
                if (deployment.UniqueId != null && other.UniqueId != null && CentralStore.SameName(other.UniqueId, deployment.UniqueId))
                {
                    throw new SyncPointLocationInUseException(deployment.UniqueId);
                }
            }
        }
    }
}
