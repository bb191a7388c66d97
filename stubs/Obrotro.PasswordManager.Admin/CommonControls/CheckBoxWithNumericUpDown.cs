// Stand-in for the common controls library's check box with a number (Obrotro.PasswordManager.Admin.CommonControls,
// outside code): a setting that is off, or on with a number.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Obrotro.PasswordManager.Admin.CommonControls
{
    /// <summary>
    /// A check box with a number box beside it, enabled while the box is ticked. Setting Value to
    /// anything but DefaultValue ticks the box; while the box is not ticked, Value reads
    /// DefaultValue.
    /// </summary>
    public class CheckBoxWithNumericUpDown : UserControl
    {
        #region Fields
        private CheckBox m_checkBox;
        private NumberOnlyUpDown m_upDown;
        private decimal m_defaultValue;
        private bool m_useDefaultOnDisabled = true;
        private QuickHelp m_quickHelp;
        private string m_helpText = string.Empty;
        #endregion

        public CheckBoxWithNumericUpDown()
        {
            m_checkBox = new CheckBox();
            m_checkBox.Name = "checkBox";
            m_checkBox.Location = new Point(0, 2);
            m_checkBox.Size = new Size(200, 20);
            m_checkBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_checkBox.CheckedChanged += new EventHandler(OnCheckedChanged);
            m_checkBox.Enter += new EventHandler(OnPartEnter);

            m_upDown = new NumberOnlyUpDown();
            m_upDown.Name = "upDown";
            m_upDown.Size = new Size(70, 20);
            m_upDown.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            m_upDown.Enabled = false;
            m_upDown.Enter += new EventHandler(OnPartEnter);

            Controls.Add(m_checkBox);
            Controls.Add(m_upDown);
            Size = new Size(280, 24);
            LayoutParts();
        }

        #region Properties
        /// <summary>
        /// The check box's caption.
        /// </summary>
        public override string Text
        {
            get { return m_checkBox.Text; }
            set { m_checkBox.Text = value; }
        }

        public bool Checked
        {
            get { return m_checkBox.Checked; }
            set { m_checkBox.Checked = value; }
        }

        public decimal DefaultValue
        {
            get { return m_defaultValue; }
            set { m_defaultValue = value; }
        }

        public decimal Minimum
        {
            get { return m_upDown.Minimum; }
            set { m_upDown.Minimum = value; }
        }

        public decimal Maximum
        {
            get { return m_upDown.Maximum; }
            set { m_upDown.Maximum = value; }
        }

        /// <summary>
        /// Whether the number box shows DefaultValue while the box is not ticked.
        /// </summary>
        public bool UseDefaultOnDisabled
        {
            get { return m_useDefaultOnDisabled; }
            set { m_useDefaultOnDisabled = value; }
        }

        /// <summary>
        /// The number; DefaultValue while the box is not ticked.
        /// </summary>
        public decimal Value
        {
            get { return m_checkBox.Checked ? m_upDown.Value : m_defaultValue; }
            set
            {
                if (value != m_defaultValue)
                {
                    m_checkBox.Checked = true;
                }
                m_upDown.Value = Math.Max(m_upDown.Minimum, Math.Min(m_upDown.Maximum, value));
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Shows the help text in the quick help while the user is on either part, and names both
        /// parts for accessibility with the suffix.
        /// </summary>
        public void InitializeQuickHelp(QuickHelp quickHelp, string helpText, string accessibleSuffix)
        {
            m_quickHelp = quickHelp;
            m_helpText = (helpText == null) ? string.Empty : helpText;
            string name = (m_checkBox.Text == null) ? string.Empty : m_checkBox.Text.Replace("&", string.Empty);
            m_checkBox.AccessibleName = name + accessibleSuffix;
            m_upDown.AccessibleName = name + accessibleSuffix;
        }

        /// <summary>
        /// Puts the focus on the number box when the box is ticked, else on the check box.
        /// </summary>
        public new bool Focus()
        {
            return m_checkBox.Checked ? m_upDown.Focus() : m_checkBox.Focus();
        }

        private void OnCheckedChanged(object sender, EventArgs e)
        {
            m_upDown.Enabled = m_checkBox.Checked && Enabled;
            if (!m_checkBox.Checked && m_useDefaultOnDisabled)
            {
                m_upDown.Value = Math.Max(m_upDown.Minimum, Math.Min(m_upDown.Maximum, m_defaultValue));
            }
        }

        private void OnPartEnter(object sender, EventArgs e)
        {
            if (m_quickHelp != null)
            {
                m_quickHelp.Initialize(this, m_helpText);
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            m_upDown.Enabled = m_checkBox.Checked && Enabled;
        }

        /// <summary>
        /// Places the parts on layout, not on resize: a dialog that scales its controls (its
        /// AutoScaleBaseSize) resizes this control before it scales the parts, and a number box
        /// placed on resize was then moved past the control's right edge.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            LayoutParts();
        }

        private void LayoutParts()
        {
            if (m_upDown == null)
            {
                return;
            }
            m_upDown.Location = new Point(Math.Max(0, Width - m_upDown.Width), 2);
            m_checkBox.Width = Math.Max(0, m_upDown.Left - 4);
        }
        #endregion
    }
}
