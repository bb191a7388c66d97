namespace Obrotro.PasswordManager.UI.Forms.PolicyWizard
{
  using System;
  using System.ComponentModel;
  using System.Windows.Forms;
  using Obrotro.CMI.CmiInterface;
  using Obrotro.CMI.CmiLib;
  using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
  using Obrotro.PasswordManager.Admin.Utilities.Validations;
  using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
  using Obrotro.PasswordManager.Admin.Entities;
  using Obrotro.PasswordManager.UI.Localisation;
  using Obrotro.PasswordManager.UI.DataObject;
  using Obrotro.PasswordManager.Admin.CommonControls;
  using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
  using Obrotro.PasswordManager.UI.Helpers;
  using Display = Obrotro.PasswordManager.UI.Helpers.Display;
  internal class PasswordHistoryExpiryPage : PageBase
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label labelMaxPasswordAge;
    private System.Windows.Forms.Label labelPreExpiryWarningPeriod;

    /// <summary>
    /// Policy data edited by this page
    /// </summary>
    private PolicyData policy;

    /// <summary>
    /// Constructor, register the function to be triggered at the end of wizard
    /// </summary>
    public PasswordHistoryExpiryPage(PolicyData data, bool IsFromWizard)
    {
      InitializeComponent();
      ButtonHandler.CreateButtonGroup(cbEnablePasswordHistory);
      ButtonHandler.CreateButtonGroup(cbEnablePasswordExpiry);
      policy = data;
      // Flag indicating whether the page is launched from Wizard or property editor
      m_InWizard = IsFromWizard;

      // Every accessible name gets the same localised suffix, which also covers the quick help.
      string suffix = LocalisedString.Load("PasswordManager_Caption_", "QuickHelpAccessibleSuffix");
      quickHelp.AccessibleNameSuffix = suffix;
      quickHelp.BuildAccessibleName(cbEnablePasswordHistory);
      Utility.BuildAccessibleName(nudNumPasswordRemembered, suffix);
      Utility.BuildAccessibleName(nudAdjMaxPasswordAge, suffix);
      Utility.BuildAccessibleName(nudAdjPreExpiryWarningPeriod, suffix);

      // Runs after InitializeComponent has wired the CheckedChanged handlers. The designer starts
      // both boxes checked, so only a change to false fires a handler, and that disables the
      // related fields.
      cbEnablePasswordHistory.Checked = (policy.CanNotRepeatPrevPwd > 0);
      if (policy.CanNotRepeatPrevPwd > 0)
      {
        nudNumPasswordRemembered.Value = policy.CanNotRepeatPrevPwd;
      }
      else
      {
        // With history off, the field shows 1 because its minimum is 1 and zero cannot be
        // displayed.
        nudNumPasswordRemembered.Value = 1;
      }
      cbEnablePasswordExpiry.Checked = policy.EnablePasswordExpiry;

      // The stored values must fit the field ranges set in the designer: age 1 to 99999, warning 0
      // to 99998.
      nudAdjMaxPasswordAge.Value = policy.MaxPasswordAge;
      nudAdjPreExpiryWarningPeriod.Value = policy.PreExpiryWarningPeriod;
    }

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

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PasswordHistoryExpiryPage));
      this.labelMaxPasswordAge = new System.Windows.Forms.Label();
      this.labelPreExpiryWarningPeriod = new System.Windows.Forms.Label();
      this.quickHelp = new Obrotro.PasswordManager.Admin.CommonControls.QuickHelp();
      this.nudAdjMaxPasswordAge = new Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown();
      this.nudAdjPreExpiryWarningPeriod = new Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown();
      this.cbEnablePasswordExpiry = new System.Windows.Forms.CheckBox();
      this.gbPasswordExpiration = new System.Windows.Forms.GroupBox();
      this.cbEnablePasswordHistory = new System.Windows.Forms.CheckBox();
      this.nudNumPasswordRemembered = new Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown();
      this.lblNumPasswordRemembered = new System.Windows.Forms.Label();
      this.gbPasswordHistory = new System.Windows.Forms.GroupBox();
      ((System.ComponentModel.ISupportInitialize)(this.nudAdjMaxPasswordAge)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudAdjPreExpiryWarningPeriod)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudNumPasswordRemembered)).BeginInit();
      this.SuspendLayout();
      // 
      // labelMaxPasswordAge
      // 
      resources.ApplyResources(this.labelMaxPasswordAge, "labelMaxPasswordAge");
      this.labelMaxPasswordAge.Name = "labelMaxPasswordAge";
      // 
      // labelPreExpiryWarningPeriod
      // 
      resources.ApplyResources(this.labelPreExpiryWarningPeriod, "labelPreExpiryWarningPeriod");
      this.labelPreExpiryWarningPeriod.Name = "labelPreExpiryWarningPeriod";
      // 
      // quickHelp
      // 
      this.quickHelp.AccessibleNameSuffix = "";
      resources.ApplyResources(this.quickHelp, "quickHelp");
      this.quickHelp.Name = "quickHelp";
      // 
      // nudAdjMaxPasswordAge
      // 
      resources.ApplyResources(this.nudAdjMaxPasswordAge, "nudAdjMaxPasswordAge");
      this.nudAdjMaxPasswordAge.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
      this.nudAdjMaxPasswordAge.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.nudAdjMaxPasswordAge.Name = "nudAdjMaxPasswordAge";
      this.nudAdjMaxPasswordAge.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.nudAdjMaxPasswordAge.Leave += new System.EventHandler(this.nudAdjMaxPasswordAge_Leave);
      this.nudAdjMaxPasswordAge.Enter += new System.EventHandler(this.nudAdjMaxPasswordAge_Enter);
      // 
      // nudAdjPreExpiryWarningPeriod
      // 
      resources.ApplyResources(this.nudAdjPreExpiryWarningPeriod, "nudAdjPreExpiryWarningPeriod");
      this.nudAdjPreExpiryWarningPeriod.Maximum = new decimal(new int[] {
            99998,
            0,
            0,
            0});
      this.nudAdjPreExpiryWarningPeriod.Name = "nudAdjPreExpiryWarningPeriod";
      this.nudAdjPreExpiryWarningPeriod.Leave += new System.EventHandler(this.nudAdjPreExpiryWarningPeriod_Leave);
      this.nudAdjPreExpiryWarningPeriod.Enter += new System.EventHandler(this.nudAdjPreExpiryWarningPeriod_Enter);
      // 
      // cbEnablePasswordExpiry
      // 
      resources.ApplyResources(this.cbEnablePasswordExpiry, "cbEnablePasswordExpiry");
      this.cbEnablePasswordExpiry.Checked = true;
      this.cbEnablePasswordExpiry.CheckState = System.Windows.Forms.CheckState.Checked;
      this.cbEnablePasswordExpiry.Name = "cbEnablePasswordExpiry";
      this.cbEnablePasswordExpiry.Leave += new System.EventHandler(this.cbEnablePasswordExpiry_Leave);
      this.cbEnablePasswordExpiry.Enter += new System.EventHandler(this.cbEnablePasswordExpiry_Enter);
      this.cbEnablePasswordExpiry.CheckedChanged += new System.EventHandler(this.cbEnablePasswordExpiry_CheckedChanged);
      // 
      // gbPasswordExpiration
      // 
      resources.ApplyResources(this.gbPasswordExpiration, "gbPasswordExpiration");
      this.gbPasswordExpiration.Name = "gbPasswordExpiration";
      this.gbPasswordExpiration.TabStop = false;
      // 
      // cbEnablePasswordHistory
      // 
      resources.ApplyResources(this.cbEnablePasswordHistory, "cbEnablePasswordHistory");
      this.cbEnablePasswordHistory.Checked = true;
      this.cbEnablePasswordHistory.CheckState = System.Windows.Forms.CheckState.Checked;
      this.cbEnablePasswordHistory.Name = "cbEnablePasswordHistory";
      this.cbEnablePasswordHistory.Leave += new System.EventHandler(this.cbEnablePasswordHistory_Leave);
      this.cbEnablePasswordHistory.Enter += new System.EventHandler(this.cbEnablePasswordHistory_Enter);
      this.cbEnablePasswordHistory.CheckedChanged += new System.EventHandler(this.cbEnablePasswordHistory_CheckedChanged);
      // 
      // nudNumPasswordRemembered
      // 
      resources.ApplyResources(this.nudNumPasswordRemembered, "nudNumPasswordRemembered");
      this.nudNumPasswordRemembered.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
      this.nudNumPasswordRemembered.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.nudNumPasswordRemembered.Name = "nudNumPasswordRemembered";
      this.nudNumPasswordRemembered.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.nudNumPasswordRemembered.Leave += new System.EventHandler(this.nudNumPasswordRemembered_Leave);
      this.nudNumPasswordRemembered.Enter += new System.EventHandler(this.nudNumPasswordRemembered_Enter);
      // 
      // lblNumPasswordRemembered
      // 
      resources.ApplyResources(this.lblNumPasswordRemembered, "lblNumPasswordRemembered");
      this.lblNumPasswordRemembered.Name = "lblNumPasswordRemembered";
      // 
      // gbPasswordHistory
      // 
      resources.ApplyResources(this.gbPasswordHistory, "gbPasswordHistory");
      this.gbPasswordHistory.Name = "gbPasswordHistory";
      this.gbPasswordHistory.TabStop = false;
      // 
      // PasswordHistoryExpiryPage
      // 
      this.Controls.Add(this.cbEnablePasswordHistory);
      this.Controls.Add(this.nudNumPasswordRemembered);
      this.Controls.Add(this.lblNumPasswordRemembered);
      this.Controls.Add(this.cbEnablePasswordExpiry);
      this.Controls.Add(this.nudAdjMaxPasswordAge);
      this.Controls.Add(this.nudAdjPreExpiryWarningPeriod);
      this.Controls.Add(this.quickHelp);
      this.Controls.Add(this.labelMaxPasswordAge);
      this.Controls.Add(this.labelPreExpiryWarningPeriod);
      this.Controls.Add(this.gbPasswordExpiration);
      this.Controls.Add(this.gbPasswordHistory);
      this.Name = "PasswordHistoryExpiryPage";
      this.PagePriority = 100;
      resources.ApplyResources(this, "$this");
      ((System.ComponentModel.ISupportInitialize)(this.nudAdjMaxPasswordAge)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudAdjPreExpiryWarningPeriod)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudNumPasswordRemembered)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Handles the navigation final validation, process user input, check for value range,
    /// set data into policy object.
    /// </summary>
    /// <param name="navigation"></param>
    /// <returns></returns>
    public override bool PageValidate(EditorNavigation navigation)
    {
      // Supplies defaults only for the case where expiry is turned off.
      Policy defaultpolicy = new Policy();

      // In the wizard only Next is checked, so Back leaves the policy untouched; in the editor
      // every navigation except CloseCancel is checked.
      if ((m_InWizard && (navigation == EditorNavigation.Next)) ||
          (!m_InWizard && (navigation != EditorNavigation.CloseCancel)))
      {
        if (cbEnablePasswordHistory.Checked)
        {
          try
          {
            int value = (int)nudNumPasswordRemembered.Value;
            if (value < 1)
            {
              Display.Error("Policy.CanNotRepeatPrevPasswordValueOutOfRange");
              nudNumPasswordRemembered.Focus(); return false;
            }
            policy.CanNotRepeatPrevPwd = (int)nudNumPasswordRemembered.Value;
          }
          catch (ValidationException Ex)
          {
            // A policy setter can reject a value; the message key is the issue's Target followed
            // by its Code, and focus returns to the field that caused it.
            IValidationIssue vExIssue = Ex.FirstValidationIssue;
            Display.Error(vExIssue.Target + vExIssue.Code);
            nudNumPasswordRemembered.Focus(); return false;
          }
        }
        else
        {
          // Zero in CanNotRepeatPrevPwd means history is off; the constructor reads any value
          // above zero as on.
          policy.CanNotRepeatPrevPwd = 0;
        }

        // Stored before the range checks, so this flag is kept even if a later check fails.
        policy.EnablePasswordExpiry = cbEnablePasswordExpiry.Checked;
        if (cbEnablePasswordExpiry.Checked)
        {
          try
          {
            // Each value is written to the policy before it is checked, so after a false return
            // the policy already holds the rejected value and any earlier ones.
            policy.MaxPasswordAge = (int)nudAdjMaxPasswordAge.Value;
            if (cbEnablePasswordExpiry.Checked && 0 >= policy.MaxPasswordAge)
            {
              Display.Error("Policy.MaxPasswordAgeValueOutOfRange");
              nudAdjMaxPasswordAge.Focus(); return false;
            }
          }
          catch (ValidationException Ex)
          {
            IValidationIssue vExIssue = Ex.FirstValidationIssue;
            Display.Error(vExIssue.Target + vExIssue.Code);
            nudAdjMaxPasswordAge.Focus(); return false;
          }
          try
          {
            policy.PreExpiryWarningPeriod = (int)nudAdjPreExpiryWarningPeriod.Value;
            // The warning period must be strictly shorter than the maximum age: with an age of 30,
            // 30 is rejected and 29 is accepted.
            if (cbEnablePasswordExpiry.Checked && policy.PreExpiryWarningPeriod >= policy.MaxPasswordAge)
            {
              Display.Error("PolicyPreExpiryWarningPeriodGreaterThanMaxPasswordAge");
              nudAdjPreExpiryWarningPeriod.Focus(); return false;
            }
          }
          catch (ValidationException Ex)
          {
            IValidationIssue vExIssue = Ex.FirstValidationIssue;
            Display.Error(vExIssue.Target + vExIssue.Code);
            nudAdjPreExpiryWarningPeriod.Focus(); return false;
          }
        }
        else
        {
          // With expiry off, the fields are ignored and the age and warning period go back to the
          // values of a new Policy.
          policy.MaxPasswordAge = defaultpolicy.MaxPasswordAge;
          policy.PreExpiryWarningPeriod = defaultpolicy.PreExpiryWarningPeriod;
        }
      }
      // Skipped during ValidatePolicy, so that call checks only the fields on this page.
      if (!inValidatePolicy)
        return base.PageValidate(navigation);
      else
        return true;
    }

    /// <summary>
    /// True only while ValidatePolicy runs.
    /// </summary>
    private bool inValidatePolicy;

    public bool ValidatePolicy(PolicyData policyToValidate)
    {
      // Swaps in the policy to check, so PageValidate reads the page's fields but writes into
      // policyToValidate; the finally block restores the page's own policy even when validation
      // throws.
      PolicyData oldPolicy = policy;
      policy = policyToValidate;
      // Makes PageValidate skip base.PageValidate, so only this page's field rules decide the
      // result.
      inValidatePolicy = true;
      try
      {
        // Picks a navigation that enters the checking branch: Next in the wizard, and anything
        // except CloseCancel in the property editor.
        EditorNavigation forWizard = EditorNavigation.FinishCancel;
        if (m_InWizard)
          forWizard = EditorNavigation.Next;
        else
          forWizard = EditorNavigation.CloseDoNotCancel;
        return PageValidate(forWizard);
      }
      finally
      {
        policy = oldPolicy;
        inValidatePolicy = false;
      }
    }

    /// <summary>
    /// Process page's UI event to show the quickhelp of enable password history check box
    /// </summary>
    private void cbEnablePasswordHistory_Enter(object sender, System.EventArgs e)
    {
      quickHelp.Initialize(cbEnablePasswordHistory, GetQuickHelpText("EnablePasswordHistoryDescription"));

    }

    /// <summary>
    /// Process page's UI event to hide the quickhelp of enable password history check box
    /// </summary>
    private void cbEnablePasswordHistory_Leave(object sender, System.EventArgs e)
    {
      // Each Leave clears the help text that the matching Enter put in place.
      quickHelp.Blank();
    }

    /// <summary>
    /// Process page's UI event to show the quickhelp of remember password number numeric field
    /// </summary>
    private void nudNumPasswordRemembered_Enter(object sender, System.EventArgs e)
    {
      quickHelp.Initialize(this.nudNumPasswordRemembered, GetQuickHelpText("NumPasswordRememberedDescription"));

    }

    /// <summary>
    /// Process page's UI event to hide the quickhelp of remember password number numeric field
    /// </summary>
    private void nudNumPasswordRemembered_Leave(object sender, System.EventArgs e)
    {
      quickHelp.Blank();
    }

    /// <summary>
    /// Process page's UI event to show the quickhelp of enable password expiry check box
    /// </summary>
    private void cbEnablePasswordExpiry_Enter(object sender, System.EventArgs e)
    {
      quickHelp.Initialize(cbEnablePasswordExpiry, GetQuickHelpText("EnablePasswordExpiryDescription"));

    }

    /// <summary>
    /// Process page's UI event to hide the quickhelp of enable password expiry check box
    /// </summary>
    private void cbEnablePasswordExpiry_Leave(object sender, System.EventArgs e)
    {
      quickHelp.Blank();
    }

    /// <summary>
    /// Process page's UI event to show the quickhelp for password expiration days field
    /// </summary>
    private void nudAdjMaxPasswordAge_Enter(object sender, System.EventArgs e)
    {
      quickHelp.Initialize(this.nudAdjMaxPasswordAge, GetQuickHelpText("MaxPasswordAgeDescription"));

    }

    /// <summary>
    /// Process page's UI event to hide the quickhelp of password expiration days field
    /// </summary>
    private void nudAdjMaxPasswordAge_Leave(object sender, System.EventArgs e)
    {
       quickHelp.Blank();
    }

    /// <summary>
    /// Trigger for UI event to show the quickhelp text for password expiry notification days numeric
    /// </summary>
    private void nudAdjPreExpiryWarningPeriod_Enter(object sender, System.EventArgs e)
    {
      quickHelp.Initialize(this.nudAdjPreExpiryWarningPeriod, GetQuickHelpText("PreExpiryWarningPeriodDescription"));

    }

    /// <summary>
    /// Process page's UI event to hide the quickhelp response for password expiry notification days numeric field
    /// </summary>
    private void nudAdjPreExpiryWarningPeriod_Leave(object sender, System.EventArgs e)
    {
      quickHelp.Blank();
    }

    /// <summary>
    /// Get quickhelp text for the specific UI widgets from resource file according to control name
    /// </summary>
    /// <param name="SettingName">Control name as suffix</param>
    /// <returns>Quickhelp text</returns>
    private string GetQuickHelpText(string SettingName)
    {
      string Description = "";
      // The resource key is "_PolicyData_" followed by the setting name, for example
      // "_PolicyData_MaxPasswordAgeDescription".
      Description = LocalisedString.Load("PasswordManager", "_PolicyData_" + SettingName);
      return Description;
    }

    #region Controls Event Handlers


    /// <summary>
    /// Event process trigger for change of password history checkbox state
    /// enable/disable according to UI
    /// </summary>
    private void cbEnablePasswordHistory_CheckedChanged(object sender, System.EventArgs e)
    {
      // Disabling the field keeps its value; PageValidate ignores it while the box is unchecked.
      this.nudNumPasswordRemembered.Enabled = this.cbEnablePasswordHistory.Checked;
      this.lblNumPasswordRemembered.Enabled = this.cbEnablePasswordHistory.Checked;
    }

    /// <summary>
    /// Event process trigger for change of password expiry 
    /// checkbox state enable/disable according to UI
    /// </summary>
    private void cbEnablePasswordExpiry_CheckedChanged(object sender, System.EventArgs e)
    {
      this.nudAdjMaxPasswordAge.Enabled = this.cbEnablePasswordExpiry.Checked;
      this.nudAdjPreExpiryWarningPeriod.Enabled = this.cbEnablePasswordExpiry.Checked;
      this.labelMaxPasswordAge.Enabled = this.cbEnablePasswordExpiry.Checked;
      this.labelPreExpiryWarningPeriod.Enabled = this.cbEnablePasswordExpiry.Checked;
    }

    #endregion

    #region Page elements
    private CheckBox cbEnablePasswordHistory;

    private NumberOnlyUpDown nudNumPasswordRemembered;

    private Label lblNumPasswordRemembered;

    private GroupBox gbPasswordHistory;

    /// <summary>
    /// Page quickhelp
    /// </summary>
    private QuickHelp quickHelp;

    /// <summary>
    /// Maximum password age user input field
    /// </summary>
    private NumberOnlyUpDown nudAdjMaxPasswordAge;

    /// <summary>
    /// Password pre expiration warning days user input field
    /// </summary>
    private NumberOnlyUpDown nudAdjPreExpiryWarningPeriod;

    /// <summary>
    /// Enable password expiry check box
    /// </summary>
    private CheckBox cbEnablePasswordExpiry;

    /// <summary>
    /// Password Expiration Setting group
    /// </summary>
    private GroupBox gbPasswordExpiration;

    /// <summary>
    /// Flag indicating whether is in wizard machine
    /// </summary>
    private bool m_InWizard;
    #endregion
  }
}
