using System;
using System.ComponentModel;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Validations;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI.Localisation;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;

namespace Obrotro.PasswordManager.UI.Forms.PolicyWizard
{
    /// <summary>
    /// Policy page for the logon behaviour: whether users may reveal passwords, whether they log
    /// on again before one is revealed, and how failed logon attempts are handled.
    /// </summary>
    internal class LogonBehaviorPage : PageBase
    {
        #region Form Controls Definition
        private IContainer components = null;
        private QuickHelp quickHelp;
        private CheckBox cbAllowRevealPassword;
        private CheckBox cbForceReauthentication;
        private Label lblMaxRetryAttempts;
        private NumberOnlyUpDown nudMaxRetryAttempts;
        private Label lblRetryTimeout;
        private NumberOnlyUpDown nudRetryTimeout;
        #endregion

        #region Private Fields
        private PolicyData policy;
        private bool m_InWizard;
        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public LogonBehaviorPage(PolicyData data, bool IsFromWizard)
        {
            InitializeComponent();
            ButtonHandler.CreateButtonGroup(new ButtonBase[] { cbAllowRevealPassword, cbForceReauthentication });

            policy = data;
            m_InWizard = IsFromWizard;

            string suffix = LocalisedString.Load("PasswordManager_Caption_", "QuickHelpAccessibleSuffix");
            quickHelp.AccessibleNameSuffix = suffix;
            quickHelp.BuildAccessibleName(cbAllowRevealPassword);
            quickHelp.BuildAccessibleName(cbForceReauthentication);
            Utility.BuildAccessibleName(nudMaxRetryAttempts, suffix);
            Utility.BuildAccessibleName(nudRetryTimeout, suffix);

            cbAllowRevealPassword.Checked = policy.AllowRevealPassword;
            cbForceReauthentication.Checked = policy.ForceReauthentication;
            cbForceReauthentication.Enabled = cbAllowRevealPassword.Checked;
            nudMaxRetryAttempts.Value = policy.MaxRetryAttempts;
            nudRetryTimeout.Value = policy.RetryTimeout.Time;
        }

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LogonBehaviorPage));
            this.quickHelp = new QuickHelp();
            this.cbAllowRevealPassword = new CheckBox();
            this.cbForceReauthentication = new CheckBox();
            this.lblMaxRetryAttempts = new Label();
            this.nudMaxRetryAttempts = new NumberOnlyUpDown();
            this.lblRetryTimeout = new Label();
            this.nudRetryTimeout = new NumberOnlyUpDown();
            this.nudMaxRetryAttempts.BeginInit();
            this.nudRetryTimeout.BeginInit();
            this.SuspendLayout();
            this.quickHelp.AccessibleNameSuffix = "";
            resources.ApplyResources(this.quickHelp, "quickHelp");
            this.quickHelp.Name = "quickHelp";
            resources.ApplyResources(this.cbAllowRevealPassword, "cbAllowRevealPassword");
            this.cbAllowRevealPassword.Name = "cbAllowRevealPassword";
            this.cbAllowRevealPassword.Enter += new EventHandler(this.cbAllowRevealPassword_Enter);
            this.cbAllowRevealPassword.Leave += new EventHandler(this.Control_Leave);
            this.cbAllowRevealPassword.CheckedChanged += new EventHandler(this.cbAllowRevealPassword_CheckedChanged);
            resources.ApplyResources(this.cbForceReauthentication, "cbForceReauthentication");
            this.cbForceReauthentication.Name = "cbForceReauthentication";
            this.cbForceReauthentication.Enter += new EventHandler(this.cbForceReauthentication_Enter);
            this.cbForceReauthentication.Leave += new EventHandler(this.Control_Leave);
            resources.ApplyResources(this.lblMaxRetryAttempts, "lblMaxRetryAttempts");
            this.lblMaxRetryAttempts.Name = "lblMaxRetryAttempts";
            resources.ApplyResources(this.nudMaxRetryAttempts, "nudMaxRetryAttempts");
            this.nudMaxRetryAttempts.Maximum = new decimal(new int[] { 99, 0, 0, 0 });
            this.nudMaxRetryAttempts.Name = "nudMaxRetryAttempts";
            this.nudMaxRetryAttempts.Enter += new EventHandler(this.nudMaxRetryAttempts_Enter);
            this.nudMaxRetryAttempts.Leave += new EventHandler(this.Control_Leave);
            resources.ApplyResources(this.lblRetryTimeout, "lblRetryTimeout");
            this.lblRetryTimeout.Name = "lblRetryTimeout";
            resources.ApplyResources(this.nudRetryTimeout, "nudRetryTimeout");
            this.nudRetryTimeout.Maximum = new decimal(new int[] { 86400, 0, 0, 0 });
            this.nudRetryTimeout.Name = "nudRetryTimeout";
            this.nudRetryTimeout.Enter += new EventHandler(this.nudRetryTimeout_Enter);
            this.nudRetryTimeout.Leave += new EventHandler(this.Control_Leave);
            this.Controls.Add(this.cbAllowRevealPassword);
            this.Controls.Add(this.cbForceReauthentication);
            this.Controls.Add(this.lblMaxRetryAttempts);
            this.Controls.Add(this.nudMaxRetryAttempts);
            this.Controls.Add(this.lblRetryTimeout);
            this.Controls.Add(this.nudRetryTimeout);
            this.Controls.Add(this.quickHelp);
            this.Name = "LogonBehaviorPage";
            this.ParentSize = EditorSize.ShellPage;
            resources.ApplyResources(this, "$this");
            this.nudMaxRetryAttempts.EndInit();
            this.nudRetryTimeout.EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region Page methods

        /// <summary>
        /// Writes the settings into the policy: in the wizard on Next, in the property dialog on
        /// anything but Cancel. A value the policy refuses shows its message and keeps the user
        /// on the page.
        /// </summary>
        public override bool PageValidate(EditorNavigation navigation)
        {
            if ((m_InWizard && navigation == EditorNavigation.Next) ||
                (!m_InWizard && navigation != EditorNavigation.Cancel))
            {
                policy.AllowRevealPassword = cbAllowRevealPassword.Checked;
                // Logging on again matters only while passwords may be revealed.
                policy.ForceReauthentication = cbAllowRevealPassword.Checked && cbForceReauthentication.Checked;
                try
                {
                    policy.MaxRetryAttempts = (int)nudMaxRetryAttempts.Value;
                }
                catch (ValidationException exception)
                {
                    IValidationIssue issue = exception.FirstValidationIssue;
                    Display.Error(issue.Target + issue.Code);
                    nudMaxRetryAttempts.Focus();
                    return false;
                }
                try
                {
                    policy.RetryTimeout = new DataTimeUnit(DataTimeUnitType.Second, nudRetryTimeout.Value);
                }
                catch (ValidationException exception)
                {
                    IValidationIssue issue = exception.FirstValidationIssue;
                    Display.Error(issue.Target + issue.Code);
                    nudRetryTimeout.Focus();
                    return false;
                }
            }
            return base.PageValidate(navigation);
        }

        #endregion

        #region Event handlers

        private void cbAllowRevealPassword_CheckedChanged(object sender, EventArgs e)
        {
            cbForceReauthentication.Enabled = cbAllowRevealPassword.Checked;
        }

        private void cbAllowRevealPassword_Enter(object sender, EventArgs e)
        {
            quickHelp.Initialize(cbAllowRevealPassword, GetQuickHelpText("AllowRevealPasswordDescription"));
        }

        private void cbForceReauthentication_Enter(object sender, EventArgs e)
        {
            quickHelp.Initialize(cbForceReauthentication, GetQuickHelpText("ForceReauthenticationDescription"));
        }

        private void nudMaxRetryAttempts_Enter(object sender, EventArgs e)
        {
            quickHelp.Initialize(nudMaxRetryAttempts, GetQuickHelpText("MaxRetryAttemptsDescription"));
        }

        private void nudRetryTimeout_Enter(object sender, EventArgs e)
        {
            quickHelp.Initialize(nudRetryTimeout, GetQuickHelpText("RetryTimeoutDescription"));
        }

        private void Control_Leave(object sender, EventArgs e)
        {
            quickHelp.Blank();
        }

        private string GetQuickHelpText(string SettingName)
        {
            return LocalisedString.Load("PasswordManager", "_PolicyData_" + SettingName);
        }

        #endregion
    }
}
