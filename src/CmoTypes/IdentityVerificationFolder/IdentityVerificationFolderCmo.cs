/*
 * Represents the fixed identity-verification folder node in the tree. Every instance gets the same
 * localised name and the same well-known GUID. The base constructor ties it to the
 * IdentityVerificationFolderCmoType singleton. GlobalObjectIdentifier combines a type constant
 * with that GUID, and the icon and sort-order overrides supply the rest of what MpmCmoBase asks
 * for.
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

namespace Obrotro.PasswordManager.UI.CmoTypes.IdentityVerificationFolder
{
    [Serializable]
    class IdentityVerificationFolderCmo : MpmCmoBase
    {
        #region Constructors

        public IdentityVerificationFolderCmo()
            : base(IdentityVerificationFolderCmoType.Instance)
        {
            m_name = LocalisedString.Load("PasswordManager_NodeName_", "IdentityVerificationFolder");
            // Because the GUID is constant, every instance yields the same GlobalObjectIdentifier.
            m_uid = PasswordManagerWellKnownGuid.IdentityVerificationFolder;
        }
        #endregion

        #region ICmo Members

        [CmiDetailColumnAttribute(1, 100, "PasswordManager_Prop_IdentityVerificationFolder_Attrib_Name")]
        public override string Name
        {
            get
            {
                return m_name;
            }
        }

        [CmiDetailColumnAttribute(2, 300, "PasswordManager_Prop_IdentityVerificationFolder_Attrib_Config")]
        public override string LocalisedDescription
        {
            get
            {
                // Loaded on each read rather than stored, unlike Name, which keeps the string
                // loaded in the constructor.
                return LocalisedString.Load("PasswordManager_Prop_", "IdentityVerificationFolder_Description");
            }
        }

        public override string GlobalObjectIdentifier
        {
            get
            {
                // Built as the type constant, a colon, then the GUID's string form.
                return CmoTypeEnum.PM_IDENTITYVERIFICATIONFOLDER + ":" + m_uid;
            }
        }

        #endregion

        #region MpmCmoBase Members

        public override Image SmallIcon
        {
            get
            {
                return IconLibrary.GetSmallImage(IconLibrary.IconId.PM_IDENTITY_VERIFICATION_FOLDER);
            }
        }

        public override Image LargeIcon
        {
            get
            {
                return IconLibrary.GetLargeImage(IconLibrary.IconId.PM_IDENTITY_VERIFICATION_FOLDER);
            }
        }

        public override Image SmallIcon16Colors
        {
            get
            {
                // The 16-colour variants pass true to the same IconLibrary calls and use the same
                // icon ID as the full-colour icons above.
                return IconLibrary.GetSmallImage(IconLibrary.IconId.PM_IDENTITY_VERIFICATION_FOLDER, true);
            }
        }

        public override Image LargeIcon16Colors
        {
            get
            {
                return IconLibrary.GetLargeImage(IconLibrary.IconId.PM_IDENTITY_VERIFICATION_FOLDER, true);
            }
        }

        internal override int TreeNodeSortPriority
        {
            get
            {
                // Compared with the other node types' values: 200 for the policy folder and 999
                // for the root.
                return 100;
            }
        }

        #endregion
    }
}
