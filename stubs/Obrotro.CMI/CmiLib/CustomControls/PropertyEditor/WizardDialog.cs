// Stand-in for the console library's wizard (Obrotro.CMI.CmiLib.CustomControls.PropertyEditor,
// outside code): a dialog that leads through its pages with Back, Next, Finish and Cancel.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;

namespace Obrotro.CMI.CmiLib.CustomControls.PropertyEditor
{
    /// <summary>
    /// A wizard over the pages given to AddPage, in that order.
    /// <list type="bullet">
    /// <item>Showing a page: the buttons are reset (Back on but on the first page, Next on but on
    /// the last, Finish on the last only, Cancel on), the page becomes visible (its Load runs the
    /// first time), then PageActivate(navigation) and SetPageFocus are called; the page may then
    /// turn buttons on or off through HostDialog.EnableButton. The first page is shown with Next
    /// when the wizard loads.</item>
    /// <item>Next: PageValidate(Next) on the current page; true shows the next page with Next.</item>
    /// <item>Back: PageValidate(Back) on the current page; true shows the page before with Back.</item>
    /// <item>Finish: PageValidate(Finish) on every page shown so far, in page order, then
    /// PageValidate(Apply) on each of them, in page order; the first false shows that page
    /// (activated with Back) and the wizard stays. Otherwise it closes with DialogResult.OK.</item>
    /// <item>Cancel, or closing the window: ConfirmCancel(); true closes with DialogResult.Cancel.
    /// No page is validated.</item>
    /// </list>
    /// </summary>
    public partial class WizardDialog : EditorDialogBase
    {
        #region Fields
        private readonly List<PageBase> m_pages = new List<PageBase>();
        private readonly List<PageBase> m_shownPages = new List<PageBase>();
        private PageBase m_currentPage;
        private bool m_showPageNumberInTitle = true;
        private bool m_finishing;
        private bool m_cancelConfirmed;
        private string m_caption;
        private Image m_customHeaderImage;
        private Image m_customIntroImage;

        private Panel m_headerPanel;
        private Label m_headerTitle;
        private Label m_headerDescription;
        private PictureBox m_headerImage;
        private Label m_pageDescription;
        private Panel m_pagePanel;
        private Panel m_buttonPanel;
        private Button m_backButton;
        private Button m_nextButton;
        private Button m_finishButton;
        private Button m_cancelButton;
        #endregion

