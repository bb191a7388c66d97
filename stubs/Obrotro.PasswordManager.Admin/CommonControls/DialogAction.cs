// Stand-in for the common controls library's prompt answers (Obrotro.PasswordManager.Admin.CommonControls,
// outside code).
using System;

namespace Obrotro.PasswordManager.Admin.CommonControls
{
    /// <summary>
    /// The answer to a replace-or-keep prompt.
    /// </summary>
    public enum DialogAction
    {
        Yes,
        No,
        YesToAll,
        Cancel
    }
}
