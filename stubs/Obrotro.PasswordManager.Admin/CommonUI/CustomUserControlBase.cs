// Stand-in for the common UI library's view base (Obrotro.PasswordManager.Admin.CommonUI, outside
// code): a user control that the console shows in its content pane.
using System;
using System.Windows.Forms;

namespace Obrotro.PasswordManager.Admin.CommonUI
{
    /// <summary>
    /// The base of a console view. The view takes no focus itself; its child controls do.
    /// </summary>
    public class CustomUserControlBase : UserControl
    {
        public CustomUserControlBase()
        {
            SetStyle(ControlStyles.Selectable, false);
        }
    }
}
