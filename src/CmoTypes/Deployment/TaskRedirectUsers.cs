/*
 * Adds a single-selection action task to a deployment node. The task opens RedirectUsersForm for
 * the selected deployment. When that dialog is confirmed, it asks the framework to rediscover the
 * tree from the parent of the task's path. The metadata properties are fixed values. Only the
 * five-argument Activate does any work; the three-argument overload throws.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Drawing;
using Obrotro.PasswordManager.Admin.Utilities.Diagnostics;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.UI.Forms;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.UI.Localisation;
using Helper = Obrotro.PasswordManager.UI.Helpers.Helper;

namespace Obrotro.PasswordManager.UI.CmoTypes.Deployment
{
    [Serializable]
    class TaskRedirectUsers : ICmiTask2
    {
        #region Constructor

        public TaskRedirectUsers()
        {

        }

        #endregion

        #region ICmiTask Members

        public string LocalisedName
        {
            get { return LocalisedString.Load("PasswordManager_Task_", "RedirectUsers"); }
        }

        public string LocalisedDescription
        {
            get { return LocalisedString.Load("PasswordManager_Task_", "RedirectUsers_Description"); }
        }

        /// <summary>
        /// Declares single selection, which matches Activate reading only the first entry of
        /// theCmos.
        /// </summary>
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
            get { return 50; }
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

        /// <summary>
        /// Any call to this overload throws ApplicationException. The tree path and framework the
        /// task needs are only available through the ICmiTask2 overload below.
        /// </summary>
        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos)
        {
            throw new ApplicationException("This method should never be called");
        }

        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos, StringCollection path, ICmiFramework2 framework)
        {
            try
            {
                // If the first entry is not a DeploymentCmo, the as-cast yields null. Reading Name
                // on the next line then throws into the catch below, so no dialog appears.
                DeploymentCmo deploymentCmo = theCmos[0] as DeploymentCmo;

                RedirectUsersForm frmDialog = new RedirectUsersForm();
                frmDialog.DataObject = new DeploymentData(deploymentCmo.Name, deploymentCmo.Guid);

                // DiscoveryLock is passed as the dialog's owner window. Only an OK result triggers
                // rediscovery; cancelling or closing the dialog leaves the tree as it is.
                if (frmDialog.ShowDialog(framework.DiscoveryLock) == DialogResult.OK)
                {
                    framework.DiscoverCmoTree(Utility.GetParentPath(path));
                }
            }
            catch (Exception ex)
            {
                // Every exception ends here, including one from the form or from the rediscovery,
                // and the method still returns null.
                Helper.ProcessGeneralException(ex);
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
