using System.ComponentModel;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.UI.DataObject;

namespace Obrotro.PasswordManager.UI.Forms.DeploymentWizard
{
	/// <summary>
	/// The last page of the new-deployment wizard: shows the settings gathered by the pages before
	/// it and, on Finish, creates the deployment and its application groups in the store.
	/// </summary>
	internal class ConfirmationPage : PageBase
	{
		#region Form Controls Definition
		private System.Windows.Forms.Label labelInstructions;
		private PropertyView propertyView1;
		#endregion

		#region Private Fields
		private System.ComponentModel.IContainer components = null;
		private DeploymentData deployment;
		#endregion

		#region Constructor/Destructor
		/// <summary>
		/// The page shares the wizard's DeploymentData with every other page.
		/// </summary>
		public ConfirmationPage(DeploymentData data)
		{
			InitializeComponent();
			deployment = data;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfirmationPage));
			this.labelInstructions = new System.Windows.Forms.Label();
			this.propertyView1 = new Obrotro.PasswordManager.UI.Forms.PropertyView();
			this.SuspendLayout();
			// 
			// labelInstructions
			// 
			resources.ApplyResources(this.labelInstructions, "labelInstructions");
			this.labelInstructions.Name = "labelInstructions";
			// 
			// propertyView1
			// 
			resources.ApplyResources(this.propertyView1, "propertyView1");
			this.propertyView1.Name = "propertyView1";
			// 
			// ConfirmationPage
			// 
			this.Controls.Add(this.propertyView1);
			this.Controls.Add(this.labelInstructions);
			this.Name = "ConfirmationPage";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
		}
		#endregion

		#region Page Methods
		/// <summary>
		/// Binds the grid on every activation, so that it shows what the earlier pages stored.
		/// </summary>
		public override void PageActivate(EditorNavigation navigation)
		{
			this.propertyView1.Grid.SelectedObject = deployment;
			base.PageActivate(navigation);
		}

		/// <summary>
		/// Finish creates the deployment. The pages before this one have stored their settings
		/// by then (KeyRecoveryServicePage stores on Finish too, and comes first). A refused
		/// creation keeps the wizard open: CreateDeployment has shown why. Issues of application
		/// groups that were only partly created are shown, and the deployment stays created.
		/// </summary>
		public override bool PageValidate(EditorNavigation navigation)
		{
			if (navigation == EditorNavigation.Finish)
			{
				ValueData.TaskStatus result = deployment.CreateDeployment();
				if (result != ValueData.TaskStatus.Successful)
				{
					return false;
				}
				if (deployment.ValidationIssues != null && deployment.ValidationIssues.Count > 0)
				{
					Display.ErrorList(deployment.ValidationIssues);
				}
			}
			return base.PageValidate(navigation);
		}
		#endregion
	}
}
