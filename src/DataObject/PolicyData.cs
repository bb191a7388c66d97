/*
 * Wraps one password policy (an IPolicy) as a row object for the admin UI's property display. It
 * drives create, copy, edit, rename and delete calls through a single static PolicyManager shared
 * by every instance. Constructors load the policy from the store by name or guid, translating the
 * localised display names of the two built-in policies back to their stored names, and
 * AllPolicyEntities supplies the display-name-to-guid list those constructors accept. Most
 * properties pass straight through to the wrapped policy, while a few are read-only views derived
 * from stored numbers. Each validating write operation fills the shared issue list, reports the
 * first issue and stops, and otherwise replaces the wrapped policy with the one the manager
 * returns.
 */
using System;
using System.ComponentModel;
using System.Collections.Specialized;

using Obrotro.PasswordManager.Admin.Utilities.Helpers;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Validations;

using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;

using Obrotro.PasswordManager.Admin.BusinessLayer;

using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI.Localisation;

using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;

namespace Obrotro.PasswordManager.UI.DataObject
{
    /// <summary>
    /// Browsable(false) hides a member from a property grid, and Category and Description group and
    /// annotate the visible ones. ReadOnly(true) on the class makes a property grid show every
    /// visible property as read-only, so grid editing does not call the setters below.
    /// </summary>
    [Serializable, ReadOnly(true)]
    class PolicyData : ValueData
    {
        #region data member and constant

        /// <summary>
        /// Static, so one manager serves every instance as well as the static AllPolicyEntities,
        /// DefaultPolicyGuid and DomainPolicyGuid members.
        /// </summary>
        static PolicyManager m_manager = new PolicyManager();

        /// <summary>
        /// The policy entity that every property reads and writes. Create, copy, edit and rename
        /// replace it with the object the manager returns, so later reads such as Guid see the
        /// stored state.
        /// </summary>
        private IPolicy m_policy;
        /// <summary>
        /// Shared scratch list for validation. Each validating method clears it first, so after a
        /// call it holds only that call's issues, and ValidationIssues exposes it. Delete does not
        /// touch it.
        /// </summary>
        private IValidationIssueList m_issueList = new ValidationIssueList();

        /// <summary>
        /// Category names used in the property attributes below; the same string groups every
        /// property of one section.
        /// </summary>
        private const string CATEGORY_PASSWORDBASIC = "PasswordBasicRules";
        private const string CATEGORY_PASSWORDEXPIRY = "PasswordExpiry";
        private const string CATEGORY_PASSWORDHISTORY = "PasswordHistory";
        private const string CATEGORY_PASSWORDALPHABETIC = "PasswordAlphabeticRules";
        private const string CATEGORY_PASSWORDEXCLUSION = "PasswordExclusionRules";
        private const string CATEGORY_PASSWORDNUMERIC = "PasswordNumericRules";
        private const string CATEGORY_PASSWORDSPECIAL = "PasswordSpecialRules";
        private const string CATEGORY_LOGONBEHAVIOR = "PasswordLogonBehavior";
        private const string CATEGORY_PASSWORDCHANGEWIZARD = "PasswordChangeWizard";

        /// <summary>
        /// Stored, unlocalised names of the two built-in policies. Their localised display keys are
        /// formed by replacing spaces with underscores, so "Default Policy" is looked up as
        /// "Default_Policy" under the "PasswordManager_Policy_" prefix.
        /// </summary>
        private const string DEFAULT_PILICY = "Default Policy";
        private const string DOMAIN_PILICY = "Domain Policy";

        /// <summary>
        /// Offset between stored and displayed values for CharRepetitionLimit and AdjDupCharLimit:
        /// the getters add it and the setters subtract it, so with the value 1 a stored 2 shows as
        /// 3 and entering 3 stores 2.
        /// </summary>
        private const int RetryTimeoutScale = 1;

        /// <summary>
        /// Smallest user name substring size treated as substring exclusion. Sizes 1 and 2 count
        /// only as exclusion enabled, and the ForDisplay properties show them as 0.
        /// </summary>
        private const int SubstringThreshold = 3;

        #endregion;

