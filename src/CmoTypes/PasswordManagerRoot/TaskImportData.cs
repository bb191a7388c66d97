/*
 * Adds a root action task that runs the import wizard modally. When the wizard finishes with OK,
 * the task asks the framework to rediscover the tree from the task's own path. It records the
 * framework and path of the latest activation in NonSerialized fields, and routes any failure to
 * the general exception handler.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Drawing;
using Obrotro.PasswordManager.Admin.Utilities.Diagnostics;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.UI.Forms;
using Obrotro.PasswordManager.UI.Forms.DataTransportationWizard;
using Obrotro.PasswordManager.UI.Localisation;

namespace Obrotro.PasswordManager.UI.CmoTypes.PasswordManagerRoot
{
    [Serializable]
    class TaskImportData : ICmiTask2
    {
        #region Private Members
        // Reference to the framework that this task was started with.
        [NonSerialized]
        private ICmiFramework2 m_framework;

        // Tree path associated with this task.
        [NonSerialized]
        private StringCollection m_path;

        #endregion

        #region Constructor

        public TaskImportData()
        {

        }

        #endregion

        #region ICmiTask Members

        public string LocalisedName
        {
            get { return LocalisedString.Load("PasswordManager_Task_", "Import_Data"); }
        }

        public string LocalisedDescription
        {
            get { return LocalisedString.Load("PasswordManager_Task_", "Import_Data_Description"); }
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
                // Both fields are overwritten on every activation. As NonSerialized fields they
                // are null in a deserialized copy until Activate runs again. The instance in
                // RootCmoType's shared list keeps the values from its latest activation.
                m_framework = framework;
                m_path = path;

                ImportDataWizard wizard = new ImportDataWizard();
                // Parented to framework.DiscoveryLock. A null framework makes this line throw into
                // the catch below, after the fields have already been assigned.
                wizard.ShowDialog(framework.DiscoveryLock);

                // Reads the form's DialogResult property after the dialog closes; this is the same
                // value ShowDialog returns.
                if (wizard.DialogResult == DialogResult.OK)
                {
                    // Uses the path itself, not its parent as the deployment tasks do, so
                    // rediscovery starts at this node.
                    framework.DiscoverCmoTree(path);
                }
            }
            catch (Exception ex)
            {
                // The method returns null whether the import succeeded, was cancelled or failed.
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
