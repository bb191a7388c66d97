/*
 * Shows and edits the numeric-character rules of a password generation policy: whether digits are
 * allowed, whether they may start or end a password, and the minimum and maximum digit counts. The
 * constructor copies the PolicyData values into the controls, and PageValidate copies them back,
 * stopping on the first rejected value and focusing the control at fault. ValidatePolicy runs the
 * same checks against another PolicyData by briefly swapping the shared policy field and setting
 * inValidatePolicy, which skips the base page validation. Focus handlers show localised quick help
 * text, and the allow checkbox enables or disables every dependent control.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI.Localisation;

using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Utilities.Validations;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.Admin.CommonControls;

using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;

namespace Obrotro.PasswordManager.UI.Forms.PolicyWizard
{
    /// <summary>
    /// Page with two roles: a wizard step, and a checker that ValidatePolicy runs on a policy other
    /// than the one it was built with.
    /// </summary>
    internal class PasswordGenerationNumericPage : PageBase
    {
        private IContainer components = null;
        private Label lblMinNumericCharRequired;
        private Label lblMaxNumericCharAllowed;
        private QuickHelp quickHelp;
        private CheckBox cbAllowNumericChar;
        private CheckBox cbCanNumericStartPwd;
        private CheckBox cbCanNumericEndPwd;
        private NumberOnlyUpDown nudMinNumericCharRequired;
        private NumberOnlyUpDown nudMaxNumericCharAllowed;
        /// <summary>
        /// Target of all reads and writes in PageValidate; ValidatePolicy replaces it for one call
        /// and puts it back afterwards.
        /// </summary>
        private PolicyData          policy;
        // to find out if we come from a wizard or not
        private Boolean  m_InWizard;
        // track which way we get called for validation
        private bool inValidatePolicy;

        public PasswordGenerationNumericPage(PolicyData data, Boolean IsFromWizard)
            : base()
        {
            InitializeComponent();

            ButtonHandler.CreateButtonGroup( cbAllowNumericChar );
            ButtonHandler.CreateButtonGroup( cbCanNumericStartPwd, cbCanNumericEndPwd );

            policy = data;
            m_InWizard = IsFromWizard;

            string qhSuffix = LocalisedString.Load("PasswordManager_Caption_", "QuickHelpAccessibleSuffix");
            quickHelp.AccessibleNameSuffix = qhSuffix;
            quickHelp.BuildAccessibleName(cbAllowNumericChar);
            quickHelp.BuildAccessibleName(cbCanNumericStartPwd);
            quickHelp.BuildAccessibleName(cbCanNumericEndPwd);

            Utility.BuildAccessibleName(nudMinNumericCharRequired, qhSuffix);
            Utility.BuildAccessibleName(nudMaxNumericCharAllowed, qhSuffix);

            ////////////////////////////////////////////////////
            // Load data

            cbAllowNumericChar.Checked  = policy.AllowNumericChar;
            // The Checked assignment just above raises CheckedChanged only when the policy value
            // differs from the designer default of true. That is the case where the dependent
            // controls must be disabled, so their enabled state matches the policy either way.
            cbCanNumericStartPwd.Checked = policy.CanNumericStartPwd;
            cbCanNumericEndPwd.Checked = policy.CanNumericEndPwd;

            nudMinNumericCharRequired.Value = (decimal)policy.MinNumericCharRequired;			
            nudMaxNumericCharAllowed.Value  = (decimal)policy.MaxNumericCharAllowed;
        }

        #region Dispose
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
        #endregion

        #region Wizard designer generated code
		/// <summary>
		/// The checkboxes start checked, and the maximum up-down starts at 1 with a range of 1 to
		/// 128. The constructor then overwrites these defaults with the policy values.
		/// </summary>
		private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PasswordGenerationNumericPage));
            this.lblMinNumericCharRequired = new System.Windows.Forms.Label();
            this.lblMaxNumericCharAllowed = new System.Windows.Forms.Label();
            this.quickHelp = new Obrotro.PasswordManager.Admin.CommonControls.QuickHelp();
            this.cbAllowNumericChar = new System.Windows.Forms.CheckBox();
            this.cbCanNumericStartPwd = new System.Windows.Forms.CheckBox();
            this.cbCanNumericEndPwd = new System.Windows.Forms.CheckBox();
            this.nudMinNumericCharRequired = new Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown();
            this.nudMaxNumericCharAllowed = new Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinNumericCharRequired)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxNumericCharAllowed)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMinNumericCharRequired
            // 
            resources.ApplyResources(this.lblMinNumericCharRequired, "lblMinNumericCharRequired");
            this.lblMinNumericCharRequired.Name = "lblMinNumericCharRequired";
            // 
            // lblMaxNumericCharAllowed
            // 
            resources.ApplyResources(this.lblMaxNumericCharAllowed, "lblMaxNumericCharAllowed");
            this.lblMaxNumericCharAllowed.Name = "lblMaxNumericCharAllowed";
            // 
            // quickHelp
            // 
            this.quickHelp.AccessibleNameSuffix = "";
            resources.ApplyResources(this.quickHelp, "quickHelp");
            this.quickHelp.Name = "quickHelp";
            // 
            // cbAllowNumericChar
            // 
            resources.ApplyResources(this.cbAllowNumericChar, "cbAllowNumericChar");
            this.cbAllowNumericChar.Checked = true;
            this.cbAllowNumericChar.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbAllowNumericChar.Name = "cbAllowNumericChar";
            this.cbAllowNumericChar.Enter += new System.EventHandler(this.cbAllowNumericChar_Enter);
            this.cbAllowNumericChar.Leave += new System.EventHandler(this.cbAllowNumericChar_Leave);
            this.cbAllowNumericChar.CheckedChanged += new System.EventHandler(this.cbAllowNumericChar_CheckedChanged);
            // 
            // cbCanNumericStartPwd
            // 
            resources.ApplyResources(this.cbCanNumericStartPwd, "cbCanNumericStartPwd");
            this.cbCanNumericStartPwd.Checked = true;
            this.cbCanNumericStartPwd.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbCanNumericStartPwd.Name = "cbCanNumericStartPwd";
            this.cbCanNumericStartPwd.Enter += new System.EventHandler(this.cbCanNumericStartPwd_Enter);
            this.cbCanNumericStartPwd.Leave += new System.EventHandler(this.cbCanNumericStartPwd_Leave);
            // 
            // cbCanNumericEndPwd
            // 
            resources.ApplyResources(this.cbCanNumericEndPwd, "cbCanNumericEndPwd");
            this.cbCanNumericEndPwd.Checked = true;
            this.cbCanNumericEndPwd.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbCanNumericEndPwd.Name = "cbCanNumericEndPwd";
            this.cbCanNumericEndPwd.Enter += new System.EventHandler(this.cbCanNumericEndPwd_Enter);
            this.cbCanNumericEndPwd.Leave += new System.EventHandler(this.cbCanNumericEndPwd_Leave);
            // 
            // nudMinNumericCharRequired
            // 
            resources.ApplyResources(this.nudMinNumericCharRequired, "nudMinNumericCharRequired");
            this.nudMinNumericCharRequired.Maximum = new decimal(new int[] {
            128,
            0,
            0,
            0});
            this.nudMinNumericCharRequired.Name = "nudMinNumericCharRequired";
            this.nudMinNumericCharRequired.Enter += new System.EventHandler(this.nudMinNumericCharRequired_Enter);
            this.nudMinNumericCharRequired.Leave += new System.EventHandler(this.nudMinNumericCharRequired_Leave);
            // 
            // nudMaxNumericCharAllowed
            // 
            resources.ApplyResources(this.nudMaxNumericCharAllowed, "nudMaxNumericCharAllowed");
            this.nudMaxNumericCharAllowed.Maximum = new decimal(new int[] {
            128,
            0,
            0,
            0});
            this.nudMaxNumericCharAllowed.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMaxNumericCharAllowed.Name = "nudMaxNumericCharAllowed";
            this.nudMaxNumericCharAllowed.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMaxNumericCharAllowed.Enter += new System.EventHandler(this.nudMaxNumericCharAllowed_Enter);
            this.nudMaxNumericCharAllowed.Leave += new System.EventHandler(this.nudMaxNumericCharAllowed_Leave);
            // 
            // PasswordGenerationNumericPage
            // 
            this.Controls.Add(this.nudMaxNumericCharAllowed);
            this.Controls.Add(this.nudMinNumericCharRequired);
            this.Controls.Add(this.lblMinNumericCharRequired);
            this.Controls.Add(this.lblMaxNumericCharAllowed);
            this.Controls.Add(this.quickHelp);
            this.Controls.Add(this.cbAllowNumericChar);
            this.Controls.Add(this.cbCanNumericStartPwd);
            this.Controls.Add(this.cbCanNumericEndPwd);
            this.Name = "PasswordGenerationNumericPage";
            PagePriority = 200;
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.nudMinNumericCharRequired)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxNumericCharAllowed)).EndInit();
            this.ResumeLayout(false);

		}
        #endregion

        #region Wizard events
        // update our copy of the data items
        public override bool PageValidate(EditorNavigation navigation)
        {
            // On Cancel nothing is copied into the policy, but the base validation below still
            // runs.
            if (navigation != EditorNavigation.Cancel)
            {
                policy.AllowNumericChar = cbAllowNumericChar.Checked;
                // The dependent controls are read only while digits are allowed; otherwise the
                // else branch forces fixed values.
                if (policy.AllowNumericChar)
                {
                    policy.CanNumericStartPwd = cbCanNumericStartPwd.Checked;
                    policy.CanNumericEndPwd = cbCanNumericEndPwd.Checked;

                    try
                    {
                        policy.MinNumericCharRequired = (int)nudMinNumericCharRequired.Value;
                    }
                    catch (ValidationException ex)
                    {
                        IValidationIssue issue = ex.FirstValidationIssue;
                        // The message key is the issue's Target joined directly to its Code.
                        Display.Error(issue.Target + issue.Code);
                        nudMinNumericCharRequired.Focus();

                        return false;
                    }
                    try
                    {
                        policy.MaxNumericCharAllowed = (int)nudMaxNumericCharAllowed.Value;
                        // This check runs only after both values have been accepted. For example,
                        // a minimum of 5 and a maximum of 3 shows this error, moves focus to the
                        // maximum control and keeps the page from advancing.
                        if (policy.MaxNumericCharAllowed < policy.MinNumericCharRequired)
                        {
                            Display.Error("PolicyMaxNumericCharAllowedLessThanMinNumericCharRequired");
                            nudMaxNumericCharAllowed.Focus();
                            return false;
                        }
                    }
                    catch (ValidationException ex)
                    {
                        IValidationIssue issue = ex.FirstValidationIssue;
                        Display.Error(issue.Target + issue.Code);
                        nudMaxNumericCharAllowed.Focus();

                        return false;
                    }
                }
                else
                {
                    // Disallowing digits resets the counts to 0 and 1; the 1 matches the lowest
                    // value the maximum control accepts.
                    policy.CanNumericStartPwd = false;
                    policy.CanNumericEndPwd = false;
                    policy.MinNumericCharRequired = 0;
                    policy.MaxNumericCharAllowed = 1;
                }
            }
            // During ValidatePolicy, passing these checks is enough, so true is returned without
            // involving the base page.
            if (!this.inValidatePolicy)
            {               
                return base.PageValidate(navigation);
            }            
            return true;
        }

        /// <summary>
        /// Returns whether policyToValidate passes this page's checks; it writes the control values
        /// into that policy as PageValidate does.
        /// </summary>
        public bool ValidatePolicy(PolicyData policyToValidate)
        {
            // remember the member variable
            PolicyData temp = this.policy;
            this.policy = policyToValidate;
            this.inValidatePolicy = true;
            try
            {
				// Whichever value is picked, it is never Cancel, so PageValidate always copies and
				// checks the values; the base page, which would see the value, is skipped here.
				EditorNavigation  direction = EditorNavigation.FinishWizard;
			if (m_InWizard) 
			{
				direction = EditorNavigation.WizardNext;
				} else {
				direction = EditorNavigation.OK;
				}
                return this.PageValidate(direction);

            }
            finally
            {               
                // Runs even if PageValidate throws, so the page never stays bound to the other
                // policy or stuck in validation mode.
                this.policy = temp;
                this.inValidatePolicy = false;
            }
        }
        #endregion

        #region Quickhelp events

        /// <summary>
        /// Each Enter handler points the quick help at its control with that setting's description,
        /// and each Leave handler clears it.
        /// </summary>
        private void cbAllowNumericChar_Enter(object sender, EventArgs e)
        {
            quickHelp.Initialize(cbAllowNumericChar, GetQuickHelpText("AllowNumericCharDescription"));
        }
        private void cbAllowNumericChar_Leave(object sender, EventArgs e)
        {
            quickHelp.Blank();
        }

        private void cbCanNumericStartPwd_Enter(object sender, EventArgs e)
        {
            quickHelp.Initialize(cbCanNumericStartPwd, GetQuickHelpText("CanNumericStartPwdDescription"));
        }
        private void cbCanNumericStartPwd_Leave(object sender, EventArgs e)
        {
            quickHelp.Blank();
        }

        private void cbCanNumericEndPwd_Enter(object sender, EventArgs e)
        {
            quickHelp.Initialize(cbCanNumericEndPwd, GetQuickHelpText("CanNumericEndPwdDescription"));
        }
        private void cbCanNumericEndPwd_Leave(object sender, EventArgs e)
        {
            quickHelp.Blank();
        }

        private void nudMinNumericCharRequired_Enter(object sender, EventArgs e)
        {
            quickHelp.Initialize(nudMinNumericCharRequired, GetQuickHelpText("MinNumericCharRequiredDescription"));
        }
        private void nudMinNumericCharRequired_Leave(object sender, EventArgs e)
        {
            quickHelp.Blank();
        }

        private void nudMaxNumericCharAllowed_Enter(object sender, EventArgs e)
        {
            quickHelp.Initialize(nudMaxNumericCharAllowed, GetQuickHelpText("MaxNumericCharAllowedDescription"));
        }
        private void nudMaxNumericCharAllowed_Leave(object sender, EventArgs e)
        {
            quickHelp.Blank();
        }

        private string GetQuickHelpText(string SettingName)
        {
            string returnText = "";

            // For example, "MinNumericCharRequiredDescription" loads the key
            // "_PolicyData_MinNumericCharRequiredDescription" from the "PasswordManager" set.
            returnText = LocalisedString.Load("PasswordManager", "_PolicyData" + "_" + SettingName);

            return returnText;
        }
        #endregion

        /// <summary>
        /// Keeps all dependent inputs and labels usable only while digits are allowed, matching the
        /// branch PageValidate takes.
        /// </summary>
        private void cbAllowNumericChar_CheckedChanged(object sender, EventArgs e)
        {
            nudMaxNumericCharAllowed.Enabled = cbAllowNumericChar.Checked;
            nudMinNumericCharRequired.Enabled = cbAllowNumericChar.Checked;
            lblMaxNumericCharAllowed.Enabled = cbAllowNumericChar.Checked;
            lblMinNumericCharRequired.Enabled = cbAllowNumericChar.Checked;
            cbCanNumericStartPwd.Enabled = cbAllowNumericChar.Checked;           
            cbCanNumericEndPwd.Enabled = cbAllowNumericChar.Checked;           
        }   
  }
}
