// Stand-in for the entities library's enumerations (outside code). Where callers spell one value
// in two ways, both names are members and share the value; the comments say why.
namespace Obrotro.PasswordManager.Admin.Entities
{
    /// <summary>
    /// Letter-case rule of a policy. The alphabetic page writes None/Lowercase/Uppercase/UpperLower
    /// and the test page reads LowercaseOnly/UppercaseOnly/LowerAndUpperCase for the same three
    /// rules (lower case only, upper case only, both), so those are second spellings.
    /// </summary>
    public enum AlphaUsageValues
    {
        None,
        Lowercase,
        LowercaseOnly = Lowercase,
        Uppercase,
        UppercaseOnly = Uppercase,
        UpperLower,
        LowerAndUpperCase = UpperLower
    }

    /// <summary>
    /// What the agent does when a password is to be changed.
    /// </summary>
    public enum CPWBehavior
    {
        Manual,
        Automatic,
        UserChoice
    }

    /// <summary>
    /// Licence model. The named-user model is stored as NamedUser (licensing page) and tested as
    /// LeasedUser (edition page, lease period of a named user); the concurrent model is stored as
    /// Deprecated_Instance (licensing page), tested as CCU (edition page) and Concurrent_User
    /// (licence check): each group is one value. Total and Mixed are their own.
    /// </summary>
    public enum LicenseModel
    {
        NamedUser,
        LeasedUser = NamedUser,
        Deprecated_Instance,
        CCU = Deprecated_Instance,
        Concurrent_User = Deprecated_Instance,
        Total,
        Mixed
    }

    /// <summary>
    /// Licence edition: the three editions that the edition page offers, and Unlicensed (none
    /// chosen yet, the wizard's first combo entry). Each edition is spelled in three ways, read
    /// from what the callers allow for it:
    /// - Advanced (named users only): the edition page's Advanced ("no CCU in Advanced"), the
    ///   licensing page's None (only the named-user model can be picked, a concurrent choice is
    ///   turned back into named-user) and Advance (LicensingPage's starting value); product ADV.
    /// - Enterprise (both models): the edition page's EnterpriseWithCCU, the licensing page's
    ///   Enterprise (both radio buttons) and the licence check's Enterprise_not_applicable
    ///   (product ENT, falling back to ADV).
    /// - Platinum (concurrent users only): the edition page's AdvancedWithCCU ("no named user in
    ///   Platinum"), the licensing page's CardEditionStandard (only the concurrent model) and the
    ///   licence check's Platinum (product PLT).
    /// A new deployment is Advanced, the edition whose only model is the default NamedUser.
    /// </summary>
    public enum LicenseEdition
    {
        Advanced,
        None = Advanced,
        Advance = Advanced,
        EnterpriseWithCCU,
        Enterprise = EnterpriseWithCCU,
        Enterprise_not_applicable = EnterpriseWithCCU,
        AdvancedWithCCU,
        CardEditionStandard = AdvancedWithCCU,
        Platinum = AdvancedWithCCU,
        Unlicensed
    }

    /// <summary>
    /// How a user's key is recovered. KeyRecovery (automatic key recovery, chosen on the
    /// secondary protection page) is the method that needs the key recovery service, which the
    /// deployment tests as Threshold: one value.
    /// </summary>
    public enum KeyRecoveryMethodValue
    {
        None,
        PreviousPassword,
        QBA2,
        PreviousPasswordAndQBA2,
        Threshold,
        KeyRecovery = Threshold
    }

    /// <summary>
    /// The columns that the agent's logon manager shows.
    /// </summary>
    public enum LogonManagerColumn
    {
        ApplicationName,
        UserName,
        ApplicationType,
        Description,
        LastChanged
    }

    /// <summary>
    /// Where the key of the legacy smart-card protection comes from.
    /// </summary>
    public enum SmartcardSource
    {
        Smartcard,
        DPAPIWithProfile
    }

    /// <summary>
    /// The kind of an application.
    /// </summary>
    public enum AppType
    {
        AccountLogon,
        AccountChangePassword,
        PasswordReplaceOnly,
        AccountRecoveryQuestion,
        BreachCallBack,

        // The tree (ApplicationCmo) names the kinds of application by platform. A
        // password-replace-only application is the one for which the application-group dialog
        // asks to turn on the deployment's host mainframe (emulator) support, so it is the
        // mainframe kind: one value. The other platform names have no counterpart among the names
        // above, so they are their own values.
        AP_UNKNOWN,
        AP_WINDOWS,
        AP_WEB,
        AP_MAINFRAME = PasswordReplaceOnly
    }
}
