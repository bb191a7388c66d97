/*
 * Renames a single application group through a modal rename dialog. Activate resolves the owning
 * deployment from the second-last path entry and stops if that deployment is retired; the
 * provisioning flag is not checked here. The dialog is pre-filled with the current name and given
 * an AppGroupData bound to the deployment. When the dialog reports a change, the parent branch is
 * rediscovered and the node is renamed with the name the dialog returns. A missing entity is
 * reported and the parent branch is still rediscovered.
 */
using System;
using System.Collections.Specialized;
using Obrotro.CMI;
using Obrotro.CMI.CmiInterface;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.UI.Forms;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI.Localisation;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;
using Helper = Obrotro.PasswordManager.UI.Helpers.Helper;

namespace Obrotro.PasswordManager.UI.CmoTypes.ApplicationGroup
{
    /// <summary>
    /// This class manage the task RenameApplicationGroup
    /// </summary>
    [Serializable]
    internal class TaskRenameApplicationGroup : ICmiTask2
    {
        #region Public Properties

        /// <summary>
        /// LocalisedName Property
        /// </summary>
        public string LocalisedName
        {
            get { return LocalisedString.Load("PasswordManager_Task_", "Rename_ApplicationGroup"); }
        }


        /// <summary>
        /// LocalisedDescription Property
        /// </summary>
        public string LocalisedDescription
        {
            get { return LocalisedString.Load("PasswordManager_Task_", "Rename_ApplicationGroup_Description"); }
        }


        /// <summary>
        /// MultiSelectAllowed Property
        /// </summary>
        public bool MultiSelectAllowed
        {
            get{return false;}
        }


        /// <summary>
        /// SmallIcon Property
        /// </summary>
        public System.Drawing.Image SmallIcon
        {
            get{return null;}
        }


        /// <summary>
        /// LargeIcon Property
        /// </summary>
        public System.Drawing.Image LargeIcon
        {
            get{return null;}
        }


        /// <summary>
        /// CommonTask Property
        /// </summary>
        public bool CommonTask
        {
            get{return true;}
        }


        /// <summary>
        /// TaskPriority Property
        /// </summary>
        public int TaskPriority
        {
            // The priority is 30, between the provisioning tasks (20) and the copy task (50).
            get{return 30;}
        }


        /// <summary>
        /// MenuLocationLocalisedName Property
        /// </summary>
        public string MenuLocationLocalisedName
        {
            get{return "";}
        }


        /// <summary>
        /// TaskType Property
        /// </summary>
        public Obrotro.CMI.CmiInterface.TaskType TaskType
        {
            get{return TaskType.SingleCmoIndividualTask;}
        }


        /// <summary>
        /// SearchQuery Property
        /// </summary>
        public ICannedSearch SearchQuery
        {
            get{return null;}
        }


        /// <summary>
        /// SearchOperand Property
        /// </summary>
        public object SearchOperand
        {
            get{return null;}
        }


        /// <summary>
        /// MMCNewMenuName Property
        /// </summary>
        public string MMCNewMenuName
        {
            get { return null; }
        }


        /// <summary>
        /// CreateViewControl method implementation
        /// </summary>
        /// <param name="extension"></param>
        /// <param name="theCmos"></param>
        /// <returns></returns>
        public UserControl CreateViewControl(ICmiExtension extension, CollectionOfICmo theCmos)
        {
            return null;
        }


        /// <summary>
        /// Activate method implementation
        /// </summary>
        /// <param name="context"></param>
        /// <param name="extension"></param>
        /// <param name="theCmos"></param>
        /// <returns></returns>
        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos)
        {
            throw new System.ApplicationException("This method should never be called");
        }


        /// <summary>
        /// Activate method implementation
        /// </summary>
        /// <param name="context"></param>
        /// <param name="extension"></param>
        /// <param name="theCmos"></param>
        /// <param name="path"></param>
        /// <param name="framework"></param>
        /// <returns></returns>
        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos, StringCollection path, ICmiFramework2 framework)
        {
            try
            {
                // A selection that is not an ApplicationGroupCmo casts to null, and the later
                // cmo.Name read throws into the general catch.
                ApplicationGroupCmo cmo = theCmos[0] as ApplicationGroupCmo;
                // The deployment path is the entry just above the selected group. Fewer than two
                // entries throws ArgumentOutOfRangeException, which the general catch reports.
                string deploymentPath = path[path.Count - 2];

				IDeployment deploymentObject = DeploymentData.GetDeploymentByGuidPath(deploymentPath);
                // Only retirement blocks renaming. A deployment with provisioning disabled can
                // still be renamed.
                if (deploymentObject.IsRetired)
                {
                    Display.Error("DeploymentRetired");
                    return null;
                }

                RenameCmoForm renameFormTemp = new RenameCmoForm();
                renameFormTemp.Text = LocalisedString.Load("PasswordManager_Task_", "Rename_ApplicationGroup_Dialog_Caption");
                // NewName serves as both the input and the output: it starts as the current name
                // and is read back afterwards as the chosen name.
                renameFormTemp.NewName = cmo.Name;
                // The data object carries the old name, the guid, the deployment path and the
                // resolved deployment, so the dialog acts on this specific group.
                renameFormTemp.DataObject = new AppGroupData(cmo.Name, cmo.Guid, deploymentPath, deploymentObject);
                renameFormTemp.ShowDialog(framework.DiscoveryLock);                
                // RefreshTree is set by the dialog. When it is false, for example after a cancel,
                // neither the tree nor the node is changed.
                if (renameFormTemp.RefreshTree)
                {
                    StringCollection parentPath = Utility.GetParentPath(path);
                    framework.DiscoverCmoTree(parentPath);
					// RenameCmo runs after the parent rediscovery and receives the same path and
					// framework, together with the name the dialog returned.
					cmo.RenameCmo(path, framework, renameFormTemp.NewName);
                }
            }
            catch(EntityNotFoundException ae)
            {
                // For a missing entity, its error id is shown and the parent branch is
                // rediscovered so the tree matches the stored data. No rename is attempted.
                Display.Error(ae.ExceptionId);
                StringCollection parentPath = Utility.GetParentPath(path);
                framework.DiscoverCmoTree(parentPath);
            }
            catch(System.Exception ex)
            {
                // Other failures are reported by the general helper, and the tree is left as it
                // was.
                Helper.ProcessGeneralException(ex);

            }
            
            return null;
        }


        /// <summary>
        /// OpensInNewWindows Property
        /// </summary>
        public bool OpensInNewWindows
        {
            get { return false; }

        }

        #endregion Public Properties
    }

}
