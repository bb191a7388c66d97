// Stand-in for the common UI library's property dialog (Obrotro.PasswordManager.Admin.CommonUI,
// outside code): the pages of one object, chosen in a tree, with OK, Cancel and Apply. Its two
// users import neither the property editor's namespace nor another that could hold it but this one,
// CmiInterface and CommonUI.Helpers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;

namespace Obrotro.PasswordManager.Admin.CommonUI
{
    /// <summary>
    /// A property dialog over the pages given to AddPage, listed in that order in u_treeView (each
    /// node's Tag is its page).
    /// <list type="bullet">
    /// <item>When the dialog loads, the first page is shown (it becomes visible, so its Load
    /// runs) and activated with PageActivate(initial), then SetPageFocus.</item>
    /// <item>Choosing another page in the tree: PageValidate(Gotro) on the current page; false
    /// keeps it. Otherwise the chosen page is shown and activated with PageActivate(Gotro).</item>
    /// <item>OK: PageValidate(OK) on every page shown so far, in page order; the first false shows
    /// that page and the dialog stays. Otherwise DialogResult becomes OK and the dialog closes:
    /// the Closing handlers of the derived dialog save and may cancel the close, which keeps the
    /// dialog open with DialogResult None.</item>
    /// <item>Apply: PageValidate(Apply) on every page shown so far, in page order; the pages put
    /// their values into the object that they edit, and the dialog stays open.</item>
    /// <item>Cancel: closes with DialogResult.Cancel; no page is validated.</item>
    /// </list>
    /// </summary>
    public class PropertyDialogBase : EditorDialogBase
    {
        #region Fields
        protected Panel u_topPanel;
        protected Panel u_navPanel;
        protected Panel u_rightPanel;
        protected Panel u_pageDescriptionPanel;
        protected Panel u_bottomPanel;
        protected Panel u_pagePanel;
        protected TreeView u_treeView;

        private Label m_titleLabel;
        private Label m_navBarTitleLabel;
        private Label m_pageTitleLabel;
        private Label m_pageDescriptionLabel;
        private Button m_okButton;
        private Button m_cancelButton;
        private Button m_applyButton;

        private readonly List<PageBase> m_pages = new List<PageBase>();
        private readonly List<PageBase> m_shownPages = new List<PageBase>();
        private PageBase m_currentPage;
        private string m_navBarTitle = string.Empty;
        private string m_prefixToCurrentPageTitle = string.Empty;
        private bool m_showNavBarTitle = true;
        private bool m_loaded;
        private bool m_selecting;
        #endregion

