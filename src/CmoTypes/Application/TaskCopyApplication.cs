/*
 * Implements the copy task offered on a single selected application. The framework reads the fixed
 * properties to place and show the task, then calls the five-argument Activate. That overload
 * opens a modal copy dialog pre-filled with the original name and a suggested copy name. When the
 * dialog reports a change, it rediscovers the parent branch of the tree. The three-argument
 * Activate throws, so only the extended overload is expected to be called. Failures are shown to
 * the user and not rethrown, and Activate returns null on every path.
 */
using System;
using System.Collections.Specialized;
using Obrotro.CMI;
using Obrotro.CMI.CmiInterface;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.UI.Forms;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.UI.Localisation;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;
using Helper = Obrotro.PasswordManager.UI.Helpers.Helper;

namespace Obrotro.PasswordManager.UI.CmoTypes.Application
{
    /// <summary>
    /// This class manage the task CopyApplication
    /// </summary>
    [Serializable]
    internal class TaskCopyApplication : ICmiTask2
    {
        #region Public Properties

        /// <summary>
        /// LocalizedName Property
        /// </summary>
        public string LocalisedName
        {
            get { return LocalisedString.Load("PasswordManager_Task_", "Copy_Application"); }
        }


        /// <summary>
        /// LocalisedDescription Property
        /// </summary>
        public string LocalisedDescription
        {
            get { return LocalisedString.Load("PasswordManager_Task_", "Copy_Application_Description"); }
        }


        /// <summary>
        /// MultiSelectAllowed Property
        /// </summary>
        public bool MultiSelectAllowed
        {
            // With single selection and SingleCmoIndividualTask, theCmos holds the one selected
            // application, and Activate reads it at index 0.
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
            get { return 50; }
        }


        /// <summary>
        /// MenuLocationLocalisedName Property
        /// </summary>
        public string MenuLocationLocalisedName
        {
            get { return ""; }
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
            get { return null; }
        }


        /// <summary>
        /// SearchOperand Property
        /// </summary>
        public object SearchOperand
        {
            get { return null; }
        }


        /// <summary>
        /// MMCNewMenuName Property
        /// </summary>
        public string MMCNewMenuName
        {
            get { return null; }
        }


        /// <summary>
        /// CreateViewControl method implementation
        /// </summary>
        /// <param name="extension"></param>
        /// <param name="theCmos"></param>
        /// <returns></returns>
        public UserControl CreateViewControl(ICmiExtension extension, CollectionOfICmo theCmos)
        {
            // No result-pane view is supplied; this task works only through the dialog opened in
            // Activate.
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
            // This ApplicationException is not caught here, so it reaches whatever called this
            // overload.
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

                // The 'as' cast gives null when the selected object is not an ApplicationCmo. The
                // cmo.Name read below then throws NullReferenceException, which the general catch
                // reports.
                ApplicationCmo cmo = theCmos[0] as ApplicationCmo;

                CopyCmoForm copyFormTemp = new CopyCmoForm();
                copyFormTemp.Text = LocalisedString.Load("PasswordManager_Task_", "Copy_Application_Dialog_Caption");
                copyFormTemp.OriginalName = cmo.Name;
                // Utility.CreateUniqueName receives the original name, the extension and the
                // application type tag to produce the suggested copy name.
                copyFormTemp.CopyName = Utility.CreateUniqueName(cmo.Name, extension, CmoTypeEnum.PM_APPLICATION);
                // The dialog is handed an ApplicationData built from the original name only, so
                // the source application is identified by name.
                copyFormTemp.DataObject = new ApplicationData(cmo.Name);
                // The dialog is modal and owned by framework.DiscoveryLock, so the lines below run
                // only after it closes.
                copyFormTemp.ShowDialog(framework.DiscoveryLock);

                // The tree is rediscovered only when the dialog sets RefreshTree, so a cancelled
                // dialog leaves the tree untouched.
                if (copyFormTemp.RefreshTree)
                {
                    // Rediscovery starts at the parent path, so the new copy appears as a sibling
                    // of the original.
                    StringCollection parentPath = Utility.GetParentPath(path);
                    framework.DiscoverCmoTree(parentPath);
                }
            }
            catch (EntityNotFoundException nefe)
            {
                // When the entity is missing, the error id is shown and the parent branch is still
                // rediscovered, so the tree matches the stored entities again. An exception thrown
                // by this rediscovery is not caught.
                Display.Error(nefe.ExceptionId);
                StringCollection parentPath = Utility.GetParentPath(path);
                framework.DiscoverCmoTree(parentPath);
            }
            catch (System.Exception ex)
            {
                // Any other failure is reported by Helper.ProcessGeneralException, and the tree is
                // not refreshed.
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
