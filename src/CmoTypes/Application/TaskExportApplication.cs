/*
 * Exports one selected application to an XML file the user chooses. Activate takes the first
 * selected object as an ApplicationCmo and asks for a target path through a save dialog. It then
 * re-reads the application from the store by name, wraps it in a one-entry application list and
 * serializes that list to the chosen file. Cancelling the dialog writes nothing. A missing
 * application is reported and triggers rediscovery from the parent path, and any other failure
 * goes to the general exception handler; the remaining members return fixed values for the task
 * interface.
 */
using System;
using System.Collections.Specialized;
using System.IO.IsolatedStorage;
using System.Windows.Forms;

using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.Admin.BusinessLayer;

using Obrotro.CDF;

using Obrotro.CMI;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib;
using Obrotro.CMI.CmiLib.Types;

using Obrotro.PasswordManager.UI.Helpers;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;
using Helper = Obrotro.PasswordManager.UI.Helpers.Helper;

namespace Obrotro.PasswordManager.UI.CmoTypes.Application
{
    [Serializable]
    class TaskExportApplication : ICmiTask2
    {
        #region Public Constructors

        public TaskExportApplication()
        {
        }

        #endregion

        #region Implementation of ICmiTask

        public string LocalisedName
        {
            get
            {
                return Localisation.LocalisedString.Load("PasswordManager_Task_", "ExportApplication");
            }
        }

        public string LocalisedDescription
        {
            get
            {
                return Localisation.LocalisedString.Load("PasswordManager_Task_", "ExportApplication_Description");
            }
        }

        /// <summary>
        /// Single selection only, which fits Activate reading just theCmos[0].
        /// </summary>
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
                return 19;// this indicates the sorting position of this task in the set of tasks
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
            // Throws on every call; only the five-argument overload below performs the export.
            throw new ApplicationException("This method should never be called");
        }


        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos, StringCollection path, ICmiFramework2 framework)
        {

            try
            {
                // Only the first selected object is used; the as-cast yields null for anything
                // that is not an ApplicationCmo.
                ApplicationCmo Application = theCmos[0] as ApplicationCmo;
                
                SaveFileDialog saveFile = new SaveFileDialog();
                saveFile.DefaultExt = "xml";
                saveFile.Filter = Localisation.LocalisedString.Load("PasswordManager_FileFilter_", "XmlOnly");
                // OverwritePrompt makes the dialog ask before replacing an existing file, and
                // DefaultExt adds .xml when the user types a name without an extension.
                saveFile.OverwritePrompt = true;
                saveFile.Title = Localisation.LocalisedString.Load("PasswordManager_Task_", "ExportApplication");

                // Any result other than OK, such as Cancel, skips the export, and Activate just
                // returns null.
                if (saveFile.ShowDialog() == DialogResult.OK)
                {
                    IDataStoreObjectsManager dsm = new DataStoreObjectsManager();
                    IDataStoreObjects dso = new DataStoreObjects();
                    dso.ApplicationList = new ApplicationList();
                    // The application is read again from the store by its name rather than taken
                    // from the tree node, so the file holds the stored data.
                    dso.ApplicationList.Add(new ApplicationManager().ReadApplicationByName(ValueData.StoreInfo, Application.Name, false));
                    
                    dsm.SerializeToFile(dso, saveFile.FileName);
                }
            }
            catch (EntityNotFoundException e)
            {
                // The application could not be resolved: the error is shown by its id, and
                // discovery restarts from the parent of path.
                Display.Error(e.ExceptionId);
                framework.DiscoverCmoTree(Utility.GetParentPath(path));
            }
            catch (Exception e)
            {
                // Every other exception, including one from writing the file, goes to the shared
                // handler, and the tree is not refreshed.
                Helper.ProcessGeneralException(e);
            }

            // Returns null on every path, whether the export ran, was cancelled or failed.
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