        #region Constructor
        public PropertyDialogBase()
        {
            SuspendLayout();
            ClientSize = new Size(700, 480);

            m_titleLabel = new Label();
            m_titleLabel.Name = "propertyDialogTitle";
            m_titleLabel.Font = new Font(Font.FontFamily, 10f, FontStyle.Bold);
            m_titleLabel.Dock = DockStyle.Fill;
            m_titleLabel.TextAlign = ContentAlignment.MiddleLeft;

            u_topPanel = new Panel();
            u_topPanel.Name = "u_topPanel";
            u_topPanel.Dock = DockStyle.Top;
            u_topPanel.Height = 36;
            u_topPanel.Controls.Add(m_titleLabel);

            m_navBarTitleLabel = new Label();
            m_navBarTitleLabel.Name = "propertyDialogNavBarTitle";
            m_navBarTitleLabel.Dock = DockStyle.Top;
            m_navBarTitleLabel.Height = 20;
            m_navBarTitleLabel.Font = new Font(Font, FontStyle.Bold);

            u_treeView = new TreeView();
            u_treeView.Name = "u_treeView";
            u_treeView.Dock = DockStyle.Fill;
            u_treeView.HideSelection = false;
            u_treeView.FullRowSelect = true;
            u_treeView.BeforeSelect += new TreeViewCancelEventHandler(OnTreeBeforeSelect);
            u_treeView.AfterSelect += new TreeViewEventHandler(OnTreeAfterSelect);

            u_navPanel = new Panel();
            u_navPanel.Name = "u_navPanel";
            u_navPanel.Dock = DockStyle.Left;
            u_navPanel.Width = 180;
            u_navPanel.Controls.Add(u_treeView);
            u_navPanel.Controls.Add(m_navBarTitleLabel);

            m_pageTitleLabel = new Label();
            m_pageTitleLabel.Name = "propertyDialogPageTitle";
            m_pageTitleLabel.Font = new Font(Font, FontStyle.Bold);
            m_pageTitleLabel.Dock = DockStyle.Top;
            m_pageTitleLabel.Height = 20;

            m_pageDescriptionLabel = new Label();
            m_pageDescriptionLabel.Name = "propertyDialogPageDescription";
            m_pageDescriptionLabel.Dock = DockStyle.Fill;

            u_pageDescriptionPanel = new Panel();
            u_pageDescriptionPanel.Name = "u_pageDescriptionPanel";
            u_pageDescriptionPanel.Dock = DockStyle.Top;
            u_pageDescriptionPanel.Height = 52;
            u_pageDescriptionPanel.Controls.Add(m_pageDescriptionLabel);
            u_pageDescriptionPanel.Controls.Add(m_pageTitleLabel);

            u_pagePanel = new Panel();
            u_pagePanel.Name = "u_pagePanel";
            u_pagePanel.Dock = DockStyle.Fill;
            u_pagePanel.AutoScroll = true;

            u_rightPanel = new Panel();
            u_rightPanel.Name = "u_rightPanel";
            u_rightPanel.Dock = DockStyle.Fill;
            u_rightPanel.Padding = new Padding(8, 0, 0, 0);
            u_rightPanel.Controls.Add(u_pagePanel);
            u_rightPanel.Controls.Add(u_pageDescriptionPanel);

            m_okButton = NewButton("propertyDialogOkButton", "OK");
            m_cancelButton = NewButton("propertyDialogCancelButton", "Cancel");
            m_applyButton = NewButton("propertyDialogApplyButton", "&Apply");
            m_okButton.Click += new EventHandler(OnOkClick);
            m_cancelButton.Click += new EventHandler(OnCancelClick);
            m_applyButton.Click += new EventHandler(OnApplyClick);

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Name = "propertyDialogButtons";
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Dock = DockStyle.Fill;
            buttons.Padding = new Padding(0, 8, 4, 0);
            buttons.Controls.Add(m_applyButton);
            buttons.Controls.Add(m_cancelButton);
            buttons.Controls.Add(m_okButton);

            u_bottomPanel = new Panel();
            u_bottomPanel.Name = "u_bottomPanel";
            u_bottomPanel.Dock = DockStyle.Bottom;
            u_bottomPanel.Height = 44;
            u_bottomPanel.Controls.Add(buttons);

            Controls.Add(u_rightPanel);
            Controls.Add(u_navPanel);
            Controls.Add(u_topPanel);
            Controls.Add(u_bottomPanel);
            AcceptButton = m_okButton;
            CancelButton = m_cancelButton;
            ResumeLayout(false);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The title above the page tree.
        /// </summary>
        public string NavBarTitle
        {
            get { return m_navBarTitle; }
            set
            {
                m_navBarTitle = (value == null) ? string.Empty : value;
                m_navBarTitleLabel.Text = m_navBarTitle;
            }
        }

        /// <summary>
        /// Put before the current page's title above the page.
        /// </summary>
        public string PrefixToCurrentPageTitle
        {
            get { return m_prefixToCurrentPageTitle; }
            set
            {
                m_prefixToCurrentPageTitle = (value == null) ? string.Empty : value;
                ShowPageTitle();
            }
        }

        /// <summary>
        /// Whether the title above the page tree is shown.
        /// </summary>
        public bool ShowNavBarTitle
        {
            get { return m_showNavBarTitle; }
            set
            {
                m_showNavBarTitle = value;
                m_navBarTitleLabel.Visible = value;
            }
        }

        /// <summary>
        /// The page that is shown.
        /// </summary>
        public PageBase CurrentPage
        {
            get { return m_currentPage; }
        }
        #endregion

        #region Pages
        /// <summary>
        /// Adds a page after the others, with a node in the page tree.
        /// </summary>
        public void AddPage(PageBase page)
        {
            if (page == null || m_pages.Contains(page))
            {
                return;
            }
            page.AttachTo(this);
            page.Visible = false;
            page.Dock = DockStyle.Fill;
            m_pages.Add(page);
            u_pagePanel.Controls.Add(page);
            TreeNode node = new TreeNode(new string(' ', 4 * Math.Max(0, page.PageStepIndent)) +
                page.FirstText(page.PropertyPageTitle, page.WizardStepCaption, page.WizardPageTitle));
            node.Tag = page;
            u_treeView.Nodes.Add(node);
        }

        /// <summary>
        /// Shows a page as if the user chose it in the tree; false when the current page keeps
        /// the user.
        /// </summary>
        public bool SelectPage(PageBase page)
        {
            TreeNode node = NodeOf(page);
            if (node == null)
            {
                return false;
            }
            u_treeView.SelectedNode = node;
            return m_currentPage == page;
        }

        private TreeNode NodeOf(PageBase page)
        {
            foreach (TreeNode node in u_treeView.Nodes)
            {
                if (node.Tag == page)
                {
                    return node;
                }
            }
            return null;
        }

        private void ShowPage(PageBase page, EditorNavigation navigation)
        {
            SuspendLayout();
            if (m_currentPage != null && m_currentPage != page)
            {
                m_currentPage.Visible = false;
            }
            m_currentPage = page;
            if (!m_shownPages.Contains(page))
            {
                m_shownPages.Add(page);
            }
            ShowPageTitle();
            page.Visible = true;
            ResumeLayout(true);
            page.PageActivate(navigation);
            page.SetPageFocus();
        }

        private void ShowPageTitle()
        {
            if (m_currentPage == null)
            {
                return;
            }
            m_pageTitleLabel.Text = m_prefixToCurrentPageTitle +
                m_currentPage.FirstText(m_currentPage.PropertyPageTitle, m_currentPage.WizardPageTitle);
            m_pageDescriptionLabel.Text = m_currentPage.PropertyPageDescription;
        }

        private void ShowWithoutValidating(PageBase page)
        {
            TreeNode node = NodeOf(page);
            m_selecting = true;
            try
            {
                u_treeView.SelectedNode = node;
            }
            finally
            {
                m_selecting = false;
            }
            if (m_currentPage != page)
            {
                ShowPage(page, EditorNavigation.Gotro);
            }
        }

        private void OnTreeBeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (m_selecting || e.Node == null || !m_loaded)
            {
                return;
            }
            PageBase page = e.Node.Tag as PageBase;
            if (page == null || page == m_currentPage)
            {
                return;
            }
            if (m_currentPage != null && !m_currentPage.PageValidate(EditorNavigation.Gotro))
            {
                e.Cancel = true;
            }
        }

