/*
 * Task on the application folder that opens the export-applications wizard. Activate ignores the
 * selection, path and framework, shows a new wizard modally and returns null once it closes,
 * without reading its result or refreshing the tree. The three-argument Activate throws on every
 * call, so only the five-argument overload does any work; the other members return fixed values.
 */
using System;
using System.Collections.Specialized;
using System.IO.IsolatedStorage;

using Obrotro.CDF;

using Obrotro.CMI;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib;
using Obrotro.CMI.CmiLib.Types;

namespace Obrotro.PasswordManager.UI.CmoTypes.ApplicationFolder
{
    [Serializable]
    class TaskExportApplications : ICmiTask2
    {
        #region Public Constructors

        public TaskExportApplications()
        {
        }

        #endregion

        #region Implementation of ICmiTask

        public string LocalisedName
        {
            get
            {
                return Localisation.LocalisedString.Load("PasswordManager_Task_", "ExportApplications");
            }
        }

        public string LocalisedDescription
        {
            get
            {
                return Localisation.LocalisedString.Load("PasswordManager_Task_", "ExportApplications_Description");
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
                // Relative sort key among tasks; TaskNewApplication on the same folder returns 14.
                return 13;// this indicates the sorting position of this task in the set of tasks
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
            // Throws on every call; all the work is in the five-argument overload.
            throw new ApplicationException("This method should never be called");
        }


        public ICmiTask Activate(object context, ICmiExtension extension,CollectionOfICmo theCmos, StringCollection path, ICmiFramework2 framework)
        {
            // A new wizard is built on each activation, so no state carries over from one export
            // to the next.
            UI.Forms.DataTransportationWizard.ExportApplicationsWizard wizard = new UI.Forms.DataTransportationWizard.ExportApplicationsWizard  ();

            // The DialogResult is discarded and nothing is rediscovered afterwards, whatever the
            // user did in the wizard.
            wizard .ShowDialog ();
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
    }
}
