/*
 * Assembles the new-deployment wizard. One DeploymentData is created, marked as coming from the
 * wizard, set to the Enterprise license edition by default, and passed to every page except
 * ConfigureServicesPage, so those pages read and write the same object. Pages are added in a fixed
 * sequence. SyncServerPage is included only when the store's sync point is of type CSG. Cancelling
 * asks the user to confirm with a localized question.
 */
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.UI.DataObject;

namespace Obrotro.PasswordManager.UI.Forms.DeploymentWizard
{
	internal class NewDeploymentWizard : WizardDialog
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Shared by every page that receives it; each page's PageValidate copies its controls into
		/// this object, so choices build up here from page to page.
		/// </summary>
		private DeploymentData deployment = new DeploymentData(null, null);
		private CmiExtension extension;
        public CmiExtension Extension
        {
            get { return extension; }
        }

		public NewDeploymentWizard() : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Must be set before the pages are built, because pages read IsFromWizard in their
			// constructors and in PageValidate. With it true, those pages store their values only
			// when navigating Next.
			deployment.IsFromWizard = true;

			// The enterprise license should be chosen by default.
			deployment.LicenseEdition = Obrotro.PasswordManager.Admin.Entities.LicenseEdition.Enterprise;
			// Created before the other pages but added second, after the name page.
			LicenseEditionPage licenseEdition = new LicenseEditionPage(
				this.deployment );

	    	NameSubscriberPage			nameSubscriberPage = new NameSubscriberPage( this.deployment );
			ApplicationsAndPoliciesPage applicationsAndPoliciesPage = new ApplicationsAndPoliciesPage( this.deployment );
			AgentBehaviorPage			agentBehaviorPage = new AgentBehaviorPage( this.deployment );
			LicensingPage				licensingPage = new LicensingPage( this.deployment );
			DataProtectionMethodsPage	dataProtectionMethodsPage = new DataProtectionMethodsPage( this.deployment );
            SecondaryDataProtectionPage secondaryDataProtectionPage = new SecondaryDataProtectionPage(this.deployment);
			SelfServiceFeaturesPage     selfServiceFeaturesPage = new SelfServiceFeaturesPage(this.deployment);
            // The only page built without the shared deployment.
            ConfigureServicesPage configureServicesPage = new ConfigureServicesPage();
            KeyRecoveryServicePage keyRecoveryServicePage = new KeyRecoveryServicePage(this.deployment);
			ProvisioningPage			provisioningPage = new ProvisioningPage( this.deployment );
			ConfirmationPage			confirmationPage = new ConfirmationPage( this.deployment );

			AddPage( nameSubscriberPage );
			AddPage( licenseEdition );
			// AD proxy server info is not yet supported in NT and Novell platform. 
			if ( ValueData.StoreInfo.SyncPointReference.SyncPointType == SyncPoint.SyncPointType.CSG )
			{
				// Built inline because it is needed only for CSG sync points.
				AddPage( new SyncServerPage( deployment ) );
			}
			AddPage( applicationsAndPoliciesPage );
			AddPage( agentBehaviorPage );
			AddPage( licensingPage );

			AddPage( dataProtectionMethodsPage );
            AddPage(secondaryDataProtectionPage);
			AddPage( selfServiceFeaturesPage );
            AddPage(configureServicesPage);
            AddPage(keyRecoveryServicePage);
			AddPage( provisioningPage );
			AddPage( confirmationPage );
		}

		/// <summary>
		/// Chains to the parameterless constructor, so all pages are built before the extension is
		/// stored; Extension stays null when the parameterless constructor is used on its own.
		/// </summary>
		public NewDeploymentWizard( CmiExtension extension )
			: this()
		{
		    this.extension = extension;
		}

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
		private void InitializeComponent()
		{
            ResourceManager resources = new ResourceManager(typeof(NewDeploymentWizard));

			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.CustomHeaderImage = ((System.Drawing.Image)(resources.GetObject("$this.CustomHeaderImage")));
			this.CustomIntroImage = ((System.Drawing.Image)(resources.GetObject("$this.CustomIntroImage")));
			this.EditorSize = Obrotro.CMI.CmiInterface.EditorSize.Large;
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "NewDeploymentWizard";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowPageNumberInTitle = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Title = resources.GetString("$this.Title");
		}
		#endregion

		protected override bool ConfirmCancel()
		{
			string title = this.Text;
			string question = Localisation.LocalisedString.Load( "PasswordManager_WarningMessage_", "WizardCancel" );
			// Returns true only for a YES answer; any other button returns false.
			return Display.GetConfirmCancel( title, question ) == Obrotro.WinFormsControls.Forms.CtxButton.YES;
		}
	}
}