        /// <summary>
        /// Overloaded constructor.
        /// NOTE: Please avoid invoking this constructor unless needed, 
        /// as it invokes a connection to the server.
        /// </summary>
        public PolicyData(string name) : base()
        {
            // A null name gives an empty, unsaved Policy with no store read. Any other name is
            // read from the store through the inherited StoreInfo.
            if (null != name)
            {
                // Workaround for "Default Policy" and "Domain Policy" inherited from Secure Access
                if (name == LocalisedString.Load("PasswordManager_Policy_", DEFAULT_PILICY.Replace(" ", "_")))
                {
                    // The name arrives in its localised display form, as listed by
                    // AllPolicyEntities, so the built-in policies are mapped back to their stored
                    // names before reading. For example, text equal to the localised
                    // "Default_Policy" entry reads "Default Policy".
                    m_policy = m_manager.ReadPolicyByName(StoreInfo, DEFAULT_PILICY, false);
                }
                else if (name == LocalisedString.Load("PasswordManager_Policy_", DOMAIN_PILICY.Replace(" ", "_")))
                {
                    m_policy = m_manager.ReadPolicyByName(StoreInfo, DOMAIN_PILICY, false);
                }
                else
                {
                    // Any other name is read as given. No exception is caught here, so a failed
                    // read propagates to the caller.
                    m_policy = m_manager.ReadPolicyByName(StoreInfo, name, false);
                }
            }
            else
            {
                m_policy = new Policy();
            }
        }

        /// <summary>
        /// Builds from a name and guid pair, as found in the AllPolicyEntities list. Both must be
        /// non-null to read from the store; if either is null, an empty new Policy is used.
        /// </summary>
        public PolicyData(string name, string guid) : base()
        {
            if (null != name && null != guid)
            {
                // Checking the "Default Policy" and "Domain Policy" inherited from Secure Access
                // these policies are read with name not guid
                if (guid == DefaultPolicyGuid)
                {
                    // The built-in policies are matched by guid against the manager's guids and
                    // then read by their stored name, so a localised display name passed in name
                    // is never used for them.
                    m_policy = m_manager.ReadPolicyByName(StoreInfo, DEFAULT_PILICY, false);
                }
                else if (guid == DomainPolicyGuid)
                {
                    m_policy = m_manager.ReadPolicyByName(StoreInfo, DOMAIN_PILICY, false);
                }
                else
                {
                    // Other policies are read by name first, with the guid as a fallback only when
                    // EntityNotFoundException is thrown. Any other exception from either read
                    // propagates to the caller.
                    try
                    {
                        m_policy = m_manager.ReadPolicyByName(StoreInfo, name, false);
                    }
                    catch (EntityNotFoundException)
                    {
                        m_policy = m_manager.ReadPolicyByGuid(StoreInfo, guid, false);
                    }
                }
            }
            else
            {
                m_policy = new Policy();
            }
        }

        /// <summary>
        /// Wraps an already loaded policy without any store access; GetShallowCopy uses it.
        /// </summary>
        protected PolicyData(IPolicy policy)
            : base()
        {
            m_policy = policy;
        }

        [Browsable(false)]
        public override string Guid
        {
            get { return m_policy.Guid; }
        }

        [Browsable(false)]
        public override string ObjType
        {
            get { return CmoTypeEnum.PM_POLICY.ToString(); }
        }

        [Browsable(false)]
        public override string Name
        {
            get { return m_policy.Name; }
            set { m_policy.Name = value; }
        }

        [Browsable(false)]
        public string Description
        {
            get { return m_policy.Description; }
            set { m_policy.Description = value; }
        }

        /// <summary>
        /// Instance access to the same list as AllPolicyEntities, which reads every policy from the
        /// store on each get.
        /// </summary>
        [Browsable(false)]
        public override NameValueCollection AllEntities
        {
            get
            {
                return AllPolicyEntities;
            }
        }

