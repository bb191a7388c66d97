// Stand-in for the sync point library's sync point kinds (outside code).
namespace Obrotro.PasswordManager.SyncPoint
{
    /// <summary>
    /// The kinds of sync point. Each spelling the callers use is a member; none of them is a
    /// second spelling of another, so each has its own value.
    /// </summary>
    public enum SyncPointType
    {
        ActiveDirectory,
        ImprovedFileShare_AD,
        ImprovedFileShare_NT,
        NovellNetwareFileShare,
        CSG,
        NetLoggon,
        User
    }
}