        private void OnTreeAfterSelect(object sender, TreeViewEventArgs e)
        {
            if (m_selecting || !m_loaded || e.Node == null)
            {
                return;
            }
            PageBase page = e.Node.Tag as PageBase;
            if (page != null && page != m_currentPage)
            {
                ShowPage(page, EditorNavigation.Gotro);
            }
        }
        #endregion

        #region Buttons
        /// <summary>
        /// Turns OK, Apply or Cancel on or off; the dialog has no Back, Next or Finish.
        /// </summary>
        public override void EnableButton(EditorButton button, bool enable)
        {
            switch (button)
            {
                case EditorButton.OK: m_okButton.Enabled = enable; break;
                case EditorButton.Apply: m_applyButton.Enabled = enable; break;
                case EditorButton.Cancel: m_cancelButton.Enabled = enable; break;
            }
        }

        /// <summary>
        /// Validates the pages shown so far with the navigation; false when one keeps the user
        /// (that page is then shown).
        /// </summary>
        private bool ValidatePages(EditorNavigation navigation)
        {
            foreach (PageBase page in m_pages)
            {
                if (m_shownPages.Contains(page) && !page.PageValidate(navigation))
                {
                    ShowWithoutValidating(page);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Does what OK does; false when the dialog stays open.
        /// </summary>
        public bool Ok()
        {
            if (!ValidatePages(EditorNavigation.OK))
            {
                return false;
            }
            DialogResult = DialogResult.OK;
            if (!Modal)
            {
                Close();
            }
            return DialogResult == DialogResult.OK;
        }

        /// <summary>
        /// Does what Apply does; false when a page keeps the user.
        /// </summary>
        public bool Apply()
        {
            return ValidatePages(EditorNavigation.Apply);
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            Ok();
        }

        private void OnApplyClick(object sender, EventArgs e)
        {
            Apply();
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            if (!Modal)
            {
                Close();
            }
        }

        private static Button NewButton(string name, string text)
        {
            Button button = new Button();
            button.Name = name;
            button.Text = text;
            button.Size = new Size(78, 24);
            return button;
        }
        #endregion

        #region Form
        protected override void OnTitleChanged()
        {
            m_titleLabel.Text = Title;
        }

        protected override void OnLoad(EventArgs e)
        {
            FitPageArea(u_pagePanel, m_pages);
            base.OnLoad(e);
            m_loaded = true;
            if (m_currentPage == null && m_pages.Count > 0)
            {
                m_selecting = true;
                try
                {
                    u_treeView.SelectedNode = u_treeView.Nodes[0];
                }
                finally
                {
                    m_selecting = false;
                }
                ShowPage(m_pages[0], EditorNavigation.initial);
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (e.Cancel)
            {
                DialogResult = DialogResult.None;
            }
        }
        #endregion
    }
}
