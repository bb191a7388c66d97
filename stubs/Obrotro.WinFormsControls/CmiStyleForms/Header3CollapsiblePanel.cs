// Stand-in for the WinForms controls library's collapsible panel (Obrotro.WinFormsControls.CmiStyleForms,
// outside code): a titled panel with an optional link and a collapse/expand button.
using System;
using System.Drawing;
using System.Windows.Forms;
using Salamander.Windows.Forms;

namespace Obrotro.WinFormsControls.CmiStyleForms
{
    /// <summary>
    /// A panel with a header strip (title, link, collapse/expand button) above its content. The
    /// content is the controls that the caller adds; the panel's top padding keeps docked content
    /// below the header. Load is raised when the panel is first created.
    /// </summary>
    public class Header3CollapsiblePanel : UserControl
    {
        #region Fields
        private const int DefaultHeaderHeight = 24;
        private Panel m_header;
        private Label m_title;
        private LinkLabel m_link;
        private Button m_collapseButton;
        private ToolTip m_toolTip;
        private PanelState m_panelState = PanelState.Expanded;
        private int m_expandedHeight;
        private string m_linkToolTipText = string.Empty;
        #endregion

        #region Constructor
        public Header3CollapsiblePanel()
        {
            m_title = new Label();
            m_title.Name = "labelTitle";
            m_title.Font = new Font(Font, FontStyle.Bold);
            m_title.AutoSize = false;
            m_title.TextAlign = ContentAlignment.MiddleLeft;
            m_title.Location = new Point(4, 0);
            m_title.Size = new Size(200, DefaultHeaderHeight);

            m_link = new LinkLabel();
            m_link.Name = "linkLabel";
            m_link.AutoSize = true;
            m_link.Visible = false;
            m_link.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            m_link.LinkClicked += new LinkLabelLinkClickedEventHandler(OnLinkClicked);

            m_collapseButton = new Button();
            m_collapseButton.Name = "buttonCollapseExpand";
            m_collapseButton.Text = "-";
            m_collapseButton.Size = new Size(20, 20);
            m_collapseButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            m_collapseButton.Click += new EventHandler(OnCollapseClick);

            m_header = new Panel();
            m_header.Name = "panelHeader";
            m_header.BackColor = SystemColors.ControlLight;
            m_header.Location = new Point(0, 0);
            m_header.Size = new Size(Width, DefaultHeaderHeight);
            m_header.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_header.Controls.Add(m_title);
            m_header.Controls.Add(m_link);
            m_header.Controls.Add(m_collapseButton);

            Controls.Add(m_header);
            Padding = new Padding(0, DefaultHeaderHeight, 0, 0);
            m_expandedHeight = Height;
            LayoutHeader();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The title in the header.
        /// </summary>
        public string TitleText
        {
            get { return m_title.Text; }
            set { m_title.Text = value; }
        }

        /// <summary>
        /// The text of the header's link.
        /// </summary>
        public string LinkText
        {
            get { return m_link.Text; }
            set
            {
                m_link.Text = value;
                LayoutHeader();
            }
        }

        /// <summary>
        /// The tip shown over the link.
        /// </summary>
        public string LinkToolTipText
        {
            get { return m_linkToolTipText; }
            set
            {
                m_linkToolTipText = (value == null) ? string.Empty : value;
                if (m_toolTip != null)
                {
                    m_toolTip.SetToolTip(m_link, m_linkToolTipText);
                }
            }
        }

        /// <summary>
        /// Whether the header shows the link.
        /// </summary>
        public bool LinkVisible
        {
            get { return m_link.Visible; }
            set { m_link.Visible = value; }
        }

        /// <summary>
        /// Whether the header shows the collapse/expand button.
        /// </summary>
        public bool CollapseExpandButtonVisible
        {
            get { return m_collapseButton.Visible; }
            set { m_collapseButton.Visible = value; }
        }

        /// <summary>
        /// The tool tip that shows LinkToolTipText; none when null.
        /// </summary>
        public ToolTip ToolTip
        {
            get { return m_toolTip; }
            set
            {
                m_toolTip = value;
                if (m_toolTip != null)
                {
                    m_toolTip.SetToolTip(m_link, m_linkToolTipText);
                }
            }
        }

        /// <summary>
        /// Expanded shows the content; Collapsed leaves the header only.
        /// </summary>
        public PanelState PanelState
        {
            get { return m_panelState; }
            set
            {
                if (value == m_panelState)
                {
                    return;
                }
                if (value == PanelState.Collapsed)
                {
                    m_expandedHeight = Height;
                    m_panelState = value;
                    Height = HeaderHeight;
                    m_collapseButton.Text = "+";
                }
                else
                {
                    m_panelState = value;
                    Height = Math.Max(m_expandedHeight, HeaderHeight);
                    m_collapseButton.Text = "-";
                }
            }
        }

        /// <summary>
        /// The height of the header strip.
        /// </summary>
        public int HeaderHeight
        {
            get { return m_header.Height; }
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised when the header's link is clicked.
        /// </summary>
        public event EventHandler LinkClicked;

        private void OnLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (LinkClicked != null)
            {
                LinkClicked(this, EventArgs.Empty);
            }
        }

        private void OnCollapseClick(object sender, EventArgs e)
        {
            PanelState = (m_panelState == PanelState.Collapsed) ? PanelState.Expanded : PanelState.Collapsed;
        }

        protected override void OnResize(EventArgs e)
        {
            if (m_panelState != PanelState.Collapsed)
            {
                m_expandedHeight = Height;
            }
            LayoutHeader();
            base.OnResize(e);
        }

        private void LayoutHeader()
        {
            if (m_header == null)
            {
                return;
            }
            m_header.Width = Width;
            m_collapseButton.Location = new Point(Math.Max(0, Width - m_collapseButton.Width - 2), 2);
            int linkRight = m_collapseButton.Visible ? m_collapseButton.Left - 6 : Width - 6;
            m_link.Location = new Point(Math.Max(0, linkRight - m_link.PreferredWidth), 5);
            m_title.Width = Math.Max(0, (m_link.Visible ? m_link.Left : linkRight) - 8);
        }
        #endregion
    }
}
