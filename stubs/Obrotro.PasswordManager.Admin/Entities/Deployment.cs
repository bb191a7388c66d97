// Stand-in for the entities library's deployment (outside code).
using System;
using System.Collections;
using System.Collections.Generic;
using Obrotro.PasswordManager.Admin.Security;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Validations;

namespace Obrotro.PasswordManager.Admin.Entities
{
    /// <summary>
    /// How a deployment protects its users' data.
    /// </summary>
    [Serializable]
    public class AuthenticationModel
    {
        private List<ProtectionMethods> m_protectionMethods = new List<ProtectionMethods>();
        private DataProtectionModel m_protectionModel = DataProtectionModel.MultipleMethods;
        private bool m_allowBlankPasswords;
        private bool m_regulateAdmin;

        public AuthenticationModel()
        {
            m_protectionMethods.Add(Security.ProtectionMethods.UserAuthData);
        }

        public List<ProtectionMethods> ProtectionMethods { get { return m_protectionMethods; } set { m_protectionMethods = value; } }
        public DataProtectionModel ProtectionModel { get { return m_protectionModel; } set { m_protectionModel = value; } }
        public bool AllowBlankPasswords { get { return m_allowBlankPasswords; } set { m_allowBlankPasswords = value; } }
        public bool RegulateAdmin { get { return m_regulateAdmin; } set { m_regulateAdmin = value; } }
    }

    public interface IDeployment
    {
        string Guid { get; }
        string Name { get; set; }
        string Description { get; set; }
        string UniqueId { get; set; }
        string RedirectUserPath { get; set; }
        string MasterDC { get; set; }
        string AcctAssocServiceAndPort { get; set; }
        string AcctAssocDomain { get; set; }
        string UserIdentifierGraphic { get; set; }
        string SessionSettingsPath { get; set; }
        string LicenseServerAndPort { get; set; }
        string TKRServiceAndPort { get; set; }
        string ProvisioningServiceAndPort { get; set; }
        bool AllowPause { get; set; }
        bool AllowReveal { get; set; }
        bool ReauthOnReveal { get; set; }
        bool IdentifyNew { get; set; }
        bool ProvideCredentials { get; set; }
        bool DisplayComputerName { get; set; }
        bool ShowTrayIcon { get; set; }
        bool ConfirmPasswordDuringBulkAdd { get; set; }
        bool LogEvents { get; set; }
        bool ForceCredStorage { get; set; }
        bool DeleteOnShutdown { get; set; }
        bool AllowRefresh { get; set; }
        bool AggressiveSync { get; set; }
        bool OfflineNotification { get; set; }
        bool WorkDisconnected { get; set; }
        bool RemoteAgentAccess { get; set; }
        bool AllowAssociation { get; set; }
        bool ProvideDefSvcAddr { get; set; }
        bool AllowEditSvcAddr { get; set; }
        bool ProvideDefDomain { get; set; }
        bool AllowEditDomain { get; set; }
        bool AllowRememberPwd { get; set; }
        bool EnableSessionIdentificationUI { get; set; }
        bool AllowUnknown { get; set; }
        bool EnableDefaultApps { get; set; }
        bool HostMainFrameSupport { get; set; }
        bool EnableCCULeasePeriod { get; set; }
        bool SSPRAllowed { get; set; }
        bool IsSsauAllowed { get; set; }
        bool EnableProvisioningService { get; set; }
        bool IsRetired { get; set; }
        bool IsGroupDeployment { get; }
        int Priority { get; set; }
        long AutoLogin { get; set; }
        long AutoLogonDelay { get; set; }
        long HostInterval { get; set; }
        int LockTimeout { get; set; }
        int SessionTimeOut { get; set; }
        int SyncInterval { get; set; }
        int DaysBeforeDelete { get; set; }
        int DNLevelsToMatch { get; set; }
        int LeasedUserLeasePeriod { get; set; }
        int CCULeasePeriod { get; set; }
        LicenseModel LicenseModel { get; set; }
        LicenseEdition LicenseEdition { get; set; }
        KeyRecoveryMethodValue KeyRecoveryMethod { get; set; }
        SmartcardSource SmartcardSourceForKey { get; set; }
        List<LogonManagerColumn> LogonManagerColumns { get; }
        AuthenticationModel AuthModel { get; }
        List<IGroup> GroupList { get; set; }
        bool IsEnrollmentRequired();
        bool Validate(IValidationIssueList issues);
    }

