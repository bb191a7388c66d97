// Stand-in for the console library's property editor page (Obrotro.CMI.CmiLib.CustomControls.PropertyEditor,
// outside code): a page that a wizard or a property dialog hosts.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;

namespace Obrotro.CMI.CmiLib.CustomControls.PropertyEditor
{
    /// <summary>
    /// A page of a WizardDialog or a PropertyDialogBase. The host shows the page (its Load runs
    /// then), calls PageActivate with the navigation that brought the user there and SetPageFocus;
    /// before the user leaves it, the host calls PageValidate, and false keeps the user on the page.
    /// </summary>
    public partial class PageBase : UserControl
    {
        #region Fields
        private EditorDialogBase m_hostDialog;
        private int m_pagePriority;
        private int m_pageStepIndent;
        private EditorSize m_parentSize = EditorSize.Normal;
        private Size m_requestedSize = Size.Empty;
        private string m_propertyPageTitle = string.Empty;
        private string m_propertyPageDescription = string.Empty;
        private string m_wizardHeaderDescription = string.Empty;
        private string m_wizardPageDescription = string.Empty;
        private string m_wizardPageTitle = string.Empty;
        private string m_wizardStepCaption = string.Empty;
        #endregion

        #region Constructor
        public PageBase()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// The dialog that hosts the page; null until the page is added to one.
        /// </summary>
        [Browsable(false)]
        public EditorDialogBase HostDialog
        {
            get { return m_hostDialog; }
        }

        /// <summary>
        /// The page's priority (kept for the callers; the dialogs keep the order of AddPage).
        /// </summary>
        public int PagePriority
        {
            get { return m_pagePriority; }
            set { m_pagePriority = value; }
        }

        /// <summary>
        /// 1 for a page that is a sub-step of the page before it: the page list indents it.
        /// </summary>
        public int PageStepIndent
        {
            get { return m_pageStepIndent; }
            set { m_pageStepIndent = value; }
        }

        /// <summary>
        /// The size that the page asks of its host dialog.
        /// </summary>
        public EditorSize ParentSize
        {
            get { return m_parentSize; }
            set { m_parentSize = value; }
        }

        public string PropertyPageTitle
        {
            get { return m_propertyPageTitle; }
            set { m_propertyPageTitle = Text0(value); }
        }

        public string PropertyPageDescription
        {
            get { return m_propertyPageDescription; }
            set { m_propertyPageDescription = Text0(value); }
        }

        public string WizardHeaderDescription
        {
            get { return m_wizardHeaderDescription; }
            set { m_wizardHeaderDescription = Text0(value); }
        }

        public string WizardPageDescription
        {
            get { return m_wizardPageDescription; }
            set { m_wizardPageDescription = Text0(value); }
        }

        public string WizardPageTitle
        {
            get { return m_wizardPageTitle; }
            set { m_wizardPageTitle = Text0(value); }
        }

        public string WizardStepCaption
        {
            get { return m_wizardStepCaption; }
            set { m_wizardStepCaption = Text0(value); }
        }

        /// <summary>
        /// The page's size as its designer left it, before the host docks it.
        /// </summary>
        internal Size RequestedSize
        {
            get { return m_requestedSize.IsEmpty ? Size : m_requestedSize; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Called by the host each time the page is shown, after it became visible.
        /// </summary>
        public virtual void PageActivate(EditorNavigation navigation)
        {
        }

        /// <summary>
        /// Called by the host before the user leaves the page and when the dialog finishes;
        /// false keeps the user on the page.
        /// </summary>
        public virtual bool PageValidate(EditorNavigation navigation)
        {
            return true;
        }

        /// <summary>
        /// Puts the focus on the page's first control that takes it.
        /// </summary>
        public virtual void SetPageFocus()
        {
            SelectNextControl(null, true, true, true, true);
        }

        /// <summary>
        /// Hands the page to its host dialog.
        /// </summary>
        internal void AttachTo(EditorDialogBase host)
        {
            m_hostDialog = host;
            if (m_requestedSize.IsEmpty)
            {
                m_requestedSize = Size;
            }
        }

        /// <summary>
        /// The title that a host shows for the page: the first of the given texts that is set.
        /// </summary>
        internal string FirstText(params string[] texts)
        {
            foreach (string text in texts)
            {
                if (!string.IsNullOrEmpty(text))
                {
                    return text;
                }
            }
            return string.IsNullOrEmpty(Text) ? Name : Text;
        }

        private static string Text0(string value)
        {
            return (value == null) ? string.Empty : value;
        }
        #endregion

        #region Disposing
        private bool m_disposeOnClose = true;

        /// <summary>
        /// Whether the page goes with its host when the host closes (the designers set it true).
        /// A page is a child control of its host, dialog or form, so the host's Dispose disposes it.
        /// </summary>
        public bool DisposeOnClose
        {
            get { return m_disposeOnClose; }
            set { m_disposeOnClose = value; }
        }
        #endregion
    }
}
