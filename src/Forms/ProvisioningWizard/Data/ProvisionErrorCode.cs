namespace Obrotro.PasswordManager.UI.Forms.ProvisioningWizard.Data
{
    /// <summary>
    /// The error codes that the provisioning service puts in a failed response's errorMessage
    /// (with error="customError"). Each name is the id of its localised text.
    /// </summary>
    internal enum ProvisionErrorCode
    {
        InvalidRequest = 1,
        AuthenticationFailed = 2,
        UserNotFound = 3,
        ApplicationNotFound = 4,
        CredentialNotFound = 5,
        CredentialAlreadyExists = 6,
        UnsupportedOperation = 7,
        UserDataNotFound = 8
    }
}
