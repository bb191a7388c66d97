/*
 * Serves as the base user control for extension views: it keeps the extension, object collection
 * and task handed in through IExtensionView, and supplies default behaviour that derived views can
 * override. By default views cannot be deleted or printed but can be refreshed, and a refresh
 * re-executes the stored task through the extension's framework, so Extension and Task must be set
 * before OnRefresh runs. Arrow-key presses that reach the control are marked as handled after
 * normal processing.
 */
using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Windows.Forms;

using Obrotro.CMI.CmiInterface;

namespace Obrotro.PasswordManager.UI.Forms
{
    internal class CustomUserControlBase : UserControl, IExtensionView
    {
        private const int WM_KEYDOWN = 0x0100;
        private const int VK_LEFT = 0x25;
        private const int VK_UP = 0x26;
        private const int VK_RIGHT = 0x27;
        private const int VK_DOWN = 0x28;

        private System.ComponentModel.Container components = null;
        protected ICmiExtension m_extension;
        protected CollectionOfICmo m_cmos;
        protected ICmiTask m_task;

        public CustomUserControlBase()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Clearing Selectable keeps the control itself from taking focus.
            SetStyle(ControlStyles.Selectable, false);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            // The message is processed normally first, and only its result is changed afterwards.
            base.WndProc(ref m);

            if (m.Msg == WM_KEYDOWN)
            {
                int iKey = (int)m.WParam;

                switch (iKey)
                { 
                    case VK_LEFT:
                    case VK_UP:
                    case VK_RIGHT:
                    case VK_DOWN:
                        // A non-zero result reports the four arrow keys as handled; other keys
                        // keep the result set by base.WndProc.
                        m.Result = new IntPtr(1);
                        break;
                    default:
                        break;
                }
            }
        }
        
        #region IExtensionView Members

        public ICmiExtension Extension
        {
            get
            {
                return m_extension;
            }

            set
            {
                m_extension = value;
            }
        }

        public CollectionOfICmo Cmos
        {
            get
            {
                return m_cmos;
            }

            set
            {
                m_cmos = value;
            }
        }

        public ICmiTask Task
        {
            get
            {
                return m_task;
            }

            set
            {
                m_task = value;
            }
        }

        /// <summary>
        /// The setters of the capability properties ignore their value, so only an override can
        /// change what they report.
        /// </summary>
        public virtual bool CanBeDeleted
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public virtual void OnDelete()
        {
        }

        public virtual void OnCmosModified(CollectionOfICmo changedCmos, NotificationFlags notificationFlags)
        {
            // Only a notification equal to Delete triggers a refresh; other notifications are
            // ignored.
            if (notificationFlags == NotificationFlags.Delete)
            {
                OnRefresh();
            }
        }
        
        public virtual bool CanBePrinted
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public virtual void OnPrint()
        {
        }

        public virtual bool CanBeRefreshed
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        /// <summary>
        /// Casts the stored extension to CmiExtension, so Extension must hold that type; the stored
        /// task is then executed again through its framework.
        /// </summary>
        public virtual void OnRefresh()
        {
            ((CmiExtension)m_extension).Framework.ExecuteICmiTask(m_task);
        }

        /// <summary>
        /// Each read returns a new empty collection, and the property is hidden from designer
        /// serialization.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual CollectionOfICmiTask ActionTasks
        {
            get
            {
                return new CollectionOfICmiTask();
            }
        }

        public virtual void AddMenusAndVerbsChangeCallback(MenuAndVerbsChangedCallback menuChangeCallback)
        {
        }
        #endregion
    }
}