        /// <summary>
        /// Builds a fresh collection on each get, keyed by display name with the policy guid as the
        /// value. The built-in policies are keyed by their localised names, which the name
        /// constructor maps back.
        /// </summary>
        [Browsable(false)]
        public static NameValueCollection AllPolicyEntities
        {
            get
            {
                NameValueCollection policyList = new NameValueCollection();

                #region get ALL policies
                IPolicyList allPolicies = null;
                try
                {
                    // If enumeration fails, the error is reported through ProcessGeneralException
                    // and the policies carried in ValidEntities are still listed, so a failed
                    // enumeration yields the entries that were read.
                    allPolicies = m_manager.ReadAllPolicies(StoreInfo, true, true);
                }
                catch (EntityEnumerationException eee)
                {
                    Obrotro.PasswordManager.Admin.CommonUI.Helpers.Helper.ProcessGeneralException(eee);
                    allPolicies = (IPolicyList)eee.ValidEntities;
                }                
                #endregion;

                // The foreach casts each element to Policy, so an IPolicy of another concrete type
                // would throw InvalidCastException here.
                foreach (Policy p in allPolicies)
                {
                    if (p.Name == DEFAULT_PILICY) // workaround for default policy read by name changed to guid
                    {
                        policyList.Add(LocalisedString.Load("PasswordManager_Policy_", p.Name.Replace(" ", "_")), p.Guid);
                    }
                    else if (p.Name == DOMAIN_PILICY)// workaround for domain policy read by name changed to guid
                    {
                        policyList.Add(LocalisedString.Load("PasswordManager_Policy_", p.Name.Replace(" ", "_")), p.Guid);
                    }
                    else
                    {
                        // NameValueCollection.Add appends to an existing key, so two policies with
                        // the same display name yield one key whose value joins both guids with a
                        // comma.
                        policyList.Add(p.Name, p.Guid);
                    }
                }

                return policyList;
            }
        }

        /// <summary>
        /// Guids of the built-in policies as reported by the manager. The name-and-guid constructor
        /// compares against these to decide whether to read by stored name.
        /// </summary>
        [Browsable(false)]
        public static string DefaultPolicyGuid
        {
            get { return m_manager.DefaultPolicyGuid; }
        }

        [Browsable(false)]
        public static string DomainPolicyGuid
        {
            get { return m_manager.DomainPolicyGuid; }
        }

        /// <summary>
        /// Raw enum access for code; the grid shows the localised ChangePassword string instead.
        /// </summary>
        [Browsable(false)]
        public CPWBehavior ChangePasswordBehavior
        {
            get { return m_policy.ChangePassword; }
            set { m_policy.ChangePassword = value; }
        }

        [Browsable(false)]
        public IValidationIssueList ValidationIssues
        {
            get { return m_issueList; }
        }

        /// <summary>
        /// Raw enum access, hidden from the grid; Usage below is the localised form of the same
        /// value.
        /// </summary>
        [Browsable(false)]
        public AlphaUsageValues UsageEnum
        {
            get
            {
                return m_policy.Usage;
            }

            set
            {
                m_policy.Usage = value;
            }
        }

        /// <summary>
        /// Shown as localised text: the getter loads the key "AlphaUsageValues_" plus the enum
        /// member name under the "PasswordManager_Enum_" prefix.
        /// </summary>
        [Category(CATEGORY_PASSWORDALPHABETIC)]
        [Description("UsageDescription")]
        public string Usage
        {
            get
            {
                return LocalisedString.Load("PasswordManager_Enum_","AlphaUsageValues_" + m_policy.Usage);
            }
            set
            {
                // Reverse lookup: each AlphaUsageValues member is localised the same way, and the
                // first whose text equals the given value is stored. Text that matches no member
                // throws ArgumentOutOfRangeException and leaves the policy unchanged.
                foreach (AlphaUsageValues au in Enum.GetValues(typeof(AlphaUsageValues)))
                {
                    if (value == LocalisedString.Load("PasswordManager_Enum_", "AlphaUsageValues_" + au))
                    {
                        m_policy.Usage = au;
                        return;
                    }
                }
                throw new ArgumentOutOfRangeException(value, "Not a valid AlphaUsageValues enum value");
            }
        }

        [Category(CATEGORY_PASSWORDEXPIRY)]
        [Description("EnablePasswordExpiryDescription")]
        public bool EnablePasswordExpiry
        {
            get { return m_policy.EnablePasswordExpiry; }
            set { m_policy.EnablePasswordExpiry = value; }
        }

        [Category(CATEGORY_PASSWORDEXPIRY)]
        [Description("MaxPasswordAgeDescription")]
        public int MaxPasswordAge
        {
            get { return m_policy.MaxPasswordAge; }
            set { m_policy.MaxPasswordAge = value; }
        }

        [Category(CATEGORY_PASSWORDEXPIRY)]
        [Description("PreExpiryWarningPeriodDescription")]
        public int PreExpiryWarningPeriod
        {
            get { return m_policy.PreExpiryWarningPeriod; }
            set { m_policy.PreExpiryWarningPeriod = value; }
        }

