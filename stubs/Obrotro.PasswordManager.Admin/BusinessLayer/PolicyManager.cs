// Stand-in for the business layer's policy manager (outside code): policies kept in the
// central store.
using System;
using Obrotro.PasswordManager.Admin.BusinessLayerClient.Exceptions;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Validations;

namespace Obrotro.PasswordManager.Admin.BusinessLayer
{
    /// <summary>
    /// Reads and writes policies. Names are unique (in any case); the built-in "Default Policy"
    /// and "Domain Policy", created with the store, can be neither deleted nor renamed.
    /// </summary>
    public class PolicyManager : IPolicyManager
    {
        private const string Kind = "Policy";
        internal const string DefaultPolicyName = "Default Policy";
        internal const string DomainPolicyName = "Domain Policy";
        internal const string DefaultPolicyGuidValue = "{5E0B7C52-6A1D-4C1B-9D2E-3F6A8B0C1D21}";
        internal const string DomainPolicyGuidValue = "{9A4F2D83-1B7E-4E5C-8F3A-2C6D9E0B7A42}";

        public PolicyManager()
        {
        }

        public string DefaultPolicyGuid
        {
            get { return DefaultPolicyGuidValue; }
        }

        public string DomainPolicyGuid
        {
            get { return DomainPolicyGuidValue; }
        }

        public IPolicyList ReadAllPolicies(IStorageReference store, bool shallow, bool catchErrors)
        {
            return CentralStore.Read<PolicyList>(store, Kind);
        }

        public IPolicyList ReadAllPolicies(IStorageReference store, bool shallow)
        {
            return ReadAllPolicies(store, shallow, false);
        }

        public IPolicy ReadPolicyByName(IStorageReference store, string name, bool shallow)
        {
            foreach (Policy policy in CentralStore.Read<PolicyList>(store, Kind))
            {
                if (CentralStore.SameName(policy.Name, name))
                {
                    return policy;
                }
            }
            throw new EntityNotFoundException(Kind, name);
        }

        public IPolicy ReadPolicyByGuid(IStorageReference store, string guid, bool shallow)
        {
            PolicyList policies = CentralStore.Read<PolicyList>(store, Kind);
            int index = IndexOf(policies, guid);
            if (index < 0)
            {
                throw new EntityNotFoundException(Kind, guid);
            }
            return policies[index];
        }

        /// <summary>
        /// Stores a new policy; refuses an invalid one (ValidationException) and a name or GUID
        /// already there (EntityAlreadyExistsException). Returns the stored policy.
        /// </summary>
        public IPolicy CreatePolicy(IStorageReference store, IPolicy policy)
        {
            Validate(policy);
            PolicyList policies = CentralStore.Read<PolicyList>(store, Kind);
            if (IndexOf(policies, policy.Guid) >= 0)
            {
                throw new EntityAlreadyExistsException(Kind, policy.Name);
            }
            CheckNameFree(policies, policy.Name, policy.Guid);
            policies.Add((Policy)policy);
            CentralStore.Write(store, Kind, policies);
            return ReadPolicyByGuid(store, policy.Guid, false);
        }

        public IPolicy UpdatePolicy(IStorageReference store, IPolicy policy, UpdateProgress progress)
        {
            Validate(policy);
            PolicyList policies = CentralStore.Read<PolicyList>(store, Kind);
            int index = IndexOf(policies, policy.Guid);
            if (index < 0)
            {
                throw new EntityNotFoundException(Kind, policy.Name);
            }
            if (IsBuiltIn(policy.Guid) && !CentralStore.SameName(policies[index].Name, policy.Name))
            {
                throw Refusal(policy.Guid, false);
            }
            CheckNameFree(policies, policy.Name, policy.Guid);
            ProgressNotification.Notify(progress, ProgressType.Updating, policy.Name, 1, 1);
            policies[index] = (Policy)policy;
            CentralStore.Write(store, Kind, policies);
            return ReadPolicyByGuid(store, policy.Guid, false);
        }

        public void DeletePolicy(IStorageReference store, IPolicy policy, UpdateProgress progress)
        {
            if (IsBuiltIn(policy.Guid))
            {
                throw Refusal(policy.Guid, true);
            }
            PolicyList policies = CentralStore.Read<PolicyList>(store, Kind);
            int index = IndexOf(policies, policy.Guid);
            if (index < 0)
            {
                throw new EntityNotFoundException(Kind, policy.Name);
            }
            ProgressNotification.Notify(progress, ProgressType.Deleting, policy.Name, 1, 1);
            policies.RemoveAt(index);
            CentralStore.Write(store, Kind, policies);
        }

        public IPolicy RenamePolicy(IStorageReference store, IPolicy policy, string newName, UpdateProgress progress)
        {
            if (IsBuiltIn(policy.Guid))
            {
                throw Refusal(policy.Guid, false);
            }
            BusinessValidator.ValidateName("Policy.Name", newName);
            PolicyList policies = CentralStore.Read<PolicyList>(store, Kind);
            int index = IndexOf(policies, policy.Guid);
            if (index < 0)
            {
                throw new EntityNotFoundException(Kind, policy.Name);
            }
            CheckNameFree(policies, newName, policy.Guid);
            ProgressNotification.Notify(progress, ProgressType.Renaming, newName, 1, 1);
            policies[index].Name = newName;
            CentralStore.Write(store, Kind, policies);
            return ReadPolicyByGuid(store, policy.Guid, false);
        }

        private static bool IsBuiltIn(string guid)
        {
            return CentralStore.SameGuid(guid, DefaultPolicyGuidValue) || CentralStore.SameGuid(guid, DomainPolicyGuidValue);
        }

        private static AdminException Refusal(string guid, bool delete)
        {
            bool isDefault = CentralStore.SameGuid(guid, DefaultPolicyGuidValue);
            if (delete)
            {
                return isDefault ? (AdminException)new CannotDeleteDefaultPolicyException() : new CannotDeleteDomainPolicyException();
            }
            return isDefault ? (AdminException)new CannotRenameDefaultPolicyException() : new CannotRenameDomainPolicyException();
        }

        private static void Validate(IPolicy policy)
        {
            ValidationIssueList issues = new ValidationIssueList();
            if (!policy.Validate(issues))
            {
                throw new ValidationException(issues);
            }
        }

        private static int IndexOf(PolicyList policies, string guid)
        {
            return policies.FindIndex(delegate(Policy p) { return CentralStore.SameGuid(p.Guid, guid); });
        }

        private static void CheckNameFree(PolicyList policies, string name, string guid)
        {
            foreach (Policy other in policies)
            {
                if (CentralStore.SameName(other.Name, name) && !CentralStore.SameGuid(other.Guid, guid))
                {
                    throw new EntityAlreadyExistsException(Kind, name);
                }
            }
        }

        /// <summary>
        /// True when a policy has the name (in any case).
        /// </summary>
        public bool ExistsPolicy(IStorageReference store, string name)
        {
            foreach (Policy policy in CentralStore.Read<PolicyList>(store, Kind))
            {
                if (CentralStore.SameName(policy.Name, name))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
