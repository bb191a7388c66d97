/*
 * Starts the new-deployment wizard and reloads the node the task was run on once the wizard
 * finishes. Under the SyncTypes.NOVELL synchronization type, it first reads all deployments from
 * the current store and stops if any already exist. Otherwise, or when that list is null or empty,
 * the wizard is shown modally with the extension. Only an OK result triggers rediscovery of the
 * task's own path.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.Entities;

namespace Obrotro.PasswordManager.UI.CmoTypes.DeploymentFolder
{
    [Serializable]
    class TaskNewDeployment : ICmiTask2
    {
        public TaskNewDeployment()
        {
        }

        public string LocalisedName
        {
            get
            {
                return Localisation.LocalisedString.Load("PasswordManager_Task_", "New_Deployment");
            }
        }

        public string LocalisedDescription
        {
            get
            {
                return Localisation.LocalisedString.Load("PasswordManager_Task_", "New_Deployment_Description");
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

        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos, StringCollection path, ICmiFramework2 framework)
        {
            // If the current connection details are Novell will check to see if we already have a deployment.
            // The Novell extension doesn't support multiple deployments.
            if (CmiExtension.DataContainer.SynchronizationType.Type == Admin.CommonUI.Data.SyncTypes.NOVELL)
            {
                // The manager is created here and used only for this check. ReadAllDeployments
                // reads from ValueData.StoreInfo.
                IDeploymentManager manager = new DeploymentManager();
                IDeploymentList deploymentList = manager.ReadAllDeployments(
                    Admin.CommonUI.Data.ValueData.StoreInfo, true);
                // A null list is treated like an empty one, so the wizard still opens. A count of
                // one or more stops the task here with an error.
                if ((deploymentList != null) && (deploymentList.Count > 0))
                {
                    Admin.CommonUI.Helpers.Display.Error("MultipleDeploymentsNotSupportedOnNovell");
                    return null;
                }
            }

            // Show the New Deployment Wizard
            UI.Forms.DeploymentWizard.NewDeploymentWizard frm = new UI.Forms.DeploymentWizard.NewDeploymentWizard((CmiExtension)extension);
            // Modal with no owner window. The outcome is read from the form's DialogResult after
            // the dialog closes.
            frm.ShowDialog();
            if (frm.DialogResult == DialogResult.OK)
            {
                // If the wizard finish, then reload the Deployment Folder so that the just created deployment will display.
                framework.DiscoverCmoTree(path);
            }
            // Returns null whether or not the wizard completed.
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
