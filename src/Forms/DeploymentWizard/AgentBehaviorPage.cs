/*
 * A settings page that loads an agent's behaviour flags and auto-login period from a shared
 * DeploymentData into checkboxes and a lease-period control, then writes them back when the page
 * validates. The constructor fills the controls after the designer defaults are in place, names
 * the controls for accessibility, and shows the advanced-settings button only for wizard use.
 * PageValidate copies the control values back for wizard Next or for any non-Cancel step outside
 * the wizard, and refuses an auto-login value that fails validation. Enter handlers fill the
 * quick-help panel with localized text for the focused control.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Utilities;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Validations;

namespace Obrotro.PasswordManager.UI.Forms.DeploymentWizard
{
    internal class AgentBehaviorPage : PageBase
    {
        #region Constants
        /// <summary>
        /// Integer division gives 35791, the largest whole number of minutes whose millisecond
        /// count (35791 × 60000 = 2147460000) still fits in an int; PageValidate compares the
        /// control's TotalMinutes against it.
        /// </summary>
        private const int maxAgentReauthTime = int.MaxValue / 60000;
        #endregion // Constants

        #region Fields

        private System.Windows.Forms.Button buttonAdvancedSettings;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox checkBoxProvideCredentials;
        private System.Windows.Forms.CheckBox checkBoxIdentifyNew;
        private System.Windows.Forms.CheckBox checkBoxReauthOnReveal;
        private System.Windows.Forms.CheckBox checkBoxAllowReveal;
        private System.Windows.Forms.CheckBox checkOfflineNotification;
        private Obrotro.PasswordManager.Admin.CommonControls.QuickHelp quickHelp;
        private System.Windows.Forms.CheckBox checkBoxAllowPause;
        private System.Windows.Forms.Label labelAutoLogin;
        private LeasePeriodDayAndTime nudAutoLogin;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Shared with the caller: PageValidate and the advanced-settings dialog both write into
        /// this same instance rather than into a copy.
        /// </summary>
        private DeploymentData deployment;

        #endregion Fields

        #region Constructors

        public AgentBehaviorPage(DeploymentData data)
        {
            InitializeComponent();

            deployment = data;

            // These run after InitializeComponent, so the deployment values replace the designer's
            // checked-by-default states.
            this.checkBoxAllowReveal.Checked = deployment.AllowReveal;
            this.checkBoxReauthOnReveal.Checked = deployment.ReauthOnReveal;
            this.checkBoxIdentifyNew.Checked = deployment.IdentifyNew;
            this.checkBoxProvideCredentials.Checked = deployment.ProvideCredentials;
            this.checkBoxAllowPause.Checked = deployment.AllowPause;
            this.checkOfflineNotification.Checked = deployment.OfflineNotification;

            // Replaces the 999 set by the designer; 24 days is 34560 minutes, under
            // maxAgentReauthTime.
            nudAutoLogin.MaxDays = 24;
            nudAutoLogin.LeasePeriod = deployment.AutoLogin;

            checkBoxReauthOnReveal.Enabled = checkBoxAllowReveal.Checked;

            // initialize QuickHelp AccessibleNameSuffix
            string accessibleNameSuffix = Localisation.LocalisedString.Load("PasswordManager_Caption_", "QuickHelpAccessibleSuffix");
            // The designer set this suffix to an empty string; it is replaced with the localized
            // one here.
            this.quickHelp.AccessibleNameSuffix = accessibleNameSuffix;

            // build accessible name for form controls
            quickHelp.BuildAccessibleName(this.checkBoxAllowReveal);
            quickHelp.BuildAccessibleName(this.checkBoxReauthOnReveal);
            quickHelp.BuildAccessibleName(this.checkBoxIdentifyNew);
            quickHelp.BuildAccessibleName(this.checkBoxProvideCredentials);
            quickHelp.BuildAccessibleName(this.checkBoxAllowPause);
            quickHelp.BuildAccessibleName(this.checkOfflineNotification);
            quickHelp.BuildAccessibleName(this.nudAutoLogin);

            if (deployment.IsFromWizard)
            {
                this.buttonAdvancedSettings.Visible = true;
                this.buttonAdvancedSettings.Enabled = true;
            }
        }

        #endregion

        #region Dispose

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Dispose

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AgentBehaviorPage));
            this.buttonAdvancedSettings = new System.Windows.Forms.Button();
            this.quickHelp = new Obrotro.PasswordManager.Admin.CommonControls.QuickHelp();
            this.checkBoxProvideCredentials = new System.Windows.Forms.CheckBox();
            this.checkBoxIdentifyNew = new System.Windows.Forms.CheckBox();
            this.checkBoxReauthOnReveal = new System.Windows.Forms.CheckBox();
            this.checkBoxAllowReveal = new System.Windows.Forms.CheckBox();
            this.checkBoxAllowPause = new System.Windows.Forms.CheckBox();
            this.labelAutoLogin = new System.Windows.Forms.Label();
            this.checkOfflineNotification = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.nudAutoLogin = new LeasePeriodDayAndTime();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonAdvancedSettings
            // 
            resources.ApplyResources(this.buttonAdvancedSettings, "buttonAdvancedSettings");
            this.buttonAdvancedSettings.Name = "buttonAdvancedSettings";
            this.buttonAdvancedSettings.Click += new System.EventHandler(this.buttonAdvancedSettings_Click);
            // 
            // quickHelp
            // 
            this.quickHelp.AccessibleNameSuffix = "";
            resources.ApplyResources(this.quickHelp, "quickHelp");
            this.quickHelp.Name = "quickHelp";
            // 
            // checkBoxProvideCredentials
            // 
            resources.ApplyResources(this.checkBoxProvideCredentials, "checkBoxProvideCredentials");
            this.checkBoxProvideCredentials.Checked = true;
            this.checkBoxProvideCredentials.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxProvideCredentials.Name = "checkBoxProvideCredentials";
            this.checkBoxProvideCredentials.Enter += new System.EventHandler(this.checkBoxProvideCredentials_Enter);
            // 
            // checkBoxIdentifyNew
            // 
            resources.ApplyResources(this.checkBoxIdentifyNew, "checkBoxIdentifyNew");
            this.checkBoxIdentifyNew.Checked = true;
            this.checkBoxIdentifyNew.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxIdentifyNew.Name = "checkBoxIdentifyNew";
            this.checkBoxIdentifyNew.Enter += new System.EventHandler(this.checkBoxIdentifyNew_Enter);
            // 
            // checkBoxReauthOnReveal
            // 
            resources.ApplyResources(this.checkBoxReauthOnReveal, "checkBoxReauthOnReveal");
            this.checkBoxReauthOnReveal.Checked = true;
            this.checkBoxReauthOnReveal.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxReauthOnReveal.Name = "checkBoxReauthOnReveal";
            this.checkBoxReauthOnReveal.Enter += new System.EventHandler(this.checkBoxReauthOnReveal_Enter);
            // 
            // checkBoxAllowReveal
            // 
            resources.ApplyResources(this.checkBoxAllowReveal, "checkBoxAllowReveal");
            this.checkBoxAllowReveal.Name = "checkBoxAllowReveal";
            this.checkBoxAllowReveal.Enter += new System.EventHandler(this.checkBoxAllowReveal_Enter);
            this.checkBoxAllowReveal.CheckedChanged += new System.EventHandler(this.checkBoxAllowReveal_CheckedChanged);
            // 
            // checkBoxAllowPause
            // 
            this.checkBoxAllowPause.Checked = true;
            this.checkBoxAllowPause.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBoxAllowPause, "checkBoxAllowPause");
            this.checkBoxAllowPause.Name = "checkBoxAllowPause";
            this.checkBoxAllowPause.Enter += new System.EventHandler(this.checkBoxAllowPause_Enter);
            //
            // labelAutoLogin
            // 
            resources.ApplyResources(this.labelAutoLogin, "labelAutoLogin");
            this.labelAutoLogin.Name = "labelAutoLogin";
            // 
            // checkOfflineNotification
            // 
            resources.ApplyResources(this.checkOfflineNotification, "checkOfflineNotification");
            this.checkOfflineNotification.Checked = true;
            this.checkOfflineNotification.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkOfflineNotification.Name = "checkOfflineNotification";
            this.checkOfflineNotification.Leave += new System.EventHandler(this.checkOfflineNotification_Leave);
            this.checkOfflineNotification.Enter += new System.EventHandler(this.checkOfflineNotification_Enter);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.checkBoxAllowPause);
            this.panel1.Controls.Add(this.checkBoxProvideCredentials);
            this.panel1.Controls.Add(this.checkBoxIdentifyNew);
            this.panel1.Controls.Add(this.checkBoxReauthOnReveal);
            this.panel1.Controls.Add(this.checkBoxAllowReveal);
            this.panel1.Controls.Add(this.checkOfflineNotification);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // nudAutoLogin
            // 
            resources.ApplyResources(this.nudAutoLogin, "nudAutoLogin");
            this.nudAutoLogin.MaxDays = 999;
            this.nudAutoLogin.Name = "nudAutoLogin";
            this.nudAutoLogin.Enter += new System.EventHandler(this.nudAutoLogin_Enter);
            // 
            // AgentBehaviorPage
            // 
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.nudAutoLogin);
            this.Controls.Add(this.labelAutoLogin);
            this.Controls.Add(this.quickHelp);
            this.Controls.Add(this.buttonAdvancedSettings);
            this.Name = "AgentBehaviorPage";
            this.PagePriority = 100;
            resources.ApplyResources(this, "$this");
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code

        private void buttonAdvancedSettings_Click(object sender, EventArgs e)
        {
            // get a clone since users can choose to cancel the modifications
            DeploymentData dataCloned = (DeploymentData)Utilities.GetClone(deployment);

            AdvancedSettingsPropertyDialog propertyDialog = new AdvancedSettingsPropertyDialog(dataCloned);

            // Any result other than OK drops the clone, so deployment keeps its earlier values.
            if (propertyDialog.ShowDialog() == DialogResult.OK)
            {
                // users choose to save data, replace database obj with modifications in the dialog
                Utilities.CopyObject(dataCloned, deployment);
            }
        }

        public override bool PageValidate(EditorNavigation navigation)
        {
            // && binds tighter than ||, so in the wizard only Next saves (Back does not), while
            // outside the wizard every navigation except Cancel saves.
            if (this.deployment.IsFromWizard && navigation == EditorNavigation.Next ||
                !this.deployment.IsFromWizard && navigation != EditorNavigation.Cancel)
            {
                // These flags are stored before the auto-login check, so they stay written even
                // when the method returns false below.
                this.deployment.AllowReveal = this.checkBoxAllowReveal.Checked;
                this.deployment.ReauthOnReveal = this.checkBoxReauthOnReveal.Checked;
                this.deployment.IdentifyNew = this.checkBoxIdentifyNew.Checked;
                this.deployment.ProvideCredentials = this.checkBoxProvideCredentials.Checked;
                this.deployment.AllowPause = this.checkBoxAllowPause.Checked;
                this.deployment.OfflineNotification = this.checkOfflineNotification.Checked;

                // this validation code is used to catch invalid value within this wizard page
                // is take out of deployment data since there is no need to have it here
                try
                {
                    // The assignment to deployment is where a ValidationException can come from;
                    // the value is then read back so the control shows what deployment holds.
                    this.deployment.AutoLogin = nudAutoLogin.LeasePeriod;
                    nudAutoLogin.LeasePeriod = this.deployment.AutoLogin;
                }
                catch (ValidationException ex)
                {
                    IValidationIssue issue = ex.FirstValidationIssue;
                    // The message key is the first issue's Target followed by its Code.
                    Display.Error(issue.Target + issue.Code);
                    // For example 25 days is 36000 minutes, above 35791, so the control is reset
                    // to a period built from maxAgentReauthTime; smaller invalid values are left
                    // for the user to correct.
                    if (nudAutoLogin.LeasePeriod.TotalMinutes > maxAgentReauthTime)
                    {
                        // set AutoLogin to max value
                        LeaseTimePeriod leaseTP = new LeaseTimePeriod(maxAgentReauthTime);
                        nudAutoLogin.LeasePeriod = leaseTP;
                    }
                    nudAutoLogin.Focus();

                    // Returning false with focus on the control keeps the user on this page.
                    return false;
                }
            }
            // Also reached for Cancel and for wizard Back, where nothing above was copied.
            return base.PageValidate(navigation);
        }

        #region private methods

        private void checkBoxAllowReveal_Enter(object sender, EventArgs e)
        {
            quickHelp.Initialize(checkBoxAllowReveal, GetQuickHelpText("AllowRevealDescription"));
        }

        private void checkBoxReauthOnReveal_Enter(object sender, EventArgs e)
        {
            quickHelp.Initialize(checkBoxReauthOnReveal, GetQuickHelpText("ReauthOnRevealDescription"));
        }

        private void checkBoxIdentifyNew_Enter(object sender, EventArgs e)
        {
            quickHelp.Initialize(checkBoxIdentifyNew, GetQuickHelpText("IdentifyNewDescription"));
        }

        private void checkBoxProvideCredentials_Enter(object sender, EventArgs e)
        {
            quickHelp.Initialize(checkBoxProvideCredentials, GetQuickHelpText("ProvideCredentialsDescription"));
        }

        private void checkBoxAllowPause_Enter(object sender, EventArgs e)
        {
            quickHelp.Initialize(checkBoxAllowPause, GetQuickHelpText("AllowPauseDescription"));
        }

        private void checkOfflineNotification_Enter(object sender, EventArgs e)
        {
            quickHelp.Initialize(checkOfflineNotification, GetQuickHelpText("OfflineNotificationDescription"));
        }

        /// <summary>
        /// This is the only handler here that clears the help panel when focus leaves a control.
        /// </summary>
        private void checkOfflineNotification_Leave(object sender, EventArgs e)
        {
            quickHelp.Blank();
        }

        private void nudAutoLogin_Enter(object sender, EventArgs e)
        {
            quickHelp.Initialize(nudAutoLogin, GetQuickHelpText("AutoLoginDescription"));
        }

        private string GetQuickHelpText(string SettingName)
        {
            // For example "AllowPauseDescription" loads "_DeploymentData_AllowPauseDescription"
            // from the "PasswordManager" table.
            return Localisation.LocalisedString.Load("PasswordManager", "_DeploymentData_" + SettingName);
        }
        #endregion

        private void checkBoxAllowReveal_CheckedChanged(object sender, EventArgs e)
        {
            // Only Enabled changes, never Checked, so a disabled reauth box still keeps its state
            // and PageValidate still stores it into ReauthOnReveal.
            if (checkBoxAllowReveal.Checked)
                this.checkBoxReauthOnReveal.Enabled = true;
            else
                this.checkBoxReauthOnReveal.Enabled = false;
        }
    }
}
