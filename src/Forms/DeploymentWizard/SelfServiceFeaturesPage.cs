/*
 * Wizard page with two checkboxes, for self-service password reset and self-service account
 * unlock. The constructor ties the two boxes into one button group and loads their state from the
 * shared DeploymentData. PageValidate copies both states back on Next inside the wizard, or on any
 * navigation except Defaults outside it.
 */
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonControls.Helpers;

namespace Obrotro.PasswordManager.UI.Forms.DeploymentWizard
{
    internal class SelfServiceFeaturesPage : PageBase
    {
        private CheckBox checkBoxEnableSSAU;
        private CheckBox checkBoxEnableSSPR;
        private Label labelDescription;
        private Label labelNote;
       
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private DeploymentData deployment;

        public SelfServiceFeaturesPage(DeploymentData deployment) : base()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            WindowsControlHelper.UpdateLabelForAccessibility(this, this.labelDescription);
            WindowsControlHelper.UpdateLabelForAccessibility(this, this.labelNote);

            //the two check boxes are in one group.
            ButtonHandler.CreateButtonGroup(new ButtonBase[] {this.checkBoxEnableSSPR, this.checkBoxEnableSSAU});

            this.deployment  = deployment;
            // With a null deployment, both boxes keep their designer state, which is unticked.
            if (deployment != null)
            {
                checkBoxEnableSSPR.Checked = deployment.SelfServicePasswordReset;
                checkBoxEnableSSAU.Checked = deployment.SelfServiceAccountUnlock;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelfServiceFeaturesPage));
            this.labelDescription = new System.Windows.Forms.Label();
            this.checkBoxEnableSSPR = new System.Windows.Forms.CheckBox();
            this.checkBoxEnableSSAU = new System.Windows.Forms.CheckBox();
            this.labelNote = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // checkBoxEnableSSPR
            // 
            resources.ApplyResources(this.checkBoxEnableSSPR, "checkBoxEnableSSPR");
            this.checkBoxEnableSSPR.Name = "checkBoxEnableSSPR";
            // 
            // checkBoxEnableSSAU
            // 
            resources.ApplyResources(this.checkBoxEnableSSAU, "checkBoxEnableSSAU");
            this.checkBoxEnableSSAU.Name = "checkBoxEnableSSAU";
            // 
            // labelNote
            // 
            resources.ApplyResources(this.labelNote, "labelNote");
            this.labelNote.Name = "labelNote";
            // 
            // SelfServiceFeaturesPage
            // 
            this.Controls.Add(this.labelNote);
            this.Controls.Add(this.checkBoxEnableSSAU);
            this.Controls.Add(this.checkBoxEnableSSPR);
            this.Controls.Add(this.labelDescription);
            this.Name = "SelfServiceFeaturesPage";
            this.PagePriority = 900;
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// we need to override this method to store our page data
        /// </summary>
        public override bool PageValidate( EditorNavigation navigation )
        {
            // Both values are written together under one condition; this method adds no failure
            // case of its own, so its result is always the base's.
            if(deployment.IsFromWizard && navigation == EditorNavigation.Next  ||
                !deployment.IsFromWizard && navigation != EditorNavigation.Defaults)
            {
                deployment.SelfServicePasswordReset = this.checkBoxEnableSSPR.Checked;
                deployment.SelfServiceAccountUnlock = this.checkBoxEnableSSAU.Checked;
            }
            return base.PageValidate( navigation );
        }
    }
}
