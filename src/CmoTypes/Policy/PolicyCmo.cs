/*
 * Represents one policy as a node in the management tree, built from a name, a GUID and a
 * description and bound to the shared PolicyCmoType instance that supplies its task list. The
 * constructor replaces the supplied name and description with localised text when the GUID matches
 * the default or domain policy, and otherwise keeps the caller's values. Name and
 * LocalisedDescription supply the node's detail columns. GlobalObjectIdentifier joins the policy
 * type with the GUID. The four icon properties all return the Policy icon, in normal and 16-colour
 * forms. The write-only Description setter lets TaskEditPolicy push an edited description back
 * into the node.
 */
using System;
using System.Drawing;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI.DataObject;

namespace Obrotro.PasswordManager.UI.CmoTypes.Policy
{
    [Serializable()]
    class PolicyCmo : MpmCmoBase
    {
        #region Public Methods and Operators

        /// <summary>
        /// The GUID is stored before the comparisons below because it alone decides where the
        /// displayed name and description come from.
        /// </summary>
        public PolicyCmo(string name, string guid, string description) : base(PolicyCmoType.Instance)
        {
            m_uid = guid;
            
            // For the two built-in policies, the name and description arguments are ignored, so
            // the tree shows localised text whatever the caller passed.
            if (m_uid == PolicyData.DefaultPolicyGuid)
            {
                m_name = LocalisedString.Load("PasswordManager_Policy_", "Default_Policy");
                m_description = LocalisedString.Load("PasswordManager_Policy_", "Default_Policy_Description");
            }
            else if (m_uid == PolicyData.DomainPolicyGuid)
            {
                m_name = LocalisedString.Load("PasswordManager_Policy_", "Domain_Policy");
                m_description = LocalisedString.Load("PasswordManager_Policy_", "Domain_Policy_Description");
            }
            else
            {
                // Any other GUID keeps the caller's values unchanged, including null or empty
                // strings.
                m_name = name;
                m_description = description;
            }
        }

       #endregion

        #region Base Class Overrides
        #region ICmo Properties

        [CmiDetailColumn(1,100,"PasswordManager_Prop_Policy_Attrib_Name")]
        public override string Name
        {
            get
                {
                return m_name;
            }
        }

        [CmiDetailColumn(2,300,"PasswordManager_Prop_Policy_Attrib_Description")]
        public override string LocalisedDescription
        {
            get
            {
                return m_description;
            }
        }

        #endregion


        /// <summary>
        /// Write-only: TaskEditPolicy sets it after the edit dialog returns OK, and
        /// LocalisedDescription then returns the new value.
        /// </summary>
        public string Description
        {
            set
            {
                m_description = value;
            }
        }

        #endregion

        /// <summary>
        /// Exposes the stored GUID so tasks can build a PolicyData for the same policy alongside
        /// its Name.
        /// </summary>
        public string Guid
        {
            get
            {
                return m_uid;
            }
        }

        #region ICmo Properties
        public override string GlobalObjectIdentifier
        {
            get
            {
                // The identifier is keyed on the GUID rather than the name, so two policies with
                // the same name still get distinct identifiers, and a rename leaves the identifier
                // unchanged.
                return CmoTypeEnum.PM_POLICY +  ":" +  m_uid;
            }
        }

        public override Image SmallIcon
        {
            get
            {
                return IconLibrary.GetSmallImage(IconLibrary.IconId.Policy, false);
            }
        }

        public override Image LargeIcon
        {
            get
            {
                return IconLibrary.GetLargeImage(IconLibrary.IconId.Policy, false);
            }
        }

        public override Image SmallIcon16Colors
        {
            get
            {
                return IconLibrary.GetSmallImage(IconLibrary.IconId.Policy, true);
            }
        }

        public override Image LargeIcon16Colors
        {
            get
            {
                return IconLibrary.GetLargeImage(IconLibrary.IconId.Policy, true);
            }
        }

        internal override int TreeNodeSortPriority
        {
            get
            {
                // A fixed value shared by every policy node; question-based authentication nodes
                // use 90.
                return 190;
            }
        }
        #endregion
    }
}