    /// <summary>
    /// A deployment: the settings that the agents of one sync point location (or of a list of
    /// directory groups) receive. The Name setter refuses an invalid name (ValidationException).
    /// </summary>
    [Serializable]
    public class Deployment : IDeployment
    {
        private string m_guid = Policy.NewGuid();
        private string m_name = string.Empty;
        private string m_description = string.Empty;
        private string m_uniqueId;
        private string m_redirectUserPath = string.Empty;
        private string m_masterDC = string.Empty;
        private string m_acctAssocServiceAndPort = string.Empty;
        private string m_acctAssocDomain = string.Empty;
        private string m_userIdentifierGraphic = string.Empty;
        private string m_sessionSettingsPath = string.Empty;
        private string m_licenseServerAndPort = string.Empty;
        private string m_tkrServiceAndPort = string.Empty;
        private string m_provisioningServiceAndPort = string.Empty;
        private bool m_allowPause = true;
        private bool m_allowReveal = true;
        private bool m_reauthOnReveal;
        private bool m_identifyNew = true;
        private bool m_provideCredentials = true;
        private bool m_displayComputerName;
        private bool m_showTrayIcon = true;
        private bool m_confirmPasswordDuringBulkAdd = true;
        private bool m_logEvents;
        private bool m_forceCredStorage;
        private bool m_deleteOnShutdown;
        private bool m_allowRefresh = true;
        private bool m_aggressiveSync;
        private bool m_offlineNotification;
        private bool m_workDisconnected = true;
        private bool m_remoteAgentAccess;
        private bool m_allowAssociation;
        private bool m_provideDefSvcAddr;
        private bool m_allowEditSvcAddr;
        private bool m_provideDefDomain;
        private bool m_allowEditDomain;
        private bool m_allowRememberPwd;
        private bool m_enableSessionIdentificationUI;
        private bool m_allowUnknown = true;
        private bool m_enableDefaultApps = true;
        private bool m_hostMainFrameSupport;
        private bool m_enableCCULeasePeriod;
        private bool m_ssprAllowed;
        private bool m_isSsauAllowed;
        private bool m_enableProvisioningService;
        private bool m_isRetired;
        private int m_priority;
        private long m_autoLogin;
        private long m_autoLogonDelay;
        private long m_hostInterval = 1000;
        private int m_lockTimeout = 600;
        private int m_sessionTimeOut = 1800;
        private int m_syncInterval = 60;
        private int m_daysBeforeDelete = 30;
        private int m_dnLevelsToMatch = 1;
        private int m_leasedUserLeasePeriod = 30 * 24 * 60;
        private int m_cculeasePeriod = 60;
        private LicenseModel m_licenseModel = LicenseModel.NamedUser;
        private LicenseEdition m_licenseEdition = LicenseEdition.None;
        private KeyRecoveryMethodValue m_keyRecoveryMethod = KeyRecoveryMethodValue.PreviousPassword;
        private SmartcardSource m_smartcardSourceForKey = SmartcardSource.Smartcard;
        private List<LogonManagerColumn> m_logonManagerColumns = new List<LogonManagerColumn>();
        private AuthenticationModel m_authModel = new AuthenticationModel();
        private List<IGroup> m_groupList = new List<IGroup>();

        public Deployment()
        {
            m_logonManagerColumns.Add(LogonManagerColumn.ApplicationName);
            m_logonManagerColumns.Add(LogonManagerColumn.UserName);
        }

        public string Guid { get { return m_guid; } }

        public string Name
        {
            get { return m_name; }
            set
            {
                BusinessValidator.ValidateName("Deployment.Name", value);
                m_name = value;
            }
        }

        /// <summary>
        /// Gives a copy its own GUID.
        /// </summary>
        internal void NewIdentity()
        {
            m_guid = Policy.NewGuid();
        }

