using System;
using System.ComponentModel;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.Utilities.Validations;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;


namespace Obrotro.PasswordManager.UI.Forms.PolicyWizard
{
    /// <summary>
    /// Summary description for BasicInfoPage.
    /// </summary>
    internal class BasicInfoPage : Obrotro.CMI.CmiLib.CustomControls.PropertyEditor.PageBase
    {
        #region Form Controls Definition
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox tbDescription;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Label lblDescription;
        #endregion

        #region Inherited Standard Defines & Private Fields

        private System.ComponentModel.IContainer components;
        private PolicyData policy;     // The policy object
        private bool m_InWizard;
        
        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public BasicInfoPage(PolicyData data, bool IsFromWizard)
        {
            InitializeComponent();
            policy = data ;
            m_InWizard = IsFromWizard;
		
            // Only the wizard can change this.
            if (!IsFromWizard) 
            {
                // Outside the wizard the name is read-only, so PageValidate does not write the
                // name back.
                tbName.ReadOnly = true;
            }
            // show the current policy description and name
            tbName.Text = policy.Name ;
            tbDescription.Text = policy.Description ;

            // Check if the policy is default policy or domain policy
            if (policy.Guid == PolicyData.DefaultPolicyGuid)
            {
                // For the default and domain policies, the localised texts replace the stored
                // values in the text boxes only. The description becomes read-only, but
                // PageValidate still assigns its trimmed text to the policy.
                tbName.Text = LocalisedString.Load("PasswordManager_Policy_", "Default_Policy");
                tbDescription.Text = LocalisedString.Load("PasswordManager_Policy_", "Default_Policy_Description");
                // Don't allow the user to edit the description of Default Policy.
                tbDescription.ReadOnly = true;
            }
            else if (policy.Guid == PolicyData.DomainPolicyGuid)
            {
                tbName.Text = LocalisedString.Load("PasswordManager_Policy_", "Domain_Policy");
                tbDescription.Text = LocalisedString.Load("PasswordManager_Policy_", "Domain_Policy_Description");
                // Don't allow the user to edit the description of Domain Policy.
                tbDescription.ReadOnly = true;
            }
        }

        /// <summary>
        /// The "Dispose" method.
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

        #region Wizard-specific methods

        /// <summary>
        /// This method is called when the page is displayed by the wizard.
        /// </summary>
        /// <param name="navigation">EditorNavigation</param>
        public override void PageActivate(CMI.CmiInterface.EditorNavigation navigation)
        {
            // Next follows the current name every time the page is shown, not only when the text
            // changes.
            SetNextButton();
            base.PageActivate (navigation);
        }

        public override void SetPageFocus()
        {
            base.SetPageFocus ();
            this.tbName.Focus();
        }    
        #endregion

        #region Private methods

        /// <summary>
        /// Enables or Disables the next button on the wizard.
        /// If the policy name is blank and that happens then the next button is Disabled.
        /// </summary>
        private void SetNextButton()
        {
            // Only the wizard has a Next button to manage, and HostDialog can be null before the
            // page is hosted.
            if (m_InWizard && HostDialog != null)
            {
                // A whitespace-only name counts as empty; for example, "  " keeps Next disabled.
                bool isEnabled = (this.tbName.Text.Trim().Length > 0);
                HostDialog.EnableButton(CMI.CmiInterface.EditorButton.Next, isEnabled);
            }
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Editor generated method - Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BasicInfoPage));
            this.lblName = new System.Windows.Forms.Label();
            this.tbDescription = new System.Windows.Forms.TextBox();
            this.tbName = new System.Windows.Forms.TextBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // tbDescription
            // 
            resources.ApplyResources(this.tbDescription, "tbDescription");
            this.tbDescription.Name = "tbDescription";
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // BasicInfoPage
            // 
            this.Controls.Add(this.tbDescription);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.tbName);
            this.Name = "BasicInfoPage";
            this.ParentSize = CMI.CmiInterface.EditorSize.ShellPage;
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// This method is called when the user moves off of the page.
        /// </summary>
        /// <param name="navigation">EditorNavigation</param>
        /// <returns> </returns>
        public override bool PageValidate(CMI.CmiInterface.EditorNavigation navigation) 
        {
            // on next in the wizard, or on any navigation but exit otherwise, validate the policy name and description
            if ((m_InWizard && navigation == CMI.CmiInterface.EditorNavigation.Next) ||
                (!m_InWizard && navigation != CMI.CmiInterface.EditorNavigation.Exit)) 
            {
                // validate the policy name
                if (!tbName.ReadOnly)
                {
                    try 
                    {
                        // The property setter does the validation. On failure, the first issue is
                        // shown with Target and Code joined as the message key, focus moves to the
                        // field, and returning false keeps the user on this page.
                        policy.Name = tbName.Text.Trim();
                    }
                    catch (ValidationException exception)
                    {
                        IValidationIssue issue = exception.FirstValidationIssue;
                        Display.Error(issue.Target + issue.Code);                        
                        tbName.Focus();
                        return false;
                    }
                }
                // validate the policy description
                try 
                {
                    policy.Description = tbDescription.Text.Trim();
                }
                catch (ValidationException exception)
                {
                    IValidationIssue issue = exception.FirstValidationIssue;
                    Display.Error(issue.Target + issue.Code);                    
                    tbDescription.Focus();
                    return false;
                }
            }
            // Reached only when both assignments succeed or the navigation needs no checks: Exit
            // outside the wizard, or anything but Next inside it.
            return base.PageValidate (navigation);
        }

        #region Event handlers
        /// <summary>
        /// Sets the "next" button's enabled status (should the user be allowed to move to the next page)
        /// based on whether the user has entered a policy name or not.
        /// </summary>
        private void tbName_TextChanged(object sender, System.EventArgs e)
        {
            SetNextButton();
        }

        #endregion
    }
}
