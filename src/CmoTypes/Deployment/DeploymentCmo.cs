/*
 * Wraps a deployment entity as a node object for the management tree and the details pane. The
 * constructor copies the entity's name, GUID and description into the base-class fields and keeps
 * the entity itself. Name, Guid and LocalisedDescription then read those copies, while the icon,
 * AssignedBy, Priority and IsGroupDeployment read the entity on every access. Whether the
 * deployment is a group deployment decides the icon, the AssignedBy text and whether a priority is
 * shown. The node's type descriptor is the DeploymentCmoType singleton passed to the base
 * constructor.
 */
using System;
using System.Drawing;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.UI.CmoTypes.DeploymentFolder;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.Admin.CommonControls;

namespace Obrotro.PasswordManager.UI.CmoTypes.Deployment
{

    [Serializable]
    class DeploymentCmo : MpmCmoBase
    {
        /// <summary>
        /// Kept so the group flag and priority are read from the entity when they are asked for,
        /// not when this object was built.
        /// </summary>
        private Admin.Entities.IDeployment deployment;

        /// <summary>
        /// Name, GUID and description are copied only once, here. Later changes to the entity do
        /// not show through Name, Guid or LocalisedDescription unless a new instance is built.
        /// </summary>
        public DeploymentCmo(Admin.Entities.IDeployment deployment)
            : base(DeploymentCmoType.Instance)
        {
            m_name = deployment.Name;
            m_uid = deployment.Guid;
            m_description = deployment.Description;
            this.deployment = deployment;
        }

        /// <summary>
        /// Group deployments get the Deployment icon and every other deployment gets the
        /// OrganizationalUnit icon. All four icon properties below use this choice.
        /// </summary>
        public IconLibrary.IconId IconId
        {
            get
            {
                if (deployment.IsGroupDeployment)
                    return IconLibrary.IconId.Deployment;
                else
                    return IconLibrary.IconId.OrganizationalUnit;
            }
        }

        #region Public properties, used only when showing the default columns on the details pane

        /// <summary>
        /// Readonly Name property that should be set in the constructor.
        /// </summary>
        [CmiDetailColumnAttribute(1, 100, "PasswordManager_Prop_Deployment_Attrib_Name")]
        public override string Name
        {
            get { return m_name; }
        }

        [CmiDetailColumnAttribute(2, 300, "PasswordManager_Prop_Deployment_Attrib_Config")]
        public override String LocalisedDescription
        {
            get
            {
                return m_description;
            }
        }

        [CmiDetailColumnAttribute(3, 100, "PasswordManager_Prop_Deployment_Attrib_AssignedBy")]
        public String AssignedBy
        {
            get
            {
                if (deployment.IsGroupDeployment)
                {
                    return Localisation.LocalisedString.Load("PasswordManager", "_Group");
                }
                else
                {
                    return Localisation.LocalisedString.Load("PasswordManager", "_Hierarchy");
                }
            }
        }

        [CmiDetailColumnAttribute(4, 90, "PasswordManager_Prop_Deployment_Attrib_Priority")]
        public String Priority
        {
            // Only group deployments show a priority. For example, a group deployment with
            // Priority 3 shows "3", and any other deployment shows the localised not-applicable
            // text.
            get
            {
                if (deployment.IsGroupDeployment)
                {
                    return deployment.Priority.ToString();
                }
                else
                {
                    return Localisation.LocalisedString.Load("PasswordManager", "_Not_Applicable");
                }
            }
        }

        #endregion Public properties

        public string Guid
        {
            get { return m_uid; }
        }

        public string Description
        {
            // Write-only. It updates the description copy that LocalisedDescription returns and
            // leaves the entity unchanged.
            set { m_description = value; }
        }

        #region Override methods

        public override string GlobalObjectIdentifier
        {
            get
            {
                // Joins the enum name and the stored uid with a colon; for example, a uid of "abc"
                // gives "PM_DEPLOYMENT:abc".
                return CmoTypeEnum.PM_DEPLOYMENT.ToString() + ":" + m_uid;
            }
        }

        public override System.Drawing.Image SmallIcon
        {
            get
            {
                // Passes false as the icon library's second argument; only the two 16-colour
                // properties below pass true.
                return IconLibrary.GetSmallImage(IconId, false);
            }
        }

        public override System.Drawing.Image LargeIcon
        {
            get
            {
                return IconLibrary.GetLargeImage(IconId, false);
            }
        }

        public override Image SmallIcon16Colors
        {
            get
            {
                return IconLibrary.GetSmallImage(IconId, true);
            }
        }

        public override Image LargeIcon16Colors
        {
            get
            {
                return IconLibrary.GetLargeImage(IconId, true);
            }
        }

        public override bool ShowLocalDiscoveryTask
        {
            get { return true; }
        }
        #endregion Override methods

        /// <summary>
        /// Reads the entity directly rather than a copied field.
        /// </summary>
        internal bool IsGroupDeployment
        {
            get
            {
                return deployment.IsGroupDeployment;
            }
        }

        internal override int TreeNodeSortPriority
        {
            get { return 390; }
        }
    }
}
