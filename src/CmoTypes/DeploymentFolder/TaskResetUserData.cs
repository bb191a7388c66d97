/*
 * Resets one user's data through the provisioning service of that user's deployment. Activate
 * rejects the SyncTypes.NOVELL synchronization type and lets the administrator pick a user. It
 * then resolves that user's stored location and, from it, the user's deployment, showing a wait
 * cursor during the lookups. Known lookup failures become specific messages, and the deployment
 * must exist, not be retired, and have provisioning enabled. After a confirmation dialog, the
 * final form receives the user's FQDN name and the deployment's provisioning service and port.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.SyncPointClient.Exceptions;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI.Forms;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;
using Helper = Obrotro.PasswordManager.UI.Helpers.Helper;

namespace Obrotro.PasswordManager.UI.CmoTypes.DeploymentFolder {

    [Serializable]
    class TaskResetUserData : ICmiTask2 {

        public TaskResetUserData() {
        }

        public string LocalisedName {
            get {
                return Localisation.LocalisedString.Load("PasswordManager_Task_", "Reset_Userdata");
            }
        }

        public string LocalisedDescription {
            get {
                return Localisation.LocalisedString.Load("PasswordManager_Task_", "Reset_Userdata_Description");
            }
        }

        public bool MultiSelectAllowed {
            get {
                return false;
            }
        }

        public System.Drawing.Image SmallIcon {
            get {
                return null;
            }
        }

        public System.Drawing.Image LargeIcon {
            get {
                return null;
            }
        }

        public bool CommonTask {
            get {
                return false;
            }
        }

        public int TaskPriority {
            get {
                return 300;
            }
        }

        public string MenuLocationLocalisedName {
            get {
                return "";
            }
        }

        public TaskType TaskType {
            get {
                return TaskType.SelectionTask;
            }
        }

        public ICannedSearch SearchQuery {
            get {
                return null;
            }
        }

        public object SearchOperand {
            get {
                return null;
            }
        }

        public string MMCNewMenuName {
            get {
                return null;
            }
        }

        public UserControl CreateViewControl(ICmiExtension extension, CollectionOfICmo theCmos) {
            return null;
        }

        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos) {
            throw new ApplicationException("This method should never be called");
        }

        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos, StringCollection path, ICmiFramework2 framework) {
            // If the current connection details are Novell no action is taken as this feature is not supported for Novell
            if (CmiExtension.DataContainer.SynchronizationType.Type == SyncTypes.NOVELL)
            {
                Admin.CommonUI.Helpers.Display.Error("FeatureNotSupportedOnNovell");
                return null;
            }

            MSObjectPicker msPicker = new MSObjectPicker();
            // Declared outside the try block so the checks after it can use the lookup results.
            IDeployment deployment = null;
            User userInfo = null;
            try
            {
                // IntPtr.Zero is passed as the picker's window-handle argument, and the store
                // comes from ValueData.StoreInfo.
                userInfo = msPicker.SelectUser(Admin.CommonUI.Data.ValueData.StoreInfo, IntPtr.Zero);
                if (userInfo == null)
                {
                    // User cancelled.
                    return null;
                }
                // Set after the cancel check. The finally block still restores the default cursor
                // on every exit from the try block, including the returns inside it and in the
                // catch blocks.
                Cursor.Current = Cursors.WaitCursor;
                UserLocationManager userLocationManager = new UserLocationManager();
                // The user's AD location path finds the stored user record, and that record is
                // then used to look up the deployment.
                IUserLocation selectedUser = userLocationManager.ReadUserByLocationPath(Admin.CommonUI.Data.ValueData.StoreInfo, userInfo.ADLocation.PathName);
                DeploymentManager depManager = new DeploymentManager();
                deployment = depManager.ReadDeploymentByUser(Admin.CommonUI.Data.ValueData.StoreInfo, selectedUser);
            }
            catch (SPDeploymentNotFoundException)
            {
                Display.Error("DeploymentNotFound");
                return null;
            }
            catch (SPInvalidRefException)
            {
                // SPInvalidRefException and SPLocationNotFoundException both lead to the same
                // InvalidUser message.
                Display.Error("InvalidUser");
                return null;
            }
            catch (SPLocationNotFoundException)
            {
                Display.Error("InvalidUser");
                return null;
            }
            catch (Exception ex)
            {
                // Any other failure goes to the shared handler and ends the task.
                Helper.ProcessGeneralException(ex);
                return null;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            // The lookup can also return null without throwing; that case shows the same message
            // as SPDeploymentNotFoundException.
            if (deployment == null)
            {
                Display.Error("DeploymentNotFound");
                return null;
            }
            if (deployment.IsRetired)
            {
                Display.Error("DeploymentRetired");
                return null;
            }

            // Shown as a warning rather than an error, and the task stops here.
            if (!deployment.EnableProvisioningService)
            {
                Display.Warning("ProvisionDisabled");
                return null;
            }

            ResetWarningCmoForm warning = new ResetWarningCmoForm();
            // Nothing further happens unless the warning dialog returns OK.
            if (warning.ShowDialog() == DialogResult.OK)
            {
                // userInfo cannot be null here, because a null pick returned earlier.
                UI.Forms.ProvisioningWizard.ResetUserFinalForm final = new UI.Forms.ProvisioningWizard.ResetUserFinalForm(userInfo.FqdnName, deployment.ProvisioningServiceAndPort);
                final.ShowDialog();
            }

            return null;
        }

        public bool OpensInNewWindows {
            get {
                return false;
            }
        }
    }
}
