// Stand-in for the entities library's password policy (outside code).
using System;
using System.Collections;
using System.Collections.Generic;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Helpers;
using Obrotro.PasswordManager.Admin.Utilities.Validations;

namespace Obrotro.PasswordManager.Admin.Entities
{
    public interface IPolicy
    {
        string Guid { get; }
        string Name { get; set; }
        string Description { get; set; }
        string SpecialChars { get; set; }
        string ExclusionList { get; set; }
        CPWBehavior ChangePassword { get; set; }
        AlphaUsageValues Usage { get; set; }
        bool EnablePasswordExpiry { get; set; }
        bool AllowNumericChar { get; set; }
        bool CanNumericStartPwd { get; set; }
        bool CanNumericEndPwd { get; set; }
        bool AllowSpecialChar { get; set; }
        bool CanSpecialStartPwd { get; set; }
        bool CanSpecialEndPwd { get; set; }
        bool CanLowercaseStartPwd { get; set; }
        bool CanLowercaseEndPwd { get; set; }
        bool CanUppercaseStartPwd { get; set; }
        bool CanUppercaseEndPwd { get; set; }
        bool AllowRevealPassword { get; set; }
        bool ForceReauthentication { get; set; }
        int MaxPasswordAge { get; set; }
        int PreExpiryWarningPeriod { get; set; }
        int MinLength { get; set; }
        int MaxLength { get; set; }
        int CharRepetitionLimit { get; set; }
        int AdjDupCharLimit { get; set; }
        int CanNotRepeatPrevPassword { get; set; }
        int MinNumericCharRequired { get; set; }
        int MaxNumericCharAllowed { get; set; }
        int MinSpecialCharRequired { get; set; }
        int MaxSpecialCharAllowed { get; set; }
        int MinLowercaseCharRequired { get; set; }
        int MinUppercaseCharRequired { get; set; }
        int ApplicationUserNameSubstringSize { get; set; }
        int WindowsLogonUserNameSubstringSize { get; set; }
        int MaxRetryAttempts { get; set; }
        int RetryTimeout { get; set; }
        bool Validate(IValidationIssueList issues);
        IPolicy GetCopy(string newName);
        IPolicy GetShallowCopy();
    }

    /// <summary>
    /// A password policy: the rules that generated and changed passwords keep. Setters refuse a
    /// value out of its own range (ValidationException); Validate checks the rules together.
    /// </summary>
    [Serializable]
    public class Policy : IPolicy, IEntityInfo
    {
        public const int MaxPasswordLength = 128;

        private string m_guid = NewGuid();
        private string m_name = string.Empty;
        private string m_description = string.Empty;
        private string m_specialChars = "!#$%&()*+,-.:;<=>?@[]^_{|}~";
        private string m_exclusionList = string.Empty;
        private CPWBehavior m_changePassword = CPWBehavior.Manual;
        private AlphaUsageValues m_usage = AlphaUsageValues.UpperLower;
        private bool m_enablePasswordExpiry;
        private bool m_allowNumericChar = true;
        private bool m_canNumericStartPwd = true;
        private bool m_canNumericEndPwd = true;
        private bool m_allowSpecialChar;
        private bool m_canSpecialStartPwd = true;
        private bool m_canSpecialEndPwd = true;
        private bool m_canLowercaseStartPwd = true;
        private bool m_canLowercaseEndPwd = true;
        private bool m_canUppercaseStartPwd = true;
        private bool m_canUppercaseEndPwd = true;
        private bool m_allowRevealPassword = true;
        private bool m_forceReauthentication;
        private int m_maxPasswordAge = 42;
        private int m_preExpiryWarningPeriod = 14;
        private int m_minLength = 6;
        private int m_maxLength = 14;
        private int m_charRepetitionLimit = 2;
        private int m_adjDupCharLimit = 1;
        private int m_canNotRepeatPrevPassword;
        private int m_minNumericCharRequired;
        private int m_maxNumericCharAllowed = 14;
        private int m_minSpecialCharRequired;
        private int m_maxSpecialCharAllowed = 14;
        private int m_minLowercaseCharRequired;
        private int m_minUppercaseCharRequired;
        private int m_applicationUserNameSubstringSize;
        private int m_windowsLogonUserNameSubstringSize;
        private int m_maxRetryAttempts = 3;
        private int m_retryTimeout = 30;

        public Policy()
        {
        }

        /// <summary>
        /// A built-in policy with a well-known GUID.
        /// </summary>
        public Policy(string guid, string name)
        {
            m_guid = guid;
            m_name = name;
        }

