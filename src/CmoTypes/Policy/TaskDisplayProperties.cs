/*
 * Shows a single policy's properties in a view control instead of a dialog. It is the
 * Properties-type task for policies, with priority 10, and it allows single selection only.
 * CreateViewControl builds a PropertyView, links it to the extension, the selection and this task,
 * and sets its grid's selected object to a PolicyData made from the first selected policy's name
 * and GUID. The three-argument Activate always throws, and the five-argument Activate does nothing
 * and returns null, so CreateViewControl is this task's only working entry point.
 */
using System;
using Obrotro.CMI.CmiInterface;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.UI.Forms;
using Obrotro.PasswordManager.UI.DataObject;

namespace Obrotro.PasswordManager.UI.CmoTypes.Policy
{
    /// <summary>
    /// TaskDisplayProperties implements the ICmiTask interface to provide the means to perform an action on
    /// an MPM (managed) object that displays one or more properties for the specified object.
    /// </summary>
    [Serializable()]
    class TaskDisplayProperties : ICmiTask2 
    {
        #region ICmiTask Member Properties

     
        public string LocalisedName
        {
            get
            {
                return LocalisedString.Load("PasswordManager_Task_", "Display_Properties");
            }
        }

        public string LocalisedDescription
        {
            get
            {
                return LocalisedString.Load("PasswordManager_Task_", "Display_Properties_Description");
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
        /// The lowest priority value among the policy tasks: rename 30, delete 40, copy 50, edit
        /// 60.
        /// </summary>
        public int TaskPriority
        {
            get
            {
                return 10;
            }
        }

        public string MenuLocationLocalisedName
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// The only policy task that returns Properties rather than Action, matching its use of
        /// CreateViewControl instead of Activate.
        /// </summary>
        public TaskType TaskType
        {
            get
            {
                return TaskType.Properties;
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

        #region ICmiTask Members
        #region Public Methods and Operators

        /// <summary>
        /// The view is created before the try block, so the method always returns a PropertyView.
        /// After a failure, the view comes back without the later settings applied.
        /// </summary>
        public UserControl CreateViewControl(ICmiExtension extension, CollectionOfICmo theCmos)
        {
            PropertyView propertyView = new PropertyView();

            try
            {

                // Only the first selected CMO is used; if it is not a PolicyCmo, the cast gives
                // null, the grid assignment throws, and the general handler takes over.
                PolicyCmo policyCMO = theCmos[0] as PolicyCmo;
                propertyView.Extension = extension;
                propertyView.Cmos = theCmos;
                // Passing this task lets the view know which task produced it.
                propertyView.Task = this;
                // The property grid edits a PolicyData built from the name and GUID, not the tree
                // node itself.
                propertyView.Grid.SelectedObject = new PolicyData(policyCMO.Name ,  policyCMO.Guid);
            }
            catch(EntityNotFoundException eNE)
            {
                // A missing policy is reported by its exception id, and the partly filled view is
                // still returned.
                Obrotro.PasswordManager.Admin.CommonUI.Helpers.Display.Error( eNE.ExceptionId) ;
            }
            catch ( Exception exp )
            {
                Helper.ProcessGeneralException(exp);
            }

            return propertyView;
        }

        #endregion
        /// <summary>
        /// Always throws; this task works through CreateViewControl.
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
            // Deliberately inert: returns null without touching the selection or the framework.
            return null;
        }
        #endregion
    }
}
