/*
 * Deletes a single selected policy after confirmation in a DeleteCmoForm. Once deletion is
 * confirmed or the policy turns out to be missing, the tree is refreshed. The descriptive
 * properties tell the host how to list the task: single selection only, no icons, an action task
 * with priority 40. The three-argument Activate always throws, so the five-argument ICmiTask2
 * overload does the work. That overload reads the first selected CMO as a PolicyCmo, gives the
 * form a PolicyData built from its name and GUID plus a localised prompt and the object name, and
 * shows the form. When the form reports RefreshTree, the overload rediscovers the parent of the
 * selected path.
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
    /// TaskDeletePolicy implements the ICmiTask interface to provide the means to perform an action on
    /// an MPM (managed) object that requires confirmation before the user is allowed to continue.
    /// </summary>
    [Serializable()]
    class TaskDeletePolicy : ICmiTask2
    {
        #region ICmiTask Properties

        public string LocalisedName
        {
            get
            {
                return LocalisedString.Load("PasswordManager_Task_", "Delete_Policy");
            }
        }

        public string LocalisedDescription
        {
            get
            {
                return LocalisedString.Load("PasswordManager_Task_", "Delete_Policy_Description");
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
        /// Placed between rename (30) and copy (50) among the policy tasks.
        /// </summary>
        public int TaskPriority
        {
            get
            {
                return 40;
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
        /// Always throws; deletion runs only through the five-argument overload.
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
                // Single selection is enforced by MultiSelectAllowed, so only index 0 is read; a
                // non-policy entry becomes null and fails on the next use, landing in the general
                // handler.
                PolicyCmo currentPolicyCMO = theCmos[0] as PolicyCmo;
             
                DeleteCmoForm deletePolicyPropDialog = new DeleteCmoForm();
                deletePolicyPropDialog.Text = LocalisedString.Load("PasswordManager_Task_", "Delete_Policy_Dialog_Caption") ;
                // The data object carries the GUID as well as the name, so the form has the
                // policy's GUID as well as its display name.
                deletePolicyPropDialog.DataObject = new PolicyData(currentPolicyCMO.Name,currentPolicyCMO.Guid);
                deletePolicyPropDialog.Prompt = LocalisedString.Load("PasswordManager_Task_", "Delete_Policy_Prompt") ;
                // ObjectName is the display name shown to the user, separate from the data object.
                deletePolicyPropDialog.ObjectName =  currentPolicyCMO.Name;
                deletePolicyPropDialog.ShowDialog(framework.DiscoveryLock);
                // Rediscovering the parent path lists the folder again without the deleted policy;
                // nothing changes when the user cancels and RefreshTree stays false.
                if ( deletePolicyPropDialog.RefreshTree)
                {
                    framework.DiscoverCmoTree(Utility.GetParentPath(path));
                }

            }
            catch(EntityNotFoundException eNE)
            {
                // If the policy has already gone, its exception id is shown and the parent is
                // still rediscovered so the tree matches the store.
                Obrotro.PasswordManager.Admin.CommonUI.Helpers.Display.Error( eNE.ExceptionId) ;
                framework.DiscoverCmoTree(Utility.GetParentPath(path)); 
            }
            catch ( Exception exp )
            {
                // Other exceptions are handled centrally and never escape to the host.
                Helper.ProcessGeneralException(exp);
            }
            // The host always receives null.
            return null;
        }
        #endregion
    }
}
