/*
 * Shows the policy being built in a property grid for a final review and creates the policy when
 * the user applies. The constructor only stores the policy and the wizard flag, the grid is bound
 * on each activation, and PageValidate calls CreatePolicy only for Apply navigation. A failed
 * creation shows its validation issues, if any, and returns false, so the host keeps the user on
 * this page.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.Admin.Utilities.Validations;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;

namespace Obrotro.PasswordManager.UI.Forms.PolicyWizard
{
	/// <summary>
	/// Summary description for ConfirmationPage.
	/// </summary>
	internal class ConfirmationPage : Obrotro.CMI.CmiLib.CustomControls.PropertyEditor.PageBase
	{
		#region Form Controls Definition
        private PropertyView propertyView1;
		#endregion

		#region Inherited Standard Defines & Private Fields

		private System.ComponentModel.IContainer components;
        private PolicyData policy;    // The policy object
        private bool m_InWizard;
		
		#endregion

		#region Constructor/Destructor

		/// <summary>
		/// Constructor.
		/// </summary>
        public ConfirmationPage(PolicyData data, bool IsFromWizard)
        {
            InitializeComponent();
            propertyView1.MakeSelectable(true);
            policy = data;
            m_InWizard = IsFromWizard;
        }

		/// <summary>
		/// The "Dispose" method.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Editor generated method - Required method for Designer support
		/// </summary>
		private void InitializeComponent() 
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ConfirmationPage));
            this.propertyView1 = new Obrotro.PasswordManager.UI.Forms.PropertyView();
            this.SuspendLayout();
            // 
            // propertyView1
            // 
            this.propertyView1.AccessibleDescription = resources.GetString("propertyView1.AccessibleDescription");
            this.propertyView1.AccessibleName = resources.GetString("propertyView1.AccessibleName");
            this.propertyView1.AccessibleRole = System.Windows.Forms.AccessibleRole.PropertyPage;
            this.propertyView1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("propertyView1.Anchor")));
            this.propertyView1.AutoScroll = ((bool)(resources.GetObject("propertyView1.AutoScroll")));
            this.propertyView1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("propertyView1.AutoScrollMargin")));
            this.propertyView1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("propertyView1.AutoScrollMinSize")));
            this.propertyView1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("propertyView1.BackgroundImage")));
            this.propertyView1.CanBeDeleted = false;
            this.propertyView1.CanBePrinted = false;
            this.propertyView1.CanBeRefreshed = true;
            this.propertyView1.Cmos = null;
            this.propertyView1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("propertyView1.Dock")));
            this.propertyView1.Enabled = ((bool)(resources.GetObject("propertyView1.Enabled")));
            this.propertyView1.Extension = null;
            this.propertyView1.Font = ((System.Drawing.Font)(resources.GetObject("propertyView1.Font")));
            this.propertyView1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("propertyView1.ImeMode")));
            this.propertyView1.Location = ((System.Drawing.Point)(resources.GetObject("propertyView1.Location")));
            this.propertyView1.Name = "propertyView1";
            this.propertyView1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("propertyView1.RightToLeft")));
            this.propertyView1.Size = ((System.Drawing.Size)(resources.GetObject("propertyView1.Size")));
            this.propertyView1.TabIndex = ((int)(resources.GetObject("propertyView1.TabIndex")));
            this.propertyView1.Visible = ((bool)(resources.GetObject("propertyView1.Visible")));
            // 
            // ConfirmationPage
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.propertyView1);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "ConfirmationPage";
            this.PagePriority = 600;
            this.ParentSize = CMI.CmiInterface.EditorSize.ShellPage;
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

        /// <summary>
        /// This method is called when the page is displayed by the wizard.
        /// </summary>
        /// <param name="navigation">EditorNavigation</param>
        public override void PageActivate(CMI.CmiInterface.EditorNavigation navigation)
        {
            // Binding on every activation, not once in the constructor, lets the grid show the
            // policy's values as they stand when the page appears.
            this.propertyView1.Grid.SelectedObject = policy;
            base.PageActivate (navigation);
        }


        /**
			This method is called when the user has finished interacting with 
			a page (or clicked on a wizard button that would navigate away from the 
			current page).
			<param name="navigation">EditorNavigation</param>
			<returns> </returns>
		**/
		public override bool PageValidate(CMI.CmiInterface.EditorNavigation navigation) 
		{
			// Only Apply creates the policy. Next, Back or Exit go straight to the base check, so
			// nothing is saved on those.
			if (CMI.CmiInterface.EditorNavigation.Apply == navigation)
			{
				// Create a new policy
				ValueData.TaskStatus result = policy.CreatePolicy() ;
				// Checking for validation issues if any
				if ((ValueData.TaskStatus.Failed == result) && (policy.ValidationIssues != null))
				{
					// A Failed status with a non-null issue list shows all issues at once and
					// blocks navigation.
					Display.ErrorList(policy.ValidationIssues);
					return false;				// since there are validation issues, quit
				}
				// Any other non-Success status, including Failed with no issue list, also blocks
				// navigation, but shows no message.
				if (ValueData.TaskStatus.Success != result)    // policy was not created
					return false;					// if it failed quit, by not giving the right to navigate further
			}
			return base.PageValidate (navigation);
		}

	}
}
