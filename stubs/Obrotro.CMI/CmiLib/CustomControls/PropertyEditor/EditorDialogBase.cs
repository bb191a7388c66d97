// Stand-in for the console library's property editor (Obrotro.CMI.CmiLib.CustomControls.PropertyEditor,
// outside code): the common base of the wizard and the property dialog, the host of the pages.
using System;
using System.Drawing;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;

namespace Obrotro.CMI.CmiLib.CustomControls.PropertyEditor
{
    /// <summary>
    /// A dialog that hosts pages: a page reaches it through PageBase.HostDialog and turns its
    /// buttons on and off.
    /// </summary>
    public abstract class EditorDialogBase : Form
    {
        #region Fields
        private EditorSize m_editorSize = EditorSize.Normal;
        private string m_title = string.Empty;
        #endregion

        #region Constructor
        protected EditorDialogBase()
        {
            FormBorderStyle = FormBorderStyle.Sizable;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The size that the dialog gives its page area at the least.
        /// </summary>
        public EditorSize EditorSize
        {
            get { return m_editorSize; }
            set { m_editorSize = value; }
        }

        /// <summary>
        /// The dialog's title; the caption shows it when it is set.
        /// </summary>
        public string Title
        {
            get { return m_title; }
            set
            {
                m_title = (value == null) ? string.Empty : value;
                OnTitleChanged();
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Turns one of the dialog's buttons on or off. A button that the dialog does not have is
        /// left alone.
        /// </summary>
        public abstract void EnableButton(EditorButton button, bool enable);

        /// <summary>
        /// Called when Title changes.
        /// </summary>
        protected virtual void OnTitleChanged()
        {
        }

        /// <summary>
        /// The smallest page area for an editor size.
        /// </summary>
        protected static Size PageAreaFor(EditorSize size)
        {
            switch (size)
            {
                case EditorSize.Small: return new Size(420, 280);
                case EditorSize.Medium: return new Size(520, 360);
                case EditorSize.Wide: return new Size(600, 360);
                case EditorSize.Large: return new Size(600, 420);
                case EditorSize.ShellPage: return new Size(560, 400);
                case EditorSize.Full: return new Size(660, 460);
                default: return new Size(480, 320);
            }
        }

        /// <summary>
        /// Makes a page area at least as big as the editor size and as every page asks for, and
        /// grows the dialog's client area by what that adds.
        /// </summary>
        protected void FitPageArea(Control pageArea, System.Collections.Generic.IEnumerable<PageBase> pages)
        {
            // The page area is measured as docked in the client size that the dialog has now;
            // measured before that layout, the dialog grew past the screen.
            PerformLayout();
            Size wanted = PageAreaFor(m_editorSize);
            foreach (PageBase page in pages)
            {
                Size asked = page.RequestedSize;
                Size parentAsked = PageAreaFor(page.ParentSize);
                wanted = new Size(Math.Max(wanted.Width, Math.Max(asked.Width, parentAsked.Width)),
                    Math.Max(wanted.Height, Math.Max(asked.Height, parentAsked.Height)));
            }
            int growX = Math.Max(0, wanted.Width - pageArea.ClientSize.Width);
            int growY = Math.Max(0, wanted.Height - pageArea.ClientSize.Height);
            if (growX > 0 || growY > 0)
            {
                ClientSize = new Size(ClientSize.Width + growX, ClientSize.Height + growY);
            }
        }
        #endregion
    }
}
