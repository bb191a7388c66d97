/*
 * Opens the deployment priority form as a modal dialog and reloads the tree at the task's path
 * when the form returns OK. Activate first rejects the SyncTypes.NOVELL synchronization type with
 * an error message. DeploymentCmoType adds this task to its task list, so path is whichever node
 * the task was run from.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.UI.Forms;

namespace Obrotro.PasswordManager.UI.CmoTypes.DeploymentFolder
{
    [Serializable]
    class TaskSetDeploymentPriority : ICmiTask2
    {
        public TaskSetDeploymentPriority()
        {
        }
        public string LocalisedName
        {
            get
            {
                return Localisation.LocalisedString.Load("PasswordManager_Task_", "SetDeploymentPriority");
            }
        }

        public string LocalisedDescription
        {
            get
            {
                return Localisation.LocalisedString.Load("PasswordManager_Task_", "SetDeploymentPriority_Description");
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
                // Not flagged as a common task.
                return false;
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

        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos, StringCollection path, ICmiFramework2 framework)
        {
            // If the current connection details are Novell no action is taken as this feature is not supported for Novell
            if (CmiExtension.DataContainer.SynchronizationType.Type == Admin.CommonUI.Data.SyncTypes.NOVELL)
            {
                Admin.CommonUI.Helpers.Display.Error("FeatureNotSupportedOnNovell");
                return null;
            }

            // Built without any of the selected objects or the extension.
            ConfigureDeploymentPriorityForm frm = new ConfigureDeploymentPriorityForm();
            // Modal with no owner window; the result is read from the form's DialogResult
            // afterwards.
            frm.ShowDialog();
            // A Cancel or any other non-OK result leaves the tree as it is.
            if (frm.DialogResult == DialogResult.OK)
            {
                //Only refresh (reorder the deployment folder) if we made a change
                framework.DiscoverCmoTree(path);
            }
            // Returns null in both cases.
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
