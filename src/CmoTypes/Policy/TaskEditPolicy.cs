/*
 * Edits a single selected policy in an EditPolicyPropertyDialog. It is an action task with
 * priority 60 and allows single selection only. The three-argument Activate always throws, so the
 * five-argument ICmiTask2 overload does the work. That overload wraps the first selected policy's
 * name and GUID in a PolicyData and shows the dialog modally. On OK, it copies the dialog's
 * description into the PolicyCmo and tells the framework the node changed. Unlike copy, delete and
 * rename, a successful edit updates the existing node in place instead of rediscovering the tree,
 * so only the description shown for the node changes locally.
 */
using System;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.UI.Helpers;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.UI.Forms.PolicyWizard;
using Helper = Obrotro.PasswordManager.UI.Helpers.Helper;

namespace Obrotro.PasswordManager.UI.CmoTypes.Policy
{
    /// <summary>
    /// TaskEditPolicy implements the ICmiTask interface to provide the means to perform an action on
    /// an MPM (managed) object that requires certain types of input.
    /// </summary>
    [Serializable()]
    class TaskEditPolicy : ICmiTask2
    {
        #region ICmiTask Member Properties

 
        public string LocalisedName
        {
            get
            {
                return LocalisedString.Load("PasswordManager_Task_", "Edit_Policy");
            }
        }

        public string LocalisedDescription
        {
            get
            {
                return LocalisedString.Load("PasswordManager_Task_", "Edit_Policy_Description");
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
        /// The highest priority value among the policy tasks: display properties 10, rename 30,
        /// delete 40, copy 50.
        /// </summary>
        public int TaskPriority
        {
            get
            {
                return 60;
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
        /// Always throws; editing runs only through the five-argument overload.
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
                // Only index 0 is read because multi-selection is disallowed; a non-policy entry
                // becomes null and the next line throws into the general handler.
                PolicyCmo currentPolicyCMO = theCmos[0] as PolicyCmo;
                PolicyData policyData = new PolicyData(currentPolicyCMO.Name, currentPolicyCMO.Guid);

                // The dialog receives the PolicyData directly through its constructor, unlike the
                // copy, delete and rename forms, which receive it through a property.
                EditPolicyPropertyDialog editPolicyPropertyDialog = new Obrotro.PasswordManager.UI.Forms.PolicyWizard.EditPolicyPropertyDialog(policyData);

                // Shown without the framework's DiscoveryLock, unlike the other policy task
                // dialogs; only an OK result changes the node.
                if ( editPolicyPropertyDialog.ShowDialog()  == DialogResult.OK)
                {
                    // Only the description is copied back, because the node keeps its own copy for
                    // LocalisedDescription; the name is left untouched.
                    currentPolicyCMO.Description = editPolicyPropertyDialog.PolicyDescription;
                    // Reporting the change with the Common flag makes the framework aware the node
                    // changed, without the tree rediscovery the other tasks perform.
                    framework.NoteCmoChanged(currentPolicyCMO, NotificationFlags.Common);
                }
            }
            catch(EntityNotFoundException eNE)
            {
                // If the policy no longer exists, its exception id is shown and the parent path is
                // rediscovered to remove the stale node.
                Obrotro.PasswordManager.Admin.CommonUI.Helpers.Display.Error( eNE.ExceptionId) ;
                framework.DiscoverCmoTree(Utility.GetParentPath(path)); 
            }
            catch ( Exception exp )
            {
                // All other errors go to the shared handler, so Activate itself does not throw.
                Helper.ProcessGeneralException(exp);
            }
            return null;
        }
        #endregion
    }
}
