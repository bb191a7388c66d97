// Stand-in for the common UI library's view base (Obrotro.PasswordManager.Admin.CommonUI, outside
// code): a user control that the console shows in its content pane.
using System;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;

namespace Obrotro.PasswordManager.Admin.CommonUI
{
    /// <summary>
    /// The base of a console view: it holds the extension, the objects and the task that the
    /// console hands it. It cannot be deleted, printed or refreshed unless a view says so.
    /// </summary>
    public class CustomUserControlBase : UserControl, IExtensionView
    {
        private ICmiExtension m_extension;
        private CollectionOfICmo m_cmos;
        private ICmiTask m_task;
        private bool m_canBeDeleted;
        private bool m_canBePrinted;
        private bool m_canBeRefreshed;
        private MenuAndVerbsChangedCallback m_menuCallback;

        public CustomUserControlBase()
        {
            SetStyle(ControlStyles.Selectable, false);
        }

        public ICmiExtension Extension { get { return m_extension; } set { m_extension = value; } }
        public CollectionOfICmo Cmos { get { return m_cmos; } set { m_cmos = value; } }
        public ICmiTask Task { get { return m_task; } set { m_task = value; } }
        public bool CanBeDeleted { get { return m_canBeDeleted; } set { m_canBeDeleted = value; } }
        public bool CanBePrinted { get { return m_canBePrinted; } set { m_canBePrinted = value; } }
        public bool CanBeRefreshed { get { return m_canBeRefreshed; } set { m_canBeRefreshed = value; } }

        public virtual void OnDelete()
        {
        }

        public virtual void OnCmosModified(CollectionOfICmo changedCmos, NotificationFlags notificationFlags)
        {
        }

        public virtual void OnPrint()
        {
        }

        /// <summary>
        /// The base has nothing of its own to reload (CanBeRefreshed is false unless a view turns
        /// it on); a view that can reload overrides this.
        /// </summary>
        public virtual void OnRefresh()
        {
        }

        public CollectionOfICmiTask ActionTasks
        {
            get { return new CollectionOfICmiTask(); }
        }

        public void AddMenusAndVerbsChangeCallback(MenuAndVerbsChangedCallback menuChangeCallback)
        {
            m_menuCallback = menuChangeCallback;
        }
    }
}
