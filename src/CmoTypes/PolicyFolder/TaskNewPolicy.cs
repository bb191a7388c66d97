/*
 * Creates a new policy from the folder node by running NewPolicyWizard modally and rediscovering
 * the selected path when the wizard finishes with OK. It is an action task with priority 14 and
 * allows single selection only, with no icons or view control. The three-argument Activate always
 * throws, so only the five-argument ICmiTask2 overload does work, and it ignores the selected
 * CMOs. Unlike the policy tasks, this Activate has no try/catch, so any exception from the wizard
 * or from rediscovery propagates to the caller.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.UI.Forms.PolicyWizard;

namespace Obrotro.PasswordManager.UI.CmoTypes.PolicyFolder
{
    /// <summary>
    /// Implementation of an MPM New Policy ICmiTask.  This ICmiTask allows the user to create a new policy from the
    /// Password Manager scope tree node.
    /// </summary>
    [Serializable()]
    class TaskNewPolicy : ICmiTask2
    {
        #region ICmiTask Member Properties

    
        public string LocalisedName
        {
            get
            {
                return LocalisedString.Load("PasswordManager_Task_", "New_Policy");
            }
        }

        public string LocalisedDescription
        {
            get
            {
                return LocalisedString.Load("PasswordManager_Task_", "New_Policy_Description");
            }
        }

        public bool MultiSelectAllowed
        {
            get
            {
                return false;
            }
        }

        public Image SmallIcon
        {
            get
            {
                return null;
            }
        }

        public Image LargeIcon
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
        /// A fixed ordering value for the folder's only task; the policy tasks use 10 to 60.
        /// </summary>
        public int TaskPriority
        {
            get
            {
                return 14;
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
        /// Always throws; the framework's five-argument overload is the one that runs the wizard.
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

        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos, System.Collections.Specialized.StringCollection path, ICmiFramework2 framework)
        {
            // The wizard needs no selection data, so theCmos and context go unused.
            NewPolicyWizard wizard = new NewPolicyWizard();
            wizard.ShowDialog();

            // Only an OK result triggers rediscovery; cancelling leaves the tree as it was.
            if (wizard.DialogResult == DialogResult.OK)
            {
                // The selected path itself is rediscovered, not its parent, because the selected
                // node here is the folder that will contain the new policy.
                framework.DiscoverCmoTree(path);
            }

            // Returns null whether or not a policy was created.
            return null;
        }
    }
}
