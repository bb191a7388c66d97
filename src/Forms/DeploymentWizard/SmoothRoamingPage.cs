/*
 * Shows and edits a deployment's lock timeout, session timeout, session identification UI flag,
 * identifier graphic path and session settings path as one property-editor page. The constructor
 * copies values from the DeploymentData into the controls. PageValidate copies them back on any
 * navigation other than Cancel, turning the two up-down values into minute-based DataTimeUnit
 * objects. The two enable check boxes decide which controls in groupBox1 can be used, and one
 * shared click handler fills either path text box from a file dialog. Enter and Leave handlers
 * fill or blank the QuickHelp panel with localised text for the focused control.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.Utilities.Validations;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib;
using Obrotro.CMI.CmiLib.CustomControls;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.UI.Localisation;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;

namespace Obrotro.PasswordManager.UI.Forms.DeploymentWizard
{
	///////////////////////////////////////////////////////////////////////////////
	// Description: Secure Services Smooth Roaming
	///////////////////////////////////////////////////////////////////////////////
	
	internal class SmoothRoamingPage : Obrotro.CMI.CmiLib.CustomControls.PropertyEditor.PageBase
	{
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelUpDownSessionTimeout;
        private System.Windows.Forms.Label labelSessionTimeout;
        private System.Windows.Forms.Label labelUpDownLockTimeout;
        private System.Windows.Forms.Label labelLockTimeout;
        private QuickHelp quickHelp;
        private System.Windows.Forms.Button buttonBrowseSessionSettingsPath;
        private System.Windows.Forms.TextBox textBoxSessionSettingsPath;
        private System.Windows.Forms.Label labelSessionSettingsPath;
        private NumberOnlyUpDown numUpDownLockTimeout;
        private NumberOnlyUpDown numUpDownSessionTimeout;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox cbxEnableGraphic;
        private System.Windows.Forms.Button buttonBrowseSessionIdentifierGraphic;
        private System.Windows.Forms.Label labelSessionIdentifierGraphic;
        private System.Windows.Forms.TextBox textBoxSessionIdentifierGraphic;
        private System.Windows.Forms.CheckBox checkBoxEnableSessionIdentificationUI;
							/// <summary>
							/// The deployment object the constructor reads to fill the controls and
							/// PageValidate writes back to when the page is committed.
							/// </summary>
							private DeploymentData deployment;

					/// <summary>
					/// Controls must exist before they are filled, so InitializeComponent runs
					/// first; its defaults (both check boxes checked, lock 10, session 5) are then
					/// overwritten from data.
					/// </summary>
					public SmoothRoamingPage(DeploymentData data)
					{
						InitializeComponent();

							// NumericUpDown.Value throws ArgumentOutOfRangeException when a value
							// lies outside the Minimum and Maximum set in InitializeComponent, so
							// both stored timeouts must already fit that range when the page is
							// built.
							deployment = data;

							((NumericUpDown)this.numUpDownLockTimeout).Value = deployment.LockTimeout.Time;
							
							((NumericUpDown)this.numUpDownSessionTimeout).Value = deployment.SessionTimeOut.Time;

							// Setting Checked raises CheckedChanged only when the value differs
							// from the default of true, so a false flag here runs
							// checkBoxEnableSessionIdentificationUI_CheckedChanged and disables
							// groupBox1.
							this.checkBoxEnableSessionIdentificationUI.Checked = deployment.EnableSessionIdentificationUI;
							
							// The graphic path is loaded before cbxEnableGraphic is decided;
							// unchecking that box below runs cbxEnableGraphic_CheckedChanged,
							// which clears this text, but that only happens when the path is
							// already null or empty.
							this.textBoxSessionIdentifierGraphic.Text = deployment.UserIdentifierGraphic;
							
							this.textBoxSessionSettingsPath.Text = deployment.SessionSettingsPath;

							// A graphic counts as enabled only when a non-empty path is stored;
							// null or "" unchecks the box, which also disables the label, text box
							// and browse button.
							if (deployment.UserIdentifierGraphic != null && deployment.UserIdentifierGraphic.Length > 0)
							{
								this.cbxEnableGraphic.Checked = true;
							}
							else
							{
								this.cbxEnableGraphic.Checked = false;
							}

							#region Accessibility Support

							// One localised suffix is added to the accessible names of the check
							// boxes, buttons, text boxes and up-downs listed here, whether they
							// are built through QuickHelp or through Utility.
							string sAccessibleText = LocalisedString.Load("PasswordManager_Caption_", "QuickHelpAccessibleSuffix");
							this.quickHelp.AccessibleNameSuffix = sAccessibleText;
							this.quickHelp.BuildAccessibleName(this.checkBoxEnableSessionIdentificationUI);
							this.quickHelp.BuildAccessibleName(this.cbxEnableGraphic);
							this.quickHelp.BuildAccessibleName(this.buttonBrowseSessionIdentifierGraphic);
							this.quickHelp.BuildAccessibleName(this.buttonBrowseSessionSettingsPath);

							Utility.BuildAccessibleName(this.textBoxSessionSettingsPath, sAccessibleText);
							Utility.BuildAccessibleName(this.textBoxSessionIdentifierGraphic, sAccessibleText);
							Utility.BuildAccessibleName(this.numUpDownLockTimeout, sAccessibleText);
							Utility.BuildAccessibleName(this.numUpDownSessionTimeout, sAccessibleText);

							#endregion
					}

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when disposing is true; the base call runs in both
            // cases.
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
        /// 
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SmoothRoamingPage));
            this.quickHelp = new Obrotro.PasswordManager.Admin.CommonControls.QuickHelp();
            this.buttonBrowseSessionSettingsPath = new System.Windows.Forms.Button();
            this.textBoxSessionSettingsPath = new System.Windows.Forms.TextBox();
            this.labelSessionSettingsPath = new System.Windows.Forms.Label();
            this.checkBoxEnableSessionIdentificationUI = new System.Windows.Forms.CheckBox();
            this.labelUpDownSessionTimeout = new System.Windows.Forms.Label();
            this.labelSessionTimeout = new System.Windows.Forms.Label();
            this.labelUpDownLockTimeout = new System.Windows.Forms.Label();
            this.labelLockTimeout = new System.Windows.Forms.Label();
            this.numUpDownLockTimeout = new Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown();
            this.numUpDownSessionTimeout = new Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbxEnableGraphic = new System.Windows.Forms.CheckBox();
            this.buttonBrowseSessionIdentifierGraphic = new System.Windows.Forms.Button();
            this.labelSessionIdentifierGraphic = new System.Windows.Forms.Label();
            this.textBoxSessionIdentifierGraphic = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownLockTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownSessionTimeout)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // quickHelp
            // 
            this.quickHelp.AccessibleNameSuffix = "";
            resources.ApplyResources(this.quickHelp, "quickHelp");
            this.quickHelp.Name = "quickHelp";
            this.quickHelp.TabStop = false;
            // 
            // buttonBrowseSessionSettingsPath
            // 
            resources.ApplyResources(this.buttonBrowseSessionSettingsPath, "buttonBrowseSessionSettingsPath");
            this.buttonBrowseSessionSettingsPath.Name = "buttonBrowseSessionSettingsPath";
            this.buttonBrowseSessionSettingsPath.Click += new System.EventHandler(this.buttonBrowse_Click);
            this.buttonBrowseSessionSettingsPath.Leave += new System.EventHandler(this.buttonBrowseSessionSettingsPath_Leave);
            this.buttonBrowseSessionSettingsPath.Enter += new System.EventHandler(this.buttonBrowseSessionSettingsPath_Enter);
            // 
            // textBoxSessionSettingsPath
            // 
            resources.ApplyResources(this.textBoxSessionSettingsPath, "textBoxSessionSettingsPath");
            this.textBoxSessionSettingsPath.Name = "textBoxSessionSettingsPath";
            this.textBoxSessionSettingsPath.Leave += new System.EventHandler(this.textBoxSessionSettingsPath_Leave);
            this.textBoxSessionSettingsPath.Enter += new System.EventHandler(this.textBoxSessionSettingsPath_Enter);
            // 
            // labelSessionSettingsPath
            // 
            resources.ApplyResources(this.labelSessionSettingsPath, "labelSessionSettingsPath");
            this.labelSessionSettingsPath.Name = "labelSessionSettingsPath";
            // 
            // checkBoxEnableSessionIdentificationUI
            // 
            resources.ApplyResources(this.checkBoxEnableSessionIdentificationUI, "checkBoxEnableSessionIdentificationUI");
            this.checkBoxEnableSessionIdentificationUI.Checked = true;
            this.checkBoxEnableSessionIdentificationUI.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxEnableSessionIdentificationUI.Name = "checkBoxEnableSessionIdentificationUI";
            this.checkBoxEnableSessionIdentificationUI.Leave += new System.EventHandler(this.checkBoxEnableSessionIdentificationUI_Leave);
            this.checkBoxEnableSessionIdentificationUI.Enter += new System.EventHandler(this.checkBoxEnableSessionIdentificationUI_Enter);
            this.checkBoxEnableSessionIdentificationUI.CheckedChanged += new System.EventHandler(this.checkBoxEnableSessionIdentificationUI_CheckedChanged);
            // 
            // labelUpDownSessionTimeout
            // 
            resources.ApplyResources(this.labelUpDownSessionTimeout, "labelUpDownSessionTimeout");
            this.labelUpDownSessionTimeout.Name = "labelUpDownSessionTimeout";
            // 
            // labelSessionTimeout
            // 
            resources.ApplyResources(this.labelSessionTimeout, "labelSessionTimeout");
            this.labelSessionTimeout.Name = "labelSessionTimeout";
            // 
            // labelUpDownLockTimeout
            // 
            resources.ApplyResources(this.labelUpDownLockTimeout, "labelUpDownLockTimeout");
            this.labelUpDownLockTimeout.Name = "labelUpDownLockTimeout";
            // 
            // labelLockTimeout
            // 
            resources.ApplyResources(this.labelLockTimeout, "labelLockTimeout");
            this.labelLockTimeout.Name = "labelLockTimeout";
            // 
            // numUpDownLockTimeout
            // 
            resources.ApplyResources(this.numUpDownLockTimeout, "numUpDownLockTimeout");
            this.numUpDownLockTimeout.Maximum = new decimal(new int[] {
            546,
            0,
            0,
            0});
            this.numUpDownLockTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numUpDownLockTimeout.Name = "numUpDownLockTimeout";
            this.numUpDownLockTimeout.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numUpDownLockTimeout.Leave += new System.EventHandler(this.numUpDownLockTimeout_Leave);
            this.numUpDownLockTimeout.Enter += new System.EventHandler(this.numUpDownLockTimeout_Enter);
            // 
            // numUpDownSessionTimeout
            // 
            resources.ApplyResources(this.numUpDownSessionTimeout, "numUpDownSessionTimeout");
            this.numUpDownSessionTimeout.Maximum = new decimal(new int[] {
            546,
            0,
            0,
            0});
            this.numUpDownSessionTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numUpDownSessionTimeout.Name = "numUpDownSessionTimeout";
            this.numUpDownSessionTimeout.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numUpDownSessionTimeout.Leave += new System.EventHandler(this.numUpDownSessionTimeout_Leave);
            this.numUpDownSessionTimeout.Enter += new System.EventHandler(this.numUpDownSessionTimeout_Enter);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbxEnableGraphic);
            this.groupBox1.Controls.Add(this.buttonBrowseSessionIdentifierGraphic);
            this.groupBox1.Controls.Add(this.labelSessionIdentifierGraphic);
            this.groupBox1.Controls.Add(this.textBoxSessionIdentifierGraphic);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // cbxEnableGraphic
            // 
            resources.ApplyResources(this.cbxEnableGraphic, "cbxEnableGraphic");
            this.cbxEnableGraphic.Checked = true;
            this.cbxEnableGraphic.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxEnableGraphic.Name = "cbxEnableGraphic";
            this.cbxEnableGraphic.Leave += new System.EventHandler(this.cbxEnableGraphic_Leave);
            this.cbxEnableGraphic.Enter += new System.EventHandler(this.cbxEnableGraphic_Enter);
            this.cbxEnableGraphic.CheckedChanged += new System.EventHandler(this.cbxEnableGraphic_CheckedChanged);
            // 
            // buttonBrowseSessionIdentifierGraphic
            // 
            resources.ApplyResources(this.buttonBrowseSessionIdentifierGraphic, "buttonBrowseSessionIdentifierGraphic");
            this.buttonBrowseSessionIdentifierGraphic.Name = "buttonBrowseSessionIdentifierGraphic";
            this.buttonBrowseSessionIdentifierGraphic.Click += new System.EventHandler(this.buttonBrowse_Click);
            this.buttonBrowseSessionIdentifierGraphic.Leave += new System.EventHandler(this.buttonBrowseSessionIdentifierGraphic_Leave);
            this.buttonBrowseSessionIdentifierGraphic.Enter += new System.EventHandler(this.buttonBrowseSessionIdentifierGraphic_Enter);
            // 
            // labelSessionIdentifierGraphic
            // 
            resources.ApplyResources(this.labelSessionIdentifierGraphic, "labelSessionIdentifierGraphic");
            this.labelSessionIdentifierGraphic.Name = "labelSessionIdentifierGraphic";
            // 
            // textBoxSessionIdentifierGraphic
            // 
            resources.ApplyResources(this.textBoxSessionIdentifierGraphic, "textBoxSessionIdentifierGraphic");
            this.textBoxSessionIdentifierGraphic.Name = "textBoxSessionIdentifierGraphic";
            this.textBoxSessionIdentifierGraphic.Leave += new System.EventHandler(this.textBoxSessionIdentifierGraphic_Leave);
            this.textBoxSessionIdentifierGraphic.Enter += new System.EventHandler(this.textBoxSessionIdentifierGraphic_Enter);
            // 
            // SmoothRoamingPage
            // 
            this.Controls.Add(this.numUpDownSessionTimeout);
            this.Controls.Add(this.numUpDownLockTimeout);
            this.Controls.Add(this.buttonBrowseSessionSettingsPath);
            this.Controls.Add(this.textBoxSessionSettingsPath);
            this.Controls.Add(this.labelSessionSettingsPath);
            this.Controls.Add(this.checkBoxEnableSessionIdentificationUI);
            this.Controls.Add(this.labelUpDownSessionTimeout);
            this.Controls.Add(this.labelSessionTimeout);
            this.Controls.Add(this.labelUpDownLockTimeout);
            this.Controls.Add(this.labelLockTimeout);
            this.Controls.Add(this.quickHelp);
            this.Controls.Add(this.groupBox1);
            this.Name = "SmoothRoamingPage";
            this.PagePriority = 600;
            this.ParentSize = Obrotro.CMI.CmiInterface.EditorSize.Full;
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.SmoothRoamingPage_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownLockTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownSessionTimeout)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion



					/// <summary>
					/// Commits the controls back into deployment unless the wizard is cancelling,
					/// then defers to the base page; a conversion error returns false early without
					/// calling the base.
					/// </summary>
					public override bool PageValidate(EditorNavigation navigation)
					{
							if (navigation != EditorNavigation.Cancel)
							{
									try
									{
											// Both up-down values are read as minutes; if
											// DataTimeUnit rejects the session value, LockTimeout
											// has already been replaced by the time the error is
											// shown.
											deployment.LockTimeout = new DataTimeUnit(DataTimeUnitType.Minute, this.numUpDownLockTimeout.Value);
											deployment.SessionTimeOut = new DataTimeUnit(DataTimeUnitType.Minute, this.numUpDownSessionTimeout.Value);
									}
									catch (ValidationException ex)
									{
											// Only the first validation issue is reported; its
											// Target and Code are joined into one key for
											// Display.Error, so a Target of "X" and a Code of "Y"
											// give "XY".
											IValidationIssue issue = ex.FirstValidationIssue;
											Display.Error(issue.Target + issue.Code);
											return false;
									}

									deployment.EnableSessionIdentificationUI = checkBoxEnableSessionIdentificationUI.Checked;

									// An unchecked graphic box stores an empty string instead of
									// the text; a checked one stores the text trimmed, so "
									// pic.bmp " becomes "pic.bmp".
									if (cbxEnableGraphic.Checked)
									{
										deployment.UserIdentifierGraphic = textBoxSessionIdentifierGraphic.Text.Trim();
									}
									else
									{
										deployment.UserIdentifierGraphic = "";	
									}
									
									// The settings path is stored trimmed with no further checks,
									// so an empty or blank box stores an empty string.
									deployment.SessionSettingsPath = textBoxSessionSettingsPath.Text.Trim();
							}
							return base.PageValidate(navigation);
					}


					/// <summary>
					/// Each Enter handler shows the localised description for its control in
					/// quickHelp, and the paired Leave handler blanks it, so the panel follows
					/// keyboard focus.
					/// </summary>
					private void numUpDownLockTimeout_Enter(object sender, EventArgs e)
					{
						this.quickHelp.Initialize(this.numUpDownLockTimeout,
							GetQuickHelpText("LockTimeoutDescription")
							);
					}

					private void numUpDownLockTimeout_Leave(object sender, EventArgs e)
					{
						this.quickHelp.Blank();
					}

					private void numUpDownSessionTimeout_Enter(object sender, EventArgs e)
					{
						this.quickHelp.Initialize(this.numUpDownSessionTimeout,
							GetQuickHelpText("SessionTimeOutDescription")
							);
					}

					private void numUpDownSessionTimeout_Leave(object sender, EventArgs e)
					{
						this.quickHelp.Blank();
					}


					private void checkBoxEnableSessionIdentificationUI_Enter(object sender, EventArgs e)
					{
						this.quickHelp.Initialize(this.checkBoxEnableSessionIdentificationUI,
							GetQuickHelpText("EnableSessionIdentificationUIDescription")
							);
					}

					private void checkBoxEnableSessionIdentificationUI_Leave(object sender, EventArgs e)
					{
						this.quickHelp.Blank();
					}

					private void textBoxSessionIdentifierGraphic_Enter(object sender, EventArgs e)
					{
						this.quickHelp.Initialize(this.textBoxSessionIdentifierGraphic,
							GetQuickHelpText("UserIdentifierGraphicDescription")
							);
					}

					private void textBoxSessionIdentifierGraphic_Leave(object sender, EventArgs e)
					{
						this.quickHelp.Blank();
					}

					/// <summary>
					/// The graphic text box and its browse button show the same
					/// UserIdentifierGraphic description, as do the settings path box and its
					/// button.
					/// </summary>
					private void buttonBrowseSessionIdentifierGraphic_Enter(object sender, EventArgs e)
					{
						this.quickHelp.Initialize(this.buttonBrowseSessionIdentifierGraphic,
							GetQuickHelpText("UserIdentifierGraphicDescription")
							);
					}

					private void buttonBrowseSessionIdentifierGraphic_Leave(object sender, EventArgs e)
					{
						this.quickHelp.Blank();
					}

					private void textBoxSessionSettingsPath_Enter(object sender, EventArgs e)
					{
						this.quickHelp.Initialize(this.textBoxSessionSettingsPath,
							GetQuickHelpText("SessionSettingsPathDescription")
							);
					}

					private void textBoxSessionSettingsPath_Leave(object sender, EventArgs e)
					{
						this.quickHelp.Blank();
					}

					private void buttonBrowseSessionSettingsPath_Enter(object sender, EventArgs e)
					{
						this.quickHelp.Initialize(this.buttonBrowseSessionSettingsPath,
							GetQuickHelpText("SessionSettingsPathDescription")
							);
					}

					private void buttonBrowseSessionSettingsPath_Leave(object sender, EventArgs e)
					{
						this.quickHelp.Blank();
					}


					/// <summary>
					/// Builds the resource key by prefixing the setting name, so
					/// "LockTimeoutDescription" becomes "_DeploymentData_LockTimeoutDescription",
					/// and loads it from the PasswordManager strings; the empty initial value is
					/// always overwritten.
					/// </summary>
					private string GetQuickHelpText(string SettingName) 
					{
						string sHelpDescription = "";

						sHelpDescription = LocalisedString.Load("PasswordManager", "_DeploymentData_" + SettingName);

						return sHelpDescription;
				}

				/// <summary>
				/// Turning identification on enables groupBox1 again but keeps the graphic controls
				/// disabled while cbxEnableGraphic is unchecked; turning it off disables the whole
				/// group, cbxEnableGraphic included.
				/// </summary>
				private void checkBoxEnableSessionIdentificationUI_CheckedChanged(object sender, EventArgs e)
				{
					if (checkBoxEnableSessionIdentificationUI.Checked == true)
					{
						groupBox1.Enabled = true;
						if (this.cbxEnableGraphic.Checked == false)
						{
							labelSessionIdentifierGraphic.Enabled = false;
							textBoxSessionIdentifierGraphic.Enabled = false;
							buttonBrowseSessionIdentifierGraphic.Enabled = false;
						}
					}
					else
					{
						groupBox1.Enabled = false;
					}
				}
				
				/// <summary>
				/// Handles Click for both browse buttons; the sender is compared by reference to
				/// choose which text box gets the chosen file name, and a cancelled dialog changes
				/// nothing.
				/// </summary>
				private void buttonBrowse_Click(object sender, EventArgs e)
				{
					OpenFileDialog fileDialog = new OpenFileDialog();

					fileDialog.InitialDirectory = @"c:\";
					fileDialog.Multiselect = false;
					// RestoreDirectory makes the dialog put the process's current directory back
					// after it closes, so browsing does not change how relative paths resolve.
					fileDialog.RestoreDirectory = true;

					if (fileDialog.ShowDialog() == DialogResult.OK)
					{
						if (this.buttonBrowseSessionIdentifierGraphic == sender as Button)
						{
							textBoxSessionIdentifierGraphic.Text = fileDialog.FileName;
						}
						else if (this.buttonBrowseSessionSettingsPath == sender as Button)
						{
							textBoxSessionSettingsPath.Text = fileDialog.FileName;
						}
					}
				}

				private void SmoothRoamingPage_Load(object sender, EventArgs e)
				{
				
				}

				/// <summary>
				/// Unchecking clears the graphic path as well as disabling its controls, so
				/// checking again starts from an empty box, and PageValidate stores an empty string
				/// in both cases.
				/// </summary>
				private void cbxEnableGraphic_CheckedChanged(object sender, EventArgs e)
				{
					if (this.cbxEnableGraphic.Checked == true)
					{	
						this.labelSessionIdentifierGraphic.Enabled = true;
						this.textBoxSessionIdentifierGraphic.Enabled = true;
						this.buttonBrowseSessionIdentifierGraphic.Enabled = true;
					}
					else
					{
						this.textBoxSessionIdentifierGraphic.Text = string.Empty;
						this.labelSessionIdentifierGraphic.Enabled = false;
						this.textBoxSessionIdentifierGraphic.Enabled = false;
						this.buttonBrowseSessionIdentifierGraphic.Enabled = false;
					}
				}

				private void cbxEnableGraphic_Enter(object sender, EventArgs e)
				{
						this.quickHelp.Initialize(this.cbxEnableGraphic,
							GetQuickHelpText("EnableGraphicDescription")
							);
				}

				private void cbxEnableGraphic_Leave(object sender, EventArgs e)
				{
						this.quickHelp.Blank();
				}

	}
}
