using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;

using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;

using Obrotro.CDF;

using Obrotro.CMI;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib;
using Obrotro.CMI.CmiLib.Types;

using Obrotro.PasswordManager.UI;
using Obrotro.PasswordManager.UI.CmoTypes;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.UI.Forms;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.UI.CmoTypes.PasswordManagerRoot;

namespace Obrotro.PasswordManager.UI.CmoTypes.ApplicationFolder
{
    #region ApplicationFolderCmo

    /// <summary>
    /// Tree node for the applications folder. Every instance has the same name and uid.
    /// </summary>
    [Serializable]
    internal class ApplicationFolderCmo : MpmCmoBase
    {
        #region Public Constructors

        public ApplicationFolderCmo()
            : base(ApplicationFolderCmoType.Instance)
        {
            m_name = LocalisedString.Load("PasswordManager_NodeName_", "ApplicationFolder");
            // Because the uid is a fixed, well-known value, GlobalObjectIdentifier is identical
            // for every instance of this folder.
            m_uid = PasswordManagerWellKnownGuid.Applications;
        }

        #endregion


        #region Members

        #region Implementation of ICbo

        /// <summary>
        /// Must be implemented by all CBOs.  CBO names are not constrained to be unique.
        /// </summary>
        [CmiDetailColumn(1, 100, "PasswordManager_Prop_ApplicationFolder_Attrib_Name")]
        public override string Name
        {
            get { return this.m_name; }
        }

        /// <summary>
        /// Most CBOs have a localised type name. All localised type names must be different within the same collection.
        /// </summary>
        [CmiDetailColumn(2, 300, "PasswordManager_Prop_ApplicationFolder_Attrib_Type")]
        public override string LocalisedDescription
        {
            get { return LocalisedString.Load("PasswordManager_Prop_", "ApplicationFolder_Description"); }
        }

        public override string GlobalObjectIdentifier
        {
            get
            {
                // The identifier is the type prefix and the uid joined by a colon.
                return CmoTypeEnum.PM_APPLICATIONS + ":" + m_uid;
            }
        }

        public override Image SmallIcon
        {
            get
            {
                return IconLibrary.GetSmallImage(IconLibrary.IconId.Apps , false);
            }
        }


        public override Image LargeIcon
        {
            get
            {
                return IconLibrary.GetLargeImage(IconLibrary.IconId.Apps , false);
            }
        }


        public override Image SmallIcon16Colors
        {
            get
            {
                return IconLibrary.GetSmallImage(IconLibrary.IconId.Apps, true);
            }
        }


        public override Image LargeIcon16Colors
        {
            get
            {
                return IconLibrary.GetLargeImage(IconLibrary.IconId.Apps, true);
            }
        }

        public override bool ShowLocalDiscoveryTask
        {
            get
            {
                return true;
            }
        }

        #endregion

        #endregion


        /// <summary>
        /// defines the sorting of this Cmo relative to other Cmos under the same parent.
        /// </summary>
        internal override int TreeNodeSortPriority
        {
            get
            {
                // Under the ordering rule in MpmCmoBase, a sibling at 380, such as an application
                // group, sorts ahead of this folder.
                return 300;
            }
        }


    }

    #endregion

    #region ApplicationFolderCmoType

    /// <summary>
    /// Type descriptor shared by all folder nodes. The only instance is c_instance, and
    /// deserialising maps back to it.
    /// </summary>
    [Serializable]
    internal class ApplicationFolderCmoType : ICboType, ISerializable
    {
        #region Public Constructors

        /// <summary>
        /// The constructor is private, so the only instance is the one built in the static field
        /// below. Its task list is created once and shared.
        /// </summary>
        private ApplicationFolderCmoType()
        {
            m_allTasks = new CollectionOfICmiTask();

            m_allTasks.Add(new TaskNewApplication());
            m_allTasks.Add(new UI.CmoTypes.PasswordManagerRoot.TaskManageTemplates());
            m_allTasks.Add(new TaskExportApplications());

        }

        #endregion


        #region Members

        #region Implementation of ICboType

        public static ApplicationFolderCmoType Instance { get { return c_instance; } }

        #region ISerializable Members, Class must be a singleton

        /// <summary>
        /// Only the helper type is written. Deserialising therefore returns Instance rather than a
        /// second copy, and the task list is never serialised.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            info.SetType(typeof(ApplicationFolderCmoType.SerialisationHelper));
        }
        #endregion

        /// <summary>
        /// The CBO type name must be distinct from other CBO types within the same tool package, for example 
        /// users and computers are different types of CBO within AD.
        /// </summary>
        public string Name
        {
            get { return "ApplicationFolder"; }
        }


        /// <summary>
        /// The localised CBO type name must be distinct from other localised names for this CMO collection.
        /// </summary>
        public string LocalisedName
        {
            get
            {
                return LocalisedString.Load("PasswordManager_Prop_", "ApplicationFolder_Name");
            }
        }


        /// <summary>
        /// Indicates whether the CBO of this type represents a collection object.
        /// </summary>
        public bool IsCollection
        {
            // True because the folder has child nodes beneath it.
            get { return true; }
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
            get { return typeof(ApplicationFolderCmo); }
        }

        #endregion

        #endregion

        #endregion
        #region Fields
        /// <summary>
        /// Built by the static initialiser, so the constructor runs once per application domain.
        /// </summary>
        private static ApplicationFolderCmoType c_instance = new ApplicationFolderCmoType();
        #endregion

        #region SerialisationHelper
        [Serializable]
        class SerialisationHelper : IObjectReference
        {
            /// <summary>
            /// Through IObjectReference, the formatter replaces the deserialised helper with the
            /// object returned here.
            /// </summary>
            public object GetRealObject(StreamingContext ctx)
            {
                return ApplicationFolderCmoType.Instance;
            } // GetRealObject

        }
        #endregion

        /// <summary>
        /// Assigned only in the constructor. Tasks hands out this same collection, so any change
        /// made through it affects every folder node.
        /// </summary>
        CollectionOfICmiTask m_allTasks;
    }
#endregion
}