        [Category(CATEGORY_PASSWORDBASIC)]
        [Description("MinLengthDescription")]
        public int MinLength
        {
            get { return m_policy.MinLength; }
            set { m_policy.MinLength = value; }
        }

        [Category(CATEGORY_PASSWORDBASIC)]
        [Description("MaxLengthDescription")]
        public int MaxLength
        {
            get { return m_policy.MaxLength; }
            set { m_policy.MaxLength = value; }
        }

        /// <summary>
        /// Shown one higher than stored, via RetryTimeoutScale: a stored 0 appears as 1.
        /// </summary>
        [Category(CATEGORY_PASSWORDBASIC)]
        [Description("CharRepetitionLimitDescription")]
        public int CharRepetitionLimit
        {
            get { return m_policy.CharRepetitionLimit + RetryTimeoutScale; }
            set { m_policy.CharRepetitionLimit = value - RetryTimeoutScale; }
        }

        /// <summary>
        /// Uses the same offset as CharRepetitionLimit: entering 4 stores 3.
        /// </summary>
        [Category(CATEGORY_PASSWORDBASIC)]
        [Description("AdjDupCharLimitDescription")]
        public int AdjDupCharLimit
        {
            get { return m_policy.AdjDupCharLimit + RetryTimeoutScale; }
            set { m_policy.AdjDupCharLimit = value - RetryTimeoutScale; }
        }

        /// <summary>
        /// The only writable access to CanNotRepeatPrevPassword. EnablePasswordHistory and
        /// NumPasswordRemembered are read-only grid views of it.
        /// </summary>
        [Browsable(false)]
        public int CanNotRepeatPrevPwd
        {
            get { return m_policy.CanNotRepeatPrevPassword; }
            set { m_policy.CanNotRepeatPrevPassword = value; }
        }

        [Category(CATEGORY_PASSWORDHISTORY)]
        [Description("EnablePasswordHistoryDescription")]
        public bool EnablePasswordHistory
        {
            // History counts as enabled whenever at least one previous password is remembered. A
            // stored 0 gives false; a stored 5 gives true, with NumPasswordRemembered showing 5.
            get { return m_policy.CanNotRepeatPrevPassword > 0; }
        }

        [Category(CATEGORY_PASSWORDHISTORY)]
        [Description("NumPasswordRememberedDescription")]
        public int NumPasswordRemembered
        {
            get { return m_policy.CanNotRepeatPrevPassword; }
        }

        [Category(CATEGORY_PASSWORDNUMERIC)]
        [Description("AllowNumericCharDescription")]
        public bool AllowNumericChar
        {
            get { return m_policy.AllowNumericChar; }
            set { m_policy.AllowNumericChar = value; }
        }

        [Category(CATEGORY_PASSWORDNUMERIC)]
        [Description("CanNumericStartPwdDescription")]
        public bool CanNumericStartPwd
        {
            get { return m_policy.CanNumericStartPwd; }
            set { m_policy.CanNumericStartPwd = value; }
        }

        [Category(CATEGORY_PASSWORDNUMERIC)]
        [Description("CanNumericEndPwdDescription")]
        public bool CanNumericEndPwd
        {
            get { return m_policy.CanNumericEndPwd; }
            set { m_policy.CanNumericEndPwd = value; }
        }

        [Category(CATEGORY_PASSWORDNUMERIC)]
        [Description("MinNumericCharRequiredDescription")]
        public int MinNumericCharRequired
        {
            get { return m_policy.MinNumericCharRequired; }
            set { m_policy.MinNumericCharRequired = value; }
        }

        [Category(CATEGORY_PASSWORDNUMERIC)]
        [Description("MaxNumericCharAllowedDescription")]
        public int MaxNumericCharAllowed
        {
            get { return m_policy.MaxNumericCharAllowed; }
            set { m_policy.MaxNumericCharAllowed = value; }
        }

        [Category(CATEGORY_PASSWORDSPECIAL)]
        [Description("AllowSpecialCharDescription")]
        public bool AllowSpecialChar
        {
           get { return m_policy.AllowSpecialChar; }
            set { m_policy.AllowSpecialChar = value; }
        }

