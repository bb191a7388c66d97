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
    /// (licence check): each group is one value. Enterprise, Total and Mixed are their own.
    /// </summary>
    public enum LicenseModel
    {
        NamedUser,
        LeasedUser = NamedUser,
        Deprecated_Instance,
        CCU = Deprecated_Instance,
        Concurrent_User = Deprecated_Instance,
        Enterprise,
        Total,
        Mixed
    }

    /// <summary>
    /// Licence edition. Advance and Advanced name one edition; None and Unlicensed both mean that
    /// no edition was chosen.
    /// </summary>
    public enum LicenseEdition
    {
        None,
        Unlicensed = None,
        Advanced,
        Advance = Advanced,
        AdvancedWithCCU,
        Enterprise,
        EnterpriseWithCCU,
        Platinum,
        CardEditionStandard,
        Enterprise_not_applicable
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
