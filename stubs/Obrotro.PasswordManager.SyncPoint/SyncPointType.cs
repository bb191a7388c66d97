// Stand-in for the sync point library's sync point kinds (outside code).
namespace Obrotro.PasswordManager.SyncPoint
{
    /// <summary>
    /// The kinds of sync point. The sync server page (the master domain controller) is offered for
    /// the directory sync point: the wizard tests it as CSG, the deployment dialog as NetLoggon,
    /// and both say "used only for Active Directory", the name that the sync point view and the
    /// redirect form use. The name page filters groups of another domain "not allowed in AD" on
    /// User, its only use: the same sync point. So CSG, NetLoggon and User are spellings of
    /// ActiveDirectory; the file-share kinds are their own.
    /// </summary>
    public enum SyncPointType
    {
        ActiveDirectory,
        CSG = ActiveDirectory,
        NetLoggon = ActiveDirectory,
        User = ActiveDirectory,
        ImprovedFileShare_AD,
        ImprovedFileShare_NT,
        NovellNetwareFileShare
    }
}