        [Category(CATEGORY_PASSWORDSPECIAL)]
        [Description("CanSpecialStartPwdDescription")]
        public bool CanSpecialStartPwd
        {
            get { return m_policy.CanSpecialStartPwd; }
            set { m_policy.CanSpecialStartPwd = value; }
        }

        [Category(CATEGORY_PASSWORDSPECIAL)]
        [Description("CanSpecialEndPwdDescription")]
        public bool CanSpecialEndPwd
        {
            get { return m_policy.CanSpecialEndPwd; }
            set { m_policy.CanSpecialEndPwd = value; }
        }

        [Category(CATEGORY_PASSWORDSPECIAL)]
        [Description("MinSpecialCharRequiredDescription")]
        public int MinSpecialCharRequired
        {
            get { return m_policy.MinSpecialCharRequired; }
            set { m_policy.MinSpecialCharRequired = value; }
        }

        [Category(CATEGORY_PASSWORDSPECIAL)]
        [Description("MaxSpecialCharAllowedDescription")]
        public int MaxSpecialCharAllowed
        {
            get { return m_policy.MaxSpecialCharAllowed; }
            set { m_policy.MaxSpecialCharAllowed = value; }
        }

        [Category(CATEGORY_PASSWORDSPECIAL)]
        [Description("SpecialCharsDescription")]
        public string SpecialChars
        {
            get { return m_policy.SpecialChars; }
            set { m_policy.SpecialChars = value; }
        }

        [Category(CATEGORY_PASSWORDALPHABETIC)]
        [Description("CanLowercaseStartPwdDescription")]
        public bool CanLowercaseStartPwd
        {
            get { return m_policy.CanLowercaseStartPwd; }
            set { m_policy.CanLowercaseStartPwd = value; }
        }

        [Category(CATEGORY_PASSWORDALPHABETIC)]
        [Description("CanLowercaseEndPwdDescription")]
        public bool CanLowercaseEndPwd
        {
            get { return m_policy.CanLowercaseEndPwd; }
            set { m_policy.CanLowercaseEndPwd = value; }
        }

        [Category(CATEGORY_PASSWORDALPHABETIC)]
        [Description("MinLowercaseCharRequiredDescription")]
        public int MinLowercaseCharRequired
        {
            get { return m_policy.MinLowercaseCharRequired; }
            set { m_policy.MinLowercaseCharRequired = value; }
        }

        [Category(CATEGORY_PASSWORDALPHABETIC)]
        [Description("CanUppercaseStartPwdDescription")]
        public bool CanUppercaseStartPwd
        {
            get { return m_policy.CanUppercaseStartPwd; }
            set { m_policy.CanUppercaseStartPwd = value; }
        }

        [Category(CATEGORY_PASSWORDALPHABETIC)]
        [Description("CanUppercaseEndPwdDescription")]
        public bool CanUppercaseEndPwd
        {
            get { return m_policy.CanUppercaseEndPwd; }
            set { m_policy.CanUppercaseEndPwd = value; }
        }

        [Category(CATEGORY_PASSWORDALPHABETIC)]
        [Description("MinUppercaseCharRequiredDescription")]
        public int MinUppercaseCharRequired
        {
            get { return m_policy.MinUppercaseCharRequired; }
            set { m_policy.MinUppercaseCharRequired = value; }
        }

        [Category(CATEGORY_PASSWORDEXCLUSION)]
        [Description("ExclusionListDescription")]
        public string ExclusionList
        {
            get { return m_policy.ExclusionList; }
            set { m_policy.ExclusionList = value; }
        }

        [Category(CATEGORY_PASSWORDEXCLUSION)]
        [Description("ApplicationUserNameExcludeEnableDescription")]
        public bool ApplicationUserNameExcludeEnable
        {
            // Exclusion is on for any positive substring size. A size of 1 or 2 turns this on
            // while ApplicationUserNameSubstringExcludeEnable stays false.
            get { return m_policy.ApplicationUserNameSubstringSize > 0; }
        }

        [Category(CATEGORY_PASSWORDEXCLUSION)]
        [Description("ApplicationUserNameSubstringExcludeEnableDescription")]
        public bool ApplicationUserNameSubstringExcludeEnable
        {
            get { return m_policy.ApplicationUserNameSubstringSize >= SubstringThreshold; }
        }

