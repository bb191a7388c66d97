/*
 * A settings page that edits whether generated passwords may use lowercase and uppercase letters,
 * whether each case may start or end a password, and how many of each are required. The
 * constructor copies a shared PolicyData into the controls. The CheckedChanged handlers keep each
 * case's dependent controls enabled only while that case is allowed. PageValidate writes the
 * controls back into the policy, folding the two allow boxes into the single UsageEnum.
 * ValidatePolicy runs that same write-and-check path against another PolicyData by swapping the
 * policy field for the duration of the call.
 */
namespace Obrotro.PasswordManager.UI.Forms.PolicyWizard
{
    using Obrotro.CMI.CmiInterface;
    using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
    using Obrotro.PasswordManager.Admin.CommonControls;
    using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
    using Obrotro.PasswordManager.Admin.Entities;
    using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
    using Obrotro.PasswordManager.Admin.Utilities.Validations;
    using Obrotro.PasswordManager.UI.DataObject;
    using Obrotro.PasswordManager.UI.Helpers;
    using Obrotro.PasswordManager.UI.Localisation;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Display = Obrotro.PasswordManager.UI.Helpers.Display;

    internal class PasswordGenerationAlphabeticPage : PageBase
    {
        private IContainer components;
        /// <summary>
        /// Policy the page reads from in the constructor and writes to in PageValidate;
        /// ValidatePolicy points it at a different object temporarily.
        /// </summary>
        private PolicyData policy;
        private QuickHelp quickHelp;
        private Label lblMinLowercaseCharRequired;
        private CheckBox cbAllowLowercaseChar;
        private CheckBox cbCanLowercaseStartPwd;
        private CheckBox cbCanLowercaseEndPwd;
        private NumberOnlyUpDown nudMinLowercaseCharRequired;
        private Label lblMinUppercaseCharRequired;
        private CheckBox cbAllowUppercaseChar;
        private CheckBox cbCanUppercaseStartPwd;
        private CheckBox cbCanUppercaseEndPwd;
        private NumberOnlyUpDown nudMinUppercaseCharRequired;
        private GroupBox gbLowercase;
        private GroupBox gbUppercase;
        /// <summary>
        /// Chooses which navigation ValidatePolicy passes to PageValidate.
        /// </summary>
        private bool m_InWizard;
        /// <summary>
        /// True only while ValidatePolicy runs; it makes PageValidate return true after a
        /// successful write without consulting the base page.
        /// </summary>
        private bool inValidatePolicy;

        public PasswordGenerationAlphabeticPage(PolicyData data, bool IsFromWizard)
        {
            this.InitializeComponent();
            ButtonHandler.CreateButtonGroup(new ButtonBase[] { this.cbAllowLowercaseChar });
            ButtonHandler.CreateButtonGroup(new ButtonBase[] { this.cbCanLowercaseStartPwd, this.cbCanLowercaseEndPwd });
            ButtonHandler.CreateButtonGroup(new ButtonBase[] { this.cbAllowUppercaseChar });
            ButtonHandler.CreateButtonGroup(new ButtonBase[] { this.cbCanUppercaseStartPwd, this.cbCanUppercaseEndPwd });
            this.policy = data;
            this.m_InWizard = IsFromWizard;
            // One localised suffix is shared by all six checkboxes, through the quick-help
            // control, and by both spinners, through Utility.
            string accessibleNameSuffix = LocalisedString.Load("PasswordManager_Caption_", "QuickHelpAccessibleSuffix");
            this.quickHelp.AccessibleNameSuffix = accessibleNameSuffix;
            this.quickHelp.BuildAccessibleName(this.cbAllowLowercaseChar);
            this.quickHelp.BuildAccessibleName(this.cbCanLowercaseStartPwd);
            this.quickHelp.BuildAccessibleName(this.cbCanLowercaseEndPwd);
            this.quickHelp.BuildAccessibleName(this.cbAllowUppercaseChar);
            this.quickHelp.BuildAccessibleName(this.cbCanUppercaseStartPwd);
            this.quickHelp.BuildAccessibleName(this.cbCanUppercaseEndPwd);
            Utility.BuildAccessibleName(this.nudMinLowercaseCharRequired, new string[] { accessibleNameSuffix });
            Utility.BuildAccessibleName(this.nudMinUppercaseCharRequired, new string[] { accessibleNameSuffix });
            // The allow box is checked for Lowercase or UpperLower, so Uppercase or None leaves it
            // unchecked. The designer starts every box checked, so only a false value here raises
            // CheckedChanged and disables the lowercase controls; a true value raises no event and
            // leaves them enabled as designed.
            this.cbAllowLowercaseChar.Checked = (this.policy.UsageEnum == AlphaUsageValues.Lowercase) || (this.policy.UsageEnum == AlphaUsageValues.UpperLower);
            this.cbCanLowercaseStartPwd.Checked = this.policy.CanLowercaseStartPwd;
            this.cbCanLowercaseEndPwd.Checked = this.policy.CanLowercaseEndPwd;
            this.nudMinLowercaseCharRequired.Value = this.policy.MinLowercaseCharRequired;
            // Same rule for uppercase: checked for Uppercase or UpperLower.
            this.cbAllowUppercaseChar.Checked = (this.policy.UsageEnum == AlphaUsageValues.Uppercase) || (this.policy.UsageEnum == AlphaUsageValues.UpperLower);
            this.cbCanUppercaseStartPwd.Checked = this.policy.CanUppercaseStartPwd;
            this.cbCanUppercaseEndPwd.Checked = this.policy.CanUppercaseEndPwd;
            this.nudMinUppercaseCharRequired.Value = this.policy.MinUppercaseCharRequired;
        }

