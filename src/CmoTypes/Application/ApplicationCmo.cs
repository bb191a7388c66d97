/*
 * Represents one application as a node in the management tree. It stores the application's name,
 * guid, description and type, and exposes them through base-class overrides and three attributed
 * detail columns. The type is held in a nested AppType object. AppType maps the entity application
 * type to an icon id, and both the icons and the localised type name are derived from that icon
 * id. The type is assigned after construction as the text of an enum member name, and it reads as
 * unknown until then. The global identifier joins the application type tag and the guid, and
 * TaskViewContent builds this same form when it looks applications up.
 */
using System;
using Obrotro.CMI;
using Obrotro.CMI.CmiInterface;
using System.Drawing;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.UI.Localisation;
using EntityAppType = Obrotro.PasswordManager.Admin.Entities.AppType;

namespace Obrotro.PasswordManager.UI.CmoTypes.Application
{
    /// <summary>
    /// This class manage the application CMO.
    /// </summary>
    [Serializable()]
    internal class ApplicationCmo  : MpmCmoBase
    {
        #region Constructor
        /// <summary>
        /// Constructor to initialize the application CMO with its name and description.
        /// </summary>
        /// <param name="name">CMO Name</param>
        /// <param name="guid">Guid</param>
        /// <param name="description">Description</param>
        public ApplicationCmo(string name, string guid, string description) : base(ApplicationCmoType.Instance)
        {
            // The name, guid and description fields are not declared in this class, so they come
            // from the base class.
            m_name = name;
            m_uid = guid;
            m_description = description;
            // A new AppType reports AP_UNKNOWN, so the icons and the type column show the unknown
            // entries until ApplicationType is set.
            m_appType = new AppType();
        }
        #endregion Constructor

        #region Public Properties
        /// <summary>
        /// Name Property
        /// </summary>
        [CmiDetailColumn(1, 100, "PasswordManager_Prop_Application_Attrib_Name")]
        public override string Name
        {
            get { return m_name; }
        }


        /// <summary>
        /// LocalisedDescription Property
        /// </summary>
        [CmiDetailColumn(2, 300, "PasswordManager_Prop_Application_Attrib_Description")]     
        public override string LocalisedDescription
        {
            get { return m_description; }
        }

        /// <summary>
        /// Description can only be written here. It is read back through LocalisedDescription,
        /// which returns the stored text as it is, with no resource lookup.
        /// </summary>
        public string Description
        {
            set { 
                    m_description = value;
                }
        }

        /// <summary>
        /// This is the bare guid. GlobalObjectIdentifier is the prefixed form used for lookups.
        /// </summary>
        public string Guid
        {
            get { return m_uid; }            
        }

        /// <summary>
        /// ApplicationType property
        /// </summary>
        [CmiDetailColumn(3, 100, "PasswordManager_Prop_Application_Attrib_Type")]
        public string ApplicationType
        {
            // The getter returns a localised display name, not the enum text the setter expects,
            // so the value cannot round-trip. For example, setting "AP_WEB" makes the getter
            // return the localised string loaded for "Web".
            get { return m_appType.LocalisedAppTypeName; }
            set 
            {
                // The value is matched against the enum member names by exact string equality. Any
                // other text, including null, different casing or a localised name, falls through
                // to AP_UNKNOWN.
                if (value == EntityAppType.AP_MAINFRAME.ToString())
                {
                    m_appType.ApplicationType = EntityAppType.AP_MAINFRAME;
                }
                else if (value == EntityAppType.AP_WEB.ToString())
                {
                    m_appType.ApplicationType = EntityAppType.AP_WEB;
                }
                else if (value == EntityAppType.AP_WINDOWS.ToString())
                {
                    m_appType.ApplicationType = EntityAppType.AP_WINDOWS;
                }
                else
                {
                    m_appType.ApplicationType = EntityAppType.AP_UNKNOWN;
                }
            }
        }

        /// <summary>
        /// The icon id is worked out again from the stored type on every read, so it always follows
        /// the last ApplicationType assignment.
        /// </summary>
        public IconLibrary.IconId IconId
        {
            get { return m_appType.IconId; }
            
        }


