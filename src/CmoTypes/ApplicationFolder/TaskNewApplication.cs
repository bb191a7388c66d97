/*
 * Task on the application folder that runs the create-application wizard against the current
 * store. Activate gets the wizard from ADTCore for ValueData.StoreInfo and shows it modally, with
 * the framework's discovery lock as owner. On OK it rediscovers the tree at the folder's own path.
 * A null wizard or any other dialog result leaves the tree untouched, and Activate catches no
 * exceptions.
 */
using System;
using System.Collections.Specialized;
using System.IO.IsolatedStorage;
using System.Windows.Forms;

using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.Admin.CommonUI.Data;

using Obrotro.CDF;

using Obrotro.CMI;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib;
using Obrotro.CMI.CmiLib.Types;

namespace Obrotro.PasswordManager.UI.CmoTypes.ApplicationFolder
{
    #region TaskNewApplication

    [Serializable]
    class TaskNewApplication : ICmiTask2
    {
        #region Public Constructors

        public TaskNewApplication()
        {
        }

        #endregion


        #region Members

        #region Implementation of ICmiTask

        public string LocalisedName
        {
            get
            {
                return Localisation.LocalisedString.Load("PasswordManager_Task_", "New_Application");
            }
        }

        public string LocalisedDescription
        {
            get
            {
                return Localisation.LocalisedString.Load("PasswordManager_Task_", "New_Application_Description");
            }
        }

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
                // Sort key among tasks; TaskExportApplications on the same folder returns 13.
                return 14;// this indicates the sorting position of this task in the set of tasks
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
                return TaskType.Dialog;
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


        public System.Windows.Forms.UserControl CreateViewControl(ICmiExtension extension, CollectionOfICmo theCmos)
        {
            return null;
        }


        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos)
        {
            // Throws on every call; only the five-argument overload runs the wizard.
            throw new ApplicationException("This method should never be called");
        }


        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos, StringCollection path, ICmiFramework2 framework)
        {
            // The wizard is created for the store described by ValueData.StoreInfo, so that value
            // must be set before this task is used.
            Obrotro.PasswordManager.Admin.CommonUI.AppDefinitionWizard wizard = Obrotro.PasswordManager.Admin.CommonUI.ADTCore.GetCreateApplicationWizard(ValueData.StoreInfo);

            // When no wizard is returned, Activate does nothing and returns null.
            if (wizard != null)
            {
                // DiscoveryLock is passed as the dialog owner, so the wizard is modal to it.
                if (wizard.ShowDialog(framework.DiscoveryLock) == DialogResult.OK)
                {
                    // path is the folder itself, not its parent, so discovery restarts from the
                    // node the task was invoked on.
                    framework.DiscoverCmoTree(path);
                }
            }
            // Returns null whether or not an application was created.
            return null;
        }


        public bool OpensInNewWindows
        {
            get
            {
                return false;
            }
        }

        #endregion

        #endregion
    }

    #endregion
}
