/*
 * Renames a single selected policy through a RenameCmoForm that starts with the current name
 * filled in. It is an action task with priority 30 and allows single selection only. The
 * three-argument Activate always throws, so the five-argument ICmiTask2 overload does the work.
 * That overload gives the form a PolicyData made from the policy's name and GUID and shows it.
 * When the form sets RefreshTree, it first rediscovers the parent of the selected path and then
 * calls RenameCmo on the node with the form's NewName. A missing policy is reported and triggers
 * the same parent rediscovery, and any other failure goes to the shared handler.
 */
using System;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI.Forms;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.UI.DataObject;
using Helper = Obrotro.PasswordManager.UI.Helpers.Helper;

namespace Obrotro.PasswordManager.UI.CmoTypes.Policy
{
    /// <summary>
    /// TaskRenamePolicy implements the ICmiTask interface to provide the means to perform an action on
    /// an MPM (managed) object that requires input by the user and which may return a new name
    /// for the object.
    /// </summary>
    [Serializable()]
    class TaskRenamePolicy : ICmiTask2
    {
        #region ICmiTask Member Properties

        public string LocalisedName
        {
            get
            {
                return LocalisedString.Load("PasswordManager_Task_", "Rename_Policy");
            }
        }

        public string LocalisedDescription
        {
            get
            {
                return LocalisedString.Load("PasswordManager_Task_", "Rename_Policy_Description");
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

        /// <summary>
        /// Below delete (40), copy (50) and edit (60), and above display properties (10).
        /// </summary>
        public int TaskPriority
        {
            get
            {
                return 30;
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
                return TaskType.Action;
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

        #endregion
                #region Public Methods and Operators

        public UserControl CreateViewControl(ICmiExtension extension, CollectionOfICmo theCmos)
        {
            return null;
        }

        #endregion
        #region ICmiTask Members
        /// <summary>
        /// Always throws; renaming happens in the five-argument overload.
        /// </summary>
        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos)
        {
            throw new  ApplicationException("This method should never be called");
        }

        #endregion

        #region ICmiTask2 Properties
        public bool OpensInNewWindows
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region ICmiTask2 Members
        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos, System.Collections.Specialized.StringCollection path, ICmiFramework2 framework)
        {
            try
            {
                // Reads only the first selection; a non-policy entry yields null and is caught by
                // the general handler when the next property access fails.
                PolicyCmo currentPolicyCMO = theCmos[0] as PolicyCmo;
             
                RenameCmoForm renamePolicyPropDialog = new RenameCmoForm();
                renamePolicyPropDialog.Text = LocalisedString.Load("PasswordManager_Task_", "Rename_Policy_Dialog_Caption") ;
                // NewName starts as the current name, so the form opens with the existing name
                // filled in; after the dialog it holds the name the user chose.
                renamePolicyPropDialog.NewName = currentPolicyCMO.Name;
                // The data object is built from the name before any edit, while NewName may change
                // during the dialog.
                renamePolicyPropDialog.DataObject = new PolicyData(currentPolicyCMO.Name,currentPolicyCMO.Guid);
                renamePolicyPropDialog.ShowDialog(framework.DiscoveryLock);
                // RefreshTree set by the form signals that the tree must change; when it stays
                // false, nothing is rediscovered and the node keeps its name.
                if ( renamePolicyPropDialog.RefreshTree)
                {
                    // The parent is rediscovered before RenameCmo is called, and both receive the
                    // same selected path.
                    framework.DiscoverCmoTree(Utility.GetParentPath(path));
                    // RenameCmo receives the selected path, the framework and the name read back
                    // from the form after it closed.
                    currentPolicyCMO.RenameCmo(path, framework, renamePolicyPropDialog.NewName);
                }

            }
            catch(EntityNotFoundException eNE)
            {
                // If the policy disappeared, the error is shown by exception id and the parent is
                // rediscovered so the tree drops it.
                Obrotro.PasswordManager.Admin.CommonUI.Helpers.Display.Error( eNE.ExceptionId) ;
                framework.DiscoverCmoTree(Utility.GetParentPath(path)); 
            }
            catch ( Exception exp )
            {
                // Any other exception is absorbed here and Activate still returns null.
                Helper.ProcessGeneralException(exp);
            }
            return null;
        }
        #endregion
    }
}
