namespace Obrotro.PasswordManager.UI.Helpers
{
    /// <summary>
    /// Which application definitions the client side detects. Each member's name is part of the
    /// id of its text (PasswordManager_Type_ClientSideAppDefinitions_ + name).
    /// </summary>
    internal enum AppDefinitionsType
    {
        None,
        AllApps,
        AppsWithAgent,
        AppsDefinedByUser
    }
}
