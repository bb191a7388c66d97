/*
 * Copies a single selected deployment through a modal copy form. Activate rejects the
 * SyncTypes.NOVELL synchronization type and loads the deployment's data by name and GUID. It stops
 * if the deployment is retired, then picks one of two copy forms by Utility.IsADAdministration and
 * gives it a unique default name. After the dialog closes, the parent of the selected node is
 * rediscovered if the form asks for a refresh. Errors are shown to the user, and the method
 * returns null on every path.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.UI.Forms;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;
using Helper = Obrotro.PasswordManager.UI.Helpers.Helper;

namespace Obrotro.PasswordManager.UI.CmoTypes.Deployment
{
    /// <summary>
    /// Copy selected deployment
    /// </summary>
    [Serializable]
    class TaskCopyDeployment : ICmiTask2
    {
        #region Constructor

        public TaskCopyDeployment()
        {
        }

        #endregion //Constructor

        #region Public methods

        public string LocalisedName
        {
            get
            {
                return Localisation.LocalisedString.Load("PasswordManager_Task_", "Copy_Deployment");
            }
        }

        public string LocalisedDescription
        {
            get
            {
                return Localisation.LocalisedString.Load("PasswordManager_Task_", "Copy_Deployment_Description");
            }
        }

        /// <summary>
        /// False, so theCmos holds the single selection that Activate reads at index zero.
        /// </summary>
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
                return 50;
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
            // Throws on every call; the five-argument overload below does all the work.
            throw new ApplicationException("This method should never be called");
        }

        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos, StringCollection path, ICmiFramework2 framework)
        {
            // If the current connection details are Novell no action is taken as this feature is not supported for Novell
            if (CmiExtension.DataContainer.SynchronizationType.Type == SyncTypes.NOVELL)
            {
                Admin.CommonUI.Helpers.Display.Error("FeatureNotSupportedOnNovell");
                return null;
            }

            try
            {
                // The selection is expected to be a DeploymentCmo. Its Name and Guid are the keys
                // for the DeploymentData lookup.
                DeploymentCmo curDeployment = theCmos[0] as DeploymentCmo;
                DeploymentData deployment = new DeploymentData(curDeployment.Name, curDeployment.Guid);

                // Make sure this Deployment has not been retired.
                if (deployment.Deployment.IsRetired)
                {
                    Display.Error("DeploymentRetired");
                    return null;
                }

                // Typed as the common base so that setting DataObject and calling ShowDialog are
                // shared. CopyName exists only on each concrete form, which is why the casts below
                // are needed.
                UI.Forms.CmoFormBase form = null;

                // Instantiate copy form based on Domain Mode.
                if (Utility.IsADAdministration())
                {
                    // Copy form for native mode.
                    form = new CopyADBasedDeploymentCmoForm();
                    ((CopyADBasedDeploymentCmoForm)form).CopyName = Utility.CreateUniqueName(curDeployment.Name, extension, CmoTypeEnum.PM_DEPLOYMENT);
                }
                else
                {
                    // Copy form for mixed mode.
                    form = new CopyDeploymentCmoForm();
                    ((CopyDeploymentCmoForm)form).CopyName = Utility.CreateUniqueName(curDeployment.Name, extension, CmoTypeEnum.PM_DEPLOYMENT);
                }

                // Must be set before ShowDialog so that the form works on the selected
                // deployment's data.
                form.DataObject = deployment;

                form.ShowDialog(framework.DiscoveryLock);

                // Only a form that reports RefreshTree causes rediscovery, and it is the parent of
                // the selected node's path that is rediscovered.
                if (form.RefreshTree == true)
                {
                    framework.DiscoverCmoTree(Utility.GetParentPath(path));
                }
            }
            catch (EntityNotFoundException ex)
            {
                // This catch must come before the general Exception handler, which C# requires for
                // the more specific type. The message comes from the exception's id, and the
                // parent path is rediscovered so the tree is reloaded.
                Display.Error(ex.ExceptionId);
                framework.DiscoverCmoTree(Utility.GetParentPath(path));
            }
            catch (Exception ex)
            {
                // Any other failure goes to the shared handler, and the tree is not refreshed.
                Helper.ProcessGeneralException(ex);
            }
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