        #region Constructor
        public WizardDialog()
        {
            SuspendLayout();
            ClientSize = new Size(540, 440);

            m_headerTitle = new Label();
            m_headerTitle.Name = "wizardHeaderTitle";
            m_headerTitle.Font = new Font(Font, FontStyle.Bold);
            m_headerTitle.Location = new Point(12, 8);
            m_headerTitle.Size = new Size(440, 18);
            m_headerTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            m_headerDescription = new Label();
            m_headerDescription.Name = "wizardHeaderDescription";
            m_headerDescription.Location = new Point(24, 28);
            m_headerDescription.Size = new Size(428, 30);
            m_headerDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            m_headerImage = new PictureBox();
            m_headerImage.Name = "wizardHeaderImage";
            m_headerImage.Location = new Point(476, 6);
            m_headerImage.Size = new Size(52, 52);
            m_headerImage.SizeMode = PictureBoxSizeMode.Zoom;
            m_headerImage.Anchor = AnchorStyles.Top | AnchorStyles.Right;

            m_headerPanel = new Panel();
            m_headerPanel.Name = "wizardHeaderPanel";
            m_headerPanel.Dock = DockStyle.Top;
            m_headerPanel.Size = new Size(540, 64);
            m_headerPanel.BackColor = SystemColors.Window;
            m_headerPanel.Controls.Add(m_headerTitle);
            m_headerPanel.Controls.Add(m_headerDescription);
            m_headerPanel.Controls.Add(m_headerImage);

            m_pageDescription = new Label();
            m_pageDescription.Name = "wizardPageDescription";
            m_pageDescription.Dock = DockStyle.Top;
            m_pageDescription.Height = 28;
            m_pageDescription.Padding = new Padding(12, 6, 12, 0);
            m_pageDescription.Visible = false;

            m_pagePanel = new Panel();
            m_pagePanel.Name = "wizardPagePanel";
            m_pagePanel.Dock = DockStyle.Fill;
            m_pagePanel.AutoScroll = true;

            m_backButton = NewButton("wizardBackButton", "< &Back", 192);
            m_nextButton = NewButton("wizardNextButton", "&Next >", 276);
            m_finishButton = NewButton("wizardFinishButton", "&Finish", 366);
            m_cancelButton = NewButton("wizardCancelButton", "Cancel", 456);
            m_backButton.Click += new EventHandler(OnBackClick);
            m_nextButton.Click += new EventHandler(OnNextClick);
            m_finishButton.Click += new EventHandler(OnFinishClick);
            m_cancelButton.Click += new EventHandler(OnCancelClick);

            m_buttonPanel = new Panel();
            m_buttonPanel.Name = "wizardButtonPanel";
            m_buttonPanel.Dock = DockStyle.Bottom;
            m_buttonPanel.Size = new Size(540, 44);
            m_buttonPanel.Controls.Add(m_backButton);
            m_buttonPanel.Controls.Add(m_nextButton);
            m_buttonPanel.Controls.Add(m_finishButton);
            m_buttonPanel.Controls.Add(m_cancelButton);

            Controls.Add(m_pagePanel);
            Controls.Add(m_pageDescription);
            Controls.Add(m_headerPanel);
            Controls.Add(m_buttonPanel);
            AcceptButton = m_nextButton;
            CancelButton = m_cancelButton;
            // Setting CancelButton gives the button DialogResult.Cancel, which would close the
            // wizard after a Cancel that the user did not confirm.
            m_cancelButton.DialogResult = DialogResult.None;
            ResumeLayout(false);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Whether the caption shows "Step n of m".
        /// </summary>
        public bool ShowPageNumberInTitle
        {
            get { return m_showPageNumberInTitle; }
            set
            {
                m_showPageNumberInTitle = value;
                UpdateCaption();
            }
        }

        /// <summary>
        /// The picture at the right of the header.
        /// </summary>
        public Image CustomHeaderImage
        {
            get { return m_customHeaderImage; }
            set
            {
                m_customHeaderImage = value;
                m_headerImage.Image = value;
            }
        }

        /// <summary>
        /// The picture of the first page (shown in the header while the first page is up).
        /// </summary>
        public Image CustomIntroImage
        {
            get { return m_customIntroImage; }
            set { m_customIntroImage = value; }
        }

        /// <summary>
        /// The page that is shown.
        /// </summary>
        public PageBase CurrentPage
        {
            get { return m_currentPage; }
        }

        /// <summary>
        /// The pages in their order.
        /// </summary>
        public PageBase[] Pages
        {
            get { return m_pages.ToArray(); }
        }
        #endregion

        #region Pages
        /// <summary>
        /// Adds a page after the others.
        /// </summary>
        public void AddPage(PageBase page)
        {
            InsertPageAt(m_pages.Count, page);
        }

        /// <summary>
        /// Inserts a page before another one (at the end if that one is not in the wizard).
        /// </summary>
        public void InsertPage(PageBase before, PageBase page)
        {
            int index = (before == null) ? -1 : m_pages.IndexOf(before);
            InsertPageAt(index < 0 ? m_pages.Count : index, page);
        }

        /// <summary>
        /// Takes a page out of the wizard. The page that is shown cannot be taken out.
        /// </summary>
        public void RemovePage(PageBase page)
        {
            if (page == null || page == m_currentPage || !m_pages.Contains(page))
            {
                return;
            }
            m_pages.Remove(page);
            m_shownPages.Remove(page);
            m_pagePanel.Controls.Remove(page);
            UpdateButtons();
            UpdateCaption();
        }

        /// <summary>
        /// Whether the page is one of the wizard's.
        /// </summary>
        public bool ContainsPage(PageBase page)
        {
            return page != null && m_pages.Contains(page);
        }

        /// <summary>
        /// The page after the given one (forward) or before it (not forward); null at either end
        /// or when the page is not in the wizard.
        /// </summary>
        public PageBase NextPage(PageBase current, bool forward)
        {
            int index = m_pages.IndexOf(current);
            if (index < 0)
            {
                return null;
            }
            index += forward ? 1 : -1;
            return (index >= 0 && index < m_pages.Count) ? m_pages[index] : null;
        }

        private void InsertPageAt(int index, PageBase page)
        {
            if (page == null || m_pages.Contains(page))
            {
                return;
            }
            page.AttachTo(this);
            page.Visible = false;
            page.Dock = DockStyle.Fill;
            m_pages.Insert(index, page);
            m_pagePanel.Controls.Add(page);
            UpdateButtons();
            UpdateCaption();
        }
        #endregion

        #region Buttons
        /// <summary>
        /// Turns Back, Next, Finish or Cancel on or off until the next page is shown.
        /// </summary>
        public override void EnableButton(EditorButton button, bool enable)
        {
            Button target = ButtonFor(button);
            if (target != null)
            {
                target.Enabled = enable;
            }
        }

        /// <summary>
        /// Asked when the user cancels the wizard; true lets it close.
        /// </summary>
        protected virtual bool ConfirmCancel()
        {
            return true;
        }

        /// <summary>
        /// Goes to the next page, as the Next button does.
        /// </summary>
        public bool GoNext()
        {
            int index = m_pages.IndexOf(m_currentPage);
            if (index < 0 || index + 1 >= m_pages.Count || !m_currentPage.PageValidate(EditorNavigation.Next))
            {
                return false;
            }
            ShowPage(m_pages[index + 1], EditorNavigation.Next);
            return true;
        }

        /// <summary>
        /// Goes to the page before, as the Back button does.
        /// </summary>
        public bool GoBack()
        {
            int index = m_pages.IndexOf(m_currentPage);
            if (index <= 0 || !m_currentPage.PageValidate(EditorNavigation.Back))
            {
                return false;
            }
            ShowPage(m_pages[index - 1], EditorNavigation.Back);
            return true;
        }

        /// <summary>
        /// Finishes the wizard, as the Finish button does; false when a page keeps it open.
        /// </summary>
        public bool Finish()
        {
            foreach (EditorNavigation navigation in new EditorNavigation[] { EditorNavigation.Finish, EditorNavigation.Apply })
            {
                foreach (PageBase page in m_pages)
                {
                    if (m_shownPages.Contains(page) && !page.PageValidate(navigation))
                    {
                        if (page != m_currentPage)
                        {
                            ShowPage(page, EditorNavigation.Back);
                        }
                        return false;
                    }
                }
            }
            m_finishing = true;
            DialogResult = DialogResult.OK;
            if (!Modal)
            {
                Close();
            }
            return true;
        }

        private Button ButtonFor(EditorButton button)
        {
            switch (button)
            {
                case EditorButton.Back: return m_backButton;
                case EditorButton.Next: return m_nextButton;
                case EditorButton.Finish: return m_finishButton;
                case EditorButton.Cancel: return m_cancelButton;
                default: return null;
            }
        }

        private void OnNextClick(object sender, EventArgs e)
        {
            GoNext();
        }

        private void OnBackClick(object sender, EventArgs e)
        {
            GoBack();
        }

        private void OnFinishClick(object sender, EventArgs e)
        {
            Finish();
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            Cancel();
        }

        /// <summary>
        /// Cancels the wizard, as the Cancel button does; false when ConfirmCancel keeps it open.
        /// </summary>
        public bool Cancel()
        {
            if (!ConfirmCancel())
            {
                return false;
            }
            m_cancelConfirmed = true;
            DialogResult = DialogResult.Cancel;
            if (!Modal)
            {
                Close();
            }
            return true;
        }

        private void UpdateButtons()
        {
            int index = m_pages.IndexOf(m_currentPage);
            m_backButton.Enabled = index > 0;
            m_nextButton.Enabled = index >= 0 && index + 1 < m_pages.Count;
            m_finishButton.Enabled = index >= 0 && index + 1 == m_pages.Count;
            m_cancelButton.Enabled = true;
            AcceptButton = m_nextButton.Enabled ? m_nextButton : m_finishButton;
        }

        private static Button NewButton(string name, string text, int left)
        {
            Button button = new Button();
            button.Name = name;
            button.Text = text;
            button.Location = new Point(left, 10);
            button.Size = new Size(78, 24);
            button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            return button;
        }
        #endregion

        #region Showing
        /// <summary>
        /// Shows a page: resets the buttons, makes the page visible and activates it.
        /// </summary>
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
            m_headerTitle.Text = page.FirstText(page.WizardPageTitle, page.WizardStepCaption, page.PropertyPageTitle);
            string header = string.IsNullOrEmpty(page.WizardHeaderDescription) ? page.WizardPageDescription : page.WizardHeaderDescription;
            m_headerDescription.Text = header;
            string description = (header == page.WizardPageDescription) ? string.Empty : page.WizardPageDescription;
            m_pageDescription.Text = description;
            m_pageDescription.Visible = description.Length > 0;
            m_headerImage.Image = (m_pages.IndexOf(page) == 0 && m_customIntroImage != null) ? m_customIntroImage : m_customHeaderImage;
            UpdateButtons();
            UpdateCaption();
            page.Visible = true;
            ResumeLayout(true);
            page.PageActivate(navigation);
            page.SetPageFocus();
        }

        private void UpdateCaption()
        {
            if (m_caption == null)
            {
                return;
            }
            string caption = m_caption;
            int index = m_pages.IndexOf(m_currentPage);
            if (m_showPageNumberInTitle && index >= 0)
            {
                caption += string.Format(" - Step {0} of {1}", index + 1, m_pages.Count);
            }
            Text = caption;
        }

        protected override void OnTitleChanged()
        {
            if (m_caption != null && !string.IsNullOrEmpty(Title))
            {
                m_caption = Title;
                UpdateCaption();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            m_caption = string.IsNullOrEmpty(Title) ? Text : Title;
            FitPageArea(m_pagePanel, m_pages);
            base.OnLoad(e);
            if (m_currentPage == null && m_pages.Count > 0)
            {
                ShowPage(m_pages[0], EditorNavigation.Next);
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Closing the window in another way than Finish or Cancel asks as Cancel does.
            if (!m_finishing && !m_cancelConfirmed && !ConfirmCancel())
            {
                e.Cancel = true;
            }
            base.OnClosing(e);
            if (e.Cancel)
            {
                m_finishing = false;
                m_cancelConfirmed = false;
                DialogResult = DialogResult.None;
            }
        }
        #endregion
    }
}
