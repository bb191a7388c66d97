using System.ComponentModel;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;

namespace Obrotro.PasswordManager.UI.Forms.DeploymentWizard
{
	/// <summary>
	/// The wizard step that heads the service pages: it tells what the key recovery and
	/// provisioning pages after it (indented under this step) ask for. It stores nothing.
	/// </summary>
	internal class ConfigureServicesPage : PageBase
	{
		#region Form Controls Definition
		private System.Windows.Forms.Label labelDescription;
		#endregion

		#region Private Fields
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Constructor/Destructor
		public ConfigureServicesPage()
		{
			InitializeComponent();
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
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigureServicesPage));
			this.labelDescription = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labelDescription
			// 
			resources.ApplyResources(this.labelDescription, "labelDescription");
			this.labelDescription.Name = "labelDescription";
			// 
			// ConfigureServicesPage
			// 
			this.Controls.Add(this.labelDescription);
			this.Name = "ConfigureServicesPage";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
		}
		#endregion
	}
}