        /// <summary>
        /// Releases the designer's component container only on explicit disposal, then lets the
        /// base class clean up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Every checkbox starts checked, which the constructor's enable logic
        /// depends on. Both spinners are capped at a maximum of 0x80. Each input control gets
        /// Enter/Leave handlers for quick help, and only the two allow boxes get CheckedChanged.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PasswordGenerationAlphabeticPage));
            this.lblMinLowercaseCharRequired = new Label();
            this.quickHelp = new QuickHelp();
            this.cbAllowLowercaseChar = new CheckBox();
            this.cbCanLowercaseStartPwd = new CheckBox();
            this.cbCanLowercaseEndPwd = new CheckBox();
            this.nudMinLowercaseCharRequired = new NumberOnlyUpDown();
            this.nudMinUppercaseCharRequired = new NumberOnlyUpDown();
            this.lblMinUppercaseCharRequired = new Label();
            this.cbAllowUppercaseChar = new CheckBox();
            this.cbCanUppercaseStartPwd = new CheckBox();
            this.cbCanUppercaseEndPwd = new CheckBox();
            this.gbLowercase = new GroupBox();
            this.gbUppercase = new GroupBox();
            this.nudMinLowercaseCharRequired.BeginInit();
            this.nudMinUppercaseCharRequired.BeginInit();
            base.SuspendLayout();
            resources.ApplyResources(this.lblMinLowercaseCharRequired, "lblMinLowercaseCharRequired");
            this.lblMinLowercaseCharRequired.Name = "lblMinLowercaseCharRequired";
            this.quickHelp.AccessibleNameSuffix = "";
            resources.ApplyResources(this.quickHelp, "quickHelp");
            this.quickHelp.Name = "quickHelp";
            resources.ApplyResources(this.cbAllowLowercaseChar, "cbAllowLowercaseChar");
            this.cbAllowLowercaseChar.Checked = true;
            this.cbAllowLowercaseChar.CheckState = CheckState.Checked;
            this.cbAllowLowercaseChar.Name = "cbAllowLowercaseChar";
            this.cbAllowLowercaseChar.Enter += new EventHandler(this.cbAllowLowercaseChar_Enter);
            this.cbAllowLowercaseChar.Leave += new EventHandler(this.cbAllowLowercaseChar_Leave);
            this.cbAllowLowercaseChar.CheckedChanged += new EventHandler(this.cbAllowLowercaseChar_CheckedChanged);
            resources.ApplyResources(this.cbCanLowercaseStartPwd, "cbCanLowercaseStartPwd");
            this.cbCanLowercaseStartPwd.Checked = true;
            this.cbCanLowercaseStartPwd.CheckState = CheckState.Checked;
            this.cbCanLowercaseStartPwd.Name = "cbCanLowercaseStartPwd";
            this.cbCanLowercaseStartPwd.Enter += new EventHandler(this.cbCanLowercaseStartPwd_Enter);
            this.cbCanLowercaseStartPwd.Leave += new EventHandler(this.cbCanLowercaseStartPwd_Leave);
            resources.ApplyResources(this.cbCanLowercaseEndPwd, "cbCanLowercaseEndPwd");
            this.cbCanLowercaseEndPwd.Checked = true;
            this.cbCanLowercaseEndPwd.CheckState = CheckState.Checked;
            this.cbCanLowercaseEndPwd.Name = "cbCanLowercaseEndPwd";
            this.cbCanLowercaseEndPwd.Enter += new EventHandler(this.cbCanLowercaseEndPwd_Enter);
            this.cbCanLowercaseEndPwd.Leave += new EventHandler(this.cbCanLowercaseEndPwd_Leave);
            resources.ApplyResources(this.nudMinLowercaseCharRequired, "nudMinLowercaseCharRequired");
            this.nudMinLowercaseCharRequired.Maximum = new decimal(new int[] { 0x80, 0, 0, 0 });
            this.nudMinLowercaseCharRequired.Name = "nudMinLowercaseCharRequired";
            this.nudMinLowercaseCharRequired.Enter += new EventHandler(this.nudMinLowercaseCharRequired_Enter);
            this.nudMinLowercaseCharRequired.Leave += new EventHandler(this.nudMinLowercaseCharRequired_Leave);
            resources.ApplyResources(this.nudMinUppercaseCharRequired, "nudMinUppercaseCharRequired");
            this.nudMinUppercaseCharRequired.Maximum = new decimal(new int[] { 0x80, 0, 0, 0 });
            this.nudMinUppercaseCharRequired.Name = "nudMinUppercaseCharRequired";
            this.nudMinUppercaseCharRequired.Enter += new EventHandler(this.nudMinUppercaseCharRequired_Enter);
            this.nudMinUppercaseCharRequired.Leave += new EventHandler(this.nudMinUppercaseCharRequired_Leave);
            resources.ApplyResources(this.lblMinUppercaseCharRequired, "lblMinUppercaseCharRequired");
            this.lblMinUppercaseCharRequired.Name = "lblMinUppercaseCharRequired";
            resources.ApplyResources(this.cbAllowUppercaseChar, "cbAllowUppercaseChar");
            this.cbAllowUppercaseChar.Checked = true;
            this.cbAllowUppercaseChar.CheckState = CheckState.Checked;
            this.cbAllowUppercaseChar.Name = "cbAllowUppercaseChar";
            this.cbAllowUppercaseChar.Enter += new EventHandler(this.cbAllowUppercaseChar_Enter);
            this.cbAllowUppercaseChar.Leave += new EventHandler(this.cbAllowUppercaseChar_Leave);
            this.cbAllowUppercaseChar.CheckedChanged += new EventHandler(this.cbAllowUppercaseChar_CheckedChanged);
            resources.ApplyResources(this.cbCanUppercaseStartPwd, "cbCanUppercaseStartPwd");
            this.cbCanUppercaseStartPwd.Checked = true;
            this.cbCanUppercaseStartPwd.CheckState = CheckState.Checked;
            this.cbCanUppercaseStartPwd.Name = "cbCanUppercaseStartPwd";
            this.cbCanUppercaseStartPwd.Enter += new EventHandler(this.cbCanUppercaseStartPwd_Enter);
            this.cbCanUppercaseStartPwd.Leave += new EventHandler(this.cbCanUppercaseStartPwd_Leave);
            resources.ApplyResources(this.cbCanUppercaseEndPwd, "cbCanUppercaseEndPwd");
            this.cbCanUppercaseEndPwd.Checked = true;
            this.cbCanUppercaseEndPwd.CheckState = CheckState.Checked;
            this.cbCanUppercaseEndPwd.Name = "cbCanUppercaseEndPwd";
            this.cbCanUppercaseEndPwd.Enter += new EventHandler(this.cbCanUppercaseEndPwd_Enter);
            this.cbCanUppercaseEndPwd.Leave += new EventHandler(this.cbCanUppercaseEndPwd_Leave);
            resources.ApplyResources(this.gbLowercase, "gbLowercase");
            this.gbLowercase.Name = "gbLowercase";
            this.gbLowercase.TabStop = false;
            resources.ApplyResources(this.gbUppercase, "gbUppercase");
            this.gbUppercase.Name = "gbUppercase";
            this.gbUppercase.TabStop = false;
            base.Controls.Add(this.nudMinUppercaseCharRequired);
            base.Controls.Add(this.lblMinUppercaseCharRequired);
            base.Controls.Add(this.cbAllowUppercaseChar);
            base.Controls.Add(this.cbCanUppercaseStartPwd);
            base.Controls.Add(this.cbCanUppercaseEndPwd);
            base.Controls.Add(this.nudMinLowercaseCharRequired);
            base.Controls.Add(this.lblMinLowercaseCharRequired);
            base.Controls.Add(this.quickHelp);
            base.Controls.Add(this.cbAllowLowercaseChar);
            base.Controls.Add(this.cbCanLowercaseStartPwd);
            base.Controls.Add(this.cbCanLowercaseEndPwd);
            base.Controls.Add(this.gbLowercase);
            base.Controls.Add(this.gbUppercase);
            base.Name = "PasswordGenerationAlphabeticPage";
            this.PagePriority = 200;
            resources.ApplyResources(this, "$this");
            this.nudMinLowercaseCharRequired.EndInit();
            this.nudMinUppercaseCharRequired.EndInit();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Writes lowercase settings first, then uppercase, and each step adjusts UsageEnum from
        /// the value left by the step before. Example: starting from Uppercase with both boxes
        /// checked, the lowercase step makes it UpperLower and the uppercase step leaves it there;
        /// with uppercase unchecked instead, the second step turns UpperLower into Lowercase. If a
        /// minimum-count setter rejects its value, the method returns false, but the policy keeps
        /// the changes already written before that point.
        /// </summary>
        public override bool PageValidate(EditorNavigation navigation)
        {
            // Cancel skips every write and goes straight to the final return.
            if (navigation != EditorNavigation.cancel)
            {
                if (this.cbAllowLowercaseChar.Checked)
                {
                    // Only None and Uppercase lack lowercase; Lowercase and UpperLower already
                    // include it, so they fall through unchanged.
                    switch (this.policy.UsageEnum)
                    {
                        case AlphaUsageValues.None:
                            this.policy.UsageEnum = AlphaUsageValues.Lowercase;
                            break;

                        case AlphaUsageValues.Uppercase:
                            this.policy.UsageEnum = AlphaUsageValues.UpperLower;
                            break;
                    }
                    this.policy.CanLowercaseStartPwd = this.cbCanLowercaseStartPwd.Checked;
                    this.policy.CanLowercaseEndPwd = this.cbCanLowercaseEndPwd.Checked;
                }
                else
                {
                    // Removes lowercase from the combined value: Lowercase becomes None and
                    // UpperLower becomes Uppercase.
                    switch (this.policy.UsageEnum)
                    {
                        case AlphaUsageValues.Lowercase:
                            this.policy.UsageEnum = AlphaUsageValues.None;
                            break;

                        case AlphaUsageValues.UpperLower:
                            this.policy.UsageEnum = AlphaUsageValues.Uppercase;
                            break;
                    }
                    // A disallowed case also clears its start and end flags, so no hidden values
                    // survive from the unchecked controls.
                    this.policy.CanLowercaseStartPwd = false;
                    this.policy.CanLowercaseEndPwd = false;
                }
                // The spinner's Enabled state follows the allow box through CheckedChanged, so a
                // disabled spinner means lowercase is off and the minimum is stored as 0.
                if (this.nudMinLowercaseCharRequired.Enabled)
                {
                    try
                    {
                        // The policy setter reports a rejected count by throwing
                        // ValidationException. The first issue's Target and Code are joined into
                        // the message key, focus returns to the spinner, and the page refuses to
                        // move on.
                        this.policy.MinLowercaseCharRequired = (int) this.nudMinLowercaseCharRequired.Value;
                    }
                    catch (ValidationException exception)
                    {
                        IValidationIssue validationIssue = exception.FirstValidationIssue;
                        Display.Error(validationIssue.Target + validationIssue.Code, new object[0]);
                        this.nudMinLowercaseCharRequired.Focus();
                        return false;
                    }
                }
                else
                {
                    this.policy.MinLowercaseCharRequired = 0;
                }
                if (this.cbAllowUppercaseChar.Checked)
                {
                    // Mirror of the lowercase switch: None becomes Uppercase and Lowercase becomes
                    // UpperLower; the other values already include uppercase.
                    switch (this.policy.UsageEnum)
                    {
                        case AlphaUsageValues.None:
                            this.policy.UsageEnum = AlphaUsageValues.Uppercase;
                            break;

                        case AlphaUsageValues.Lowercase:
                            this.policy.UsageEnum = AlphaUsageValues.UpperLower;
                            break;
                    }
                    this.policy.CanUppercaseStartPwd = this.cbCanUppercaseStartPwd.Checked;
                    this.policy.CanUppercaseEndPwd = this.cbCanUppercaseEndPwd.Checked;
                }
                else
                {
                    // Removes uppercase: Uppercase becomes None and UpperLower becomes Lowercase.
                    switch (this.policy.UsageEnum)
                    {
                        case AlphaUsageValues.Uppercase:
                            this.policy.UsageEnum = AlphaUsageValues.None;
                            break;

                        case AlphaUsageValues.UpperLower:
                            this.policy.UsageEnum = AlphaUsageValues.Lowercase;
                            break;
                    }
                    this.policy.CanUppercaseStartPwd = false;
                    this.policy.CanUppercaseEndPwd = false;
                }
                // A disabled spinner means uppercase is off, so the stored minimum is 0.
                if (this.nudMinUppercaseCharRequired.Enabled)
                {
                    try
                    {
                        // A rejected value is handled as in the lowercase block: show the error,
                        // focus the spinner, return false.
                        this.policy.MinUppercaseCharRequired = (int) this.nudMinUppercaseCharRequired.Value;
                    }
                    catch (ValidationException exception2)
                    {
                        IValidationIssue issue2 = exception2.FirstValidationIssue;
                        Display.Error(issue2.Target + issue2.Code, new object[0]);
                        this.nudMinUppercaseCharRequired.Focus();
                        return false;
                    }
                }
                else
                {
                    this.policy.MinUppercaseCharRequired = 0;
                }
            }
            // Under ValidatePolicy a successful write is enough to return true; otherwise,
            // including after cancel, the base page decides.
            return (this.inValidatePolicy || base.PageValidate(navigation));
        }

