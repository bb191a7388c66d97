/*
 * Represents the fixed policy folder node. Each instance has the same localised name and the
 * well-known Policies GUID, and the base constructor ties it to the PolicyFolderCmoType singleton.
 * It follows the identity-verification folder node's pattern. It differs in its type constant,
 * icon and sort value, and in overriding ShowLocalDiscoveryTask to true.
 */
using System;
using System.Drawing;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Utilities.Diagnostics;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI.Localisation;
using System.Xml.Serialization;
namespace Obrotro.PasswordManager.UI.CmoTypes.PolicyFolder
{
    [Serializable]
    class PolicyFolderCmo : MpmCmoBase
    {
        #region Constructors

        public PolicyFolderCmo()
            : base(PolicyFolderCmoType.Instance)
        {
            m_name = LocalisedString.Load("PasswordManager_NodeName_", "PolicyFolder");
            // A constant GUID, so every instance gives the same GlobalObjectIdentifier.
            m_uid = PasswordManagerWellKnownGuid.Policies;
        }

        #endregion

        #region ICmo Members

        [CmiDetailColumnAttribute(1, 100, "PasswordManager_Prop_PolicyFolder_Attrib_Name")]
        public override string Name
        {
            get
            {
                return m_name;
            }
        }

        [CmiDetailColumnAttribute(2, 300, "PasswordManager_Prop_PolicyFolder_Attrib_Description")]
        public override string LocalisedDescription
        {
            get
            {
                // Loaded on every read, whereas Name returns the string loaded once in the
                // constructor.
                return LocalisedString.Load("PasswordManager_Prop_", "PolicyFolder_Description");
            }
        }

        public override string GlobalObjectIdentifier
        {
            get
            {
                // Joins the PM_POLICIES constant and the GUID with a colon.
                return CmoTypeEnum.PM_POLICIES + ":" + m_uid;
            }
        }

        #endregion

        #region MpmCmoBase Members

        public override Image SmallIcon
        {
            get
            {
                return IconLibrary.GetSmallImage(IconLibrary.IconId.PM_POLICY_FOLDER);
            }
        }

        public override Image LargeIcon
        {
            get
            {
                return IconLibrary.GetLargeImage(IconLibrary.IconId.PM_POLICY_FOLDER);
            }
        }

        public override Image SmallIcon16Colors
        {
            get
            {
                // The 16-colour variants pass true to the same IconLibrary calls with the same
                // icon ID.
                return IconLibrary.GetSmallImage(IconLibrary.IconId.PM_POLICY_FOLDER, true);
            }
        }

        public override Image LargeIcon16Colors
        {
            get
            {
                return IconLibrary.GetLargeImage(IconLibrary.IconId.PM_POLICY_FOLDER, true);
            }
        }

        public override bool ShowLocalDiscoveryTask
        {
            get
            {
                // Returns true, while the identity-verification folder node keeps the MpmCmoBase
                // value.
                return true;
            }
        }

        internal override int TreeNodeSortPriority
        {
            get
            {
                // Sits between the identity-verification folder's 100 and the root's 999.
                return 200;
            }
        }

        #endregion
    }
}