        /// <summary>
        /// Raw size, hidden from the grid and its only setter. The three visible properties around
        /// it derive their display from it.
        /// </summary>
        [Browsable(false)]
        public int ApplicationUserNameSubstringSize
        {
            get { return m_policy.ApplicationUserNameSubstringSize; }
            set { m_policy.ApplicationUserNameSubstringSize = value; }
        }

        [Category(CATEGORY_PASSWORDEXCLUSION)]
        [Description("ApplicationUserNameExcludeSubstringSizeDescription")]
        public int ApplicationUserNameSubstringSizeForDisplay
        {
            get
            {
                // Shows the size only when it reaches SubstringThreshold: size 2 shows 0, size 4
                // shows 4.
                if (m_policy.ApplicationUserNameSubstringSize >= SubstringThreshold)
                {
                    return m_policy.ApplicationUserNameSubstringSize;
                }

                return 0;
            }
        }

        [Category(CATEGORY_PASSWORDEXCLUSION)]
        [Description("WindowsLogonUserNameExcludeEnableDescription")]
        public bool WindowsLogonUserNameExcludeEnable
        {
            // The same rules as the application user name properties, applied to
            // WindowsLogonUserNameSubstringSize: a positive size enables exclusion, 3 or more
            // enables substring exclusion, and smaller sizes display as 0.
            get { return m_policy.WindowsLogonUserNameSubstringSize > 0; }
        }

        [Category(CATEGORY_PASSWORDEXCLUSION)]
        [Description("WindowsLogonUserNameSubstringExcludeEnableDescription")]
        public bool WindowsLogonUserNameSubstringExcludeEnable
        {
            get { return m_policy.WindowsLogonUserNameSubstringSize >= SubstringThreshold; }
        }

        [Browsable(false)]
        public int WindowsLogonUserNameSubstringSize
        {
            get { return m_policy.WindowsLogonUserNameSubstringSize; }
            set { m_policy.WindowsLogonUserNameSubstringSize = value; }
        }

        [Category(CATEGORY_PASSWORDEXCLUSION)]
        [Description("WindowsLogonUserNameExcludeSubstringSizeDescription")]
        public int WindowsLogonUserNameSubstringSizeForDisplay
        {
            get
            {
                if (m_policy.WindowsLogonUserNameSubstringSize >= SubstringThreshold)
                {
                    return m_policy.WindowsLogonUserNameSubstringSize;
                }

                return 0;
            }
        }

        [Category(CATEGORY_LOGONBEHAVIOR)]
        [Description("AllowRevealPasswordDescription")]
        public bool AllowRevealPassword
        {
            get { return m_policy.AllowRevealPassword; }
            set { m_policy.AllowRevealPassword = value; }
        }

        [Category(CATEGORY_LOGONBEHAVIOR)]
        [Description("ForceReauthenticationDescription")]
        public bool ForceReauthentication
        {
            get { return m_policy.ForceReauthentication; }
            set { m_policy.ForceReauthentication = value; }
        }

        [Category(CATEGORY_LOGONBEHAVIOR)]
        [Description("MaxRetryAttemptsDescription")]
        public int MaxRetryAttempts
        {
            get { return m_policy.MaxRetryAttempts; }
            set { m_policy.MaxRetryAttempts = value; }
        }

        [Category(CATEGORY_LOGONBEHAVIOR)]
        [Description("RetryTimeoutDescription")]
        public DataTimeUnit RetryTimeout
        {
            // The stored value is a whole number of seconds. The getter wraps it in a DataTimeUnit
            // of type Second, and the setter stores value.Time cast to int.
            get { return new DataTimeUnit(DataTimeUnitType.Second, m_policy.RetryTimeout); }
            set { m_policy.RetryTimeout = (int)value.Time; }
        }

        [Category(CATEGORY_PASSWORDCHANGEWIZARD)]
        [Description("ChangePasswordDescription")]
        public string ChangePassword
        {
            get 
            { 
                // Displays the localised text for the key "CPWBehavior_" plus the member name of
                // the stored behaviour; the value itself is changed through
                // ChangePasswordBehavior.
                return LocalisedString.Load("PasswordManager_Enum_","CPWBehavior_"+m_policy.ChangePassword); 
            }
            set
            {
            }
        }

