// Stand-in for the security library's data-protection enumerations (outside code).
namespace Obrotro.PasswordManager.Admin.Security
{
    /// <summary>
    /// The methods that protect a user's data. The deployment's grid reads Challenge, CardPIN
    /// and DsaCert where the data-protection page writes UserAuthData, SmartcardPin and
    /// Certificate for the same three check boxes (user authentication data, smart-card PIN,
    /// certificate), so each pair is one value.
    /// </summary>
    public enum ProtectionMethods
    {
        UserAuthData,
        Challenge = UserAuthData,
        SmartcardPin,
        CardPIN = SmartcardPin,
        MSDPAPI,
        Certificate,
        DsaCert = Certificate,
        QuestionAndAnswerStrong
    }

    /// <summary>
    /// Whether one legacy method or several methods protect the data.
    /// </summary>
    public enum DataProtectionModel
    {
        SingleMethod,
        MultipleMethods,
        XenApp
    }
}