        public string Description { get { return m_description; } set { m_description = value; } }
        public string UniqueId { get { return m_uniqueId; } set { m_uniqueId = value; } }
        public string RedirectUserPath { get { return m_redirectUserPath; } set { m_redirectUserPath = value; } }
        public string MasterDC { get { return m_masterDC; } set { m_masterDC = value; } }
        public string AcctAssocServiceAndPort { get { return m_acctAssocServiceAndPort; } set { m_acctAssocServiceAndPort = value; } }
        public string AcctAssocDomain { get { return m_acctAssocDomain; } set { m_acctAssocDomain = value; } }
        public string UserIdentifierGraphic { get { return m_userIdentifierGraphic; } set { m_userIdentifierGraphic = value; } }
        public string SessionSettingsPath { get { return m_sessionSettingsPath; } set { m_sessionSettingsPath = value; } }
        public string LicenseServerAndPort { get { return m_licenseServerAndPort; } set { m_licenseServerAndPort = value; } }
        public string TKRServiceAndPort { get { return m_tkrServiceAndPort; } set { m_tkrServiceAndPort = value; } }
        public string ProvisioningServiceAndPort { get { return m_provisioningServiceAndPort; } set { m_provisioningServiceAndPort = value; } }
        public bool AllowPause { get { return m_allowPause; } set { m_allowPause = value; } }
        public bool AllowReveal { get { return m_allowReveal; } set { m_allowReveal = value; } }
        public bool ReauthOnReveal { get { return m_reauthOnReveal; } set { m_reauthOnReveal = value; } }
        public bool IdentifyNew { get { return m_identifyNew; } set { m_identifyNew = value; } }
        public bool ProvideCredentials { get { return m_provideCredentials; } set { m_provideCredentials = value; } }
        public bool DisplayComputerName { get { return m_displayComputerName; } set { m_displayComputerName = value; } }
        public bool ShowTrayIcon { get { return m_showTrayIcon; } set { m_showTrayIcon = value; } }
        public bool ConfirmPasswordDuringBulkAdd { get { return m_confirmPasswordDuringBulkAdd; } set { m_confirmPasswordDuringBulkAdd = value; } }
        public bool LogEvents { get { return m_logEvents; } set { m_logEvents = value; } }
        public bool ForceCredStorage { get { return m_forceCredStorage; } set { m_forceCredStorage = value; } }
        public bool DeleteOnShutdown { get { return m_deleteOnShutdown; } set { m_deleteOnShutdown = value; } }
        public bool AllowRefresh { get { return m_allowRefresh; } set { m_allowRefresh = value; } }
        public bool AggressiveSync { get { return m_aggressiveSync; } set { m_aggressiveSync = value; } }
        public bool OfflineNotification { get { return m_offlineNotification; } set { m_offlineNotification = value; } }
        public bool WorkDisconnected { get { return m_workDisconnected; } set { m_workDisconnected = value; } }
        public bool RemoteAgentAccess { get { return m_remoteAgentAccess; } set { m_remoteAgentAccess = value; } }
        public bool AllowAssociation { get { return m_allowAssociation; } set { m_allowAssociation = value; } }
        public bool ProvideDefSvcAddr { get { return m_provideDefSvcAddr; } set { m_provideDefSvcAddr = value; } }
        public bool AllowEditSvcAddr { get { return m_allowEditSvcAddr; } set { m_allowEditSvcAddr = value; } }
        public bool ProvideDefDomain { get { return m_provideDefDomain; } set { m_provideDefDomain = value; } }
        public bool AllowEditDomain { get { return m_allowEditDomain; } set { m_allowEditDomain = value; } }
        public bool AllowRememberPwd { get { return m_allowRememberPwd; } set { m_allowRememberPwd = value; } }
        public bool EnableSessionIdentificationUI { get { return m_enableSessionIdentificationUI; } set { m_enableSessionIdentificationUI = value; } }
        public bool AllowUnknown { get { return m_allowUnknown; } set { m_allowUnknown = value; } }
        public bool EnableDefaultApps { get { return m_enableDefaultApps; } set { m_enableDefaultApps = value; } }
        public bool HostMainFrameSupport { get { return m_hostMainFrameSupport; } set { m_hostMainFrameSupport = value; } }
        public bool EnableCCULeasePeriod { get { return m_enableCCULeasePeriod; } set { m_enableCCULeasePeriod = value; } }
        public bool SSPRAllowed { get { return m_ssprAllowed; } set { m_ssprAllowed = value; } }
        public bool IsSsauAllowed { get { return m_isSsauAllowed; } set { m_isSsauAllowed = value; } }
        public bool EnableProvisioningService { get { return m_enableProvisioningService; } set { m_enableProvisioningService = value; } }
        public bool IsRetired { get { return m_isRetired; } set { m_isRetired = value; } }
        public int Priority { get { return m_priority; } set { m_priority = value; } }
        public long AutoLogin { get { return m_autoLogin; } set { m_autoLogin = value; } }
        public long AutoLogonDelay { get { return m_autoLogonDelay; } set { m_autoLogonDelay = value; } }
        public long HostInterval { get { return m_hostInterval; } set { m_hostInterval = value; } }
        public int LockTimeout { get { return m_lockTimeout; } set { m_lockTimeout = value; } }
        public int SessionTimeOut { get { return m_sessionTimeOut; } set { m_sessionTimeOut = value; } }
        public int SyncInterval { get { return m_syncInterval; } set { m_syncInterval = value; } }
        public int DaysBeforeDelete { get { return m_daysBeforeDelete; } set { m_daysBeforeDelete = value; } }
        public int DNLevelsToMatch { get { return m_dnLevelsToMatch; } set { m_dnLevelsToMatch = value; } }
        public int LeasedUserLeasePeriod { get { return m_leasedUserLeasePeriod; } set { m_leasedUserLeasePeriod = value; } }
        public int CCULeasePeriod { get { return m_cculeasePeriod; } set { m_cculeasePeriod = value; } }
        public LicenseModel LicenseModel { get { return m_licenseModel; } set { m_licenseModel = value; } }
        public LicenseEdition LicenseEdition { get { return m_licenseEdition; } set { m_licenseEdition = value; } }
        public KeyRecoveryMethodValue KeyRecoveryMethod { get { return m_keyRecoveryMethod; } set { m_keyRecoveryMethod = value; } }
        public SmartcardSource SmartcardSourceForKey { get { return m_smartcardSourceForKey; } set { m_smartcardSourceForKey = value; } }
        public List<LogonManagerColumn> LogonManagerColumns { get { return m_logonManagerColumns; } }
        public AuthenticationModel AuthModel { get { return m_authModel; } }
        public List<IGroup> GroupList { get { return m_groupList; } set { m_groupList = (value != null) ? value : new List<IGroup>(); } }

