/*
 * Hosts the licensing control as a page that serves both the deployment wizard and the property
 * editor, sharing one DeploymentData object with the other pages. The control is filled only on
 * activation, through UpdateLicenseSettings, which records that setup has happened. If the page is
 * validated without ever being activated, the control is set up late only when the deployment's
 * edition differs from the one captured at construction.
 */
using System.Drawing;
using System.Windows.Forms;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.WinFormsControls.Forms;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.CommonControls;

namespace Obrotro.PasswordManager.UI.Forms.DeploymentWizard
{
	/// <summary>
	/// Wizard and property page for the licensing settings of a deployment.
	/// </summary>
	internal class LicensingPage : PageBase 
    {
		private System.ComponentModel.IContainer components;
        private LicensingControl licensingControl1;
        private QuickHelp quickHelp;
        /// <summary>
        /// Becomes true after the first DoInitialize and is never reset, so PageValidate can tell
        /// whether the control already holds this deployment's values.
        /// </summary>
        private bool m_LC_init = false;
        private DeploymentData m_deployment;
        /// <summary>
        /// The Advance initializer is always overwritten by the constructor with the deployment's
        /// edition at that moment.
        /// </summary>
        private LicenseEdition initialEdition = LicenseEdition.Advance; 
		public LicensingPage(DeploymentData data)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		    m_deployment = data;
            initialEdition = m_deployment.LicenseEdition; 
        }
        
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LicensingPage));
            this.licensingControl1 = new Obrotro.PasswordManager.UI.Forms.DeploymentWizard.LicensingControl();
            this.quickHelp = new Obrotro.PasswordManager.Admin.CommonControls.QuickHelp();
            this.SuspendLayout();
            // 
            // licensingControl1
            // 
            this.licensingControl1.AccessibleDescription = resources.GetString("licensingControl1.AccessibleDescription");
            this.licensingControl1.AccessibleName = resources.GetString("licensingControl1.AccessibleName");
            this.licensingControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("licensingControl1.Anchor")));
            this.licensingControl1.AutoScroll = ((bool)(resources.GetObject("licensingControl1.AutoScroll")));
            this.licensingControl1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("licensingControl1.AutoScrollMargin")));
            this.licensingControl1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("licensingControl1.AutoScrollMinSize")));
            this.licensingControl1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("licensingControl1.BackgroundImage")));
            this.licensingControl1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("licensingControl1.Dock")));
            this.licensingControl1.Enabled = ((bool)(resources.GetObject("licensingControl1.Enabled")));
            this.licensingControl1.Font = ((System.Drawing.Font)(resources.GetObject("licensingControl1.Font")));
            this.licensingControl1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("licensingControl1.ImeMode")));
            this.licensingControl1.Location = ((System.Drawing.Point)(resources.GetObject("licensingControl1.Location")));
            this.licensingControl1.Name = "licensingControl1";
            this.licensingControl1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("licensingControl1.RightToLeft")));
            this.licensingControl1.Size = ((System.Drawing.Size)(resources.GetObject("licensingControl1.Size")));
            this.licensingControl1.TabIndex = ((int)(resources.GetObject("licensingControl1.TabIndex")));
            this.licensingControl1.Visible = ((bool)(resources.GetObject("licensingControl1.Visible")));
            // 
            // quickHelp
            // 
            this.quickHelp.AccessibleDescription = resources.GetString("quickHelp.AccessibleDescription");
            this.quickHelp.AccessibleName = resources.GetString("quickHelp.AccessibleName");
            this.quickHelp.AccessibleNameSuffix = "";
            this.quickHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("quickHelp.Anchor")));
            this.quickHelp.AutoScroll = ((bool)(resources.GetObject("quickHelp.AutoScroll")));
            this.quickHelp.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("quickHelp.AutoScrollMargin")));
            this.quickHelp.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("quickHelp.AutoScrollMinSize")));
            this.quickHelp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("quickHelp.BackgroundImage")));
            this.quickHelp.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("quickHelp.Dock")));
            this.quickHelp.Enabled = ((bool)(resources.GetObject("quickHelp.Enabled")));
            this.quickHelp.Font = ((System.Drawing.Font)(resources.GetObject("quickHelp.Font")));
            this.quickHelp.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("quickHelp.ImeMode")));
            this.quickHelp.Location = ((System.Drawing.Point)(resources.GetObject("quickHelp.Location")));
            this.quickHelp.Name = "quickHelp";
            this.quickHelp.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("quickHelp.RightToLeft")));
            this.quickHelp.Size = ((System.Drawing.Size)(resources.GetObject("quickHelp.Size")));
            this.quickHelp.TabIndex = ((int)(resources.GetObject("quickHelp.TabIndex")));
            this.quickHelp.Visible = ((bool)(resources.GetObject("quickHelp.Visible")));
            // 
            // LicensingPage
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.quickHelp);
            this.Controls.Add(this.licensingControl1);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "LicensingPage";
            this.PagePriority = 700;
            this.PropertyPageDescription = resources.GetString("$this.PropertyPageDescription");
            this.PropertyPageTitle = resources.GetString("$this.PropertyPageTitle");
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.WizardHeaderDescription = resources.GetString("$this.WizardHeaderDescription");
            this.WizardPageDescription = resources.GetString("$this.WizardPageDescription");
            this.WizardPageTitle = resources.GetString("$this.WizardPageTitle");
            this.WizardStepCaption = resources.GetString("$this.WizardStepCaption");
            this.ResumeLayout(false);

		}
		#endregion


        public override void PageActivate(EditorNavigation nav)
        {
            UpdateLicenseSettings();
            
            base.PageActivate(nav);
        }

        public void UpdateLicenseSettings()
        {
            // HostDialog as WizardDialog yields null when the page sits in a host of another type,
            // such as the property editor.
            licensingControl1.DoInitialize(m_deployment, this, HostDialog as WizardDialog, quickHelp);
            m_LC_init = true;

        }
        public override bool PageValidate(EditorNavigation navigation)
        {
            // Checks run on Next in the wizard, or on any navigation except Filter in the editor;
            // every other move goes straight to the base validation.
            if( (m_deployment.IsFromWizard && navigation == EditorNavigation.Next) ||
                (!m_deployment.IsFromWizard && navigation != EditorNavigation.Filter) )
            {
                if (m_LC_init)
                {
                    return licensingControl1.DoValidation(navigation);
                }
                else
                {
                    if (initialEdition != m_deployment.LicenseEdition)
                    {
                        UpdateLicenseSettings();
                        return licensingControl1.DoValidation(navigation);
                    }
                }
            }

            return base.PageValidate(navigation);
        }
    }
}
