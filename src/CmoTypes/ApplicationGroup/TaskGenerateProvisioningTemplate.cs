/*
 * Implements a task on a single application group that writes a provisioning template to an XML
 * file. Activate takes the deployment from the second-last entry of the tree path. It stops with a
 * message if that deployment is retired or has provisioning disabled; otherwise it shows a
 * save-file dialog. The template form itself is opened by HandleFileOk, the dialog's FileOk
 * handler. That handler gets the deployment and group name through two NonSerialized instance
 * fields that Activate must set first.
 */
using System;
using System.Collections.Specialized;
using Obrotro.CMI;
using Obrotro.CMI.CmiInterface;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.UI.Forms;

namespace Obrotro.PasswordManager.UI.CmoTypes.ApplicationGroup
{
    /// <summary>
    /// This class manage the task GenerateProvisioningTemplate
    /// </summary>
    [Serializable]
    internal class TaskGenerateProvisioningTemplate : ICmiTask2
    {
        #region Public Properties

        /// <summary>
        /// LocalisedName Property
        /// </summary>
        public string LocalisedName
        {
            get{return PasswordManager.UI.Localisation.LocalisedString.Load("PasswordManager_Task_", "Generate_Provisioning_Template");}
        }


        /// <summary>
        /// LocalisedDescription Property
        /// </summary>
        public string LocalisedDescription
        {
            get{return PasswordManager.UI.Localisation.LocalisedString.Load("PasswordManager_Task_", "Generate_Provisioning_Template_Description");}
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
            // The priority is 20, the same as the import provisioning task and lower than the
            // rename (30) and copy (50) tasks.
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
                // A non-matching selection casts to null, and the cmo.Name read below then throws
                // into the general catch.
                ApplicationGroupCmo cmo = theCmos[0] as ApplicationGroupCmo;              
                // Index Count - 2 is the entry just above the selected node. For example, a
                // four-entry path gives index 2. A path with fewer than two entries gives a
                // negative index, and StringCollection then throws ArgumentOutOfRangeException,
                // which the general catch reports.
                string deploymentPath = path[path.Count - 2];

                // The deployment is kept in a field because HandleFileOk runs later as an event
                // handler and has no other way to reach it.
                m_deployment = DeploymentData.GetDeploymentByGuidPath(deploymentPath);
                // Retirement is checked first, so a retired deployment shows the error even if
                // provisioning is also disabled.
                if (m_deployment.IsRetired)
                {
                    Display.Error("DeploymentRetired");
                    return null;
                }
                // Disabled provisioning is shown as a warning, not an error, and the save dialog
                // never opens.
                if (!m_deployment.EnableProvisioningService)
                {
                    Display.Warning("ProvisionDisabled");
                    return null;
                }

                AppGroupData dataObject = new AppGroupData(cmo.Name, cmo.Guid, deploymentPath, m_deployment);

                // The name saved for the handler is taken from the data object, not from cmo.Name.
                m_appGroupName = dataObject.Name;

                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.DefaultExt = "xml";
                saveFileDialog.Filter = PasswordManager.UI.Localisation.LocalisedString.Load("PasswordManager_FileFilter_", "XmlOnly");
                saveFileDialog.OverwritePrompt = true;
                saveFileDialog.Title = PasswordManager.UI.Localisation.LocalisedString.Load("PasswordManager_Task_", "Generate_Provisioning_Template_Save_File");
                // The template form runs inside the FileOk handler while the save dialog is still
                // open. The handler never sets e.Cancel, so the dialog closes once the form
                // returns. If the user cancels, FileOk is never raised and nothing is generated.
                saveFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(HandleFileOk);
                // The return value of ShowDialog is not checked, because all of the work happens
                // in the FileOk handler.
                saveFileDialog.ShowDialog(framework.DiscoveryLock);

            }
            catch(System.Exception ex)
            {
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

        #region Private Methods

        /// <summary>
        /// Invokes Generate Provisioning Template form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleFileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // The sender is the SaveFileDialog created in Activate, and FileName is the path
                // the user confirmed.
                SaveFileDialog saveFileDialog = sender as SaveFileDialog;
                string saveFilePath = saveFileDialog.FileName;

                // m_deployment and m_appGroupName are the values Activate stored just before
                // showing the dialog.
                GenerateProvisioningTemplateForm provTempForm = new GenerateProvisioningTemplateForm(m_deployment, saveFilePath, m_appGroupName);
                provTempForm.ShowDialog();
            }
            catch(System.Exception ex)
            {
                // Failures are reported here and not rethrown. e.Cancel stays false, so the save
                // dialog still closes.
                Helper.ProcessGeneralException(ex);

            }
            
        }

        #endregion Private Methods

        /// <summary>
        /// NonSerialized means these fields are null after the task object is serialized and
        /// restored. They are only valid from Activate until its save dialog closes.
        /// </summary>
        [NonSerialized]
        private IDeployment m_deployment;

        [NonSerialized]
        string m_appGroupName;
    }

}
