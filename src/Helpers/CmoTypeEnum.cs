namespace Obrotro.PasswordManager.UI.Helpers
{
    /// <summary>
    /// The kinds of node in the extension's tree. Each member's name, a colon and the object's
    /// guid make the node's GlobalObjectIdentifier, and discovery and FindCmoByGuid read the name
    /// back from that identifier, so the names must stay as they are.
    /// </summary>
    internal enum CmoTypeEnum
    {
        PM_POLICIES,
        PM_POLICY,
        PM_APPLICATIONS,
        PM_APPLICATION,
        PM_DEPLOYMENTS,
        PM_DEPLOYMENT,
        PM_APPGROUP,
        PM_IDENTITYVERIFICATIONFOLDER,
        PM_QUESTIONBASEDAUTHENTICATION
    }
}
