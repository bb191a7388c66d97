namespace Obrotro.PasswordManager.UI.Forms.DeploymentWizard
{
  using System;
  using System.Windows.Forms;

  using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
  using Obrotro.CMI.CmiInterface;
  using Obrotro.PasswordManager.Admin.CommonControls;
  using Obrotro.PasswordManager.Admin.CommonControls.Helpers;
  using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
  using Obrotro.PasswordManager.Admin.CommonUI.Data;
  using Obrotro.PasswordManager.Admin.Entities;
  using Obrotro.PasswordManager.Admin.Utilities.Validations;
  using Obrotro.PasswordManager.UI.DataObject;

  /// <summary>
  /// The page that allows the specification of how the client
  /// interacts with the user and handles stored credentials
  /// </summary>
  internal class InteractionBehaviorPage : PageBase
  {
    #region Fields

    /// <summary>
    /// Required Designer Component
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// The checkbox and numeric up/down configuration component
    /// that allows specification of the number of days before deletion
    /// </summary>
    private CheckBoxWithNumericUpDown checkUpDownDaysBeforeDelete;

    /// <summary>
    /// Let the user force save credentials into the key recovery database
    /// </summary>
    private System.Windows.Forms.CheckBox checkForceCredStorage;

    /// <summary>
    /// Let the user delete credentials from server on logoff when it is terminal session with self-enroll
    /// </summary>
    private System.Windows.Forms.CheckBox checkDeleteOnShutdown;

    /// <summary>
    /// Let the user log events into event log
    /// </summary>
    private System.Windows.Forms.CheckBox checkLogEvents;

    /// <summary>
    /// Whether the password has to be confirmed during bulk add
    /// </summary>
    private System.Windows.Forms.CheckBox checkConfirmPasswordDuringBulkAdd;

    /// <summary>
    /// Quick help control.
    /// </summary>
    private QuickHelp quickHelp;

    /// <summary>
    /// The deployment configuration information
    /// </summary>
    private DeploymentData deployment;
    #endregion Fields
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the InteractionBehaviorPage class.
    /// </summary>
    /// <param name="data">The deployment data being used to configure the deployment.</param>
    public InteractionBehaviorPage(DeploymentData data)
    {
      // This call is required by the Windows Forms Designer
      InitializeComponent();

      this.deployment = data;

      ButtonHandler.CreateButtonGroup(new Control[]
      {
        this.checkConfirmPasswordDuringBulkAdd,
        this.checkLogEvents,
        this.checkDeleteOnShutdown,
        this.checkForceCredStorage,
        this.checkUpDownDaysBeforeDelete
      });
      this.checkConfirmPasswordDuringBulkAdd.Checked = this.deployment.ConfirmPasswordDuringBulkAdd;
      this.checkLogEvents.Checked = this.deployment.LogEvents;
      this.checkDeleteOnShutdown.Checked = this.deployment.DeleteOnShutdown;
      this.checkForceCredStorage.Checked = this.deployment.ForceCredStorage;
      // Overwrites the designer default of 30 days with the stored value.
      this.checkUpDownDaysBeforeDelete.Value = this.deployment.DaysBeforeDelete.Time;

      string suffix = Obrotro.PasswordManager.UI.Localisation.LocalisedString.Load("PasswordManager_Caption_", "QuickHelpAccessibleSuffix");
      this.quickHelp.AccessibleNameSuffix = suffix;

      this.quickHelp.BuildAccessibleName(this.checkConfirmPasswordDuringBulkAdd);
      this.quickHelp.BuildAccessibleName(this.checkLogEvents);
      this.quickHelp.BuildAccessibleName(this.checkDeleteOnShutdown);
      this.quickHelp.BuildAccessibleName(this.checkForceCredStorage);

      // The days control gets its quick help through its own method, since it has no Enter handler
      // on this page.
      this.checkUpDownDaysBeforeDelete.InitializeQuickHelp(this.quickHelp, GetQuickHelpText("DaysBeforeDeleteDescription"), suffix);
    }
    #endregion Constructors
    #region Methods

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">Whether to disposing managed and unmanaged resources
    /// or only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (this.components != null)
        {
          this.components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Initializes the components of this class.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InteractionBehaviorPage));
      this.quickHelp = new Obrotro.PasswordManager.Admin.CommonControls.QuickHelp();
      this.checkUpDownDaysBeforeDelete = new Obrotro.PasswordManager.Admin.CommonControls.CheckBoxWithNumericUpDown();
      this.checkForceCredStorage = new System.Windows.Forms.CheckBox();
      this.checkDeleteOnShutdown = new System.Windows.Forms.CheckBox();
      this.checkLogEvents = new System.Windows.Forms.CheckBox();
      this.checkConfirmPasswordDuringBulkAdd = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      // 
      // quickHelp
      // 
      this.quickHelp.AccessibleNameSuffix = "";
      resources.ApplyResources(this.quickHelp, "quickHelp");
      this.quickHelp.Name = "quickHelp";
      // 
      // checkUpDownDaysBeforeDelete
      // 
      resources.ApplyResources(this.checkUpDownDaysBeforeDelete, "checkUpDownDaysBeforeDelete");
      this.checkUpDownDaysBeforeDelete.Checked = true;
      this.checkUpDownDaysBeforeDelete.DefaultValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
      this.checkUpDownDaysBeforeDelete.Maximum = new decimal(new int[] {
            32767,
            0,
            0,
            0});
      this.checkUpDownDaysBeforeDelete.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
      this.checkUpDownDaysBeforeDelete.Name = "checkUpDownDaysBeforeDelete";
      this.checkUpDownDaysBeforeDelete.UseDefaultOnDisabled = false;
      this.checkUpDownDaysBeforeDelete.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
      // 
      // checkForceCredStorage
      // 
      resources.ApplyResources(this.checkForceCredStorage, "checkForceCredStorage");
      this.checkForceCredStorage.Checked = true;
      this.checkForceCredStorage.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkForceCredStorage.Name = "checkForceCredStorage";
      this.checkForceCredStorage.Enter += new System.EventHandler(this.checkForceCredStorage_Enter);
      // 
      // checkDeleteOnShutdown
      // 
      resources.ApplyResources(this.checkDeleteOnShutdown, "checkDeleteOnShutdown");
      this.checkDeleteOnShutdown.Name = "checkDeleteOnShutdown";
      this.checkDeleteOnShutdown.Enter += new System.EventHandler(this.checkDeleteOnShutdown_Enter);
      // 
      // checkLogEvents
      // 
      resources.ApplyResources(this.checkLogEvents, "checkLogEvents");
      this.checkLogEvents.Name = "checkLogEvents";
      this.checkLogEvents.Enter += new System.EventHandler(this.checkLogEvents_Enter);
      // 
      // checkConfirmPasswordDuringBulkAdd
      // 
      resources.ApplyResources(this.checkConfirmPasswordDuringBulkAdd, "checkConfirmPasswordDuringBulkAdd");
      this.checkConfirmPasswordDuringBulkAdd.Checked = true;
      this.checkConfirmPasswordDuringBulkAdd.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkConfirmPasswordDuringBulkAdd.Name = "checkConfirmPasswordDuringBulkAdd";
      this.checkConfirmPasswordDuringBulkAdd.Enter += new System.EventHandler(this.checkConfirmPasswordDuringBulkAdd_Enter);
      // 
      // InteractionBehaviorPage
      // 
      this.Controls.Add(this.checkUpDownDaysBeforeDelete);
      this.Controls.Add(this.checkForceCredStorage);
      this.Controls.Add(this.checkDeleteOnShutdown);
      this.Controls.Add(this.checkLogEvents);
      this.Controls.Add(this.checkConfirmPasswordDuringBulkAdd);
      this.Controls.Add(this.quickHelp);
      this.Name = "InteractionBehaviorPage";
      this.PagePriority = 300;
      this.ParentSize = Obrotro.CMI.CmiInterface.EditorSize.Medium;
      resources.ApplyResources(this, "$this");
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    /// <summary>
    /// Validate fields on the wizard page.
    /// </summary>
    /// <param name="navigation">The navigation action that was chosen.</param>
    /// <returns>True, if the page passes validation; otherwise false.</returns>
    public override bool PageValidate(EditorNavigation navigation)
    {
      // Cancel skips both validation and saving. Every other navigation, including Back, validates
      // and writes the values to the deployment.
      if (navigation != EditorNavigation.Cancel)
      {
        // A zero days value is rejected only while the days option is checked. Unchecked, any
        // value within the designer range of 0 to 32767 is passed on.
        if ((this.checkUpDownDaysBeforeDelete.Checked) && (this.checkUpDownDaysBeforeDelete.Value <= 0))
        {
          Display.Error("InvalidDaysBeforeDelete");
          this.checkUpDownDaysBeforeDelete.Focus();
          return false;
        }

        // The four check box values are written before the days value is converted. If that
        // conversion fails, these values are already stored even though the page returns false.
        this.deployment.ConfirmPasswordDuringBulkAdd = this.checkConfirmPasswordDuringBulkAdd.Checked;
        this.deployment.LogEvents = this.checkLogEvents.Checked;
        this.deployment.DeleteOnShutdown = this.checkDeleteOnShutdown.Checked;
        this.deployment.ForceCredStorage = this.checkForceCredStorage.Checked;

        try
        {
          // The DataTimeUnit constructor reports a bad value by throwing ValidationException,
          // which is turned into an error message here.
          this.deployment.DaysBeforeDelete = new DataTimeUnit(DataTimeUnitType.Day, this.checkUpDownDaysBeforeDelete.Value);
        }
        catch (Obrotro.PasswordManager.Admin.Utilities.Exceptions.ValidationException validationException)
        {
          IValidationIssue validationIssue = validationException.FirstValidationIssue;
          // The message key is the issue target followed directly by its code, with no separator.
          Display.Error(validationIssue.Target + validationIssue.Code);
          return false;
        }
      }
      return base.PageValidate(navigation);
    }

    /// <summary>
    /// Initialize quick help when this control gains focus
    /// </summary>
    /// <param name="sender">object who sent this event.</param>
    /// <param name="e">Event Args</param>
    private void checkConfirmPasswordDuringBulkAdd_Enter(object sender, System.EventArgs e)
    {
      this.quickHelp.Initialize(this.checkConfirmPasswordDuringBulkAdd, GetQuickHelpText("ConfirmPasswordDuringBulkAddDescription"));
    }

    /// <summary>
    /// Initialize quick help when this control gains focus
    /// </summary>
    /// <param name="sender">object who sent this event.</param>
    /// <param name="e">Event Args</param>
    private void checkLogEvents_Enter(object sender, System.EventArgs e)
    {
      this.quickHelp.Initialize(this.checkLogEvents, GetQuickHelpText("LogEventsDescription"));
    }

    /// <summary>
    /// Initialize quick help when this control gains focus
    /// </summary>
    /// <param name="sender">object who sent this event.</param>
    /// <param name="e">Event Args</param>
    private void checkDeleteOnShutdown_Enter(object sender, System.EventArgs e)
    {
      this.quickHelp.Initialize(this.checkDeleteOnShutdown, GetQuickHelpText("DeleteOnShutdownDescription"));
    }

    /// <summary>
    /// Initialize quick help when this control gains focus
    /// </summary>
    /// <param name="sender">object who sent this event.</param>
    /// <param name="e">Event Args</param>
    private void checkForceCredStorage_Enter(object sender, System.EventArgs e)
    {
      this.quickHelp.Initialize(this.checkForceCredStorage, GetQuickHelpText("ForceCredStorageDescription"));
    }

    /// <summary>
    /// Gets QuickHelp Text
    /// </summary>
    /// <param name="SettingName">The Name of the setting to look up</param>
    /// <returns>The quick help text for the setting.</returns>
    private string GetQuickHelpText(string SettingName)
    {
      string strText = "";
      // Resource keys take the form "_DeploymentData_" + setting name, for example
      // "_DeploymentData_LogEventsDescription".
      strText = Obrotro.PasswordManager.UI.Localisation.LocalisedString.Load("PasswordManager", "_DeploymentData_" + SettingName);
      return strText;
    }
    #endregion Methods
  }

  /// <summary>
  /// The page that specifies the location of the key recovery web services
  /// </summary>
  internal class KeyRecoveryServicePage : PageBase
  {
    #region Fields

    /// <summary>
    /// The group box containing the service location text box
    /// </summary>
    private System.Windows.Forms.GroupBox gbServiceLocation;

    /// <summary>
    /// A label describing what the key recovery service is for
    /// </summary>
    private System.Windows.Forms.Label labelDescription;

    /// <summary>
    /// A label explaining that a service location is needed
    /// </summary>
    private System.Windows.Forms.Label labelNeedServiceLocation;

    /// <summary>
    /// The service location control.
    /// </summary>
    private ServiceLocationControl serviceLocationControl1;

    /// <summary>
    /// A container for holding all of the components on this page.
    /// </summary>
    private System.ComponentModel.Container components;

    private DeploymentData deployment;
    #endregion Fields
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the KeyRecoveryServicePage class.
    /// </summary>
    /// <param name="deployment">The deployment data to use when creating this page.</param>
    public KeyRecoveryServicePage(DeploymentData deployment)
    {
      // This call is required by the Windows Forms Designer.
      InitializeComponent();

      WindowsControlHelper.UpdateLabelForAccessibility(this, this.labelDescription);

      WindowsControlHelper.UpdateLabelForAccessibility(this.gbServiceLocation, this.labelNeedServiceLocation);

      this.deployment = deployment;
      this.serviceLocationControl1.IsFromWizard = deployment.IsFromWizard;

      // The group box starts enabled only when the deployment needs a key recovery location.
      this.gbServiceLocation.Enabled = deployment.NeedsKeyRecoveryServiceLocation;

      try
      {
        // A stored value the control rejects leaves the control with its initial location.
        this.serviceLocationControl1.ServiceLocation = deployment.KeyRecoveryServiceAndPort;
      }
      catch (ArgumentOutOfRangeException)
      {
        // Do nothing when Server is set to None.
      }
    }
    #endregion Constructors
    #region Methods

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">Whether to disposing managed and unmanaged resources
    /// or only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// This method is required by the Windows Forms Designer.
    /// Do not modify the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KeyRecoveryServicePage));
      this.gbServiceLocation = new System.Windows.Forms.GroupBox();
      this.labelNeedServiceLocation = new System.Windows.Forms.Label();
      this.labelDescription = new System.Windows.Forms.Label();
      this.serviceLocationControl1 = new ServiceLocationControl();
      this.gbServiceLocation.SuspendLayout();
      this.SuspendLayout();
      // 
      // gbServiceLocation
      // 
      resources.ApplyResources(this.gbServiceLocation, "gbServiceLocation");
      this.gbServiceLocation.Controls.Add(this.serviceLocationControl1);
      this.gbServiceLocation.Controls.Add(this.labelNeedServiceLocation);
      this.gbServiceLocation.Name = "gbServiceLocation";
      this.gbServiceLocation.TabStop = false;
      // 
      // labelNeedServiceLocation
      // 
      resources.ApplyResources(this.labelNeedServiceLocation, "labelNeedServiceLocation");
      this.labelNeedServiceLocation.Name = "labelNeedServiceLocation";
      // 
      // labelDescription
      // 
      resources.ApplyResources(this.labelDescription, "labelDescription");
      this.labelDescription.Name = "labelDescription";
      // 
      // serviceLocationControl1
      // 
      resources.ApplyResources(this.serviceLocationControl1, "serviceLocationControl1");
      this.serviceLocationControl1.Name = "serviceLocationControl1";
      this.serviceLocationControl1.WebServiceFileName = "EnrollmentSvc.asmx";
      // 
      // KeyRecoveryServicePage
      // 
      this.Controls.Add(this.gbServiceLocation);
      this.Controls.Add(this.labelDescription);
      this.Name = "KeyRecoveryServicePage";
      this.PageStepIndent = 1;
      resources.ApplyResources(this, "$this");
      this.gbServiceLocation.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    /// <summary>
    /// Enable or disable controls depending on circumstance.
    /// </summary>
    /// <param name="navigation">The navigation action that was chosen.</param>
    public override void PageActivate(EditorNavigation navigation)
    {
      // Same reset as in PageValidate. The need for a location may have changed on another page
      // since the group box was last enabled.
      if (!this.gbServiceLocation.Enabled && this.deployment.NeedsKeyRecoveryServiceLocation)
      {
        this.serviceLocationControl1.ServiceLocation = null;
      }
      // The group box's enabled state always follows the current deployment need after activation.
      this.gbServiceLocation.Enabled = this.deployment.NeedsKeyRecoveryServiceLocation;

      base.PageActivate(navigation);
    }

    /// <summary>
    /// Sets the page focus to the control that is most relevant to the admin's
    /// interaction with the page.
    /// </summary>
    public override void SetPageFocus()
    {
      // The base class runs first so that the service location control ends up with the focus.
      base.SetPageFocus();
      this.serviceLocationControl1.Focus();
    }

    /// <summary>
    /// Validate fields on the wizard page.
    /// </summary>
    /// <param name="navigation">The navigation action that was chosen.</param>
    /// <returns>True, if the page passes validation; otherwise false.</returns>
    public override bool PageValidate(EditorNavigation navigation)
    {
      // Validate & save data. User has to specify this setting (to a specific server 
      // or to None) when he is in the Wizard UI. The field is validated on FINISH
      // in the Wizard UI and on OK or APPLY in the Property UI.

      bool isFromWizard = this.deployment.IsFromWizard;
      // The location is validated and saved only on Finish in the wizard, or on OK or Apply in the
      // property UI. Next, Back and Cancel pass straight to the base class and leave the
      // deployment data untouched.
      if ((isFromWizard && navigation == EditorNavigation.Finish)
          || (!isFromWizard && (navigation == EditorNavigation.Ok || navigation == EditorNavigation.Apply)))
      {
        // The location is cleared only when the group box is still disabled from an earlier state
        // and the deployment now needs a location. A location that was already being edited is
        // kept.
        if (!this.gbServiceLocation.Enabled && this.deployment.NeedsKeyRecoveryServiceLocation)
        {
          this.serviceLocationControl1.ServiceLocation = null;
        }

        if (this.deployment.NeedsKeyRecoveryServiceLocation)
        {
          if (!this.serviceLocationControl1.ValidateServiceLocation(true))
          {
            return false;
          }

          this.deployment.KeyRecoveryServiceAndPort = this.serviceLocationControl1.ServiceLocation;
        }
        else
        {
          // When no key recovery location is needed, the localised "unspecified" text is stored in
          // place of a server and port.
          string unspecifiedServerName = Globals.LocalizedStrings.Load("PasswordManager_DeploymentData_KeyRecoveryServiceAndPort_Unspecified");
          this.deployment.KeyRecoveryServiceAndPort = unspecifiedServerName;
        }
      }
      return base.PageValidate(navigation);
    }
    #endregion Methods
  }

  /// <summary>
  /// A very small composite control to allow users to specify
  /// the lease period in days, hours and minutes
  /// </summary>
  internal class LeasePeriodDayAndTime : System.Windows.Forms.UserControl
  {
    #region Fields

    /// <summary>
    /// The label for the days value
    /// </summary>
    private System.Windows.Forms.Label labelDay;

    /// <summary>
    /// The label for the hours value
    /// </summary>
    private System.Windows.Forms.Label labelHour;

    /// <summary>
    /// The label for the minutes value
    /// </summary>
    private System.Windows.Forms.Label labelMinute;

    /// <summary>
    /// The numeric up/down for the days
    /// </summary>
    private Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown numericUpDownDay;

    /// <summary>
    /// The numeric up/down for the hours
    /// </summary>
    private Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown numericUpDownHour;

    /// <summary>
    /// The numeric up/down for the minutes
    /// </summary>
    private Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown numericUpDownMinute;

    /// <summary>
    /// Required Designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    #endregion Fields
    #region Constructors

    /// <summary>
    /// Creates a new LeasePeriodDayAndTime
    /// </summary>
    public LeasePeriodDayAndTime()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
    }
    #endregion Constructors
    #region Methods

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">Whether to disposing managed and unmanaged resources
    /// or only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LeasePeriodDayAndTime));
      this.labelDay = new System.Windows.Forms.Label();
      this.labelHour = new System.Windows.Forms.Label();
      this.labelMinute = new System.Windows.Forms.Label();
      this.numericUpDownDay = new Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown();
      this.numericUpDownHour = new Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown();
      this.numericUpDownMinute = new Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDay)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHour)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinute)).BeginInit();
      this.SuspendLayout();
      // 
      // labelDay
      // 
      resources.ApplyResources(this.labelDay, "labelDay");
      this.labelDay.Name = "labelDay";
      // 
      // labelHour
      // 
      resources.ApplyResources(this.labelHour, "labelHour");
      this.labelHour.Name = "labelHour";
      // 
      // labelMinute
      // 
      resources.ApplyResources(this.labelMinute, "labelMinute");
      this.labelMinute.Name = "labelMinute";
      // 
      // numericUpDownDay
      // 
      resources.ApplyResources(this.numericUpDownDay, "numericUpDownDay");
      this.numericUpDownDay.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
      this.numericUpDownDay.Name = "numericUpDownDay";
      // 
      // numericUpDownHour
      // 
      resources.ApplyResources(this.numericUpDownHour, "numericUpDownHour");
      this.numericUpDownHour.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
      this.numericUpDownHour.Name = "numericUpDownHour";
      // 
      // numericUpDownMinute
      // 
      resources.ApplyResources(this.numericUpDownMinute, "numericUpDownMinute");
      this.numericUpDownMinute.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
      this.numericUpDownMinute.Name = "numericUpDownMinute";
      // 
      // LeasePeriodDayAndTime
      // 
      this.Controls.Add(this.numericUpDownMinute);
      this.Controls.Add(this.numericUpDownHour);
      this.Controls.Add(this.numericUpDownDay);
      this.Controls.Add(this.labelMinute);
      this.Controls.Add(this.labelHour);
      this.Controls.Add(this.labelDay);
      this.Name = "LeasePeriodDayAndTime";
      resources.ApplyResources(this, "$this");
      this.Load += new System.EventHandler(this.LeasePeriodDayAndTime_Load);
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDay)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHour)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinute)).EndInit();
      this.ResumeLayout(false);

    }

    /// <summary>
    /// Gets or sets the LeasePeriod
    /// </summary>
    /// <value>The LeasePeriod</value>
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.Description("In UI, this value is days/hours/minutes.")]
    public LeaseTimePeriod LeasePeriod
    {
      // Total lease length in minutes is ((24 × days) + hours) × 60 + minutes. For example, 1 day,
      // 2 hours and 30 minutes gives (24 + 2) × 60 + 30 = 1590. Hours and minutes may go up to
      // 999999, so they are not limited to a clock range and simply add into the total.
      get { return new LeaseTimePeriod(((24 * (int)this.numericUpDownDay.Value) + (int)this.numericUpDownHour.Value) * 60 + (int)this.numericUpDownMinute.Value); }
      set
      {
        // Setting a NumericUpDown value outside its Minimum or Maximum throws
        // ArgumentOutOfRangeException, so a period whose Days part exceeds MaxDays cannot be
        // loaded.
        this.numericUpDownDay.Value = value.Days;
        this.numericUpDownHour.Value = value.Hours;
        this.numericUpDownMinute.Value = value.Minutes;
      }
    }

    /// <summary>
    /// Set the control to enabled or disabled
    /// </summary>
    /// <param name="enabled">enable value to set</param>
    public void SetEnabled(bool enabled)
    {
      this.Enabled = enabled;
      // The up/down controls are set explicitly as well as the container, so each one reports the
      // same enabled state.
      this.numericUpDownDay.Enabled = enabled;
      this.numericUpDownHour.Enabled = enabled;
      this.numericUpDownMinute.Enabled = enabled;
    }

    /// <summary>
    /// Gets or sets the maximum day for the numeric upDown
    /// </summary>
    [System.ComponentModel.Description("The maximum value of the Days numeric up-down")]
    [System.ComponentModel.Browsable(true)]
    public int MaxDays
    {
      get
      {
        // Maximum is a decimal holding a whole number, so the cast loses nothing.
        return (int)numericUpDownDay.Maximum;
      }
      set
      {
        // Values outside 1 to 999 are ignored without error, and the previous maximum stays in
        // place.
        if ((value > 0) && (value < 1000))
        {
          numericUpDownDay.Maximum = value;
        }
      }
    }

    /// <summary>
    /// Called when the user control loads
    /// </summary>
    /// <param name="sender">Object the sent the event</param>
    /// <param name="e">Event Args</param>
    private void LeasePeriodDayAndTime_Load(object sender, System.EventArgs e)
    {
      // Without a parent there is no label to find. In design mode no quick help is built.
      if ( (this.Parent != null) && (!this.DesignMode) )
      {
        Obrotro.PasswordManager.Admin.CommonControls.QuickHelp quickHelp = new QuickHelp();

        string suffix = Obrotro.PasswordManager.UI.Localisation.LocalisedString.Load("PasswordManager_Caption_", "QuickHelpAccessibleSuffix");
        quickHelp.AccessibleNameSuffix = suffix;

        quickHelp.BuildAccessibleName(this.numericUpDownDay);
        quickHelp.BuildAccessibleName(this.numericUpDownHour);
        quickHelp.BuildAccessibleName(this.numericUpDownMinute);

        foreach ( Control currentControl in this.Parent.Controls )
        {
          // The label just before this control in tab order names the whole period. Only the first
          // such label in the parent is used.
          if ( ( currentControl.TabIndex == this.TabIndex - 1 ) && ( currentControl is Label ) )
          {
            // Mnemonic ampersands and colons are stripped, so "&Lease period:" becomes "Lease
            // period".
            string prefix = currentControl.Text.Replace("&", string.Empty).Replace(":", string.Empty);

            // BuildAccessibleName must run first, because the label prefix is put in front of the
            // name it produced, joined by ". ".
            this.numericUpDownDay.AccessibleName = prefix + ". " + this.numericUpDownDay.AccessibleName;
            this.numericUpDownHour.AccessibleName = prefix + ". " + this.numericUpDownHour.AccessibleName;
            this.numericUpDownMinute.AccessibleName = prefix + ". " + this.numericUpDownMinute.AccessibleName;
            break;
          }
        }
      }
    }
    #endregion Methods
  }
}
