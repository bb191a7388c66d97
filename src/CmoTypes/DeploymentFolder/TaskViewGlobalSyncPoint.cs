/*
 * Supplies a view task whose content is a SyncPointView control. CreateViewControl builds the
 * control and gives it the store info from ValueData, the extension, the selected objects and this
 * task. The five-argument Activate does nothing and returns null, while the three-argument one
 * throws. Unlike the other tasks shown here, this one has no SyncTypes.NOVELL check.
 */
using System;
using System.Windows.Forms;
using System.Collections.Specialized;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.UI.Forms;

namespace Obrotro.PasswordManager.UI.CmoTypes.DeploymentFolder
{
    /// <summary>
    /// This task will diplay a tab control that will allow you to add entries at the Global Sync Point
    /// </summary>
    [Serializable]
    class TaskViewGlobalSyncPoint : ICmiTask2
    {
        #region Constructor

        public TaskViewGlobalSyncPoint()
        {
        }
        #endregion //Constructor

        #region Public methods

        public string LocalisedName
        {
            get
            {
                return Localisation.LocalisedString.Load("PasswordManager_Task_", "View_SyncPoint");
            }
        }

        public string LocalisedDescription
        {
            get
            {
                return Localisation.LocalisedString.Load("PasswordManager_Task_", "View_SyncPoint_Description");
            }
        }

        public bool MultiSelectAllowed
        {
            get
            {
                return false;
            }
        }

        public System.Drawing.Image SmallIcon
        {
            get
            {
                return null;
            }
        }

        public System.Drawing.Image LargeIcon
        {
            get
            {
                return null;
            }
        }

        public bool CommonTask
        {
            get
            {
                return true;
            }
        }

        public int TaskPriority
        {
            get
            {
                return 20;
            }
        }

        public string MenuLocationLocalisedName
        {
            get
            {
                return "";
            }
        }

        public TaskType TaskType
        {
            get
            {
                // ViewTask is returned here, and this is the only task shown whose
                // CreateViewControl returns a control instead of null.
                return TaskType.ViewTask;
            }
        }

        public ICannedSearch SearchQuery
        {
            get
            {
                return null;
            }
        }

        public object SearchOperand
        {
            get
            {
                return null;
            }
        }

        public string MMCNewMenuName
        {
            get
            {
                return null;
            }
        }

        public UserControl CreateViewControl(ICmiExtension extension, CollectionOfICmo theCmos)
        {
            // A new control is built on every call.
            SyncPointView syncpointview = new SyncPointView();
            // The SyncType property is given ValueData.StoreInfo, the same store object that the
            // other tasks pass to their managers.
            syncpointview.SyncType = Admin.CommonUI.Data.ValueData.StoreInfo;
            syncpointview.Extension = extension;
            syncpointview.Cmos = theCmos;
            // Passing this task lets the view hold a reference back to the task that created it.
            syncpointview.Task = this;
            return syncpointview;
        }

        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos)
        {
            // Throws on every call; the five-argument overload below is the one that returns.
            throw new ApplicationException("This method should never be called");
        }

        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos, StringCollection path, ICmiFramework2 framework)
        {
            // All of the behaviour is in the view control, so activation only returns null.
            return null;
        }

        public bool OpensInNewWindows
        {
            get
            {
                return false;
            }
        }
        #endregion //Public methods
    }
}

//End of file
