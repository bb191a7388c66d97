/*
 * Supplies a property task whose content is a SyncPointView built for the selected objects, with
 * its sync type set to ValueData.StoreInfo. All the work happens in CreateViewControl. The
 * five-argument Activate returns null without acting, and the three-argument one throws.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Drawing;
using Obrotro.PasswordManager.Admin.Utilities.Diagnostics;
using Obrotro.PasswordManager.UI.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.UI.Localisation;

namespace Obrotro.PasswordManager.UI.CmoTypes.Deployment
{
    [Serializable]
    class TaskViewLocalSyncPoint : ICmiTask2
    {
        #region Constructor

        public TaskViewLocalSyncPoint()
        {

        }

        #endregion 

        #region ICmiTask Members

        public string LocalisedName
        {
            get { return LocalisedString.Load("PasswordManager_Task_", "View_SyncPoint"); }
        }

        public string LocalisedDescription
        {
            get { return LocalisedString.Load("PasswordManager_Task_", "View_SyncPoint_Description"); }
        }

        public bool MultiSelectAllowed
        {
            get { return false; }
        }

        public Image SmallIcon
        {
            get { return null; }
        }

        public Image LargeIcon
        {
            get { return null; }
        }

        public bool CommonTask
        {
            get { return true; }
        }

        public int TaskPriority
        {
            get { return 20; }
        }

        public string MenuLocationLocalisedName
        {
            get { return ""; }
        }

        /// <summary>
        /// Unlike the action tasks beside it, this property task does its work in a non-null
        /// CreateViewControl result rather than in Activate.
        /// </summary>
        public TaskType TaskType
        {
            get { return TaskType.PropertyTask; }
        }

        public ICannedSearch SearchQuery
        {
            get { return null; }
        }

        public object SearchOperand
        {
            get { return null; }
        }

        public string MMCNewMenuName
        {
            get { return null; }
        }

        public UserControl CreateViewControl(ICmiExtension extension, CollectionOfICmo theCmos)
        {
            // A new view is created on every call; none is cached on the task.
            SyncPointView syncView = new SyncPointView();
            // Fixes which sync data the view shows. The setters below hand it the extension, the
            // selected objects and this task, so it can reach them later.
            syncView.SyncType = ValueData.StoreInfo;

            syncView.Extension = extension;
            syncView.Cmos = theCmos;
            syncView.Task = this;

            return syncView;
        }

        /// <summary>
        /// Throws on every call, as in the other tasks here.
        /// </summary>
        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos)
        {
            throw new ApplicationException("This method should never be called");
        }

        /// <summary>
        /// Returns null without doing anything; the task's output is the control from
        /// CreateViewControl.
        /// </summary>
        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos, StringCollection path, ICmiFramework2 framework)
        {
            return null;
        }

        public bool OpensInNewWindows
        {
            get { return false; }
        }

        #endregion
    }
}
