/*
 * Adds a root action task that gets a template-management form from ADTCore for the current store
 * and shows it modally. If the form reports that an application was created from a template, the
 * task rediscovers the tree from its own path. Any exception in that sequence goes to the general
 * handler.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Drawing;
using Obrotro.PasswordManager.Admin.Utilities.Diagnostics;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.UI.Localisation;

namespace Obrotro.PasswordManager.UI.CmoTypes.PasswordManagerRoot
{
    [Serializable]
    class TaskManageTemplates : ICmiTask2
    {
        #region Constructor

        public TaskManageTemplates()
        {

        }

        #endregion

        #region ICmiTask Members

        public string LocalisedName
        {
            get { return LocalisedString.Load("PasswordManager_Task_", "Manage_Templates"); }
        }

        public string LocalisedDescription
        {
            get { return LocalisedString.Load("PasswordManager_Task_", "Manage_Templates_Description"); }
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
            get { return 70; }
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
                // ADTCore.ManageTemplates builds the form from ValueData.StoreInfo, the same value
                // the sync-point view uses as its sync type.
                ManageTemplateForm frmManageTemplate = ADTCore.ManageTemplates(ValueData.StoreInfo); ;
                // Shown without an owner window, and its dialog result is not read.
                frmManageTemplate.ShowDialog();

                // ApplicationCreatedFromTemplate decides the refresh, not the dialog result.
                // Closing the form with this flag unset leaves the tree as it was.
                if (frmManageTemplate.ApplicationCreatedFromTemplate)
                {
                    // Rediscovers from the task's own path, as the import task does.
                    framework.DiscoverCmoTree(path);
                }
            }
            catch (Exception ex)
            {
                // A failure in ADTCore, the form or the rediscovery ends here, and null is still
                // returned.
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