        internal static string NewGuid()
        {
            return System.Guid.NewGuid().ToString("B").ToUpperInvariant();
        }

        private static int InRange(string target, int value, int min, int max)
        {
            if (value < min || value > max)
            {
                throw new ValidationException("Policy." + target, "ValueOutOfRange");
            }
            return value;
        }

        public string Guid { get { return m_guid; } }
        public string Name { get { return m_name; } set { m_name = value; } }
        public string Description { get { return m_description; } set { m_description = value; } }
        public string SpecialChars { get { return m_specialChars; } set { m_specialChars = value; } }
        public string ExclusionList { get { return m_exclusionList; } set { m_exclusionList = value; } }
        public CPWBehavior ChangePassword { get { return m_changePassword; } set { m_changePassword = value; } }
        public AlphaUsageValues Usage { get { return m_usage; } set { m_usage = value; } }
        public bool EnablePasswordExpiry { get { return m_enablePasswordExpiry; } set { m_enablePasswordExpiry = value; } }
        public bool AllowNumericChar { get { return m_allowNumericChar; } set { m_allowNumericChar = value; } }
        public bool CanNumericStartPwd { get { return m_canNumericStartPwd; } set { m_canNumericStartPwd = value; } }
        public bool CanNumericEndPwd { get { return m_canNumericEndPwd; } set { m_canNumericEndPwd = value; } }
        public bool AllowSpecialChar { get { return m_allowSpecialChar; } set { m_allowSpecialChar = value; } }
        public bool CanSpecialStartPwd { get { return m_canSpecialStartPwd; } set { m_canSpecialStartPwd = value; } }
        public bool CanSpecialEndPwd { get { return m_canSpecialEndPwd; } set { m_canSpecialEndPwd = value; } }
        public bool CanLowercaseStartPwd { get { return m_canLowercaseStartPwd; } set { m_canLowercaseStartPwd = value; } }
        public bool CanLowercaseEndPwd { get { return m_canLowercaseEndPwd; } set { m_canLowercaseEndPwd = value; } }
        public bool CanUppercaseStartPwd { get { return m_canUppercaseStartPwd; } set { m_canUppercaseStartPwd = value; } }
        public bool CanUppercaseEndPwd { get { return m_canUppercaseEndPwd; } set { m_canUppercaseEndPwd = value; } }
        public bool AllowRevealPassword { get { return m_allowRevealPassword; } set { m_allowRevealPassword = value; } }
        public bool ForceReauthentication { get { return m_forceReauthentication; } set { m_forceReauthentication = value; } }
        public int MaxPasswordAge { get { return m_maxPasswordAge; } set { m_maxPasswordAge = InRange("MaxPasswordAge", value, 0, 999); } }
        public int PreExpiryWarningPeriod { get { return m_preExpiryWarningPeriod; } set { m_preExpiryWarningPeriod = InRange("PreExpiryWarningPeriod", value, 0, 999); } }
        public int MinLength { get { return m_minLength; } set { m_minLength = InRange("MinLength", value, 1, MaxPasswordLength); } }
        public int MaxLength { get { return m_maxLength; } set { m_maxLength = InRange("MaxLength", value, 1, MaxPasswordLength); } }
        public int CharRepetitionLimit { get { return m_charRepetitionLimit; } set { m_charRepetitionLimit = InRange("CharRepetitionLimit", value, 0, MaxPasswordLength); } }
        public int AdjDupCharLimit { get { return m_adjDupCharLimit; } set { m_adjDupCharLimit = InRange("AdjDupCharLimit", value, 0, MaxPasswordLength); } }
        public int CanNotRepeatPrevPassword { get { return m_canNotRepeatPrevPassword; } set { m_canNotRepeatPrevPassword = InRange("CanNotRepeatPrevPassword", value, 0, 99); } }
        public int MinNumericCharRequired { get { return m_minNumericCharRequired; } set { m_minNumericCharRequired = InRange("MinNumericCharRequired", value, 0, MaxPasswordLength); } }
        public int MaxNumericCharAllowed { get { return m_maxNumericCharAllowed; } set { m_maxNumericCharAllowed = InRange("MaxNumericCharAllowed", value, 0, MaxPasswordLength); } }
        public int MinSpecialCharRequired { get { return m_minSpecialCharRequired; } set { m_minSpecialCharRequired = InRange("MinSpecialCharRequired", value, 0, MaxPasswordLength); } }
        public int MaxSpecialCharAllowed { get { return m_maxSpecialCharAllowed; } set { m_maxSpecialCharAllowed = InRange("MaxSpecialCharAllowed", value, 0, MaxPasswordLength); } }
        public int MinLowercaseCharRequired { get { return m_minLowercaseCharRequired; } set { m_minLowercaseCharRequired = InRange("MinLowercaseCharRequired", value, 0, MaxPasswordLength); } }
        public int MinUppercaseCharRequired { get { return m_minUppercaseCharRequired; } set { m_minUppercaseCharRequired = InRange("MinUppercaseCharRequired", value, 0, MaxPasswordLength); } }
        public int ApplicationUserNameSubstringSize { get { return m_applicationUserNameSubstringSize; } set { m_applicationUserNameSubstringSize = InRange("ApplicationUserNameSubstringSize", value, 0, MaxPasswordLength); } }
        public int WindowsLogonUserNameSubstringSize { get { return m_windowsLogonUserNameSubstringSize; } set { m_windowsLogonUserNameSubstringSize = InRange("WindowsUserNameSubstringSize", value, 0, MaxPasswordLength); } }
        public int MaxRetryAttempts { get { return m_maxRetryAttempts; } set { m_maxRetryAttempts = InRange("MaxRetryAttempts", value, 0, 99); } }
        public int RetryTimeout { get { return m_retryTimeout; } set { m_retryTimeout = InRange("RetryTimeout", value, 0, 86400); } }

