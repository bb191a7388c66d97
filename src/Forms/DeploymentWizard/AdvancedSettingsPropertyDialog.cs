using System.ComponentModel;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.UI.DataObject;

namespace Obrotro.PasswordManager.UI.Forms.DeploymentWizard
{
	/// <summary>
	/// The advanced agent settings, opened from AgentBehaviorPage in the wizard: the pages that
	/// the edit dialog shows after Agent Behavior and the wizard does not. It works on the copy
	/// that AgentBehaviorPage hands it and saves nothing itself: OK leaves the pages' values in
	/// the copy, which the caller copies back into the deployment.
	/// </summary>
	internal class AdvancedSettingsPropertyDialog : PropertyDialogBase
	{
		#region Private Fields
		private System.ComponentModel.IContainer components = null;
		private DeploymentData deployment;
		#endregion

		#region Constructor/Destructor
		public AdvancedSettingsPropertyDialog(DeploymentData data)
		{
			InitializeComponent();
			deployment = data;

			this.AddPage(new AgentUserInterfacePage(deployment));
			this.AddPage(new InteractionBehaviorPage(deployment));
			this.AddPage(new SynchronizationPage(deployment));
			this.AddPage(new AccountAssociationPage(deployment));
			this.AddPage(new ApplicationSupportPage(deployment));
			this.AddPage(new SmoothRoamingPage(deployment));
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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(AdvancedSettingsPropertyDialog));
			this.SuspendLayout();
			// 
			// AdvancedSettingsPropertyDialog
			// 
			this.EditorSize = EditorSize.Large;
			this.Name = "AdvancedSettingsPropertyDialog";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
		}
		#endregion
	}
}
