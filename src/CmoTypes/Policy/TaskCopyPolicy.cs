/*
 * Copies a single selected policy. The user confirms a proposed unique name in a CopyCmoForm, and
 * the tree is refreshed when the form reports a change. The descriptive properties tell the host
 * how to list the task: single selection only, no icons, an action task with priority 50. The
 * three-argument Activate always throws, so all work happens in the five-argument ICmiTask2
 * overload. That overload reads the first selected CMO as a PolicyCmo, wraps its name and GUID in
 * a PolicyData for the form, and rediscovers the parent of the selected path. The rediscovery runs
 * when the form sets RefreshTree, and also when the policy turns out to be missing.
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
    /// TaskCopyPolicy implements the ICmiTask interface to provide the means to perform an action on
    /// an MPM (managed) object that requires a simple copy of some sort.
    /// </summary>
    [Serializable()]
    class TaskCopyPolicy : ICmiTask2
    {
        #region ICmiTask Member Properties

 
        public string LocalisedName
        {
            get
            {
                return LocalisedString.Load("PasswordManager_Task_", "Copy_Policy");
            }
        }

        public string LocalisedDescription
        {
            get
            {
                return LocalisedString.Load("PasswordManager_Task_", "Copy_Policy_Description");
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
        /// Relative ordering value among the policy tasks: display properties 10, rename 30, delete
        /// 40, copy 50, edit 60.
        /// </summary>
        public int TaskPriority
        {
            get
            {
                return 50;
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
        /// Always throws; this task only works through the five-argument overload.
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
                // MultiSelectAllowed is false, so only the first entry is read; if it is not a
                // PolicyCmo, the as-cast yields null and the next line throws into the general
                // exception handler.
                PolicyCmo currentPolicyCMO = theCmos[0] as PolicyCmo;
                // The form works on this data object, built from the node's current name and GUID,
                // rather than on the tree node itself.
                PolicyData policyData = new PolicyData(currentPolicyCMO.Name, currentPolicyCMO.Guid);
          
                CopyCmoForm copyPolicyPropDialog = new CopyCmoForm();
                copyPolicyPropDialog.Text = LocalisedString.Load("PasswordManager_Task_", "Copy_Policy_Dialog_Caption") ;
                copyPolicyPropDialog.OriginalName = currentPolicyCMO.Name;
                // The proposed copy name comes from Utility.CreateUniqueName, given the original
                // name, the extension and the policy type; the user can edit it in the form.
                copyPolicyPropDialog.CopyName = Utility.CreateUniqueName(currentPolicyCMO.Name, extension, CmoTypeEnum.PM_POLICY);
                copyPolicyPropDialog.DataObject = policyData;
                copyPolicyPropDialog.ShowDialog(framework.DiscoveryLock);
                // The form sets RefreshTree when the tree needs to change. The parent path is
                // rediscovered because the copy appears as a sibling of the selected policy.
                if ( copyPolicyPropDialog.RefreshTree)
                {
                    framework.DiscoverCmoTree(Utility.GetParentPath(path));
                }

            }
            catch(EntityNotFoundException eNE)
            {
                // A policy missing from the store is reported by its exception id. The parent is
                // then rediscovered so that the stale node is dropped from the tree.
                Obrotro.PasswordManager.Admin.CommonUI.Helpers.Display.Error( eNE.ExceptionId) ;
                framework.DiscoverCmoTree(Utility.GetParentPath(path)); 
            }
            catch ( Exception exp )
            {
                // Any other failure is handed to the shared handler rather than thrown back to the
                // host.
                Helper.ProcessGeneralException(exp);
            }
            // Returns null on every path, whether the copy succeeded, was cancelled or failed.
            return null;
        }
        #endregion
    }
}
