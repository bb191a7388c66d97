// Stand-in for the common UI library's object model (Obrotro.PasswordManager.Admin.CommonUI.ObjectModel,
// outside code): its timer, which the callers name only.
using System;

namespace Obrotro.PasswordManager.Admin.CommonUI.ObjectModel
{
    /// <summary>
    /// A timer that raises Tick on the UI thread.
    /// </summary>
    public class Timer : System.Windows.Forms.Timer
    {
        public Timer()
        {
        }
    }
}