        /// <summary>
        /// Saves a new policy from the wrapped one and reports the outcome as a TaskStatus.
        /// </summary>
        public TaskStatus CreatePolicy()
        {
            try
            {
                m_issueList.Clear();
                // Validation runs before any store call. Only the first issue is shown, as its
                // Target followed by its Code, and FAILURE_NO_RETRY ends the call without creating
                // anything.
                if (!m_policy.Validate(m_issueList))
                {
                    IValidationIssue issue = m_issueList[0];
                    Display.Error(issue.Target + issue.Code);
                    return TaskStatus.FAILURE_NO_RETRY;
                }

                // The manager's returned policy replaces the local one, so Guid and later edits
                // refer to the stored entity.
                m_policy = m_manager.CreatePolicy(m_store, m_policy);
                return TaskStatus.SUCCESS;
            }
            catch (EntityAlreadyExistsException eaee)
            {
                // A name clash shows the exception's ExceptionId and also returns
                // FAILURE_NO_RETRY.
                Display.Error(eaee.ExceptionId);
                return TaskStatus.FAILURE_NO_RETRY;
            }
            catch (Exception ex)
            {
                // Any other exception goes to ProcessGeneralException, and the returned status
                // depends only on whether that helper reports NoAction. The same handler closes
                // each operation below.
                if (Obrotro.PasswordManager.Admin.CommonUI.Helpers.Helper.ProcessGeneralException(ex) != Obrotro.PasswordManager.Admin.CommonUI.Helpers.Helper.DisplayAction.NoAction)
                    return TaskStatus.SUCCESS;
                else
                    return TaskStatus.UNEXPECTED;
            }
        }

        /// <summary>
        /// Creates a new stored policy from a copy of this one named newPolicyName. The copy, not
        /// this policy, is validated, and on success this object wraps the created copy from then
        /// on.
        /// </summary>
        public override TaskStatus Copy(string newPolicyName)
        {
            try
            {
                IPolicy policy = m_policy.GetCopy(newPolicyName);

                m_issueList.Clear();
                if (!policy.Validate(m_issueList))
                {
                    IValidationIssue issue = m_issueList[0];
                    Display.Error(issue.Target + issue.Code);
                    return TaskStatus.FAILURE_NO_RETRY;
                }

                m_policy = m_manager.CreatePolicy(m_store, policy);
                return TaskStatus.SUCCESS;
            }
            catch (ValidationException aee)
            {
                // A ValidationException raised inside the try is reported like a local validation
                // failure, through its first issue.
                IValidationIssue issue = aee.FirstValidationIssue;
                Display.Error(issue.Target + issue.Code);
                return TaskStatus.FAILURE_NO_RETRY;
            }
            catch (EntityAlreadyExistsException eaee)
            {
                Display.Error(eaee.ExceptionId);
                return TaskStatus.FAILURE_NO_RETRY;
            }
            catch (Exception e)
            {
                if (Obrotro.PasswordManager.Admin.CommonUI.Helpers.Helper.ProcessGeneralException(e) != Obrotro.PasswordManager.Admin.CommonUI.Helpers.Helper.DisplayAction.NoAction)
                    return TaskStatus.SUCCESS;
                else
                    return TaskStatus.UNEXPECTED;
            }
        }

        /// <summary>
        /// Validates and saves the current edits, passing updateStatus to the manager. Unlike
        /// create and rename, it has no specific catch blocks, so name clashes and validation
        /// exceptions go to the general handler.
        /// </summary>
        public override TaskStatus Edit(UpdateProgress updateStatus)
        {
            try
            {
                m_issueList.Clear();
                if (!m_policy.Validate(m_issueList))
                {
                    IValidationIssue issue = m_issueList[0];                    
                    Display.Error(issue.Target + issue.Code);
                    return TaskStatus.FAILURE_NO_RETRY;
                }

                m_policy = m_manager.UpdatePolicy(m_store, m_policy, updateStatus);
                return TaskStatus.SUCCESS;
            }
            catch (Exception e)
            {
                if (Obrotro.PasswordManager.Admin.CommonUI.Helpers.Helper.ProcessGeneralException(e) != Obrotro.PasswordManager.Admin.CommonUI.Helpers.Helper.DisplayAction.NoAction)
                    return TaskStatus.SUCCESS;
                else
                    return TaskStatus.UNEXPECTED;
            }
        }