        /// <summary>
        /// A group deployment reaches its users through directory groups, not a location.
        /// </summary>
        public bool IsGroupDeployment
        {
            get { return m_groupList.Count > 0; }
        }

        /// <summary>
        /// Users must enrol (answer the security questions) when a key recovery method or a
        /// self-service feature uses the questions.
        /// </summary>
        public bool IsEnrollmentRequired()
        {
            return m_keyRecoveryMethod == KeyRecoveryMethodValue.QBA2
                || m_keyRecoveryMethod == KeyRecoveryMethodValue.PreviousPasswordAndQBA2
                || m_ssprAllowed || m_isSsauAllowed;
        }

        /// <summary>
        /// Checks the name; that a deployment which is not a group deployment has a sync point
        /// location; the licence server's port, when one is given; that a key recovery by previous
        /// password has the user authentication data among several protection methods; and that
        /// the timeouts are not negative.
        /// </summary>
        public bool Validate(IValidationIssueList issues)
        {
            int before = issues.Count;
            BusinessValidator.CheckName("Deployment.Name", m_name, issues);
            if (!IsGroupDeployment && (m_uniqueId == null || m_uniqueId.Trim().Length == 0))
            {
                issues.Add(new ValidationIssue("Deployment.SyncPointLocation", "CannotBeEmpty"));
            }
            if (m_licenseServerAndPort != null && m_licenseServerAndPort.Length > 0)
            {
                int colon = m_licenseServerAndPort.LastIndexOf(':');
                int port;
                if (colon <= 0 || !int.TryParse(m_licenseServerAndPort.Substring(colon + 1), out port) || port < 1 || port > 65535)
                {
                    issues.Add(new ValidationIssue("Deployment.LicenseServerAndPort", ".PortInvalidSyntax"));
                }
            }
            if ((m_keyRecoveryMethod == KeyRecoveryMethodValue.PreviousPassword || m_keyRecoveryMethod == KeyRecoveryMethodValue.PreviousPasswordAndQBA2)
                && m_authModel.ProtectionModel == DataProtectionModel.MultipleMethods
                && !m_authModel.ProtectionMethods.Contains(Security.ProtectionMethods.UserAuthData))
            {
                issues.Add(new ValidationIssue("Deployment.InvalidKeyRecoveryMethod", string.Empty));
            }
            if (m_lockTimeout < 0 || m_sessionTimeOut < 0 || m_syncInterval < 0 || m_daysBeforeDelete < 0)
            {
                issues.Add(new ValidationIssue("Deployment.Timeout", "ValueOutOfRange"));
            }
            return issues.Count == before;
        }
    }

    public interface IDeploymentList : IEnumerable
    {
        int Count { get; }
    }

    [Serializable]
    public class DeploymentList : List<Deployment>, IDeploymentList
    {
    }
}
