/*
 * Edits a deployment's application-support settings. The constructor copies values from the shared
 * DeploymentData into the controls, and PageValidate writes them back. The two check boxes switch
 * their dependent group boxes on and off. Enter and Leave handlers show localised quick-help text
 * for the focused control. Client-side application definitions are mapped between the
 * AppDefinitionsType value and the check box plus three radio buttons. A ValidationException from
 * the data object is shown to the user and keeps the page from validating.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Obrotro.CMI.CmiInterface;

using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.CommonControls.Helpers;

using Obrotro.PasswordManager.Admin.CommonUI.Helpers;

using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Validations;

using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.UI.Helpers;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;


namespace Obrotro.PasswordManager.UI.Forms.DeploymentWizard
{
	internal class ApplicationSupportPage : Obrotro.CMI.CmiLib.CustomControls.PropertyEditor.PageBase
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox checkHostMainFrameSupport;
		private System.Windows.Forms.Label labelDNLevelsToMatch;
		private QuickHelp quickHelp;
		private NumberOnlyUpDown numericUpDownDNLevelsToMatch;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBoxTeminalSettings;
		private System.Windows.Forms.GroupBox groupBoxWebSettings;
		private System.Windows.Forms.GroupBox groupBoxClientSideAppDefs;
		private System.Windows.Forms.RadioButton radioButtonAllApps;
		private System.Windows.Forms.RadioButton radioButtonAppsWithAgent;
		private System.Windows.Forms.RadioButton radioButtonAppsByUsers;
		private System.Windows.Forms.CheckBox checkClientSideAppDef;
		private System.Windows.Forms.Label label;
		private NumberOnlyUpDown numberOnlyUpDownTimeInterval;
		private System.Windows.Forms.Label label2;

		/// <summary>
		/// Shared data object for the page: the constructor reads from it and PageValidate writes
		/// to it, so edits stay in the controls until validation.
		/// </summary>
		private DeploymentData deployment;
		public ApplicationSupportPage(DeploymentData data)
			: base()
		{
			InitializeComponent();
			Obrotro.PasswordManager.Admin.CommonControls.Helpers.WindowsControlHelper.
				UpdateLabelForAccessibility(this.groupBoxClientSideAppDefs, this.label1);
			ButtonHandler.
				CreateButtonGroup(new System.Windows.Forms.ButtonBase[]{this.checkClientSideAppDef, this.checkHostMainFrameSupport});
			ButtonHandler.
				CreateButtonGroup(new System.Windows.Forms.ButtonBase[]{this.radioButtonAllApps, this.radioButtonAppsByUsers, this.radioButtonAppsWithAgent});
			this.deployment =  data;
			
			// populate all controls
			this.numericUpDownDNLevelsToMatch.Value = this.deployment.DNLevelsToMatch;

			this.checkHostMainFrameSupport.Checked = this.deployment.HostMainFrameSupport;
			
			// The stored interval is cast to decimal for the up-down, whose designer range is 0 to
			// 99999 with a default of 3000.
			this.numberOnlyUpDownTimeInterval.Value = (decimal)this.deployment.HostInterval.Time;
			
			// Only AppDefinitionsType.None leaves the box unchecked; every other type checks it.
			this.checkClientSideAppDef.Checked = this.deployment.DetectClientSideAppDefinitions.AppDefType != AppDefinitionsType.None;

			// Set explicitly because CheckedChanged fires only when the value actually changes, so
			// an unchanged check state would never run the handler that enables the group.
			this.groupBoxTeminalSettings.Enabled = this.checkHostMainFrameSupport.Checked;

			//so appdef data is from deployment, and this.radio is to control UI.
			switch (this.deployment.DetectClientSideAppDefinitions.AppDefType)
			{
				// None has no case, so the radio selection stays at the designer default (AllApps)
				// while the check box is unchecked.
				case AppDefinitionsType.AllApps:
					this.radioButtonAllApps.Checked = true;
					break;
				case AppDefinitionsType.AppsWithAgent:
					this.radioButtonAppsWithAgent.Checked = true;
					break;
				case AppDefinitionsType.AppsDefinedByUser:
					this.radioButtonAppsByUsers.Checked = true;
					break;
			}

			// 
			// Localised text retrieved and applied to the controls of the form (except menus)
			//		for accessibility.
			//
			string appRoot = LocalisedString.Load("PasswordManager_Caption_", "QuickHelpAccessibleSuffix");
			// Assigned before the BuildAccessibleName calls below so the names built for these
			// controls can use this suffix.
			quickHelp.AccessibleNameSuffix = appRoot;
			// buld the accessible name using calls to the following quickhelp method
			quickHelp.BuildAccessibleName(this.checkHostMainFrameSupport);
			quickHelp.BuildAccessibleName(this.checkClientSideAppDef);
			quickHelp.BuildAccessibleName(this.radioButtonAllApps);
			quickHelp.BuildAccessibleName(this.radioButtonAppsWithAgent);
			quickHelp.BuildAccessibleName(this.radioButtonAppsByUsers);

			// The up-down controls get their accessible names from Utility with the same suffix,
			// not from quickHelp.
			Utility.BuildAccessibleName(this.numericUpDownDNLevelsToMatch, appRoot);
			Utility.BuildAccessibleName(this.numberOnlyUpDownTimeInterval, appRoot);
		}
		/// <summary>
		/// components is disposed only on an explicit dispose; the base class handles the rest of
		/// the page.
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationSupportPage));
            this.quickHelp = new Obrotro.PasswordManager.Admin.CommonControls.QuickHelp();
            this.labelDNLevelsToMatch = new System.Windows.Forms.Label();
            this.checkHostMainFrameSupport = new System.Windows.Forms.CheckBox();
            this.numericUpDownDNLevelsToMatch = new Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown();
            this.groupBoxTeminalSettings = new System.Windows.Forms.GroupBox();
            this.label = new System.Windows.Forms.Label();
            this.numberOnlyUpDownTimeInterval = new Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.checkClientSideAppDef = new System.Windows.Forms.CheckBox();
            this.groupBoxWebSettings = new System.Windows.Forms.GroupBox();
            this.groupBoxClientSideAppDefs = new System.Windows.Forms.GroupBox();
            this.radioButtonAppsByUsers = new System.Windows.Forms.RadioButton();
            this.radioButtonAppsWithAgent = new System.Windows.Forms.RadioButton();
            this.radioButtonAllApps = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDNLevelsToMatch)).BeginInit();
            this.groupBoxTeminalSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numberOnlyUpDownTimeInterval)).BeginInit();
            this.groupBoxWebSettings.SuspendLayout();
            this.groupBoxClientSideAppDefs.SuspendLayout();
            this.SuspendLayout();
            // 
            // quickHelp
            // 
            this.quickHelp.AccessibleNameSuffix = "";
            resources.ApplyResources(this.quickHelp, "quickHelp");
            this.quickHelp.Name = "quickHelp";
            // 
            // labelDNLevelsToMatch
            // 
            resources.ApplyResources(this.labelDNLevelsToMatch, "labelDNLevelsToMatch");
            this.labelDNLevelsToMatch.Name = "labelDNLevelsToMatch";
            // 
            // checkHostMainFrameSupport
            // 
            resources.ApplyResources(this.checkHostMainFrameSupport, "checkHostMainFrameSupport");
            this.checkHostMainFrameSupport.Name = "checkHostMainFrameSupport";
            this.checkHostMainFrameSupport.Enter += new System.EventHandler(this.checkHostMainFrameSupport_Enter);
            this.checkHostMainFrameSupport.CheckedChanged += new System.EventHandler(this.checkHostMainFrameSupport_CheckedChanged);
            // 
            // numericUpDownDNLevelsToMatch
            // 
            resources.ApplyResources(this.numericUpDownDNLevelsToMatch, "numericUpDownDNLevelsToMatch");
            this.numericUpDownDNLevelsToMatch.Maximum = new decimal(new int[] {
            32767,
            0,
            0,
            0});
            this.numericUpDownDNLevelsToMatch.Name = "numericUpDownDNLevelsToMatch";
            this.numericUpDownDNLevelsToMatch.Enter += new System.EventHandler(this.numericUpDownDNLevelsToMatch_Enter);
            this.numericUpDownDNLevelsToMatch.Leave += new System.EventHandler(this.numericUpDownDNLevelsToMatch_Leave);
            // 
            // groupBoxTeminalSettings
            // 
            resources.ApplyResources(this.groupBoxTeminalSettings, "groupBoxTeminalSettings");
            this.groupBoxTeminalSettings.Controls.Add(this.label);
            this.groupBoxTeminalSettings.Controls.Add(this.numberOnlyUpDownTimeInterval);
            this.groupBoxTeminalSettings.Controls.Add(this.label2);
            this.groupBoxTeminalSettings.Name = "groupBoxTeminalSettings";
            this.groupBoxTeminalSettings.TabStop = false;
            // 
            // label
            // 
            resources.ApplyResources(this.label, "label");
            this.label.Name = "label";
            // 
            // numberOnlyUpDownTimeInterval
            // 
            resources.ApplyResources(this.numberOnlyUpDownTimeInterval, "numberOnlyUpDownTimeInterval");
            this.numberOnlyUpDownTimeInterval.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.numberOnlyUpDownTimeInterval.Name = "numberOnlyUpDownTimeInterval";
            this.numberOnlyUpDownTimeInterval.Value = new decimal(new int[] {
            3000,
            0,
            0,
            0});
            this.numberOnlyUpDownTimeInterval.Leave += new System.EventHandler(this.numberOnlyUpDownTimeInterval_Leave);
            this.numberOnlyUpDownTimeInterval.Enter += new System.EventHandler(this.numberOnlyUpDownTimeInterval_Enter);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // checkClientSideAppDef
            // 
            resources.ApplyResources(this.checkClientSideAppDef, "checkClientSideAppDef");
            this.checkClientSideAppDef.Checked = true;
            this.checkClientSideAppDef.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkClientSideAppDef.Name = "checkClientSideAppDef";
            this.checkClientSideAppDef.Enter += new System.EventHandler(this.checkClientSideAppDef_Enter);
            this.checkClientSideAppDef.CheckedChanged += new System.EventHandler(this.checkClientSideAppDef_CheckedChanged);
            // 
            // groupBoxWebSettings
            // 
            resources.ApplyResources(this.groupBoxWebSettings, "groupBoxWebSettings");
            this.groupBoxWebSettings.Controls.Add(this.numericUpDownDNLevelsToMatch);
            this.groupBoxWebSettings.Controls.Add(this.labelDNLevelsToMatch);
            this.groupBoxWebSettings.Name = "groupBoxWebSettings";
            this.groupBoxWebSettings.TabStop = false;
            // 
            // groupBoxClientSideAppDefs
            // 
            resources.ApplyResources(this.groupBoxClientSideAppDefs, "groupBoxClientSideAppDefs");
            this.groupBoxClientSideAppDefs.Controls.Add(this.radioButtonAppsByUsers);
            this.groupBoxClientSideAppDefs.Controls.Add(this.radioButtonAppsWithAgent);
            this.groupBoxClientSideAppDefs.Controls.Add(this.radioButtonAllApps);
            this.groupBoxClientSideAppDefs.Controls.Add(this.label1);
            this.groupBoxClientSideAppDefs.Name = "groupBoxClientSideAppDefs";
            this.groupBoxClientSideAppDefs.TabStop = false;
            // 
            // radioButtonAppsByUsers
            // 
            resources.ApplyResources(this.radioButtonAppsByUsers, "radioButtonAppsByUsers");
            this.radioButtonAppsByUsers.Name = "radioButtonAppsByUsers";
            this.radioButtonAppsByUsers.Enter += new System.EventHandler(this.radioButtonAppsByUsers_Enter);
            // 
            // radioButtonAppsWithAgent
            // 
            resources.ApplyResources(this.radioButtonAppsWithAgent, "radioButtonAppsWithAgent");
            this.radioButtonAppsWithAgent.Name = "radioButtonAppsWithAgent";
            this.radioButtonAppsWithAgent.Enter += new System.EventHandler(this.radioButtonAppsWithAgent_Enter);
            // 
            // radioButtonAllApps
            // 
            resources.ApplyResources(this.radioButtonAllApps, "radioButtonAllApps");
            this.radioButtonAllApps.Checked = true;
            this.radioButtonAllApps.Name = "radioButtonAllApps";
            this.radioButtonAllApps.TabStop = true;
            this.radioButtonAllApps.Enter += new System.EventHandler(this.radioButtonAllApps_Enter);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ApplicationSupportPage
            // 
            this.Controls.Add(this.groupBoxClientSideAppDefs);
            this.Controls.Add(this.groupBoxWebSettings);
            this.Controls.Add(this.checkClientSideAppDef);
            this.Controls.Add(this.groupBoxTeminalSettings);
            this.Controls.Add(this.quickHelp);
            this.Controls.Add(this.checkHostMainFrameSupport);
            this.Name = "ApplicationSupportPage";
            this.PagePriority = 500;
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDNLevelsToMatch)).EndInit();
            this.groupBoxTeminalSettings.ResumeLayout(false);
            this.groupBoxTeminalSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numberOnlyUpDownTimeInterval)).EndInit();
            this.groupBoxWebSettings.ResumeLayout(false);
            this.groupBoxClientSideAppDefs.ResumeLayout(false);
            this.groupBoxClientSideAppDefs.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		#region PageValidate
		/// <summary>
		/// Executed when Validating the page.
		/// </summary>
		/// <param name="navigation">The navigation param passed by the collator</param>
        public override bool PageValidate(EditorNavigation navigation)
        {
            // Coming back from the preview writes nothing back, so the deployment keeps the values
            // it already holds.
            if (navigation == EditorNavigation.FromPreview)
            {
                return base.PageValidate(navigation);
            }

            // Assigned outside the try and before the interval line, which reads this new value;
            // it is not undone if a later setter throws.
            this.deployment.HostMainFrameSupport = checkHostMainFrameSupport.Checked;
            try
            {
                // The assignments run in order, so if one throws a ValidationException the earlier
                // ones stay applied to the deployment.
                this.deployment.DNLevelsToMatch = numericUpDownDNLevelsToMatch.Value;
                // When host support is off, the control's value is ignored and 3000 ms is stored,
                // e.g. an unchecked box with 500 in the control still stores 3000.
                decimal time = this.deployment.HostMainFrameSupport ? numberOnlyUpDownTimeInterval.Value : 3000m;
                this.deployment.HostInterval = new DataTimeUnit(DataTimeUnitType.Milisecond, time);
                this.deployment.DetectClientSideAppDefinitions = SetClientSideAppDefinitions();
            }
            catch (ValidationException ex)
            {
                // Only the first issue is reported, as Target followed directly by Code, and
                // returning false keeps the user on the page.
                IValidationIssue issue = ex.FirstValidationIssue;
                Display.Error(issue.Target + issue.Code);
                return false;
            }
            return base.PageValidate(navigation);
        }
        #endregion

		#region AppDefinition data persistence
		/// <summary>
		/// Unchecked gives None whatever the radios show. Otherwise AllApps is tested first, then
		/// AppsWithAgent, and AppsDefinedByUser is the fallback even when no radio is checked.
		/// </summary>
		private ClientSideAppDefinitions SetClientSideAppDefinitions()
		{
			if ( !checkClientSideAppDef.Checked)
			{
				return new ClientSideAppDefinitions(AppDefinitionsType.None);
			}
			else if (radioButtonAllApps.Checked == true )
				return new ClientSideAppDefinitions(AppDefinitionsType.AllApps);
			else if (radioButtonAppsWithAgent.Checked == true)
				return new ClientSideAppDefinitions(AppDefinitionsType.AppsWithAgent );
			else
				return new ClientSideAppDefinitions(AppDefinitionsType.AppsDefinedByUser);
		}
		#endregion
		private void numericUpDownDNLevelsToMatch_Enter(object sender, System.EventArgs e)
		{
			this.quickHelp.Initialize(this.checkHostMainFrameSupport, this.GetQuickHelpText("DNLevelsToMatchDescription"));
		}

		private void numericUpDownDNLevelsToMatch_Leave(object sender, System.EventArgs e)
		{
			// Clears the quick-help text when focus leaves the up-down; the check box and radio
			// handlers have no Leave, so their text stays until another control's Enter replaces
			// it.
			this.quickHelp.Blank();
		}

		private void checkHostMainFrameSupport_Enter(object sender, System.EventArgs e)
		{
			this.quickHelp.Initialize(this.checkHostMainFrameSupport, this.GetQuickHelpText("HostMainFrameSupportDescription"));
		}

		private void checkClientSideAppDef_Enter(object sender, System.EventArgs e)
		{
			this.quickHelp.Initialize(this.checkClientSideAppDef, 
				this.GetQuickHelpText("DetectClientSideAppDefinitionsDescription"));
		}

        private string GetQuickHelpText(string SettingName)
        {
            // The setting name is appended to a fixed prefix, e.g. "HostIntervalDescription" is
            // loaded as "_DeploymentData_HostIntervalDescription" from the "PasswordManager"
            // resources.
            return LocalisedString.Load("PasswordManager", "_DeploymentData_" + SettingName);
        }

		private void checkHostMainFrameSupport_CheckedChanged(object sender, System.EventArgs e)
		{
			// Disabling the group keeps the interval value in the control, but PageValidate stores
			// 3000 instead while the box is unchecked.
			this.groupBoxTeminalSettings.Enabled = this.checkHostMainFrameSupport.Checked;
		}

		//radio buttons event handling
		private void radioButtonAllApps_Enter(object sender, System.EventArgs e)
		{
			this.quickHelp.Initialize(this.radioButtonAllApps, 
				this.GetQuickHelpText("DetectClientSideAppDef_AllApplicationsDescription"));
		}

		private void radioButtonAppsWithAgent_Enter(object sender, System.EventArgs e)
		{
			this.quickHelp.Initialize(this.radioButtonAppsWithAgent,
				this.GetQuickHelpText("DetectClientSideAppDef_ApplicationsWithPasswordManagerAgentDescription"));
		}

		private void radioButtonAppsByUsers_Enter(object sender, System.EventArgs e)
		{
			this.quickHelp.Initialize(this.radioButtonAppsByUsers, 
				this.GetQuickHelpText("DetectClientSideAppDef_ApplicationsDefinedByUsersDescription"));
		}

		private void checkClientSideAppDef_CheckedChanged(object sender, System.EventArgs e)
		{
			// The radio choice is kept while the group is disabled, and
			// SetClientSideAppDefinitions ignores it as long as the box stays unchecked.
			this.groupBoxClientSideAppDefs.Enabled = this.checkClientSideAppDef.Checked;
		}

		private void numberOnlyUpDownTimeInterval_Leave(object sender, System.EventArgs e)
		{
			this.quickHelp.Blank();

		}

		private void numberOnlyUpDownTimeInterval_Enter(object sender, System.EventArgs e)
		{
			this.quickHelp.Initialize(this.numberOnlyUpDownTimeInterval, this.GetQuickHelpText("HostIntervalDescription"));

		}

	}
}