        /// <summary>
        /// GlobalObjectId Property
        /// </summary>
        public override string GlobalObjectIdentifier
        {
            // For guid "abc" this yields the text of CmoTypeEnum.PM_APPLICATION, then ":abc".
            // TaskViewContent builds the same string to find applications, so the two formats must
            // stay in step.
            get{return CmoTypeEnum.PM_APPLICATION + ":" + m_uid;}
        }


        /// <summary>
        /// SmallIcon Property
        /// </summary>
        public override System.Drawing.Image SmallIcon
        {
            // The boolean chooses between the two image sets: false for these properties and true
            // for the 16-colour variants. All four icons come from the same icon id.
            get{return IconLibrary.GetSmallImage(m_appType.IconId, false);}
        }


        /// <summary>
        /// LargeIcon Property
        /// </summary>
        public override System.Drawing.Image LargeIcon
        {
            get{return IconLibrary.GetLargeImage(m_appType.IconId, false);}
        }


        /// <summary>
        /// SmallIcon16Colors Property
        /// </summary>
        public override System.Drawing.Image SmallIcon16Colors
        {
            get{return IconLibrary.GetSmallImage(m_appType.IconId, true);}
        }


        /// <summary>
        /// LargeIcon16Colors Property
        /// </summary>
        public override System.Drawing.Image LargeIcon16Colors
        {
            get{return IconLibrary.GetLargeImage(m_appType.IconId, true);}
        }

        /// <summary>
        /// TreeNodeSortPriority Property
        /// </summary>
        internal override int TreeNodeSortPriority
        {
            get { return 290; }
        }

        #endregion Public Properties

        #region Private Methods
        /// <summary>
        /// AppType class used for covering the Icons in the application
        /// </summary>
        [Serializable()]
        internal class AppType
        {
            /// <summary>
            /// Every AppType starts as AP_UNKNOWN, and only the ApplicationType setter changes it.
            /// </summary>
            private EntityAppType appType = EntityAppType.AP_UNKNOWN;

            public AppType()
            { }

            /// <summary>
            /// The name is chosen from the icon id rather than from the stored enum, so it follows
            /// exactly the same mapping as the icons. The resource key is the prefix plus
            /// "Windows", "Web", "Mainframe" or "Unknown".
            /// </summary>
            public string LocalisedAppTypeName
            {
                get
                {
                    string appType = null;
                    switch (this.IconId)
                    {
                        case IconLibrary.IconId.ICON_APP_WINDOWS:
                            appType = "Windows";
                            break;
                        case IconLibrary.IconId.ICON_APP_WEB:
                            appType = "Web";
                            break;
                        case IconLibrary.IconId.ICON_APP_MAINFRAME:
                            appType = "Mainframe";
                            break;
                        default:
                            appType = "Unknown";
                            break;
                    }
                    return LocalisedString.Load("PasswordManager_AppType_", appType);
                }
            }

            public IconLibrary.IconId IconId
            {
                get { return GetIconId(appType); }
            }

            /// <summary>
            /// The type can only be written here. It is read indirectly through IconId and
            /// LocalisedAppTypeName.
            /// </summary>
            public EntityAppType ApplicationType
            {
                set { appType = value; }
            }

            /// <summary>
            /// Being static, this can be used without an instance. Any value other than the three
            /// known types, including AP_UNKNOWN, maps to ICON_APP_UNKNOWN.
            /// </summary>
            public static IconLibrary.IconId GetIconId(EntityAppType appType)
            {
                IconLibrary.IconId iconIdValue;
                switch (appType)
                {
                    case EntityAppType.AP_WINDOWS:
                        iconIdValue = IconLibrary.IconId.ICON_APP_WINDOWS;
                        break;

                    case EntityAppType.AP_WEB:
                        iconIdValue = IconLibrary.IconId.ICON_APP_WEB;
                        break;

                    case EntityAppType.AP_MAINFRAME:
                        iconIdValue = IconLibrary.IconId.ICON_APP_MAINFRAME;
                        break;

                    default:
                        iconIdValue = IconLibrary.IconId.ICON_APP_UNKNOWN;
                        break;
                }
                return iconIdValue;
            }
        }

        #endregion Private Methods

        #region Data Members

        /// <summary>
        /// Object which defines both Application Icon and Type
        /// </summary>
        private AppType m_appType;
        #endregion Data Members
    }
}
