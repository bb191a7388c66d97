/*
 * Adds a single-selection rename task for a deployment node. It refuses retired deployments.
 * Otherwise it shows RenameCmoForm seeded with the current name. If the form reports that the tree
 * needs refreshing, it rediscovers from the parent path, renames the node through
 * DeploymentCmo.RenameCmo and rediscovers again. Entity-not-found failures show their own error
 * and refresh the tree; any other exception goes to the general handler.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Drawing;
using Obrotro.PasswordManager.Admin.Utilities.Diagnostics;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.UI.Forms;
using Obrotro.PasswordManager.SyncPoint;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.BusinessLayerClient;
using Obrotro.PasswordManager.UI.Localisation;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;
using Helper = Obrotro.PasswordManager.UI.Helpers.Helper;

namespace Obrotro.PasswordManager.UI.CmoTypes.Deployment
{
    [Serializable]
    class TaskRenameDeployment : ICmiTask2
    {
        public TaskRenameDeployment()
        {

        }

        #region ICmiTask Members

        public string LocalisedName
        {
            get { return LocalisedString.Load("PasswordManager_Task_", "Rename_Deployment"); }
        }

        public string LocalisedDescription
        {
            get { return LocalisedString.Load("PasswordManager_Task_", "Rename_Deployment_Description"); }
        }

        public bool MultiSelectAllowed
        {
            get { return false; }
        }

        public Image SmallIcon
        {
            get { return null; }
        }

        public Image LargeIcon
        {
            get { return null; }
        }

        public bool CommonTask
        {
            get { return true; }
        }

        public int TaskPriority
        {
            get { return 30; }
        }

        public string MenuLocationLocalisedName
        {
            get { return ""; }
        }

        public TaskType TaskType
        {
            get { return TaskType.ActionTask; }
        }

        public ICannedSearch SearchQuery
        {
            get { return null; }
        }

        public object SearchOperand
        {
            get { return null; }
        }

        public string MMCNewMenuName
        {
            get { return null; }
        }

        public UserControl CreateViewControl(ICmiExtension extension, CollectionOfICmo theCmos)
        {
            return null;
        }

        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos)
        {
            throw new ApplicationException("This method should never be called");
        }

        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos, StringCollection path, ICmiFramework2 framework)
        {
            try
            {
                // Only the first selected object is used. A non-DeploymentCmo entry makes the
                // as-cast null, and the next line throws into the general catch.
                DeploymentCmo deploymentCmo = theCmos[0] as DeploymentCmo;
                DeploymentData deploymentData = new DeploymentData(deploymentCmo.Name, deploymentCmo.Guid);
                // A retired deployment stops the task before any dialog is built. The
                // DeploymentRetired error is shown, null is returned and the tree is not
                // refreshed.
                if (deploymentData.Deployment.IsRetired)
                {
                    Display.Error("DeploymentRetired");
                    return null;
                }

                RenameCmoForm dlgRenameCmo = new RenameCmoForm();
                dlgRenameCmo.Text = LocalisedString.Load("PasswordManager_Task_", "Rename_Deployment_Dialog_Caption");
                // The dialog opens with the current name filled in. After it closes, NewName holds
                // the value that is passed to RenameCmo.
                dlgRenameCmo.NewName = deploymentCmo.Name;
                dlgRenameCmo.DataObject = deploymentData;
                dlgRenameCmo.ShowDialog(framework.DiscoveryLock);

                // The ShowDialog result is not checked; RefreshTree alone decides whether anything
                // further happens. If the form leaves it unset, the tree and the node name stay
                // unchanged.
                if (dlgRenameCmo.RefreshTree)
                {
                    framework.DiscoverCmoTree(Utility.GetParentPath(path));

                    // Runs between the two rediscoveries, so the second pass from the parent path
                    // comes after the rename has been applied.
                    deploymentCmo.RenameCmo(path, framework, dlgRenameCmo.NewName);

                    framework.DiscoverCmoTree(Utility.GetParentPath(path));
                }
            }
            catch (EntityNotFoundException entityNotFoundEx)
            {
                // Error message.
                Display.Error(entityNotFoundEx.ExceptionId);

                // Shows the exception's ExceptionId as the error, then rediscovers from the parent
                // path. This catch must stay before the general one, because C# rejects a catch
                // for a derived type placed after one for its base.
                framework.DiscoverCmoTree(Utility.GetParentPath(path));
            }
            catch (Exception exc)
            {
                // Any other failure is handed to the general handler, including one from RenameCmo
                // or from rediscovery. This block itself does not rediscover.
                Helper.ProcessGeneralException(exc);
            }

            return null;
        }

        public bool OpensInNewWindows
        {
            get { return false; }
        }

        #endregion
    }
}
