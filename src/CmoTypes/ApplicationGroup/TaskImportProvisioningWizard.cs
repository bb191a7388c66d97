/*
 * Opens the import provisioning wizard for the deployment that contains the selected application
 * group. Activate takes the deployment from the second-last path entry. It refuses retired
 * deployments with an error and deployments with provisioning disabled with a warning. Otherwise
 * it gives the wizard the deployment's provisioning service address and shows it modally. The tree
 * is not refreshed afterwards, failures are reported by the general exception helper, and Activate
 * returns null on every path.
 */
using System;
using System.Collections.Specialized;
using Obrotro.CMI;
using Obrotro.CMI.CmiInterface;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.UI.Forms.ProvisioningWizard;

namespace Obrotro.PasswordManager.UI.CmoTypes.ApplicationGroup
{
    /// <summary>
    /// This class manage the task ImportProvisioningWizard
    /// </summary>
    [Serializable]
    internal class TaskImportProvisioningWizard : ICmiTask2
    {
        #region Public Properties

        /// <summary>
        /// LocalisedName Property
        /// </summary>
        public string LocalisedName
        {
            get{return PasswordManager.UI.Localisation.LocalisedString.Load("PasswordManager_Task_", "Import_Provisioning");}
        }


        /// <summary>
        /// LocalisedDescription Property
        /// </summary>
        public string LocalisedDescription
        {
            get{return PasswordManager.UI.Localisation.LocalisedString.Load("PasswordManager_Task_", "Import_Provisioning_Description");}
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
            // The priority is 20, the same as the template generation task.
            get{return 20;}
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
            get{return null;}
        }


        /// <summary>
        /// CreateViewControl method implementation
        /// </summary>
        /// <param name="extension"></param>
        /// <param name="theCmos"></param>
        /// <returns></returns>
        public UserControl CreateViewControl(ICmiExtension extension, CollectionOfICmo theCmos)
        {
            // No result-pane view is supplied; the wizard dialog opened in Activate is the whole
            // task.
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
            // This overload throws an ApplicationException that is not caught here; the
            // five-argument overload is the one that does the work.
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
                object cmo = theCmos[0];
                // The deployment path is the entry just above the selected node. A path shorter
                // than two entries throws ArgumentOutOfRangeException, which the general catch
                // reports.
                string deploymentPath = path[path.Count - 2];

                // The namespace is written out in full because this file has no using directive
                // for the data-object namespace.
                IDeployment deploymentObject = PasswordManager.UI.DataObject.DeploymentData.GetDeploymentByGuidPath(deploymentPath);
                // Retirement is tested before the provisioning flag, so a retired deployment
                // always gets the error rather than the warning.
                if (deploymentObject.IsRetired)
                {
                    Display.Error("DeploymentRetired");
                    return null;
                }
                if (!deploymentObject.EnableProvisioningService)
                {
                    Display.Warning("ProvisionDisabled");
                    return null;
                }

                ImportProvisionWizard importProvisionWizard = new ImportProvisionWizard();
                // The wizard is given the deployment's ProvisioningServiceAndPort value as its
                // base address.
                importProvisionWizard.ProvisionSvcBaseURL = deploymentObject.ProvisioningServiceAndPort;
                // The wizard is modal and owned by framework.DiscoveryLock, and nothing is done
                // with its result.
                importProvisionWizard.ShowDialog(framework.DiscoveryLock);

            }
            catch(System.Exception ex)
            {
                // Any failure is shown through Helper.ProcessGeneralException and is not rethrown.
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
