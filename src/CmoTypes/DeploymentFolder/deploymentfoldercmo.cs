using System;
using System.Drawing;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.UI.Forms;

namespace Obrotro.PasswordManager.UI.CmoTypes.DeploymentFolder
{
	/// <summary>
	/// Summary description for DeploymentFolderCmo.
	/// </summary>
	[Serializable]
	internal class DeploymentFolderCmo : MpmCmoBase
	{
		/// <summary>
		/// Every instance shares the singleton type object and the same well-known Guid, so all of
		/// them denote the one Deployments node.
		/// </summary>
		public DeploymentFolderCmo() : base(DeploymentFolderCmoType.Instance)
		{
			// The name is loaded once, at construction. A later change of UI language does not
			// alter an existing instance.
			m_name = LocalisedString.Load("PasswordManager_NodeName_", "DeploymentFolder");
			m_uid = PasswordManagerWellKnownGuid.Deployments;
		}

		[CmiDetailColumn(1, 100, "PasswordManager_Prop_DeploymentFolder_Attrib_Name")] 
		public override string Name
		{
			get
			{
				return m_name;
			}
		}

		[CmiDetailColumn(2, 300, "PasswordManager_Prop_DeploymentFolder_Attrib_Config")]
		public override string LocalisedDescription
		{
			// The description comes from localised resources, not from stored data, so it is the
			// same for every instance.
			get
			{
				return LocalisedString.Load("PasswordManager_Prop_", "DeploymentFolder_Description");
			}
		}

		/// <summary>
		/// The identifier is built as PM_DEPLOYMENTS + ":" + the Guid. Because m_uid is the fixed
		/// well-known Guid, every instance yields the same identifier.
		/// </summary>
		public override string GlobalObjectIdentifier
		{
			get
			{
				// Guids are unique world wide, so we don't need the component ID in the middle
				return CmoTypeEnum.PM_DEPLOYMENTS + ":" + m_uid.ToString();
			}
		}

		public override Image SmallIcon
		{
			get
			{
				// Get the unique small normal icon for the Deployments node
				return IconLibrary.GetSmallImage(IconLibrary.IconId.DeploymentsNode, false);
			}
		}

		public override Image LargeIcon
		{
			get
			{
				// Get the unique large normal icon for the Deployments node
				return IconLibrary.GetLargeImage(IconLibrary.IconId.DeploymentsNode, false);
			}
		}

		public override Image SmallIcon16Colors
		{
			get
			{
				// Get the unique small 16 color icon for the Deployments node
				return IconLibrary.GetSmallImage(IconLibrary.IconId.DeploymentsNode, true);
			}
		}

		public override Image LargeIcon16Colors
		{
			get
			{
				// Get the unique large 16 color icon for the Deployments node
				return IconLibrary.GetLargeImage(IconLibrary.IconId.DeploymentsNode, true);
			}
		}

		public override bool ShowLocalDiscoveryTask
		{
			get
			{
				// Return True to show scope task for the container.  This defaults to False.
				// The reason for this default is that a local discover task can allow a user to move into a part of a tree
				// where a specific extension is not present, which means that data is unavailable and unexpected behaviour
				// results.

				// For the case of SyncPoint/SecurityAgent, SessionLog and TrustedZone the destination folder for a new Object
				// may only exist under a certain folder in a forest-based tree. It also means that when drilling down from a
				// site or forest node or whatever, data may become unavailable.

				// Local discovery is allowed for these containers because the data shown isn't destroyed if you move to another
				// part of the namespace.
				return true;
			}
		}

		/// <summary>
		/// Sorting of folder nodes will use priority, before CmiDeploymentObject nodes
		/// </summary>
		/// <remarks>
		/// <para>
		///	In this folder this value is 400
		/// </para>
		/// </remarks>
		internal override int TreeNodeSortPriority
		{
			// This value must stay above 300. Otherwise the ordering described here changes.
			get 
			{
				// Put the Deployment folder below the Deployment Result objects, below the objects individually (sorted against each other).

				// Objects = 200 (default)
				// Deployment results = 300
				// Sort first, e.g. Trusted Zone, Session Log = 100

				// Results in this ordering: Trusted Zone, Session Log then child "CmiDeploymentObject" objects, then the deployment results.
				// So all folders are located in a single blob, and then the deployment theCmos are sorted below that using Name.
				return 400;
			}
		}
	}
}
