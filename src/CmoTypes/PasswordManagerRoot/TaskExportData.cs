/*
 * Adds a root action task that opens the export wizard as a modal dialog and returns. It keeps no
 * state, ignores the wizard's result and triggers no tree rediscovery.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Drawing;
using Obrotro.PasswordManager.Admin.Utilities.Diagnostics;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.UI.Forms.DataTransportationWizard;
using Obrotro.PasswordManager.UI.Localisation;

namespace Obrotro.PasswordManager.UI.CmoTypes.PasswordManagerRoot
{
    [Serializable]
    class TaskExportData : ICmiTask2
    {
        #region Constructor

        public TaskExportData()
        {

        }

        #endregion

        #region ICmiTask Members

        public string LocalisedName
        {
            get { return LocalisedString.Load("PasswordManager_Task_", "Export_Data"); }
        }

        public string LocalisedDescription
        {
            get { return LocalisedString.Load("PasswordManager_Task_", "Export_Data_Description"); }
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
            // Shares the value 70 with the import and template tasks.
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

        /// <summary>
        /// Returns null, as this action task supplies no view of its own.
        /// </summary>
        public UserControl CreateViewControl(ICmiExtension extension, CollectionOfICmo theCmos)
        {
            return null;
        }

        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos)
        {
            throw new ApplicationException("This method should never be called");
        }

        /// <summary>
        /// Unlike the other action tasks here, this overload has no try/catch, so any exception
        /// from creating or showing the wizard reaches the caller. The path, framework and theCmos
        /// arguments are not used.
        /// </summary>
        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos, StringCollection path, ICmiFramework2 framework)
        {
            ExportDataWizard wizard = new ExportDataWizard();
            // Called with no owner window, whereas the import wizard is parented to
            // framework.DiscoveryLock. The dialog result is discarded.
            wizard.ShowDialog();

            return null;
        }

        public bool OpensInNewWindows
        {
            get { return false; }
        }

        #endregion
    }
}
