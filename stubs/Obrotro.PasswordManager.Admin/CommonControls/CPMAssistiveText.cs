// Stand-in for the common controls library's assistive text (Obrotro.PasswordManager.Admin.CommonControls,
// outside code): an explanation with a help link.
using System;
using System.Drawing;
using System.Windows.Forms;
using Obrotro.WinFormsControls.Forms;

namespace Obrotro.PasswordManager.Admin.CommonControls
{
    /// <summary>
    /// A text with a help link under it. A click on the link raises HelpLinkClicked with
    /// LinkToolTipText, the link's target.
    /// </summary>
    public class CPMAssistiveText : UserControl
    {
        #region Fields
        private Label m_text;
        private LinkLabel m_link;
        private ToolTip m_toolTip;
        private string m_linkToolTipText = string.Empty;
        #endregion

        public CPMAssistiveText()
        {
            m_link = new LinkLabel();
            m_link.Name = "linkLabelHelp";
            m_link.Dock = DockStyle.Bottom;
            m_link.Height = 18;
            m_link.Text = "More information";
            m_link.LinkClicked += new LinkLabelLinkClickedEventHandler(OnLinkClicked);

            m_text = new Label();
            m_text.Name = "labelText";
            m_text.Dock = DockStyle.Fill;

            m_toolTip = new ToolTip();
            Controls.Add(m_text);
            Controls.Add(m_link);
            Size = new Size(300, 60);
        }

        #region Properties
        /// <summary>
        /// The explanation.
        /// </summary>
        public override string Text
        {
            get { return m_text.Text; }
            set { m_text.Text = value; }
        }

        /// <summary>
        /// The caption of the help link.
        /// </summary>
        public string LinkText
        {
            get { return m_link.Text; }
            set { m_link.Text = value; }
        }

        /// <summary>
        /// The link's target, shown as its tip.
        /// </summary>
        public string LinkToolTipText
        {
            get { return m_linkToolTipText; }
            set
            {
                m_linkToolTipText = (value == null) ? string.Empty : value;
                m_toolTip.SetToolTip(m_link, m_linkToolTipText);
            }
        }
        #endregion

        /// <summary>
        /// Raised when the help link is clicked.
        /// </summary>
        public event AssistiveTextLinkClickedHandler HelpLinkClicked;

        private void OnLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (HelpLinkClicked != null)
            {
                HelpLinkClicked(this, new AssistiveTextLinkClickedEventArgs(m_linkToolTipText));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
