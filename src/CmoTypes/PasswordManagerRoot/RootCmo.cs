/*
 * Represents the top node of the Password Manager tree, with a localised name, the well-known root
 * GUID and RootCmoType as its type.
 */
using System;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using System.Xml.Serialization;
using Obrotro.PasswordManager.Admin.Utilities.Diagnostics;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI.Localisation;

namespace Obrotro.PasswordManager.UI.CmoTypes.PasswordManagerRoot
{
    [Serializable]
    class RootCmo : MpmCmoBase
    {
        public RootCmo() : 
            base(RootCmoType.Instance) 
        {
            m_name = LocalisedString.Load("PasswordManager_NodeName_", "PasswordManagerRoot");
            m_uid = PasswordManagerWellKnownGuid.Root;
        }

        #region ICmo Members

        public override string Name
        {
            get { return m_name; }
        }

        public override string LocalisedDescription
        {
            get { return ""; }
        }

        public override string GlobalObjectIdentifier
        {
            get
            {
                // The folder nodes prefix the GUID with a CmoTypeEnum constant, but the root uses
                // the literal CMIEXT: prefix instead.
                return "CMIEXT:" + m_uid;
            }
        }



        #endregion

        internal override int TreeNodeSortPriority
        {
            get
            {
                // The highest sort value among the node types in these files.
                return 999;
            }
        }
    }
}
