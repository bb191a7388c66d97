/*
 * Supplies the root's property task, which shows the extension-wide CmiExtension.DataContainer in
 * a PropertyView grid with all items expanded. Activate does nothing for this task; the content
 * comes entirely from CreateViewControl.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Drawing;
using Obrotro.PasswordManager.Admin.Utilities.Diagnostics;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.UI.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.UI.Localisation;

namespace Obrotro.PasswordManager.UI.CmoTypes.PasswordManagerRoot
{
    [Serializable]
    class TaskDisplayProperties : ICmiTask2
    {
        #region Constructor

        public TaskDisplayProperties()
        {

        }

        #endregion

        #region ICmiTask Members

        public string LocalisedName
        {
            get { return LocalisedString.Load("PasswordManager_Task_", "Display_Properties"); }
        }

        public string LocalisedDescription
        {
            get { return LocalisedString.Load("PasswordManager_Task_", "Display_Properties_Description"); }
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
            // The lowest priority value among the root tasks; export, import and templates all use
            // 70.
            get { return 10; }
        }

        public string MenuLocationLocalisedName
        {
            get { return ""; }
        }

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
            // A new view is built on every call, and each one is bound to the same static
            // DataContainer. Edits made in one view therefore change the object the other views
            // show.
            PropertyView view = new PropertyView();
            view.Extension = extension;
            view.Cmos = theCmos;
            view.Grid.SelectedObject = CmiExtension.DataContainer;    //Bind
            // Must follow the binding. PropertyGrid expands only the items it currently holds, and
            // before SelectedObject is set it holds none.
            view.Grid.ExpandAllGridItems();
            // The view also receives the extension, the selected objects and this task; none of
            // these changes what the grid is bound to.
            view.Task = this;

            return view;
        }

        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos)
        {
            throw new ApplicationException("This method should never be called");
        }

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
