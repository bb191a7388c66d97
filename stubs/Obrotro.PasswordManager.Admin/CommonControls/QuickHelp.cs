// Stand-in for the common controls library's quick help (Obrotro.PasswordManager.Admin.CommonControls,
// outside code): a box that shows the help text of the control that has the focus.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Obrotro.PasswordManager.Admin.CommonControls
{
    /// <summary>
    /// Shows the help text of the control that the user is on (Initialize), or nothing (Blank).
    /// </summary>
    public class QuickHelp : UserControl
    {
        #region Fields
        private Label m_text;
        private string m_accessibleNameSuffix = string.Empty;
        private Control m_target;
        #endregion

        public QuickHelp()
        {
            m_text = new Label();
            m_text.Name = "labelQuickHelp";
            m_text.Dock = DockStyle.Fill;
            m_text.BackColor = SystemColors.Info;
            m_text.ForeColor = SystemColors.InfoText;
            m_text.Padding = new Padding(4);
            Controls.Add(m_text);
            Size = new Size(300, 60);
        }

        #region Properties
        /// <summary>
        /// Added to a control's accessible name by BuildAccessibleName.
        /// </summary>
        public string AccessibleNameSuffix
        {
            get { return m_accessibleNameSuffix; }
            set { m_accessibleNameSuffix = (value == null) ? string.Empty : value; }
        }

        /// <summary>
        /// The help text that is shown.
        /// </summary>
        public string HelpText
        {
            get { return m_text.Text; }
        }

        /// <summary>
        /// The control whose help is shown; null when blank.
        /// </summary>
        public Control Target
        {
            get { return m_target; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Shows the help text of a control.
        /// </summary>
        public void Initialize(Control target, string text)
        {
            m_target = target;
            m_text.Text = (text == null) ? string.Empty : text;
        }

        /// <summary>
        /// Shows no help.
        /// </summary>
        public void Blank()
        {
            m_target = null;
            m_text.Text = string.Empty;
        }

        /// <summary>
        /// Gives a control the accessible name of its text (or its current accessible name)
        /// followed by the suffix, once.
        /// </summary>
        public void BuildAccessibleName(Control control)
        {
            if (control == null)
            {
                return;
            }
            string name = string.IsNullOrEmpty(control.AccessibleName) ? control.Text : control.AccessibleName;
            name = (name == null) ? string.Empty : name.Replace("&", string.Empty);
            if (m_accessibleNameSuffix.Length > 0 && !name.EndsWith(m_accessibleNameSuffix))
            {
                name += m_accessibleNameSuffix;
            }
            control.AccessibleName = name;
        }
        #endregion
    }
}