        public override TaskStatus Delete(UpdateProgress updateStatus)
        {
            try
            {
                // Deletes the wrapped policy without validating it first.
                m_manager.DeletePolicy(m_store, m_policy, updateStatus);
                return TaskStatus.SUCCESS;
            }
            catch (Obrotro.PasswordManager.Admin.BusinessLayerClient.Exceptions.CannotDeleteDefaultPolicyException cdpe)
            {
                // A refusal to delete the default or domain policy shows its ExceptionId and
                // returns UNEXPECTED rather than FAILURE_NO_RETRY.
                Display.Error(cdpe.ExceptionId);
                return TaskStatus.UNEXPECTED;
            }
            catch (Obrotro.PasswordManager.Admin.BusinessLayerClient.Exceptions.CannotDeleteDomainPolicyException cdpe)
            {
                Display.Error(cdpe.ExceptionId);
                return TaskStatus.UNEXPECTED;
            }
            catch (Exception e)
            {
                if (Obrotro.PasswordManager.Admin.CommonUI.Helpers.Helper.ProcessGeneralException(e) != Obrotro.PasswordManager.Admin.CommonUI.Helpers.Helper.DisplayAction.NoAction)
                    return TaskStatus.SUCCESS;
                else
                    return TaskStatus.UNEXPECTED;
            }
        }

        /// <summary>
        /// Validates the current policy, not newName, before asking the manager to rename it. The
        /// manager's own objections arrive as ValidationException or EntityAlreadyExistsException
        /// and are reported through the first issue or the ExceptionId.
        /// </summary>
        public override TaskStatus Rename(string newName, UpdateProgress updateStatus)
        {
            try
            {
                m_issueList.Clear();
                if (!m_policy.Validate(m_issueList))
                {
                    IValidationIssue issue = m_issueList[0];                    
                    Display.Error(issue.Target + issue.Code);
                    return TaskStatus.FAILURE_NO_RETRY;
                }

                m_policy = m_manager.RenamePolicy(m_store, m_policy, newName, updateStatus);
                return TaskStatus.SUCCESS;
            }
            catch (ValidationException ve)
            {
                IValidationIssue issue = ve.FirstValidationIssue;
                Display.Error(issue.Target + issue.Code);
                return TaskStatus.FAILURE_NO_RETRY;
            }
            catch (Obrotro.PasswordManager.Admin.BusinessLayerClient.Exceptions.CannotRenameDefaultPolicyException crdpe)
            {
                // A refusal to rename a built-in policy returns UNEXPECTED, as in Delete.
                Display.Error(crdpe.ExceptionId);
                return TaskStatus.UNEXPECTED;
            }
            catch (Obrotro.PasswordManager.Admin.BusinessLayerClient.Exceptions.CannotRenameDomainPolicyException crdpe)
            {
                Display.Error(crdpe.ExceptionId);
                return TaskStatus.UNEXPECTED;
            }
            catch (EntityAlreadyExistsException eaee)
            {
                Display.Error(eaee.ExceptionId);
                return TaskStatus.FAILURE_NO_RETRY;
            }
            catch (Exception e)
            {
                if (Obrotro.PasswordManager.Admin.CommonUI.Helpers.Helper.ProcessGeneralException(e) != Obrotro.PasswordManager.Admin.CommonUI.Helpers.Helper.DisplayAction.NoAction)
                    return TaskStatus.SUCCESS;
                else
                    return TaskStatus.UNEXPECTED;
            }
        }

        /// <summary>
        /// Returns a new PolicyData around the policy's shallow copy. The new object has its own
        /// empty issue list and reads nothing from the store.
        /// </summary>
        public PolicyData GetShallowCopy()
        {
            return new PolicyData(m_policy.GetShallowCopy());
        }

        #region Old Stuffs

        /// <summary>
        /// Validates without saving and returns the result as a bool. The first issue, if any, is
        /// shown in the same way as in the other methods.
        /// </summary>
        public bool Validate()
        {
            m_issueList.Clear();

            if (!m_policy.Validate(m_issueList))
            {
                // Guards the first-issue read, so a failed validation that added no issues still
                // returns false without showing a message.
                if (m_issueList.Count>0)
                {
                    IValidationIssue issue = m_issueList[0];
                    Display.Error(issue.Target + issue.Code);
                }
                return false;
            }
            return true;
        }

        #endregion;
    }
}
