namespace Obrotro.PasswordManager.UI.Forms.ProvisioningWizard.Data
{
    /// <summary>
    /// The kinds of provisioning request. A response element is named after its request
    /// (addResponse answers addRequest); each name is also the id of its localised text.
    /// Remove is a delete request that names the user alone.
    /// </summary>
    internal enum RequestType
    {
        Add,
        Modify,
        Delete,
        Remove,
        Reset,
        Lookup
    }
}
