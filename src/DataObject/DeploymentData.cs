/*
 * Exposes a stored password-manager deployment as a set of grouped, described properties,
 * presumably for a property-grid style editor, and runs the store operations on it. Every property
 * reads or writes the wrapped IDeployment directly. Some convert units between milliseconds,
 * seconds and minutes, turn enums into localised text and back, or fold two entity flags into one
 * choice. The constructor loads the entity through a DeploymentManager shared by all instances.
 * Create, Copy, Edit, Rename, Move and RedirectUsers each clear the issue list, validate, call the
 * manager and keep the entity it returns. Each operation turns exceptions into a TaskStatus plus
 * an error display, and static helpers read deployments and find applications that no application
 * group uses.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using IValidationIssueList = Obrotro.PasswordManager.Admin.Utilities.Validations.IValidationIssueList;
using IValidationIssue = Obrotro.PasswordManager.Admin.Utilities.Validations.IValidationIssue;
using ValidationIssueList = Obrotro.PasswordManager.Admin.Utilities.Validations.ValidationIssueList;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.Admin.BusinessLayerClient.Exceptions;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.SyncPointClient.Exceptions;
using System.Collections.Generic;
using Obrotro.PasswordManager.Admin.Security;
using Obrotro.PasswordManager.Admin.Utilities.Validations;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;
using Helper = Obrotro.PasswordManager.UI.Helpers.Helper;
using Security = Obrotro.PasswordManager.Admin.Security;

namespace Obrotro.PasswordManager.UI.DataObject
{
    [ReadOnly(true)]
    [Serializable()]
    internal class DeploymentData : ValueData
    {
        // Categories
        private const string CategoryBasicAgentBehavior = "BasicAgentBehavior";
        /// <summary>
        /// Each constant is passed to a Category attribute below. Properties that carry the same
        /// string form one group in the property display.
        /// </summary>
        private const string CategoryAgentUserInterface = "AgentUserInterface";
        private const string CategoryInteraction = "Interaction";
        private const string CategorySynchronization = "Synchronization";
        private const string CategoryAccountAssociation = "Account_Association";
        private const string CategoryHotDesktop = "Hot_Desktop";
        private const string CategorySupport = "Application_Support";
        private const string CategoryLicensing = "Licensing";
        private const string CategoryKeyRecovery = "Key_Recovery";
        private const string CategorySelfService = "Self_Service";
        private const string CategoryKeyRecoveryService = "Key_Recovery_Service";
        private const string CategoryProvisioning = "Provisioning";
        private const string CategoryDataProtection = "DataProtection";

        // Constants

        ///<summary>
        ///Used to convert seconds to milliseconds
        ///</summary>
        private const int AutoLogonDelayScale = 1000; 
        ///<summary>
        ///Used to convert minutes to milliseconds
        ///</summary>
        private const int AutoLoginScale = 60000; 
        ///<summary>
        ///Used to convert seconds to minutes
        ///</summary>
        private const int TimeoutScale = 60; 

        /// <summary>
        /// A single manager shared by every instance and by the static helpers. It does every read,
        /// create, copy, update, rename, move, redirect and delete in this class.
        /// </summary>
        private static DeploymentManager m_manager = new DeploymentManager(); // temporary fix to get interop

        /// <summary>
        /// The entity that every property forwards to. Most operations overwrite it with the entity
        /// the manager returns, so after a create, copy, rename, move or redirect this object
        /// stands for the stored result.
        /// </summary>
        private IDeployment m_deployment;
        /// <summary>
        /// When true, Edit passes over issues on the name and the license server, and does not
        /// write the deployment to the store.
        /// </summary>
        private bool m_fromWizard;

        private string m_name = string.Empty;
        /// <summary>
        /// Application groups that CreateDeployment creates under the new deployment once the
        /// deployment itself is stored. Callers fill it through AppGroupCollection.
        /// </summary>
        private AppGroupDataCollection m_appGroupCollection = new AppGroupDataCollection();
        /// <summary>
        /// Cleared at the start of each validating operation and filled by Validate.
        /// CreateDeployment appends application-group issues to it, and Edit may swap it for a
        /// filtered copy.
        /// </summary>
        private IValidationIssueList m_issueList = new ValidationIssueList();

        /// <summary>
        /// Builds the wrapper either around a new, unsaved entity or around one read from the
        /// store.
        /// </summary>
        public DeploymentData(string name, string guid)
        {
            // If either argument is null, nothing is read and the object wraps a fresh Deployment,
            // which is what a create path needs.
            if (name == null || guid == null)
            {
                m_deployment = new Deployment();
            }
            else
            {
                // Try to read by name first because we are enumerating by name in OutlookExplorerListView.cs and we persist the
                // node in OutlookExplorerTreeView.cs using the path, which is reading by GUID.

                try
                {
                    // The lookup by name comes first. The guid is used only when the name lookup
                    // throws EntityNotFoundException; any other exception from either read leaves
                    // the constructor.
                    m_deployment = m_manager.ReadDeploymentByName(StoreInfo, name, false);
                }
                catch (EntityNotFoundException)
                {
                    // The read by name fails only when the deployment is deleted
                    // When there are two deployments of the same name, return the deployment with the name
                    m_deployment = m_manager.ReadDeploymentByGuid(StoreInfo, guid, false);
                }
            }
        }

        #region properties

        [Browsable(false)]
        public override string Guid
        {
            get
            {
                // Read live from the entity, so it changes when Deployment is set or when an
                // operation replaces the entity.
                return m_deployment.Guid;
            }
        }

        [Browsable(false)]
        public override string ObjType
        {
            get
            {
                // The prefix ends in a colon. GetDeploymentByGuidPath drops everything up to and
                // including the first colon before it reads by guid.
                return "PM_DEPLOYMENT:";
            }
        }

        [Browsable(false)]
        public override string Name
        {
            get
            {
                return m_deployment.Name;
            }
            set
            {
                m_deployment.Name = value;
            }
        }

        /// <summary>
        /// Builds a map from name to guid of every deployment in the store, using a new manager
        /// read on each get.
        /// </summary>
        [Browsable(false)]
        public override NameValueCollection AllEntities
        {
            get
            {
                NameValueCollection tmpNameValueCollection = new NameValueCollection();

                IDeploymentList list = null;

                try
                {
                    list = m_manager.ReadAllDeployments(StoreInfo, true, true);  // Get all with catching 
                }
                catch (EntityEnumerationException e)
                {
                    // When enumeration fails part-way, the error is logged and the map is built
                    // from the entities that were read without trouble, so the grid still lists
                    // them.
                    Helper.ProcessGeneralException(e); //Log exception in file
                    list = (IDeploymentList)e.ValidEntities;
                }

                // Each item is cast to the concrete Deployment type. An element of another
                // IDeployment type would throw InvalidCastException here.
                foreach (Deployment deployment in list)
                {
                    // NameValueCollection.Add keeps earlier values under an existing key. Two
                    // deployments with the same name therefore give one entry whose value joins
                    // both guids with a comma.
                    tmpNameValueCollection.Add(deployment.Name, deployment.Guid);
                }
                return tmpNameValueCollection;
            }
        }

        [Browsable(false)]
        public string Description
        {
            get
            {
                return m_deployment.Description;
            }
            set
            {
                m_deployment.Description = value;
            }
        }

        [Browsable(false)]
        public string SyncPointLocation
        {
            get
            {
                // The sync point location is kept in the entity's UniqueId field; there is no
                // separate field for it.
                return m_deployment.UniqueId;
            }
            set
            {
                m_deployment.UniqueId = value;
            }
        }

        /// <summary>
        /// Setting this swaps the entity behind every other property and behind the operations. The
        /// previous entity is simply dropped.
        /// </summary>
        [Browsable(false)]
        public IDeployment Deployment
        {
            get
            {
                return m_deployment;
            }
            set
            {
                m_deployment = value;
            }
        }

        [Browsable(false)]
        public IValidationIssueList ValidationIssues
        {
            get
            {
                // Returns the list object held right now. Edit can replace that object, so a
                // reference taken earlier may not be the current one.
                return m_issueList;
            }
        }

        [Browsable(false)]
        public AppGroupDataCollection AppGroupCollection
        {
            get
            {
                // Returned by reference; callers add AppGroupData items here before calling
                // CreateDeployment.
                return m_appGroupCollection;
            }
        }

        [Browsable(false)]
        public bool IsFromWizard
        {
            get
            {
                return m_fromWizard;
            }
            set
            {
                m_fromWizard = value;
            }
        }

        [Browsable(false)]
        public LicenseModel LicenseModel
        {
            get
            {
                // The raw enum. LicenseModelString below shows it as localised text.
                return m_deployment.LicenseModel;
            }
            set
            {
                m_deployment.LicenseModel = value;
            }
        }

        [Browsable(false)]
        public LicenseEdition LicenseEdition
        {
            get
            {
                // The raw enum. LicenseEditionString below shows it as localised text.
                return m_deployment.LicenseEdition;
            }
            set
            {
                m_deployment.LicenseEdition = value;
            }
        }

        [Browsable(false)]
        public KeyRecoveryMethodValue KeyRecovery
        {
            get
            {
                // The raw enum. The KeyRecoveryMethod string property shows it as localised text.
                return m_deployment.KeyRecoveryMethod;
            }
            set
            {
                m_deployment.KeyRecoveryMethod = value;
            }
        }

        /// <summary>
        /// True when key recovery uses the Threshold method or the entity reports that enrollment
        /// is required.
        /// </summary>
        [Browsable(false)]
        public bool NeedsKeyRecoveryServiceLocation
        {
            get
            {
                bool bNeedsService = false;

                // Because of short-circuiting, IsEnrollmentRequired is called only when the method
                // is not Threshold.
                if (KeyRecovery == KeyRecoveryMethodValue.Threshold || m_deployment.IsEnrollmentRequired())
                {
                    bNeedsService = true;
                }

                return bNeedsService;
            }
        }

        [Browsable(false)]
        public bool IsGroupDeployment
        {
            // Read-only here; the value comes from the entity. Copy with a null location uses the
            // entity's GroupList.
            get { return m_deployment.IsGroupDeployment; }
        }

        [Browsable(false)]
        public List<ProtectionMethods> ProtectionMethods
        {
            get
            {
                // The list lives on the entity's AuthModel. UserAuthData, SmartCardPIN, MSDPAPI
                // and SmartCardCert are each derived from whether it holds a given member.
                return m_deployment.AuthModel.ProtectionMethods;
            }
            set
            {
                m_deployment.AuthModel.ProtectionMethods = value;
            }
        }

        [Browsable(false)]
        public DataProtectionModel ProtectionModel
        {
            get
            {
                // Forwards to the same AuthModel that holds ProtectionMethods, AllowBlankPasswords
                // and RegulateAdmin.
                return m_deployment.AuthModel.ProtectionModel;
            }
            set
            {
                m_deployment.AuthModel.ProtectionModel = value;
            }
        }

        #endregion properties

        #region public properties

        /* Basic Agent Behavior Category Properties */

        [Category(CategoryBasicAgentBehavior)]
        [Description("AllowPauseDescription")]
        public bool AllowPause
        {
            // From here on each public property carries a Category and a Description and is shown
            // in the property display. Plain bool and string properties forward unchanged to the
            // entity field of the same or a similar name.
            get
            {
                return m_deployment.AllowPause;
            }
            set
            {
                m_deployment.AllowPause = value;
            }
        }

        [Category(CategoryBasicAgentBehavior)]
        [Description("AllowRevealDescription")]
        public bool AllowReveal
        {
            get
            {
                return m_deployment.AllowReveal;
            }
            set
            {
                m_deployment.AllowReveal = value;
            }
        }

        [Category(CategoryBasicAgentBehavior)]
        [Description("ReauthOnRevealDescription")]
        public bool ReauthOnReveal //PM2.0 More Secure UIE
        {
            get
            {
                return m_deployment.ReauthOnReveal;
            }
            set
            {
                m_deployment.ReauthOnReveal = value;
            }
        }

        [Category(CategoryBasicAgentBehavior)]
        [Description("IdentifyNewDescription")]
        public bool IdentifyNew
        {
            get
            {
                return m_deployment.IdentifyNew;
            }
            set
            {
                m_deployment.IdentifyNew = value;
            }
        }

        [Category(CategoryBasicAgentBehavior)]
        [Description("ProvideCredentialsDescription")]
        public bool ProvideCredentials // PM 2.0
        {
            get
            {
                return m_deployment.ProvideCredentials;
            }
            set
            {
                m_deployment.ProvideCredentials = value;
            }
        }

        [Category(CategoryBasicAgentBehavior)]
        [Description("AutoLoginDescription")]
        public LeaseTimePeriod AutoLogin // PM 2.0 LogonAtLogon
        {
            // The entity keeps this in milliseconds and the grid shows whole minutes.
            get
            {
                // The long is cast to int before dividing, and the division is by integers, so it
                // truncates: 90000 ms gives 1 minute and 59999 ms gives 0.
                return new LeaseTimePeriod((int)m_deployment.AutoLogin/AutoLoginScale);  // Convert from millisec to minutes
            }
            set
            {
                // Minutes are scaled back to milliseconds, so 5 minutes are stored as 300000.
                m_deployment.AutoLogin = (long)(value.TotalMinutes * AutoLoginScale); // Convert from mins to millisec
            }
        }

        /* Agent User Interface Category Properties */

        [Category(CategoryAgentUserInterface)]
        [Description("DisplayComputerNameDescription")]
        public bool DisplayComputerName
        {
            get
            {
                return m_deployment.DisplayComputerName;
            }
            set
            {
                m_deployment.DisplayComputerName = value;
            }
        }

        [Category(CategoryAgentUserInterface)]
        [Description("ShowTrayIconDescription")]
        public bool ShowTrayIcon
        {
            get
            {
                return m_deployment.ShowTrayIcon;
            }
            set
            {
                m_deployment.ShowTrayIcon = value;
            }
        }

        [Category(CategoryAgentUserInterface)]
        [Description("LogonManagerColumnsDescription")]
        public StringCollection LogonManagerColumns
        {
            // Each column enum is shown as the localised text found under the
            // "PasswordManager_Enum_" prefix plus the enum's name.
            get
            {
                StringCollection result = new StringCollection();

                foreach (LogonManagerColumn entry in m_deployment.LogonManagerColumns)
                {
                    result.Add(LocalisedString.Load("PasswordManager_Enum_", "" + entry));
                }

                return result;
            }
            set
            {
                // The stored list is emptied before conversion starts, so a failure part-way
                // leaves only the columns converted so far.
                m_deployment.LogonManagerColumns.Clear();

                //Convert from localised to actual value
                Hashtable tmpHashTable = new Hashtable();
                //Create hash
                foreach (LogonManagerColumn en in Enum.GetValues(typeof(LogonManagerColumn)))
                {
                    // Uses the same loader and prefix as the getter, so every text the getter
                    // produced maps back to its enum.
                    string localisedValue = LocalisedString.Load("PasswordManager_Enum_", "" + en);
                    // Hashtable.Add throws ArgumentException if two enum values load the same
                    // localised text.
                    tmpHashTable.Add(localisedValue, en);
                }
                //Convert
                foreach (string val in value)
                {
                    // Text that is not in the table gives null, and unboxing null to the enum
                    // throws NullReferenceException. The order of the incoming collection becomes
                    // the stored column order.
                    m_deployment.LogonManagerColumns.Add((LogonManagerColumn)tmpHashTable[val]);
                }
            }
        }

        /// <summary>
        /// Time in seconds
        /// </summary>
        [Category(CategoryAgentUserInterface)]
        [Description("AutoLogonDelayDescription")]
        public DataTimeUnit AutoLogonDelay
        {

            // The entity keeps milliseconds and the grid shows seconds: 3000 stored reads as 3
            // seconds, and setting 3 seconds stores 3000.
            get
            {
                // Convert from millisec to seconds
                return new DataTimeUnit(DataTimeUnitType.Second, m_deployment.AutoLogonDelay/AutoLogonDelayScale);
            }
            set
            {
                //Convert from seconds to millisec
                m_deployment.AutoLogonDelay = value.Time * AutoLogonDelayScale;
            }
        }

        /* Interaction Category Properties */

        [Category(CategoryInteraction)]
        [Description("ConfirmPasswordDuringBulkAddDescription")]
        public bool ConfirmPasswordDuringBulkAdd
        {
            get
            {
                return m_deployment.ConfirmPasswordDuringBulkAdd;
            }
            set
            {
                m_deployment.ConfirmPasswordDuringBulkAdd = value;
            }
        }

        [Category(CategoryInteraction)]
        [Description("LogEventsDescription")]
        public bool LogEvents
        {
            get
            {
                return m_deployment.LogEvents;
            }
            set
            {
                m_deployment.LogEvents = value;
            }
        }

        [Category(CategoryInteraction)]
        [Description("ForceCredStorageDescription")]
        public bool ForceCredStorage //PM 2.0 Alias differences
        {
            get
            {
                // The meaning is inverted: the grid value is true when the entity flag is false,
                // and the setter negates it back.
                return !m_deployment.ForceCredStorage;
            }
            set
            {
                m_deployment.ForceCredStorage = !value;
            }
        }

        [Category(CategoryInteraction)]
        [Description("RedirectUserPathDescription")]
        public String RedirectUserPath
        {
            get
            {
                return m_deployment.RedirectUserPath;
            }
            set
            {
                m_deployment.RedirectUserPath = value;
            }
        }

        [Category(CategoryInteraction)]
        [Description("DeleteOnShutdownDescription")]
        public bool DeleteOnShutdown
        {
            get
            {
                return m_deployment.DeleteOnShutdown;
            }
            set
            {
                m_deployment.DeleteOnShutdown = value;
            }
        }

        [Category(CategoryInteraction)]
        [Description("DaysBeforeDeleteDescription")]
        public DataTimeUnit DaysBeforeDelete
        {
            get
            {
                // Stored as whole days with no scaling.
                return new DataTimeUnit(DataTimeUnitType.Day, m_deployment.DaysBeforeDelete);
            }
            set
            {
                // Decimal.ToInt32 truncates toward zero, so 2.9 days is stored as 2. A value
                // outside the Int32 range throws OverflowException.
                m_deployment.DaysBeforeDelete = Decimal.ToInt32(value.Time);
            }
        }

        /* Synchronization Category Properties */

        [Category(CategorySynchronization)]
        [Description("MasterDCDescription")]
        public string MasterDC
        {
            get
            {
                return m_deployment.MasterDC;
            }
            set
            {
                m_deployment.MasterDC = value;
            }
        }

        [Category(CategorySynchronization)]
        [Description("AllowRefreshDescription")]
        public bool AllowRefresh
        {
            get
            {
                return m_deployment.AllowRefresh;
            }
            set
            {
                m_deployment.AllowRefresh = value;
            }
        }

        [Category(CategorySynchronization)]
        [Description("AggressiveSyncDescription")]
        public bool AggressiveSync
        {
            get
            {
                return m_deployment.AggressiveSync;
            }
            set
            {
                m_deployment.AggressiveSync = value;
            }
        }


        [Category(CategorySynchronization)]
        [Description("OfflineNotificationDescription")]
        public bool OfflineNotification
        {
            get
            {
                return m_deployment.OfflineNotification;
            }
            set
            {
                m_deployment.OfflineNotification = value;
            }
        }

        [Category(CategorySynchronization)]
        [Description("WorkDisconnectedDescription")]
        public bool WorkDisconnected
        {
            get
            {
                return m_deployment.WorkDisconnected;
            }
            set
            {
                m_deployment.WorkDisconnected = value;
            }
        }

        [Category(CategorySynchronization)]
        [Description("SyncIntervalDescription")]
        public DataTimeUnit SyncInterval
        {
            get
            {
                // Stored as whole minutes with no scaling.
                return new DataTimeUnit(DataTimeUnitType.Minute, m_deployment.SyncInterval);
            }
            set
            {
                // Truncated toward zero like DaysBeforeDelete, so 10.5 minutes is stored as 10.
                m_deployment.SyncInterval = Decimal.ToInt32(value.Time);
            }
        }

        [Category(CategorySynchronization)]
        [Description("RemoteAgentAccessDescription")]
        public bool RemoteAgentAccess
        {
            get
            {
                return m_deployment.RemoteAgentAccess;
            }
            set
            {
                m_deployment.RemoteAgentAccess = value;
            }
        }
        /* Account Association Category Properties */

        [Category(CategoryAccountAssociation)]
        [Description("AllowAssociationDescription")]
        public bool AllowAssociation
        {
            get
            {
                return m_deployment.AllowAssociation;
            }
            set
            {
                m_deployment.AllowAssociation = value;
            }
        }

        [Category(CategoryAccountAssociation)]
        [Description("ProvideDefSvcAddrDescription")]
        public bool ProvideDefSvcAddr
        {
            get
            {
                return m_deployment.ProvideDefSvcAddr;
            }
            set
            {
                m_deployment.ProvideDefSvcAddr = value;
            }
        }

        [Category(CategoryAccountAssociation)]
        [Description("AcctAssocServiceAndPortDescription")]
        public string AcctAssocServiceAndPort
        {
            get
            {
                return m_deployment.AcctAssocServiceAndPort;
            }
            set
            {
                m_deployment.AcctAssocServiceAndPort = value;
            }
        }

        [Category(CategoryAccountAssociation)]
        [Description("AllowEditSvcAddrDescription")]
        public bool AllowEditSvcAddr
        {
            get
            {
                return m_deployment.AllowEditSvcAddr;
            }
            set
            {
                m_deployment.AllowEditSvcAddr = value;
            }
        }

        [Category(CategoryAccountAssociation)]
        [Description("ProvideDefDomainDescription")]
        public bool ProvideDefDomain
        {
            get
            {
                return m_deployment.ProvideDefDomain;
            }
            set
            {
                m_deployment.ProvideDefDomain = value;
            }
        }

        [Category(CategoryAccountAssociation)]
        [Description("AcctAssocDomainDescription")]
        public string AcctAssocDomain
        {
            get
            {
                return m_deployment.AcctAssocDomain;
            }
            set
            {
                m_deployment.AcctAssocDomain = value;
            }
        }

        [Category(CategoryAccountAssociation)]
        [Description("AllowEditDomainDescription")]
        public bool AllowEditDomain
        {
            get
            {
                return m_deployment.AllowEditDomain;
            }
            set
            {
                m_deployment.AllowEditDomain = value;
            }
        }

        [Category(CategoryAccountAssociation)]
        [Description("AllowRememberPwdDescription")]
        public bool AllowRememberPwd
        {
            get
            {
                return m_deployment.AllowRememberPwd;
            }
            set
            {
                m_deployment.AllowRememberPwd = value;
            }
        }

        /* Hot Desktop Category Properties */

        [Category(CategoryHotDesktop)]
        [Description("LockTimeoutDescription")]
        public DataTimeUnit LockTimeout
        {
            // The entity keeps seconds and the grid shows minutes, using a divisor of 60.
            get
            {
                // Convert from sec to minutes
                return new DataTimeUnit(DataTimeUnitType.Minute, m_deployment.LockTimeout/TimeoutScale);
            }
            set
            {
                //Convert from minutes to sec
                m_deployment.LockTimeout = Decimal.ToInt32(value.Time * TimeoutScale);
            }
        }

        [Category(CategoryHotDesktop)]
        [Description("SessionTimeOutDescription")]
        public DataTimeUnit SessionTimeOut
        {
            // The same seconds-to-minutes scaling as LockTimeout, applied to the session timeout
            // field.
            get
            {
                // Convert from sec to minutes
                return new DataTimeUnit(DataTimeUnitType.Minute, (m_deployment.SessionTimeOut/TimeoutScale));
            }
            set
            {
                //Convert from minutes to sec
                m_deployment.SessionTimeOut = Decimal.ToInt32(value.Time * TimeoutScale);
            }
        }

        [Category(CategoryHotDesktop)]
        [Description("EnableSessionIdentificationUIDescription")]
        public bool EnableSessionIdentificationUI
        {
            get
            {
                return m_deployment.EnableSessionIdentificationUI;
            }
            set
            {
                m_deployment.EnableSessionIdentificationUI = value;
            }
        }

        [Category(CategoryHotDesktop)]
        [Description("UserIdentifierGraphicDescription")]
        public string UserIdentifierGraphic
        {
            get
            {
                return m_deployment.UserIdentifierGraphic;
            }
            set
            {
                m_deployment.UserIdentifierGraphic = value;
            }
        }

        [Category(CategoryHotDesktop)]
        [Description("SessionSettingsPathDescription")]
        public string SessionSettingsPath // Hot Desktop
        {
            get
            {
                return m_deployment.SessionSettingsPath;
            }
            set
            {
                m_deployment.SessionSettingsPath = value;
            }
        }

        /* Application Support Category Properties */

        [Category(CategorySupport)]
        [Description("DetectClientSideAppDefinitionsDescription")]
        public ClientSideAppDefinitions DetectClientSideAppDefinitions
        {
            // Two entity flags, AllowUnknown and EnableDefaultApps, are folded into one of four
            // choices. Both true gives AllApps, AllowUnknown alone gives AppsDefinedByUser,
            // EnableDefaultApps alone gives AppsWithAgent, and neither gives None.
            get
            {
                if (m_deployment.AllowUnknown && m_deployment.EnableDefaultApps)
                {
                    return new ClientSideAppDefinitions(AppDefinitionsType.AllApps);
                }

                if (m_deployment.AllowUnknown && (!m_deployment.EnableDefaultApps))
                {
                    return new ClientSideAppDefinitions(AppDefinitionsType.AppsDefinedByUser);
                }

                if ((!m_deployment.AllowUnknown) && m_deployment.EnableDefaultApps)
                {
                    return new ClientSideAppDefinitions(AppDefinitionsType.AppsWithAgent);
                }

                return new ClientSideAppDefinitions(AppDefinitionsType.None);
            }
            set
            {
                // Each case writes both flags, so the getter returns the same choice that was set.
                // A type outside these four cases matches no case and leaves both flags unchanged.
                switch (value.AppDefType)
                {
                    case AppDefinitionsType.AllApps:
                        {
                            m_deployment.AllowUnknown = true;
                            m_deployment.EnableDefaultApps = true;
                            break;
                        }

                    case AppDefinitionsType.AppsDefinedByUser:
                        {
                            m_deployment.AllowUnknown = true;
                            m_deployment.EnableDefaultApps = false;
                            break;
                        }

                    case AppDefinitionsType.AppsWithAgent:
                        {
                            m_deployment.AllowUnknown = false;
                            m_deployment.EnableDefaultApps = true;
                            break;
                        }

                    case AppDefinitionsType.None:
                        {
                            m_deployment.AllowUnknown = false;
                            m_deployment.EnableDefaultApps = false;
                            break;
                        }
                }
            }
        }

        [Category(CategorySupport)]
        [Description("DNLevelsToMatchDescription")]
        public decimal DNLevelsToMatch
        {
            get
            {
                // Shown as decimal and stored as int.
                return m_deployment.DNLevelsToMatch;
            }
            set
            {
                // The explicit cast truncates toward zero, so 2.7 is stored as 2. A value outside
                // the int range throws OverflowException.
                m_deployment.DNLevelsToMatch = (int)value;
            }
        }

        [Category(CategorySupport)]
        [Description("HostMainFrameSupportDescription")]
        public bool HostMainFrameSupport
        {
            get
            {
                return m_deployment.HostMainFrameSupport;
            }
            set
            {
                m_deployment.HostMainFrameSupport = value;
            }
        }

        [Category(CategorySupport)]
        [Description("HostIntervalDescription")]
        public DataTimeUnit HostInterval
        {
            get
            {
                // The entity already keeps milliseconds, so the value passes through unscaled in
                // both directions.
                return new DataTimeUnit(DataTimeUnitType.Milisecond, m_deployment.HostInterval);
            }
            set
            {
                m_deployment.HostInterval = value.Time;
            }
        }

        /* Licensing Category Properties */

        [Category(CategoryLicensing)]
        [Description("LicenseServerAndPortDescription")]
        public string LicenseServerAndPort
        {
            get
            {
                return m_deployment.LicenseServerAndPort;
            }
            set
            {
                m_deployment.LicenseServerAndPort = value;
            }
        }

        [Category(CategoryLicensing)]
        [Description("LicenseEditionDescription")]
        public string LicenseEditionString
        {
            get
            {
                // The edition enum's name is added to this prefix to build the key for the
                // localised display text.
                String basekey = "PasswordManager_LicenseEdition_";
                String r = LicenseEdition.ToString();

                return Globals.LocalizedStrings.Load(basekey, r);
            }
            // Edits from the grid are discarded. The edition is changed only through
            // LicenseEdition.
            set
            {
            }
        }

        [Category(CategoryLicensing)]
        [Description("LicenseModelDescription")]
        public string LicenseModelString
        {
            get
            {
                // The same key-building scheme as LicenseEditionString, applied to the license
                // model enum.
                String basekey = "PasswordManager_LicenseModel_";
                String r = LicenseModel.ToString();

                return Globals.LocalizedStrings.Load(basekey, r);
            }
            // Discards the value, like LicenseEditionString; use LicenseModel to change the model.
            set
            {
            }
        }

        /*
         * Leased
         */
        [Category(CategoryLicensing)]
        [Description("LeasedUserLeasePeriodDescription")]
        public LeaseTimePeriod LeasedUserLeasePeriod
        {
            get
            {
                // The entity keeps minutes and LeaseTimePeriod is built from that minute count.
                // Unlike AutoLogin, there is no millisecond scaling.
                return new LeaseTimePeriod(m_deployment.LeasedUserLeasePeriod);
            }
            set
            {
                m_deployment.LeasedUserLeasePeriod = value.TotalMinutes; // Pack1 No longer any seconds
            }
        }
        /* 
         * CCU
         */
        [Category(CategoryLicensing)]
        [Description("EnableCCULeasePeriodDescription")]
        public bool EnableCCULeasePeriod
        {
            get
            {
                return m_deployment.EnableCCULeasePeriod;
            }
            set
            {
                m_deployment.EnableCCULeasePeriod = value;
            }
        }

        [Category(CategoryLicensing)]
        [Description("CCULeasePeriodDescription")]
        public LeaseTimePeriod CCULeasePeriod
        {
            get
            {
                // Stored in minutes, the same as LeasedUserLeasePeriod.
                return new LeaseTimePeriod(m_deployment.CCULeasePeriod);
            }
            set
            {
                m_deployment.CCULeasePeriod = value.TotalMinutes; // Pack1 No longer any seconds
            }
        }


        /* Key Recovery Category Propeties */

        [Category(CategoryKeyRecovery)]
        [Description("KeyRecoveryMethodDescription")]
        public string KeyRecoveryMethod
        {
            get
            {
                // Key recovery is shown as localised text built from this prefix and the enum name
                // of KeyRecovery.
                String basekey = "PasswordManager_KeyRecoveryMethod_";
                String r = KeyRecovery.ToString();

                return Globals.LocalizedStrings.Load(basekey, r);
            }
            // Discards the value; KeyRecovery is the writable form.
            set
            {
            }
        }

        /* Self Service Category Properties */

        [Category(CategorySelfService)]
        [Description("SelfServicePasswordResetDescription")]
        public bool SelfServicePasswordReset //PM 2.0
        {
            get
            {
                // Maps to the entity's SSPRAllowed flag.
                return m_deployment.SSPRAllowed;
            }
            set
            {
                m_deployment.SSPRAllowed = value;
            }
        }

        [Category(CategorySelfService)]
        [Description("SelfServiceAccountUnlockDescription")]
        public bool SelfServiceAccountUnlock //PM 2.0
        {
            get
            {
                // Maps to the entity's IsSsauAllowed flag.
                return m_deployment.IsSsauAllowed;
            }
            set
            {
                m_deployment.IsSsauAllowed = value;
            }
        }

        /* Key Recovery Service Properties */

        [Category(CategoryKeyRecoveryService)]
        [Description("KeyRecoveryServiceAndPortDescription")]
        public string KeyRecoveryServiceAndPort
        {
            get
            {
                // Maps to the entity's TKRServiceAndPort field. NeedsKeyRecoveryServiceLocation
                // tells when this address is required.
                return m_deployment.TKRServiceAndPort;
            }
            set
            {
                m_deployment.TKRServiceAndPort = value;
            }
        }


        /* Provisioning Category Properties */

        [Category(CategoryProvisioning)]
        [Description("EnableProvisioningServiceDescription")]
        public bool EnableProvisioningService
        {
            get
            {
                return m_deployment.EnableProvisioningService;
            }
            set
            {
                m_deployment.EnableProvisioningService = value;
            }
        }

        [Category(CategoryProvisioning)]
        [Description("ProvisioningServiceAndPortDescription")]
        public string ProvisioningServiceAndPort
        {
            get
            {
                return m_deployment.ProvisioningServiceAndPort;
            }
            set
            {
                m_deployment.ProvisioningServiceAndPort = value;
            }
        }

        /* Data Protection Category Properties */
        [Category(CategoryDataProtection)]
        [Description("AllowBlankPasswordsDescription")]
        public bool AllowBlankPasswords
        {
            get
            {
                // Forwards to the AuthModel rather than to the deployment itself.
                return m_deployment.AuthModel.AllowBlankPasswords;
            }
            set
            {
                m_deployment.AuthModel.AllowBlankPasswords = value;
            }
        }

        [Category(CategoryDataProtection)]
        [Description("RegulateAdminDescription")]
        public bool RegulateAdmin
        {
            get
            {
                return m_deployment.AuthModel.RegulateAdmin;
            }
            set
            {
                m_deployment.AuthModel.RegulateAdmin = value;
            }
        }

        [Category(CategoryDataProtection)]
        [Description("SmartcardSourceForKeyDescription")]
        public string SmartcardSourceForKey
        {
            get
            {
                // Shown as localised text under the shared "PasswordManager_Enum_" prefix.
                return LocalisedString.Load("PasswordManager_Enum_", "" + m_deployment.SmartcardSourceForKey);
            }
            // Searches the enum values in order and stores the first one whose localised text
            // equals the incoming string exactly.
            set
            {
                //Convert back to enum
                foreach (SmartcardSource en in Enum.GetValues(typeof(SmartcardSource)))
                {
                    string tt = LocalisedString.Load("PasswordManager_Enum_", "" + en);
                    if (value == tt)
                    {
                        m_deployment.SmartcardSourceForKey = en;
                        return;
                    }
                }
                // Nothing is stored when there is no match. The rejected text is passed as the
                // exception's parameter name.
                throw new ArgumentOutOfRangeException(value, "Not a valid SmartcardSource enum value");
            }
        }

        [Category(CategoryDataProtection)]
        [Description("UserAuthDataDescription")]
        public bool UserAuthData
        {
            // Derived from ProtectionMethods: false when the list is null or lacks Challenge. The
            // Security alias is needed because, inside this class, the bare name ProtectionMethods
            // refers to the property, not the type.
            get
            {
                return (ProtectionMethods != null
                        && ProtectionMethods.Contains(Security.ProtectionMethods.Challenge));
            }
            // The setter does nothing; the value changes only when ProtectionMethods is changed.
            set
            {

            }
        }

        [Category(CategoryDataProtection)]
        [Description("SmartCardPINDescription")]
        public bool SmartCardPIN
        {
            get
            {
                // True only when the protection list is non-null and contains CardPIN; the setter
                // has no effect.
                return (ProtectionMethods != null
                        && ProtectionMethods.Contains(Security.ProtectionMethods.CardPIN));
            }
            set
            {

            }
        }

        [Category(CategoryDataProtection)]
        [Description("MSDPAPIDescription")]
        public bool MSDPAPI
        {
            get
            {
                // True only when the protection list is non-null and contains MSDPAPI; the setter
                // has no effect.
                return (ProtectionMethods != null
                        && ProtectionMethods.Contains(Security.ProtectionMethods.MSDPAPI));
            }
            set
            {
                
            }
        }

        [Category(CategoryDataProtection)]
        [Description("SmartCardCertDescription")]
        public bool SmartCardCert
        {
            get
            {
                // True only when the protection list is non-null and contains DsaCert; the setter
                // has no effect.
                return (ProtectionMethods != null
                        && ProtectionMethods.Contains(Security.ProtectionMethods.DsaCert));
            }
            set
            {
                
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Validates, stores the new deployment, then creates each queued application group under
        /// the stored entity. Issues from groups that end in PartialSuccess are added to
        /// ValidationIssues, and the method still returns Successful, so callers check that list.
        /// Status values other than PartialSuccess are not looked at.
        /// </summary>
        public TaskStatus CreateDeployment()
        {
            try
            {
                m_issueList.Clear();

                //This is because we are not using the validation provider from comp lib (box blue on mouse over)
                if (!m_deployment.Validate(m_issueList))
                {
                    // The first issue's Target and Code are joined into one message key for
                    // Display.Error. This relies on Validate adding at least one issue whenever it
                    // returns false.
                    IValidationIssue issue = m_issueList[0];
                    Display.Error(issue.Target + issue.Code);
                    return TaskStatus.Cancelled;
                }

                // The entity returned by the manager replaces the local one before the loop. The
                // groups are then created against the stored entity, and a failure in the loop
                // leaves this object on the new deployment.
                m_deployment = m_manager.CreateDeployment(m_store, m_deployment);

                foreach (AppGroupData d in m_appGroupCollection)
                {
                    TaskStatus status = d.CreateApplicationGroup(m_deployment);

                    if (status == TaskStatus.PartialSuccess)
                    {
                        foreach (ValidationIssue issue in d.ValidationIssues)
                        {
                            m_issueList.Add(issue);
                        }
                    }
                }

                return TaskStatus.Successful;
            }
            catch (EntityAlreadyExistsException e)
            {
                // The exception carries its own message identifier, which is shown as it is.
                Display.Error(e.ExceptionId);
                return TaskStatus.Cancelled;
            }
            catch (SyncPointLocationInUseException)
            {
                Display.Error("Deployment.SyncPointLocationInUse");
                return TaskStatus.Cancelled;
            }
            catch (Exception ex)
            {
                // Any other failure goes to the shared handler. If it says to continue, the
                // operation is reported as Successful; otherwise it is reported as Failed.
                if (Helper.ProcessGeneralException(ex) == Helper.DisplayAction.ContinueOperation)
                {
                    return TaskStatus.Successful;
                }

                return TaskStatus.Failed;
            }
        }


        public override TaskStatus Copy(string newName)
        {

            // A null location takes the group-copy path in the overload below.
            return Copy(newName, null);
        }

        /// <summary>
        /// copies the deployment to the new path; if newPath is null, then it copies to the same path
        /// </summary>
        /// <param name="newName"></param>
        /// <param name="newLocation"></param>
        /// <returns></returns>
        public TaskStatus Copy(string newName, string newLocation)
        {
            // Validates the current entity, not the copy. A successful copy then replaces
            // m_deployment, so this object represents the new deployment afterwards.
            try
            {
                m_issueList.Clear();

                //This is because we are not using the validation provider from comp lib (box blue on mouse over)
                if (!m_deployment.Validate(m_issueList))
                {
                    IValidationIssue issue = m_issueList[0];
                    Display.Error(issue.Target + issue.Code);
                    return TaskStatus.Cancelled;
                }


                // Only the empty string is rejected here; a null name goes on to the manager.
                if (newName == string.Empty)
                {
                    Display.Error("Deployment.NameCannotBeEmpty");
                    return TaskStatus.Cancelled;
                }

                // With no location, the copy is made with CopyGroupDeploymentOnSyncPoint and keeps
                // the source's GroupList.
                if (newLocation == null)
                {
                    //use the group copy to copy the deployment into a disconnected group deployment
                    m_deployment = m_manager.CopyGroupDeploymentOnSyncPoint(m_store,
                                                                        m_deployment, newName, m_deployment.GroupList);
                }
                else
                {
                    // An empty location, unlike a null one, is rejected before the manager is
                    // called.
                    if (newLocation == string.Empty)
                    {
                        Display.Error("locationCannotBeEmpty");
                        return TaskStatus.Cancelled;
                    }

                    m_deployment = m_manager.CopyDeploymentOnSyncPoint(m_store, m_deployment,
                                                                   newName, newLocation);
                }

                return TaskStatus.Successful;
            }
            catch (ValidationException e)
            {
                // Validation failures raised by the manager are shown with the same Target plus
                // Code key as local validation failures.
                IValidationIssue issue = e.FirstValidationIssue;
                Display.Error(issue.Target + issue.Code);

                return TaskStatus.Cancelled;
            }

            catch (EntityAlreadyExistsException)
            {
                Display.Error("EntityAlreadyExists.Deployment");
                return TaskStatus.Cancelled;
            }
            catch (SPInvalidRefException)
            {
                // SPInvalidRefException and SPLocationNotFoundException both show the same
                // invalid-path message.
                Display.Error("Discovery_InvalidSyncPointPath");
                return TaskStatus.Cancelled;
            }
            catch (SPLocationNotFoundException)
            {
                Display.Error("Discovery_InvalidSyncPointPath");
                return TaskStatus.Cancelled;
            }
            catch (SyncPointLocationInUseException)
            {
                Display.Error("Deployment.SyncPointLocationInUse");
                return TaskStatus.Cancelled;
            }
            catch (Exception ex)
            {
                if (Helper.ProcessGeneralException(ex) == Helper.DisplayAction.ContinueOperation)
                {
                    return TaskStatus.Successful;
                }

                return TaskStatus.Failed;
            }
        }

        /// <summary>
        /// Validates and saves the edited entity. The wizard flag changes both the handling of
        /// validation and whether anything is written.
        /// </summary>
        public override TaskStatus Edit(UpdateProgress updateStatus)
        {
            try
            {
                m_issueList.Clear();
                //This is because we are not using the validation provider from comp lib (box blue on mouse over)
                if (!m_deployment.Validate(m_issueList))
                {
                    // In wizard mode, issues on the name and the license server are set aside. If
                    // only those remain, the method falls through and returns Successful; for
                    // example, a list holding only Name and LicenseServerAndPort issues stores
                    // nothing and reports Successful.
                    if (IsFromWizard)
                    {
                        /*
                         *  remove the err.name,err.licenseserver if present for licsvr
                         *  required validation error log
                         */
                        IValidationIssueList issueNew = new ValidationIssueList();
                        foreach (ValidationIssue issue in m_issueList)
                        {
                            // An issue is kept only when its Target is neither of the two excluded
                            // targets. With issues on Name and on a timeout, only the timeout
                            // issue remains.
                            if (issue.Target != "Deployment.LicenseServerAndPort" && issue.Target != "Deployment.Name")
                            {
                                issueNew.Add(issue);
                            }
                        }
                        if (issueNew.Count > 0)
                        {
                            // Clearing first also empties the old list object for any caller that
                            // still holds it from ValidationIssues, before the filtered list takes
                            // its place.
                            m_issueList.Clear();
                            m_issueList = issueNew;
                            // PartialSuccess hands the remaining issues to the wizard through
                            // ValidationIssues instead of showing a message.
                            return TaskStatus.PartialSuccess;
                        }
                    }
                    else
                    {
                        IValidationIssue issue = m_issueList[0];
                        Display.Error(issue.Target + issue.Code);
                        return TaskStatus.Cancelled;
                    }
                }

                // In wizard mode nothing is written to the store here, even when validation
                // passes.
                if (!IsFromWizard)
                {
                    m_deployment = m_manager.UpdateDeployment(m_store, m_deployment, updateStatus);
                }

                return TaskStatus.Successful;
            }
            catch (Exception ex)
            {
                if (Helper.ProcessGeneralException(ex) == Helper.DisplayAction.ContinueOperation)
                {
                    return TaskStatus.Successful;
                }

                return TaskStatus.Failed;
            }
        }

        public override TaskStatus Delete(UpdateProgress updateStatus)
        {
            try
            {
                // No validation runs before deleting, and m_deployment is kept as it was.
                m_manager.DeleteDeployment(m_store, m_deployment, updateStatus);
                return TaskStatus.Successful;
            }
            catch (Exception ex)
            {
                if (Helper.ProcessGeneralException(ex) == Helper.DisplayAction.ContinueOperation)
                {
                    return TaskStatus.Successful;
                }

                return TaskStatus.Failed;
            }
        }

        /// <summary>
        /// Validation checks the current entity, which still has the old name. The new name is
        /// checked by the manager, and its failures arrive as ValidationException.
        /// </summary>
        public override TaskStatus Rename(string newName, UpdateProgress updateStatus)
        {
            try
            {
                m_issueList.Clear();

                //This is because we are not using the validation provider from comp lib (box blue on mouse over)
                if (!m_deployment.Validate(m_issueList))
                {
                    IValidationIssue issue = m_issueList[0];
                    Display.Error(issue.Target + issue.Code);
                    return TaskStatus.Cancelled;
                }

                // The renamed entity returned by the manager replaces the local one.
                m_deployment = m_manager.RenameDeployment(m_store,
                                                        m_deployment, newName, updateStatus);

                return TaskStatus.Successful;
            }
            catch (ValidationException e)
            {
                IValidationIssue issue = e.FirstValidationIssue;
                Display.Error(issue.Target + issue.Code);

                return TaskStatus.Cancelled;
            }


            catch (EntityAlreadyExistsException e)
            {
                Display.Error(e.ExceptionId);
                return TaskStatus.Cancelled;
            }
            catch (Exception ex)
            {
                if (Helper.ProcessGeneralException(ex) == Helper.DisplayAction.ContinueOperation)
                {
                    return TaskStatus.Successful;
                }

                return TaskStatus.Failed;
            }
        }

        /// <summary>
        /// Validates, then moves the deployment to newLocation on the sync point. The exception
        /// handling matches Copy, apart from the empty-location check, which Move does not make.
        /// </summary>
        public TaskStatus Move(string newLocation)
        {
            try
            {
                m_issueList.Clear();

                //This is because we are not using the validation provider from comp lib (box blue on mouse over)
                if (!m_deployment.Validate(m_issueList))
                {
                    IValidationIssue issue = m_issueList[0];
                    Display.Error(issue.Target + issue.Code);
                    return TaskStatus.Cancelled;
                }

                // No local check is made on newLocation; invalid paths come back as
                // SPInvalidRefException or SPLocationNotFoundException.
                m_deployment = m_manager.MoveDeploymentOnSyncPoint(m_store, m_deployment, newLocation);
                return TaskStatus.Successful;
            }
            catch (ValidationException e)
            {
                IValidationIssue issue = e.FirstValidationIssue;
                Display.Error(issue.Target + issue.Code);

                return TaskStatus.Cancelled;
            }

            catch (EntityAlreadyExistsException)
            {
                Display.Error("EntityAlreadyExists.Deployment");
                return TaskStatus.Cancelled;
            }
            catch (SPInvalidRefException)
            {
                Display.Error("Discovery_InvalidSyncPointPath");
                return TaskStatus.Cancelled;
            }
            catch (SPLocationNotFoundException)
            {
                Display.Error("Discovery_InvalidSyncPointPath");
                return TaskStatus.Cancelled;
            }
            catch (SyncPointLocationInUseException)
            {
                Display.Error("Deployment.SyncPointLocationInUse");
                return TaskStatus.Cancelled;
            }
            catch (Exception ex)
            {
                if (Helper.ProcessGeneralException(ex) == Helper.DisplayAction.ContinueOperation)
                {
                    return TaskStatus.Successful;
                }

                return TaskStatus.Failed;
            }
        }

        /// <summary>
        /// Validates, then has the manager redirect users to the given sync point reference. The
        /// returned entity replaces the local one.
        /// </summary>
        public TaskStatus RedirectUsers(ISyncPointReference syncPointReference, UpdateProgress updateProgress)
        {
            try
            {
                m_issueList.Clear();

                //This is because we are not using the validation provider from comp lib (box blue on mouse over)
                if (!m_deployment.Validate(m_issueList))
                {
                    IValidationIssue issue = m_issueList[0];
                    Display.Error(issue.Target + issue.Code);
                    return TaskStatus.Cancelled;
                }

                // The manager takes the progress callback before the reference, which is the
                // reverse of this method's parameter order.
                m_deployment = m_manager.RedirectUsers(m_store, m_deployment, updateProgress, syncPointReference);
                return TaskStatus.Successful;
            }
            catch (ValidationException e)
            {
                IValidationIssue issue = e.FirstValidationIssue;
                Display.Error(issue.Target + issue.Code);

                return TaskStatus.Cancelled;
            }

            catch (Exception ex)
            {
                if (Helper.ProcessGeneralException(ex) == Helper.DisplayAction.ContinueOperation)
                {
                    return TaskStatus.Successful;
                }

                return TaskStatus.Failed;
            }
        }

        private void showCurrentStatus(IProgressNotification notification)
        {
        }

        #region static methods

        public static IDeployment GetDeploymentByGuidPath(string guid)
        {
            // Keeps the text after the first colon, so "PM_DEPLOYMENT:abc" reads guid "abc". With
            // no colon, IndexOf returns -1 and the whole string is used; a null argument throws
            // NullReferenceException.
            string baseGuid = guid.Substring(guid.IndexOf(':') + 1);
            return m_manager.ReadDeploymentByGuid(StoreInfo, baseGuid, false);
        }

        public static IDeployment GetDeploymentByName(string name)
        {
            // Unlike the constructor, this does not catch EntityNotFoundException or fall back to
            // a guid read.
            return m_manager.ReadDeploymentByName(StoreInfo, name, false);
        }

        /// <summary>
        /// Get all aplications that are not set in the selected AppGroup. Also include apps for selectedAppGroup.
        /// </summary>
        /// <param name="deploymentPath">
        /// </param>
        /// <param name="allApplications">
        /// </param>
        /// <param name="depl">
        /// </param>
        /// <param name="selectedAppGroup">
        /// </param>
        /// <returns>
        /// </returns>
        public static NameValueCollection GetAllAvailableApplications(string deploymentPath, NameValueCollection allApplications, IDeployment depl, AppGroupData selectedAppGroup)
        {
            // This object is built only to list the names of the deployment's application groups
            // through AllEntities.
            AppGroupData apgData = new AppGroupData(null, null, deploymentPath, depl);
            AppGroupDataCollection appGroupDataCollection = new AppGroupDataCollection();

            foreach (string appGroupName in apgData.AllEntities.Keys)
            {
                AppGroupData appGroupDataTemp;
                // The caller's selectedAppGroup instance is reused when its name matches, so its
                // in-memory Applications are counted instead of those of a newly built group. A
                // null selectedAppGroup throws NullReferenceException here.
                appGroupDataTemp = selectedAppGroup.Name == appGroupName ? selectedAppGroup : new AppGroupData(appGroupName, null, deploymentPath, depl);
                appGroupDataCollection.Add(appGroupDataTemp);
            }

            // Every group, including the selected one, goes into the collection. That collection
            // decides which applications are excluded.
            return GetAllAvailableApplications(appGroupDataCollection, allApplications);
        }

        /// <summary>
        /// Get all aplications that are not set in the selected AppGroup. Also include apps for selectedAppGroup.
        /// </summary>
        /// <param name="deploymentPath">
        /// </param>
        /// <param name="allApplications">
        /// </param>
        /// <returns>
        /// </returns>
        public static NameValueCollection GetAllAvailableApplications(string deploymentPath, NameValueCollection allApplications)
        {
            // The same as the overload above, but without a deployment object or a selected group,
            // so every group is newly built from the path.
            AppGroupData apgData = new AppGroupData(null, null, deploymentPath);
            AppGroupDataCollection appGroupDataCollection = new AppGroupDataCollection();

            foreach (string appGroupName in apgData.AllEntities.Keys)
            {
                AppGroupData appGroupDataTemp;
                appGroupDataTemp = new AppGroupData(appGroupName, null, deploymentPath);
                appGroupDataCollection.Add(appGroupDataTemp);
            }

            return GetAllAvailableApplications(appGroupDataCollection, allApplications);
        }


        /// <summary>
        /// Get all aplications that are not set in the selected AppGroup. Also include apps for selectedAppGroup.
        /// </summary>
        /// <param name="collection">
        /// </param>
        /// <param name="allApplications">
        /// </param>
        /// <returns>
        /// </returns>
        public static NameValueCollection GetAllAvailableApplications(AppGroupDataCollection collection, NameValueCollection allApplications)
        {
            // Collects the guid of every application held by any group in the collection.
            // Duplicates are harmless because the collection is used only for Contains.
            StringCollection usedApplicationsGuid = new StringCollection();

            foreach (AppGroupData agd in collection)
            {
                foreach (IAppGroupApplication appApp in agd.AppGroup.Applications)
                {
                    usedApplicationsGuid.Add(appApp.ApplicationGuid);
                }
            }

            NameValueCollection res = new NameValueCollection();

            // Keeps each application whose guid no group uses, in the order of the input keys. For
            // example, input A:g1, B:g2, C:g3 with g2 used returns A:g1 and C:g3.
            foreach (string appName in allApplications.Keys)
            {
                // If a name was added twice to allApplications, this indexer returns the guids
                // joined by a comma. That joined text matches no single used guid, so the entry is
                // kept.
                string appGuid = allApplications[appName];

                if (!usedApplicationsGuid.Contains(appGuid))
                {
                    res.Add(appName, appGuid);
                }
            }

            return res;
        }
        #endregion

        #endregion
    }
}