        /// <summary>
        /// Checks the current control values against policyToValidate instead of the page's own
        /// policy. It passes next inside the wizard and finishAndValidate elsewhere, so the writes
        /// always happen. Errors still show a message and move focus.
        /// </summary>
        public bool ValidatePolicy(PolicyData policyToValidate)
        {
            PolicyData data = this.policy;
            this.policy = policyToValidate;
            this.inValidatePolicy = true;
            try
            {
                // This starting value is always overwritten by one of the two branches below.
                EditorNavigation navigation = EditorNavigation.finish;
                if (this.m_InWizard)
                {
                    navigation = EditorNavigation.next;
                }
                else
                {
                    navigation = EditorNavigation.finishAndValidate;
                }
                return this.PageValidate(navigation);
            }
            finally
            {
                this.policy = data;
                this.inValidatePolicy = false;
            }
        }

        /// <summary>
        /// Each Enter handler shows that control's localised description in the quick-help area,
        /// and the matching Leave handler blanks it.
        /// </summary>
        private void cbAllowLowercaseChar_Enter(object sender, EventArgs e)
        {
            this.quickHelp.Initialize(this.cbAllowLowercaseChar, this.GetQuickHelpText("AllowLowercaseCharDescription"));
        }

        private void cbAllowLowercaseChar_Leave(object sender, EventArgs e)
        {
            this.quickHelp.Blank();
        }

