using System.ComponentModel;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.UI.DataObject;

namespace Obrotro.PasswordManager.UI.Forms.PolicyWizard
{
    /// <summary>
    /// Wizard that creates one new policy. Every page edits the same new PolicyData, so a value
    /// stored by one page is seen by the pages after it; ConfirmationPage creates the policy in
    /// the store when the wizard is finished (Apply).
    /// </summary>
    internal class NewPolicyWizard : WizardDialog
    {
        private IContainer components = null;
        private PolicyData policy = new PolicyData(null);

        /// <summary>
        /// Constructor.
        /// </summary>
        public NewPolicyWizard() : base()
        {
            InitializeComponent();

            BasicInfoPage basicInfoPage = new BasicInfoPage(this.policy, true);
            PasswordGenerationBasicPage basicGenerationPage = new PasswordGenerationBasicPage(this.policy, true);
            PasswordGenerationAlphabeticPage alphabeticPage = new PasswordGenerationAlphabeticPage(this.policy, true);
            PasswordGenerationNumericPage numericPage = new PasswordGenerationNumericPage(this.policy, true);
            PasswordGenerationSpecialPage specialPage = new PasswordGenerationSpecialPage(this.policy, true);
            PasswordGenerationExclusionPage exclusionPage = new PasswordGenerationExclusionPage(this.policy, true);
            PasswordHistoryExpiryPage expiryPage = new PasswordHistoryExpiryPage(this.policy, true);
            PasswordGenerationTestPage testingPage = new PasswordGenerationTestPage(this.policy, true);
            LogonBehaviorPage logonPage = new LogonBehaviorPage(this.policy, true);
            PasswordChangeWizardPage pwdWizardPage = new PasswordChangeWizardPage(this.policy, true);
            ConfirmationPage confirmationPage = new ConfirmationPage(this.policy, true);

            // Same order as the policy dialog, then the confirmation
            AddPage(basicInfoPage);
            AddPage(basicGenerationPage);
            AddPage(alphabeticPage);
            AddPage(numericPage);
            AddPage(specialPage);
            AddPage(exclusionPage);
            AddPage(expiryPage);
            AddPage(testingPage);
            AddPage(logonPage);
            AddPage(pwdWizardPage);
            AddPage(confirmationPage);

            // The test page checks the rules as the other pages show them
            testingPage.BasicPage = basicGenerationPage;
            testingPage.AlphabeticPage = alphabeticPage;
            testingPage.NumericPage = numericPage;
            testingPage.SpecialPage = specialPage;
            testingPage.ExclusionPage = exclusionPage;
            testingPage.HistoryExpiryPage = expiryPage;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(NewPolicyWizard));
            this.Name = "NewPolicyWizard";
            resources.ApplyResources(this, "$this");
        }
        #endregion
    }
}
