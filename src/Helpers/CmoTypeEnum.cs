namespace Obrotro.PasswordManager.UI.Helpers
{
    /// <summary>
    /// The kinds of node of the console's tree. The names are the type names that the tree's
    /// cache and the data objects use.
    /// </summary>
    internal enum CmoTypeEnum
    {
        PM_APPGROUP,
        PM_APPLICATION,
        PM_APPLICATIONS,
        PM_DEPLOYMENT,
        PM_DEPLOYMENTS,
        PM_IDENTITYVERIFICATIONFOLDER,
        PM_POLICIES,
        PM_POLICY,
        PM_QUESTIONBASEDAUTHENTICATION
    }
}
