// Stand-in for the entities library's application group (outside code).
using System;
using System.Collections;
using System.Collections.Generic;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Validations;

namespace Obrotro.PasswordManager.Admin.Entities
{
    public interface IAppGroupApplication
    {
        string ApplicationGuid { get; set; }
        bool EnableBulkAdd { get; set; }
    }

    /// <summary>
    /// One application of a group.
    /// </summary>
    [Serializable]
    public class AppGroupApplication : IAppGroupApplication
    {
        private string m_applicationGuid;
        private bool m_enableBulkAdd;

        public string ApplicationGuid { get { return m_applicationGuid; } set { m_applicationGuid = value; } }
        public bool EnableBulkAdd { get { return m_enableBulkAdd; } set { m_enableBulkAdd = value; } }
    }

    public interface IAppGroupApplicationList : IEnumerable
    {
        int Count { get; }
    }

    [Serializable]
    public class AppGroupApplicationList : List<AppGroupApplication>, IAppGroupApplicationList
    {
    }

    public interface IApplicationGroup
    {
        string Guid { get; }
        string Name { get; set; }
        string Description { get; set; }
        bool IsPasswordSharing { get; set; }
        string PolicyGuid { get; set; }
        IAppGroupApplicationList Applications { get; set; }
        bool Validate(IValidationIssueList issues);
    }

    /// <summary>
    /// A group of applications of one deployment, with the policy that their passwords keep.
    /// The name "Domain" is reserved (DomainNameReserved) and other invalid names are refused
    /// (ValidationException) when set.
    /// </summary>
    [Serializable]
    public class ApplicationGroup : IApplicationGroup
    {
        public const string ReservedName = "Domain";

        private string m_guid = Policy.NewGuid();
        private string m_name = string.Empty;
        private string m_description = string.Empty;
        private bool m_isPasswordSharing;
        private string m_policyGuid;
        private IAppGroupApplicationList m_applications = new AppGroupApplicationList();
        private string m_deploymentGuid;

        /// <summary>
        /// passwordSharing: whether the applications of the group share one password.
        /// </summary>
        public ApplicationGroup(bool passwordSharing)
        {
            m_isPasswordSharing = passwordSharing;
        }

        public string Guid { get { return m_guid; } }

        /// <summary>
        /// Gives a copy its own GUID.
        /// </summary>
        internal void NewIdentity()
        {
            m_guid = Policy.NewGuid();
        }

        public string Name
        {
            get { return m_name; }
            set
            {
                if (value != null && string.Compare(value.Trim(), ReservedName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    throw new DomainNameReserved(value);
                }
                BusinessValidator.ValidateName("ApplicationGroup.Name", value);
                m_name = value;
            }
        }

        public string Description
        {
            get { return m_description; }
            set
            {
                if (value != null && value.Length > 256)
                {
                    throw new Utilities.Exceptions.ValidationException("ApplicationGroup.Description", "TooLong");
                }
                m_description = value;
            }
        }

        public bool IsPasswordSharing { get { return m_isPasswordSharing; } set { m_isPasswordSharing = value; } }
        public string PolicyGuid { get { return m_policyGuid; } set { m_policyGuid = value; } }
        public IAppGroupApplicationList Applications { get { return m_applications; } set { m_applications = (value != null) ? value : new AppGroupApplicationList(); } }

        /// <summary>
        /// The deployment that the group belongs to (set by the store).
        /// </summary>
        public string DeploymentGuid { get { return m_deploymentGuid; } set { m_deploymentGuid = value; } }

        /// <summary>
        /// Checks the name and that a policy is chosen.
        /// </summary>
        public bool Validate(IValidationIssueList issues)
        {
            int before = issues.Count;
            BusinessValidator.CheckName("ApplicationGroup.Name", m_name, issues);
            if (m_policyGuid == null || m_policyGuid.Length == 0)
            {
                issues.Add(new ValidationIssue("ApplicationGroup.Policy", "CannotBeEmpty"));
            }
            return issues.Count == before;
        }
    }

    public interface IApplicationGroupList : IEnumerable
    {
        int Count { get; }
    }

    [Serializable]
    public class ApplicationGroupList : List<ApplicationGroup>, IApplicationGroupList
    {
    }
}