        /// <summary>
        /// Checks the rules together: the name; the minimum length not above the maximum; each
        /// kind's minimum not above its maximum; the required characters fitting in the maximum
        /// length; the expiry warning shorter than the maximum age; the repetition limits within
        /// the length. Adds an issue per broken rule; true when none is broken.
        /// </summary>
        public bool Validate(IValidationIssueList issues)
        {
            int before = issues.Count;
            BusinessValidator.CheckName("Policy.Name", m_name, issues);
            if (m_minLength > m_maxLength)
            {
                issues.Add(new ValidationIssue("Policy.MinLength", "GreaterThanMaxLength"));
            }
            if (m_allowNumericChar && m_minNumericCharRequired > m_maxNumericCharAllowed)
            {
                issues.Add(new ValidationIssue("Policy.MinNumericCharRequired", "GreaterThanMaxAllowed"));
            }
            if (m_allowSpecialChar && m_minSpecialCharRequired > m_maxSpecialCharAllowed)
            {
                issues.Add(new ValidationIssue("Policy.MinSpecialCharRequired", "GreaterThanMaxAllowed"));
            }
            int required = m_minLowercaseCharRequired + m_minUppercaseCharRequired
                + (m_allowNumericChar ? m_minNumericCharRequired : 0) + (m_allowSpecialChar ? m_minSpecialCharRequired : 0);
            if (required > m_maxLength)
            {
                issues.Add(new ValidationIssue("Policy.MaxLength", "LessThanRequiredCharacters"));
            }
            if (m_enablePasswordExpiry && (m_maxPasswordAge < 1 || m_preExpiryWarningPeriod >= m_maxPasswordAge))
            {
                issues.Add(new ValidationIssue("Policy.MaxPasswordAge", "ValueOutOfRange"));
            }
            if (m_charRepetitionLimit > m_maxLength)
            {
                issues.Add(new ValidationIssue("Policy.CharRepetitionLimit", "GreaterThanMaxPwdLength"));
            }
            if (m_adjDupCharLimit > m_charRepetitionLimit)
            {
                issues.Add(new ValidationIssue("Policy.AdjDupCharLimit", "GreaterThanCharLimit"));
            }
            return issues.Count == before;
        }

        /// <summary>
        /// A new, unsaved policy with the same rules, its own GUID and the new name.
        /// </summary>
        public IPolicy GetCopy(string newName)
        {
            Policy copy = (Policy)MemberwiseClone();
            copy.m_guid = NewGuid();
            copy.m_name = newName;
            return copy;
        }

        /// <summary>
        /// A copy with the same GUID, to edit without touching this one.
        /// </summary>
        public IPolicy GetShallowCopy()
        {
            return (Policy)MemberwiseClone();
        }
    }

    public interface IPolicyList : IEnumerable
    {
        int Count { get; }
        IPolicy this[int index] { get; }
        void Remove(IPolicy policy);
    }

    [Serializable]
    public class PolicyList : List<Policy>, IPolicyList
    {
        IPolicy IPolicyList.this[int index]
        {
            get { return this[index]; }
        }

        /// <summary>
        /// Removes a policy given through its interface.
        /// </summary>
        public void Remove(IPolicy policy)
        {
            base.Remove((Policy)policy);
        }
    }
}
