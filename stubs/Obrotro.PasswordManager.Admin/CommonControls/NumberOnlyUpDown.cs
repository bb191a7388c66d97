// Stand-in for the common controls library's number box (Obrotro.PasswordManager.Admin.CommonControls,
// outside code): an up-down box that takes digits only.
using System;
using System.Windows.Forms;

namespace Obrotro.PasswordManager.Admin.CommonControls
{
    /// <summary>
    /// A NumericUpDown whose text box accepts digits and editing keys only.
    /// </summary>
    public class NumberOnlyUpDown : NumericUpDown
    {
        public NumberOnlyUpDown()
        {
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                e.Handled = true;
                return;
            }
            base.OnKeyPress(e);
        }
    }
}
