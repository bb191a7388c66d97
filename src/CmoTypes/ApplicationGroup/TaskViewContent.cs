/*
 * Supplies the result-pane view for a selected application group; Activate does nothing.
 * CreateViewControl builds the view and loads the group's data through its deployment path. It
 * then finds the group's policy and each member application among the tree's objects, using
 * identifiers of the form type tag, colon, guid. A missing policy or missing applications are
 * reported to the user, but the view is still returned with whatever was found. Any failure leaves
 * the view partly filled, never null.
 */
using System;
using Obrotro.CMI;
using Obrotro.CMI.CmiInterface;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.UI.Forms;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using System.Collections.Specialized;
using Obrotro.PasswordManager.UI.CmoTypes.Policy;
using Obrotro.PasswordManager.UI.CmoTypes.Application;
using Obrotro.PasswordManager.UI.Localisation;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;
using Helper = Obrotro.PasswordManager.UI.Helpers.Helper;

namespace Obrotro.PasswordManager.UI.CmoTypes.ApplicationGroup
{
    /// <summary>
    /// This class manage the task ViewContent
    /// </summary>
    [Serializable]
    internal class TaskViewContent : ICmiTask2
    {
        #region Public Properties

        /// <summary>
        /// LocalisedName Property
        /// </summary>
        public string LocalisedName
        {
            get { return LocalisedString.Load("PasswordManager_Task_", "View_Content"); }
        }


        /// <summary>
        /// LocalisedDescription Property
        /// </summary>
        public string LocalisedDescription
        {
            get { return LocalisedString.Load("PasswordManager_Task_", "View_Content_Description"); }
        }


        /// <summary>
        /// MultiSelectAllowed Property
        /// </summary>
        public bool MultiSelectAllowed
        {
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
            // The priority is int.MaxValue, the largest possible value and above every other task
            // priority in these files.
            get{return int.MaxValue;}
        }


        /// <summary>
        /// MenuLocationLocalisedName Property
        /// </summary>
        public string MenuLocationLocalisedName
        {
            get{return "";}
        }


        /// <summary>
        /// TaskType Property
        /// </summary>
        public Obrotro.CMI.CmiInterface.TaskType TaskType
        {
            // Unlike the other tasks here, this one is AllCmoTask rather than
            // SingleCmoIndividualTask.
            get{return TaskType.AllCmoTask;}
        }


        /// <summary>
        /// SearchQuery Property
        /// </summary>
        public ICannedSearch SearchQuery
        {
            get{return null;}
        }


        /// <summary>
        /// SearchOperand Property
        /// </summary>
        public object SearchOperand
        {
            get{return null;}
        }


        /// <summary>
        /// MMCNewMenuName Property
        /// </summary>
        public string MMCNewMenuName
        {
            get{return null;}
        }


        /// <summary>
        /// Show the content for ApplicationGroup.
        /// ApplicationGroupContentView will be displayed as result pane.
        /// </summary>
        /// <param name="extension"></param>
        /// <param name="theCmos"></param>
        /// <returns></returns>
        public UserControl CreateViewControl(ICmiExtension extension, CollectionOfICmo theCmos)
        {
            // The view is created before the try block, so it is returned even when a later step
            // throws. Properties set before the failure stay set.
            ApplicationGroupContentView applicationGroupContentView = new ApplicationGroupContentView();
            try
            {
                // A selection of another type casts to null, and the cmo use below then throws
                // into a catch block.
                ApplicationGroupCmo cmo = theCmos[0] as ApplicationGroupCmo;
                applicationGroupContentView.Extension = extension;
                applicationGroupContentView.Cmos = theCmos;
                applicationGroupContentView.Task = this;
                // There is no tree path in this method, so the deployment path is asked of the
                // extension. That requires the extension to be a CmiExtension; otherwise the cast
                // throws InvalidCastException, which the general catch reports.
                string deploymentPath = ((CmiExtension)extension).GetDeploymentPathForApplicationGroup(cmo);
                // Unlike the rename and template tasks, the data object is built without a
                // resolved deployment object.
                AppGroupData dataObject = new AppGroupData(cmo.Name, cmo.Guid, deploymentPath);
                // The policy identifier is built like ApplicationCmo.GlobalObjectIdentifier, but
                // with the PM_POLICY tag and the group's PolicyGuid.
                string policyCmoGui = CmoTypeEnum.PM_POLICY + ":" + dataObject.AppGroup.PolicyGuid;
                PolicyCmo policyCmo = ((CmiExtension)extension).FindCmoByGuid(policyCmoGui) as PolicyCmo;
                // The policy is assigned even when the lookup fails, so the view receives null in
                // that case.
                applicationGroupContentView.Policy = policyCmo;
                if (null == policyCmo) 
                {
                    Display.Error("PolicyNotFound");
                }
                
                applicationGroupContentView.IsPasswordSharing = dataObject.AppGroup.IsPasswordSharing;

                bool applicationCmoNotFound = false;
                // The keys are ApplicationCmo objects and the values are each member's
                // EnableBulkAdd flag. If the same key object is added twice, Add throws
                // ArgumentException, the general catch reports it, and Applications is never
                // assigned.
                HybridDictionary applications = new HybridDictionary();

                foreach (IAppGroupApplication appGroupApp in dataObject.AppGroup.Applications)
                {
                    // This identifier must match ApplicationCmo.GlobalObjectIdentifier for the
                    // lookup to succeed.
                    string applicationCmoGiud = CmoTypeEnum.PM_APPLICATION + ":" + appGroupApp.ApplicationGuid;
                    ApplicationCmo applicationCmo = ((CmiExtension)extension).FindCmoByGuid(applicationCmoGiud) as ApplicationCmo;
                    if (null != applicationCmo)
                    {
                        applications.Add(applicationCmo, appGroupApp.EnableBulkAdd);
                    }
                    else
                    {
                        // A missing application is skipped and only flagged, so one message covers
                        // all misses. For example, with three members of which two are found, the
                        // view gets two entries and the user sees one error.
                        applicationCmoNotFound = true;
                    }
                }
                
                if (applicationCmoNotFound)
                {
                    Display.Error("ApplicationDefinitionsNotFound");
                }

                // The dictionary is assigned only after the loop finishes, so an exception inside
                // the loop leaves the view's Applications unset.
                applicationGroupContentView.Applications = applications;
            }
            catch (EntityNotFoundException nefe)
            {
                // A missing entity shows its error id, and the partly filled view is still
                // returned below.
                Display.Error(nefe.ExceptionId);
            }
            catch(System.Exception ex)
            {
                Helper.ProcessGeneralException(ex);

            }
            
            return applicationGroupContentView;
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
            // This overload does nothing and returns null; the task's content is produced by
            // CreateViewControl.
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
