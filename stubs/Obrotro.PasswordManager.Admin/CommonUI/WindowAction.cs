// Stand-in for the common UI library's window actions (Obrotro.PasswordManager.Admin.CommonUI,
// outside code): what a form of an application definition does, as the content view shows it.
using System;
using System.ComponentModel;

namespace Obrotro.PasswordManager.Admin.CommonUI
{
    /// <summary>
    /// The action of an application's window, with the text that the views show for it.
    /// </summary>
    public enum WindowAction
    {
        [Description("Logon")]
        Logon,
        [Description("Password Change")]
        PasswordChange
    }
}
