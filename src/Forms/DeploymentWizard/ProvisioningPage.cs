/*
 * Wizard page that lets the user turn the provisioning service on and enter its location; the
 * location group is enabled only while the checkbox is ticked. The constructor fills the controls
 * from the shared DeploymentData. When the synchronization type is Xmlfile, it instead disables
 * both controls, replaces the description with a localized error, and never stores the deployment
 * reference. PageValidate writes the checkbox and location back to the deployment, or defers
 * straight to the base when no deployment was stored.
 */
using System;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.Admin.CommonControls.Helpers;
using Obrotro.PasswordManager.Admin.CommonUI.Data;

namespace Obrotro.PasswordManager.UI.Forms.DeploymentWizard
{
	internal class ProvisioningPage : PageBase
	{
		private System.Windows.Forms.CheckBox cbUseProvisioning;
		private System.Windows.Forms.GroupBox gbServiceLocation;
		private System.Windows.Forms.Label labelDescription;
		private ServiceLocationControl serviceLocationControl1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        private Label labelNeedServiceLocation;
		private DeploymentData deployment;

		public ProvisioningPage( DeploymentData deployment )
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// Copied before the Xmlfile check, so the location control knows its context even when
			// the page ends up disabled.
			this.serviceLocationControl1.IsFromWizard = deployment.IsFromWizard;

			WindowsControlHelper.UpdateLabelForAccessibility(this, this.labelDescription);
			WindowsControlHelper.UpdateLabelForAccessibility(this.gbServiceLocation, this.labelNeedServiceLocation);

			// Don't allow user to use Provisioning functionality on the Novell platform.
			if ( CmiExtension.DataContainer.SynchronizationType.Type == Obrotro.PasswordManager.Admin.CommonUI.Data.SyncTypes.Xmlfile )
			{
				// Chained assignment disables both the checkbox and the location group at once.
				this.cbUseProvisioning.Enabled = this.gbServiceLocation.Enabled = false;
				WindowsControlHelper.UpdateLabelTextForAccessibility(this, labelDescription,
					Globals.LocalizedStrings.Load("PasswordManager_ErrorMessage_", "ProvisioningNotSupportedOnNovell" ));

				// Returning here leaves deployment null, which makes PageValidate skip storing
				// anything.
				return;
			}

			this.deployment  = deployment;
			try
			{
				// Setting Checked raises CheckedChanged, which enables or disables the location
				// group to match.
				this.cbUseProvisioning.Checked		= deployment.EnableProvisioningService;
				// If this setter throws, the exceptions below are swallowed and the control keeps
				// its designer default.
				this.serviceLocationControl1.ServiceLocation	= deployment.ProvisioningServiceAndPort;
			}
			catch( ArgumentNullException )
			{
				// couldn't parse ProvisioningServiceAndPort
			}
			catch( ArgumentOutOfRangeException )
			{
				// couldn't parse ProvisioningServiceAndPort
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProvisioningPage));
            this.cbUseProvisioning = new System.Windows.Forms.CheckBox();
            this.gbServiceLocation = new System.Windows.Forms.GroupBox();
            this.labelNeedServiceLocation = new System.Windows.Forms.Label();
            this.serviceLocationControl1 = new ServiceLocationControl();
            this.labelDescription = new System.Windows.Forms.Label();
            this.gbServiceLocation.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbUseProvisioning
            // 
            resources.ApplyResources(this.cbUseProvisioning, "cbUseProvisioning");
            this.cbUseProvisioning.Name = "cbUseProvisioning";
            this.cbUseProvisioning.CheckedChanged += new System.EventHandler(this.cbUseProvisioning_CheckedChanged);
            // 
            // gbServiceLocation
            // 
            resources.ApplyResources(this.gbServiceLocation, "gbServiceLocation");
            this.gbServiceLocation.Controls.Add(this.labelNeedServiceLocation);
            this.gbServiceLocation.Controls.Add(this.serviceLocationControl1);
            this.gbServiceLocation.Name = "gbServiceLocation";
            this.gbServiceLocation.TabStop = false;
            // 
            // labelNeedServiceLocation
            // 
            resources.ApplyResources(this.labelNeedServiceLocation, "labelNeedServiceLocation");
            this.labelNeedServiceLocation.Name = "labelNeedServiceLocation";
            // 
            // serviceLocationControl1
            // 
            resources.ApplyResources(this.serviceLocationControl1, "serviceLocationControl1");
            this.serviceLocationControl1.Name = "serviceLocationControl1";
            this.serviceLocationControl1.WebServiceFileName = "ProvisionSvc.asmx";
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // ProvisioningPage
            // 
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.cbUseProvisioning);
            this.Controls.Add(this.gbServiceLocation);
            this.Name = "ProvisioningPage";
            this.PageStepIndent = 1;
            resources.ApplyResources(this, "$this");
            this.gbServiceLocation.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// we need to override this method to store our page data
		/// </summary>
		public override bool PageValidate( EditorNavigation navigation )
		{
			if ( this.deployment == null )
			{
				return base.PageValidate( navigation );
			}

			// Continues only for Next inside the wizard, or for any navigation except Defaults
			// outside it. For example, Back inside the wizard skips both validation and storage.
			if ( !(this.deployment.IsFromWizard && navigation == EditorNavigation.Next) &&
				! (!this.deployment.IsFromWizard && navigation != EditorNavigation.Defaults) )
			{
				return base.PageValidate( navigation );
			}

			if ( this.cbUseProvisioning.Checked )
			{
				// A failed location check returns false before anything is written to the
				// deployment.
				if( ! this.serviceLocationControl1.ValidateServiceLocation( true ) )
				{
					return false;
				}

				this.deployment.EnableProvisioningService = 
					this.cbUseProvisioning.Checked;
				this.deployment.ProvisioningServiceAndPort = 
					this.serviceLocationControl1.ServiceLocation;
			}
			else	// unchecked, takes default URL
			{
				this.deployment.EnableProvisioningService = this.cbUseProvisioning.Checked;
				// When unchecked, the stored location is cleared to an empty string, whatever the
				// control still holds.
				this.deployment.ProvisioningServiceAndPort = String.Empty;
			}

			return base.PageValidate( navigation );
		}

		private void cbUseProvisioning_CheckedChanged(object sender, System.EventArgs e)
		{
			this.gbServiceLocation.Enabled = this.cbUseProvisioning.Checked;
		}
	}
}
