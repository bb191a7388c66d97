/*
 * Defines the tree node for an application group, its singleton type descriptor, and the delete
 * and edit tasks attached to it. ApplicationGroupCmo keeps the name, GUID and description given to
 * its constructor. ApplicationGroupCmoType builds its task list once and resolves back to the same
 * instance after serialization. Both tasks take the first selected group and treat the path entry
 * just above it as the deployment's GUID path. They stop on a retired deployment and otherwise
 * pass an AppGroupData built from these values to a dialog. Afterwards delete rediscovers the
 * parent path, while edit copies the new description into the node and notifies the framework.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;

using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;

using Obrotro.CDF;

using Obrotro.CMI;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib;
using Obrotro.CMI.CmiLib.Types;

using Obrotro.PasswordManager.UI.CmoTypes;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.UI.Forms;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI.Localisation;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;
using Helper = Obrotro.PasswordManager.UI.Helpers.Helper;

namespace Obrotro.PasswordManager.UI.CmoTypes.ApplicationGroup
{
    #region ApplicationGroupCmo

    /// <summary>
    /// Non-collection node that stores its name, GUID and description in the MpmCmoBase fields and
    /// sorts at priority 380.
    /// </summary>
    [Serializable]
    internal class ApplicationGroupCmo : MpmCmoBase
    {
        public ApplicationGroupCmo(
            string name,
            string guid,
            string description
            )
            : base(ApplicationGroupCmoType.Instance)
        {
            m_name = name;
            // m_uid holds the group's GUID string; both Guid and GlobalObjectIdentifier read it.
            m_uid = guid;
            m_description = description;
        }

        #region Members

        #region Implementation of ICbo

        /// <summary>
        /// Must be implemented by all CBOs.  CBO names are not constrained to be unique.
        /// </summary>
        [CmiDetailColumn(1, 100, "PasswordManager_Prop_ApplicationGroup_Attrib_Name")]
        public override string Name
        {
            get { return this.m_name; }
        }


        /// <summary>
        /// Most CBOs have a localised type name. All localised type names must be different within the same collection.
        /// </summary>
        [CmiDetailColumn(2, 300, "PasswordManager_Prop_ApplicationGroup_Attrib_Description")]
        public override string LocalisedDescription
        {
            // Returns the stored description rather than a resource string, so detail column 2
            // shows whatever description the node currently holds.
            get { return this.m_description; }
        }

        public string Description
        {
            // Write-only; it changes the same field as UpdateLocalisedDescription, and the edit
            // task uses it after a successful edit.
            set { this.m_description = value; }
        }


        public string Guid
        {
            get { return this.m_uid; }
        }

        public override string GlobalObjectIdentifier
        {
            get
            {
                // The type constant, a colon and the GUID are concatenated, so two groups'
                // identifiers differ only after the colon.
                return CmoTypeEnum.PM_APPGROUP + ":" + m_uid;
            }
        }

        public override Image SmallIcon
        {
            get
            {
                // false selects the normal image; the 16-colour variants below pass true instead.
                return IconLibrary.GetSmallImage(IconLibrary.IconId.Group, false);
            }
        }


        public override Image LargeIcon
        {
            get
            {
                return IconLibrary.GetLargeImage(IconLibrary.IconId.Group, false);
            }
        }


        public override Image SmallIcon16Colors
        {
            get
            {
                return IconLibrary.GetSmallImage(IconLibrary.IconId.Group, true);
            }
        }


        public override Image LargeIcon16Colors
        {
            get
            {
                return IconLibrary.GetLargeImage(IconLibrary.IconId.Group, true);
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// allows the "Description" field to be updated after object creation
        /// </summary>
        /// <param name="description"></param>
        public void UpdateLocalisedDescription(string description)
        {
            // Replaces the description shown in the detail column; the name and GUID are never
            // changed here.
            this.m_description = description;
        }

        internal override int TreeNodeSortPriority
        {
            get
            {
                // CompareToCmo sorts a higher value first, so a group at 380 comes before a node
                // at 300 such as the application folder.
                return 380;
            }
        }

    }

    #endregion

    #region ApplicationGroupCmoType

    /// <summary>
    /// Singleton descriptor: the constructor is private, and the only instance is c_instance,
    /// created by the static field initialiser.
    /// </summary>
    [Serializable]
    internal class ApplicationGroupCmoType : ICboType, ISerializable
    {
        #region Public Constructors

        private ApplicationGroupCmoType()
        {
            // Built once for the singleton, so every ApplicationGroupCmo shares these six task
            // objects, listed in the order added.
            m_allTasks = new CollectionOfICmiTask();

            m_allTasks.Add(new TaskEditApplicationGroup());

            m_allTasks.Add(new TaskDeleteApplicationGroup());

            m_allTasks.Add(new TaskRenameApplicationGroup());

            m_allTasks.Add(new TaskViewContent());

            m_allTasks.Add(new TaskGenerateProvisioningTemplate());

            m_allTasks.Add(new TaskImportProvisioningWizard());

        }

        #endregion


        #region Members

        #region Implementation of ICboType

        public static ApplicationGroupCmoType Instance { get { return c_instance; } }

        #region ISerializable Members, Class must be a singleton

        public void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            // Only SerialisationHelper's type is recorded, so neither the task list nor any other
            // state is written out.
            info.SetType(typeof(ApplicationGroupCmoType.SerialisationHelper));
        }
        #endregion

        /// <summary>
        /// The CBO type name must be distinct from other CBO types within the same tool package, for example 
        /// users and computers are different types of CBO within AD.
        /// </summary>
        public string Name
        {
            get { return "ApplicationGroup"; }
        }


        /// <summary>
        /// The localised CBO type name must be distinct from other localised names for this CMO collection.
        /// </summary>
        public string LocalisedName
        {
            get
            {
                return LocalisedString.Load("PasswordManager_Prop_", "ApplicationGroup_Name");
            }
        }

        /// <summary>
        /// Indicates whether the CBO of this type represents a collection object.
        /// </summary>
        public bool IsCollection
        {
            // false: groups are not collection objects, unlike the application folder type.
            get { return false; }
        }


        /// <summary>
        /// The set of all tasks that are available on a CBO of this type.
        /// </summary>
        public CollectionOfICmiTask Tasks
        {
            get { return m_allTasks; }
        }


        #region Implementation of ICmiCboType


        /// <summary>
        /// The C run-time Type of the C# or VB.NET class that defines CBOs of this type.
        /// </summary>
        public Type Type
        {
            get { return typeof(ApplicationGroupCmo); }
        }

        #endregion

        #endregion

        #endregion
        #region Fields
        /// <summary>
        /// Static initialiser that creates the single instance; both Instance and
        /// SerialisationHelper return it.
        /// </summary>
        private static ApplicationGroupCmoType c_instance = new ApplicationGroupCmoType();
        #endregion

        #region SerialisationHelper
        [Serializable]
        class SerialisationHelper : IObjectReference
        {
            /// <summary>
            /// Called through IObjectReference after deserialisation, so deserialised references
            /// resolve to Instance rather than to a new copy.
            /// </summary>
            public object GetRealObject(StreamingContext ctx)
            {
                return ApplicationGroupCmoType.Instance;
            } // GetRealObject

        }
        #endregion

        CollectionOfICmiTask m_allTasks;
    }
    #endregion

    #region TaskDeleteApplicationGroup

    [Serializable]
    class TaskDeleteApplicationGroup : ICmiTask2
    {
        #region Public Constructors

        public TaskDeleteApplicationGroup()
        {
        }

        #endregion

        #region Members

        #region Implementation of ICmiTask

        public string LocalisedName
        {
            get
            {
                return Localisation.LocalisedString.Load("PasswordManager_Task_", "Delete_ApplicationGroup");
            }
        }

        public string LocalisedDescription
        {
            get
            {
                return Localisation.LocalisedString.Load("PasswordManager_Task_", "Delete_ApplicationGroup_Description");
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


        public int TaskPriority
        {
            get
            {
                // Sort key among the group's tasks; the edit task uses 60.
                return 40;// this indicates the sorting position of this task in the set of tasks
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
                return TaskType.Dialog;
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


        public System.Windows.Forms.UserControl CreateViewControl(ICmiExtension extension, CollectionOfICmo theCmos)
        {
            return null;
        }


        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos)
        {
            // Throws on every call; only the five-argument overload deletes.
            throw new ApplicationException("This method should never be called");
        }


        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos, StringCollection path, ICmiFramework2 framework)
        {
            try
            {
                // Only the first selected group is used, in line with MultiSelectAllowed returning
                // false.
                ApplicationGroupCmo appGroup = theCmos[0] as ApplicationGroupCmo;
                // The entry just before the last one in path is taken as the deployment's GUID
                // path; for a path of four entries this is path[2]. With fewer than two entries
                // the index is negative, the indexer throws, and the general catch handles it.
                string deploymentGuidPath = path[path.Count - 2];

                IDeployment deployment = DeploymentData.GetDeploymentByGuidPath(deploymentGuidPath);

                // Groups of a retired deployment cannot be deleted: the error is shown and the
                // dialog never opens.
                if ( deployment.IsRetired )
                {
                    Display.Error("DeploymentRetired");
                    return null;
                }
                
                DeleteCmoForm dlg = new DeleteCmoForm();
                dlg.Text = Localisation.LocalisedString.Load("PasswordManager_Task_", "Delete_ApplicationGroup_Dialog_Caption");

                // Bundles the group's name and GUID with the deployment and its GUID path; the
                // delete dialog receives it as its DataObject.
                AppGroupData appGroupData = new AppGroupData(
                    appGroup.Name,
                    appGroup.Guid,
                    deploymentGuidPath,
                    deployment
                    );

                dlg.DataObject = appGroupData;
                dlg.Prompt = Localisation.LocalisedString.Load("PasswordManager_Task_", "Delete_ApplicationGroup_Prompt");
                dlg.ObjectName = appGroup.Name;

                // DiscoveryLock is the owner; RefreshTree is read from the dialog only after it
                // closes.
                dlg.ShowDialog(framework.DiscoveryLock);

                if (dlg.RefreshTree)
                {
                    // Rediscovery starts from the parent of path, the node that held the group.
                    framework.DiscoverCmoTree(Utility.GetParentPath(path));
                }
            }
            catch (EntityNotFoundException e)
            {
                // If the group or deployment can no longer be found, the error is shown by its id
                // and the parent path is rediscovered, the same refresh as after a delete.
                Display.Error(e.ExceptionId);
                framework.DiscoverCmoTree(Utility.GetParentPath(path));
            }
            catch (Exception e)
            {
                // Any other exception goes to the shared handler, and the tree is not refreshed.
                Helper.ProcessGeneralException(e);
            }

            return null;
        }

        public bool OpensInNewWindows
        {
            get
            {
                return false;
            }
        }

        #endregion

        #endregion
    }

    #endregion

    #region TaskEditApplicationGroup

    [Serializable]
    class TaskEditApplicationGroup : ICmiTask2
    {
        #region Public Constructors

        public TaskEditApplicationGroup()
        {
        }

        #endregion


        #region Members

        #region Implementation of ICmiTask

        public string LocalisedName
        {
            get
            {
                return Localisation.LocalisedString.Load("PasswordManager_Task_", "Edit_ApplicationGroup");
            }
        }

        public string LocalisedDescription
        {
            get
            {
                return Localisation.LocalisedString.Load("PasswordManager_Task_", "Edit_ApplicationGroup_Description");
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


        public int TaskPriority
        {
            get
            {
                // Sort key among the group's tasks; the delete task uses 40.
                return 60;// this indicates the sorting position of this task in the set of tasks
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
                return TaskType.Dialog;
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


        public System.Windows.Forms.UserControl CreateViewControl(ICmiExtension extension, CollectionOfICmo theCmos)
        {
            return null;
        }


        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos)
        {
            // Throws on every call; only the five-argument overload edits.
            throw new ApplicationException("This method should never be called");
        }


        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos, StringCollection path, ICmiFramework2 framework)
        {
            try
            {
                // The wait cursor covers the lookups and both application-list loads; it is reset
                // before ShowDialog and in each catch.
                Cursor.Current = Cursors.WaitCursor;

                ApplicationGroupCmo appGroup = theCmos[0] as ApplicationGroupCmo;

                // Same parent-entry rule as the delete task: path[path.Count - 2] is the
                // deployment's GUID path.
                string deploymentGuidPath = path[path.Count - 2];

                IDeployment deployment = DeploymentData.GetDeploymentByGuidPath(deploymentGuidPath);

                // Editing is refused for a retired deployment before any form is built.
                if ( deployment.IsRetired )
                {
                    Display.Error("DeploymentRetired");
                    return null;
                }

                AppGroupData appGroupData = new AppGroupData(
                                        appGroup.Name,
                                        appGroup.Guid,
                                        deploymentGuidPath,
                                        deployment
                                        );

                EditApplicationGroupForm dlg = new EditApplicationGroupForm(deploymentGuidPath, appGroupData, deployment);


                // The extension must be a CmiExtension; any other type throws
                // InvalidCastException, which the general catch handles. The list comes from the
                // extension's cache, not from a fresh store read.
                dlg.AllApplications = ((CmiExtension)extension).GetAllCachedApplications();

                // Must follow the line above, because the available list is computed from
                // dlg.AllApplications together with the deployment and this group's data.
                dlg.AllAvailableApplications = DeploymentData.GetAllAvailableApplications(deploymentGuidPath, dlg.AllApplications, deployment, appGroupData);

                Cursor.Current = Cursors.Default;

                // Only OK copies changes back; any other result leaves the node as it was.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The node's cached description is updated from the dialog before
                    // NoteCmoChanged reports the node as modified; the name is not copied back.
                    appGroup.Description = dlg.AppGroupDescription;
                    framework.NoteCmoChanged(appGroup, NotificationFlags.CboModified);
                }
            }
            catch (EntityNotFoundException e)
            {
                Cursor.Current = Cursors.Default;
                Display.Error(e.ExceptionId);
                // A group or deployment that no longer exists leads to an error shown by its id
                // and rediscovery from the parent path.
                framework.DiscoverCmoTree(Utility.GetParentPath(path));
            }
            catch (Exception e)
            {
                Cursor.Current = Cursors.Default;
                Helper.ProcessGeneralException(e);
            }

            return null;
        }




        public bool OpensInNewWindows
        {
            get
            {
                return false;
            }
        }

        #endregion

        #endregion
    }

    #endregion
}