        private void cbCanLowercaseStartPwd_Enter(object sender, EventArgs e)
        {
            this.quickHelp.Initialize(this.cbCanLowercaseStartPwd, this.GetQuickHelpText("CanLowercaseStartPwdDescription"));
        }

        private void cbCanLowercaseStartPwd_Leave(object sender, EventArgs e)
        {
            this.quickHelp.Blank();
        }

        private void cbCanLowercaseEndPwd_Enter(object sender, EventArgs e)
        {
            this.quickHelp.Initialize(this.cbCanLowercaseEndPwd, this.GetQuickHelpText("CanLowercaseEndPwdDescription"));
        }

        private void cbCanLowercaseEndPwd_Leave(object sender, EventArgs e)
        {
            this.quickHelp.Blank();
        }

        private void nudMinLowercaseCharRequired_Enter(object sender, EventArgs e)
        {
            this.quickHelp.Initialize(this.nudMinLowercaseCharRequired, this.GetQuickHelpText("MinLowercaseCharRequiredDescription"));
        }

        private void nudMinLowercaseCharRequired_Leave(object sender, EventArgs e)
        {
            this.quickHelp.Blank();
        }

        private void cbAllowUppercaseChar_Enter(object sender, EventArgs e)
        {
            this.quickHelp.Initialize(this.cbAllowUppercaseChar, this.GetQuickHelpText("AllowUppercaseCharDescription"));
        }

