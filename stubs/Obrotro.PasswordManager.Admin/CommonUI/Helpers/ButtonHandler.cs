// Stand-in for the common UI library's button grouping (Obrotro.PasswordManager.Admin.CommonUI.Helpers,
// outside code).
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Obrotro.PasswordManager.Admin.CommonUI.Helpers
{
    /// <summary>
    /// Groups controls for the keyboard: the arrow keys move the focus among the controls of a
    /// group, in the order given, round at the ends.
    /// </summary>
    public sealed class ButtonHandler
    {
        private static readonly Dictionary<Control, Control[]> s_groups = new Dictionary<Control, Control[]>();

        private ButtonHandler()
        {
        }

        /// <summary>
        /// Makes one keyboard group of the controls.
        /// </summary>
        public static void CreateButtonGroup(params Control[] controls)
        {
            if (controls == null || controls.Length == 0)
            {
                return;
            }
            Control[] group = (Control[])controls.Clone();
            lock (s_groups)
            {
                foreach (Control control in group)
                {
                    if (control == null)
                    {
                        continue;
                    }
                    if (!s_groups.ContainsKey(control))
                    {
                        control.KeyDown += new KeyEventHandler(OnKeyDown);
                        control.Disposed += new EventHandler(OnDisposed);
                    }
                    s_groups[control] = group;
                }
            }
        }

        private static void OnKeyDown(object sender, KeyEventArgs e)
        {
            Control control = (Control)sender;
            Control[] group;
            lock (s_groups)
            {
                if (!s_groups.TryGetValue(control, out group) || group.Length < 2)
                {
                    return;
                }
            }
            int step;
            switch (e.KeyCode)
            {
                case Keys.Down:
                case Keys.Right:
                    step = 1;
                    break;
                case Keys.Up:
                case Keys.Left:
                    step = -1;
                    break;
                default:
                    return;
            }
            int index = Array.IndexOf(group, control);
            for (int i = 1; i < group.Length; i++)
            {
                Control next = group[((index + step * i) % group.Length + group.Length) % group.Length];
                if (next != null && next.CanFocus)
                {
                    next.Focus();
                    e.Handled = true;
                    return;
                }
            }
        }

        private static void OnDisposed(object sender, EventArgs e)
        {
            lock (s_groups)
            {
                s_groups.Remove((Control)sender);
            }
        }
    }
}
