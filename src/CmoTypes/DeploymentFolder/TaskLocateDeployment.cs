/*
 * Opens the locate-deployment form as a modal dialog. Activate first rejects the SyncTypes.NOVELL
 * synchronization type with an error message, then shows LocateDeploymentForm without an owner
 * window. Whatever the dialog result, the method returns null and does not rediscover any part of
 * the tree, so all of the work happens inside the form. DeploymentCmoType adds this task to its
 * task list.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.UI.Forms;

namespace Obrotro.PasswordManager.UI.CmoTypes.DeploymentFolder
{
    [Serializable]
    class TaskLocateDeployment : ICmiTask2
    {
        public TaskLocateDeployment()
        {
        }

        public string LocalisedName
        {
            get
            {
                return Localisation.LocalisedString.Load("PasswordManager_Task_", "LocateDeployment");
            }
        }

        public string LocalisedDescription
        {
            get
            {
                return Localisation.LocalisedString.Load("PasswordManager_Task_", "LocateDeployment_Description");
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

        /// <summary>
        /// Not flagged as a common task, unlike the copy and new-deployment tasks.
        /// </summary>
        public bool CommonTask
        {
            get
            {
                return false;
            }
        }

        public int TaskPriority
        {
            get
            {
                return 10;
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
                return TaskType.SelectionTask;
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
            return null;
        }

        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos)
        {
            // Throws on every call; the five-argument overload below does the work.
            throw new ApplicationException("This method should never be called");
        }

        /// <summary>
        /// The path and framework arguments are not used, so no tree refresh follows the dialog.
        /// </summary>
        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos, StringCollection path, ICmiFramework2 framework)
        {
            // If the current connection details are Novell no action is taken as this feature is not supported for Novell
            if (CmiExtension.DataContainer.SynchronizationType.Type == Admin.CommonUI.Data.SyncTypes.NOVELL)
            {
                Admin.CommonUI.Helpers.Display.Error("FeatureNotSupportedOnNovell");
                return null;
            }

            // The form is built without the selection or the extension, and ShowDialog is called
            // with no owner. The result is read from the form's DialogResult afterwards.
            LocateDeploymentForm frm = new LocateDeploymentForm();
            frm.ShowDialog();
            if (frm.DialogResult != DialogResult.OK)
            {
                return null;
            }
            // Both outcomes return null, so the caller gets no follow-up task.
            return null;
        }

        public bool OpensInNewWindows
        {
            get
            {
                return false;
            }
        }
    }
}