        private void cbAllowUppercaseChar_Leave(object sender, EventArgs e)
        {
            this.quickHelp.Blank();
        }

        private void cbCanUppercaseStartPwd_Enter(object sender, EventArgs e)
        {
            this.quickHelp.Initialize(this.cbCanUppercaseStartPwd, this.GetQuickHelpText("CanUppercaseStartPwdDescription"));
        }

        private void cbCanUppercaseStartPwd_Leave(object sender, EventArgs e)
        {
            this.quickHelp.Blank();
        }

        private void cbCanUppercaseEndPwd_Enter(object sender, EventArgs e)
        {
            this.quickHelp.Initialize(this.cbCanUppercaseEndPwd, this.GetQuickHelpText("CanUppercaseEndPwdDescription"));
        }

        private void cbCanUppercaseEndPwd_Leave(object sender, EventArgs e)
        {
            this.quickHelp.Blank();
        }

        private void nudMinUppercaseCharRequired_Enter(object sender, EventArgs e)
        {
            this.quickHelp.Initialize(this.nudMinUppercaseCharRequired, this.GetQuickHelpText("MinUppercaseCharRequiredDescription"));
        }

        private void nudMinUppercaseCharRequired_Leave(object sender, EventArgs e)
        {
            this.quickHelp.Blank();
        }

