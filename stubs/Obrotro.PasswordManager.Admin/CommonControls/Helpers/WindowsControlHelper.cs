// Stand-in for the common controls library's accessibility helper (Obrotro.PasswordManager.Admin.CommonControls.Helpers,
// outside code).
using System;
using System.Windows.Forms;

namespace Obrotro.PasswordManager.Admin.CommonControls.Helpers
{
    /// <summary>
    /// Links a label to the control it describes, for screen readers.
    /// </summary>
    public sealed class WindowsControlHelper
    {
        private WindowsControlHelper()
        {
        }

        /// <summary>
        /// Gives the control that follows the label in the tab order (within the label's parent)
        /// the label's text as its accessible name.
        /// </summary>
        public static void UpdateLabelForAccessibility(Control parent, Label label)
        {
            if (parent == null || label == null)
            {
                return;
            }
            Control container = (label.Parent != null) ? label.Parent : parent;
            Control next = container.GetNextControl(label, true);
            while (next != null && next is Label)
            {
                next = container.GetNextControl(next, true);
            }
            string text = (label.Text == null) ? string.Empty : label.Text.Replace("&", string.Empty).TrimEnd(':', ' ');
            label.AccessibleName = text;
            if (next != null && next.Parent == container)
            {
                next.AccessibleName = text;
            }
        }

        /// <summary>
        /// Sets the label's text and links it again.
        /// </summary>
        public static void UpdateLabelTextForAccessibility(Control parent, Label label, string text)
        {
            if (label == null)
            {
                return;
            }
            label.Text = text;
            UpdateLabelForAccessibility(parent, label);
        }
    }
}