        /// <summary>
        /// Builds the resource key by prefixing the setting name; for example,
        /// "AllowUppercaseCharDescription" becomes "_PolicyData_AllowUppercaseCharDescription"
        /// under "PasswordManager".
        /// </summary>
        private string GetQuickHelpText(string SettingName)
        {
            return LocalisedString.Load("PasswordManager", "_PolicyData_" + SettingName);
        }

        /// <summary>
        /// Enables or disables the spinner, its label and the start/end boxes together.
        /// PageValidate relies on the spinner's Enabled value to choose between storing its count
        /// and storing 0.
        /// </summary>
        private void cbAllowLowercaseChar_CheckedChanged(object sender, EventArgs e)
        {
            this.nudMinLowercaseCharRequired.Enabled = this.cbAllowLowercaseChar.Checked;
            this.lblMinLowercaseCharRequired.Enabled = this.cbAllowLowercaseChar.Checked;
            this.cbCanLowercaseStartPwd.Enabled = this.cbAllowLowercaseChar.Checked;
            this.cbCanLowercaseEndPwd.Enabled = this.cbAllowLowercaseChar.Checked;
        }

        /// <summary>
        /// Uppercase counterpart of the lowercase handler; PageValidate reads
        /// nudMinUppercaseCharRequired.Enabled in the same way.
        /// </summary>
        private void cbAllowUppercaseChar_CheckedChanged(object sender, EventArgs e)
        {
            this.nudMinUppercaseCharRequired.Enabled = this.cbAllowUppercaseChar.Checked;
            this.lblMinUppercaseCharRequired.Enabled = this.cbAllowUppercaseChar.Checked;
            this.cbCanUppercaseStartPwd.Enabled = this.cbAllowUppercaseChar.Checked;
            this.cbCanUppercaseEndPwd.Enabled = this.cbAllowUppercaseChar.Checked;
        }
    }
}
