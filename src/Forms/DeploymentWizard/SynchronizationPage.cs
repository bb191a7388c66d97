/*
 * Shows and edits a deployment's refresh, aggressive sync, disconnected work and remote agent
 * access flags, plus its sync interval, as one property-editor page. The constructor groups the
 * controls through ButtonHandler and fills them from the DeploymentData. On any navigation other
 * than Cancel, PageValidate checks the interval and writes each value back. Enter and Leave
 * handlers fill and blank the QuickHelp panel for the four plain check boxes, while the interval
 * control receives its help text through its own InitializeQuickHelp call.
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
	internal class SynchronizationPage : Obrotro.CMI.CmiLib.CustomControls.PropertyEditor.PageBase
	{
        private System.ComponentModel.IContainer components;
        private CheckBoxWithNumericUpDown checkUpDownSyncInterval;
        private System.Windows.Forms.CheckBox checkWorkDisconnected;
        private System.Windows.Forms.CheckBox checkAgressiveSync;
        private System.Windows.Forms.CheckBox checkAllowRefresh;
        private QuickHelp quickHelp;
        private System.Windows.Forms.CheckBox checkRemoteAgentAccess;
        /// <summary>
        /// Read by the constructor to fill the controls and written by PageValidate when the page
        /// is committed.
        /// </summary>
        private DeploymentData deployment;


					/// <summary>
					/// The defaults from InitializeComponent (refresh and disconnected work
					/// checked, interval 0 with a range of 0 to 32767) are replaced from deployment
					/// once the controls exist.
					/// </summary>
					public SynchronizationPage(DeploymentData data)
					{
							InitializeComponent();

							ButtonHandler.CreateButtonGroup(new Control[] {this.checkAllowRefresh, 
																														 this.checkAgressiveSync, 
																														 this.checkWorkDisconnected, 
																														 this.checkUpDownSyncInterval,
                                                         this.checkRemoteAgentAccess,});
                    
                    deployment = data;
                    
                    this.checkAllowRefresh.Checked = deployment.AllowRefresh;

                    this.checkAgressiveSync.Checked = deployment.AggressiveSync;

                    this.checkWorkDisconnected.Checked = deployment.WorkDisconnected;

                    this.checkUpDownSyncInterval.Value = deployment.SyncInterval.Time;

                    this.checkRemoteAgentAccess.Checked = deployment.RemoteAgentAccess;
                    
            #region Accessibility Support
                    string sAccessibleText = LocalisedString.Load("PasswordManager_Caption_", "QuickHelpAccessibleSuffix");

                    this.quickHelp.AccessibleNameSuffix = sAccessibleText;
                    this.quickHelp.BuildAccessibleName(this.checkAllowRefresh);
                    this.quickHelp.BuildAccessibleName(this.checkAgressiveSync);
                    this.quickHelp.BuildAccessibleName(this.checkWorkDisconnected);
                    this.quickHelp.BuildAccessibleName(this.checkRemoteAgentAccess);
					          // No Enter or Leave handlers are wired for the interval control;
					          // instead it is given quickHelp, its localised description and the
					          // accessible suffix.
					          this.checkUpDownSyncInterval.InitializeQuickHelp(quickHelp, GetQuickHelpText("SyncIntervalDescription"), sAccessibleText);
            #endregion
                    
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
						/// 
						private void InitializeComponent()
						{
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SynchronizationPage));
                this.quickHelp = new Obrotro.PasswordManager.Admin.CommonControls.QuickHelp();
                this.checkUpDownSyncInterval = new Obrotro.PasswordManager.Admin.CommonControls.CheckBoxWithNumericUpDown();
                this.checkWorkDisconnected = new System.Windows.Forms.CheckBox();
                this.checkAgressiveSync = new System.Windows.Forms.CheckBox();
                this.checkAllowRefresh = new System.Windows.Forms.CheckBox();
                this.checkRemoteAgentAccess = new System.Windows.Forms.CheckBox();
                this.SuspendLayout();
                // 
                // quickHelp
                // 
                this.quickHelp.AccessibleNameSuffix = "";
                resources.ApplyResources(this.quickHelp, "quickHelp");
                this.quickHelp.Name = "quickHelp";
                // 
                // checkUpDownSyncInterval
                // 
                resources.ApplyResources(this.checkUpDownSyncInterval, "checkUpDownSyncInterval");
                this.checkUpDownSyncInterval.Checked = false;
                this.checkUpDownSyncInterval.DefaultValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
                this.checkUpDownSyncInterval.Maximum = new decimal(new int[] {
            32767,
            0,
            0,
            0});
                this.checkUpDownSyncInterval.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
                this.checkUpDownSyncInterval.Name = "checkUpDownSyncInterval";
                this.checkUpDownSyncInterval.UseDefaultOnDisabled = false;
                this.checkUpDownSyncInterval.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
                // 
                // checkWorkDisconnected
                // 
                resources.ApplyResources(this.checkWorkDisconnected, "checkWorkDisconnected");
                this.checkWorkDisconnected.Checked = true;
                this.checkWorkDisconnected.CheckState = System.Windows.Forms.CheckState.Checked;
                this.checkWorkDisconnected.Name = "checkWorkDisconnected";
                this.checkWorkDisconnected.Leave += new System.EventHandler(this.checkWorkDisconnected_Leave);
                this.checkWorkDisconnected.Enter += new System.EventHandler(this.checkWorkDisconnected_Enter);
                // 
                // checkAgressiveSync
                // 
                resources.ApplyResources(this.checkAgressiveSync, "checkAgressiveSync");
                this.checkAgressiveSync.Name = "checkAgressiveSync";
                this.checkAgressiveSync.Leave += new System.EventHandler(this.checkAgressiveSync_Leave);
                this.checkAgressiveSync.Enter += new System.EventHandler(this.checkAgressiveSync_Enter);
                // 
                // checkAllowRefresh
                // 
                resources.ApplyResources(this.checkAllowRefresh, "checkAllowRefresh");
                this.checkAllowRefresh.Checked = true;
                this.checkAllowRefresh.CheckState = System.Windows.Forms.CheckState.Checked;
                this.checkAllowRefresh.Name = "checkAllowRefresh";
                this.checkAllowRefresh.Leave += new System.EventHandler(this.checkAllowRefresh_Leave);
                this.checkAllowRefresh.Enter += new System.EventHandler(this.checkAllowRefresh_Enter);
                // 
                // checkRemoteAgentAccess
                // 
                resources.ApplyResources(this.checkRemoteAgentAccess, "checkRemoteAgentAccess");
                this.checkRemoteAgentAccess.Name = "checkRemoteAgentAccess";
                this.checkRemoteAgentAccess.Leave += new System.EventHandler(this.checkRemoteAgentAccess_Leave);
                this.checkRemoteAgentAccess.Enter += new System.EventHandler(this.checkRemoteAgentAccess_Enter);
                // 
                // SynchronizationPage
                // 
                this.Controls.Add(this.checkRemoteAgentAccess);
                this.Controls.Add(this.checkUpDownSyncInterval);
                this.Controls.Add(this.checkWorkDisconnected);
                this.Controls.Add(this.checkAgressiveSync);
                this.Controls.Add(this.checkAllowRefresh);
                this.Controls.Add(this.quickHelp);
                this.Name = "SynchronizationPage";
                this.PagePriority = 400;
                this.ParentSize = Obrotro.CMI.CmiInterface.EditorSize.Full;
                resources.ApplyResources(this, "$this");
                this.ResumeLayout(false);
                this.PerformLayout();

						}
				#endregion

        
        
        
        public override bool PageValidate(EditorNavigation navigation)
        {
            if (navigation != EditorNavigation.Cancel)
            {
                // A checked interval must be positive: a checked 0 shows InvalidSyncInterval,
                // moves focus to the control and returns false before anything is written, while
                // an unchecked 0 passes.
                if ((checkUpDownSyncInterval.Checked == true) && (checkUpDownSyncInterval.Value <= 0))
                {
                    Display.Error("InvalidSyncInterval");
                    checkUpDownSyncInterval.Focus();
                    return false;                        
                }

                // The four flags are written before the interval conversion, so they are already
                // stored if DataTimeUnit then throws.
                deployment.AllowRefresh = this.checkAllowRefresh.Checked;

                deployment.AggressiveSync = this.checkAgressiveSync.Checked;

                deployment.WorkDisconnected = this.checkWorkDisconnected.Checked;

                deployment.RemoteAgentAccess = this.checkRemoteAgentAccess.Checked;

                try
                {
                    // The interval is stored in minutes whether or not the box is checked, so an
                    // unchecked control holding 15 still stores 15 minutes.
                    deployment.SyncInterval = new DataTimeUnit(DataTimeUnitType.Minute, checkUpDownSyncInterval.Value);                    
                }
                catch (ValidationException ex)
                {
                    // As in SmoothRoamingPage, the first issue's Target and Code are joined into a
                    // single message key, and false is returned without calling the base page.
                    IValidationIssue issue = ex.FirstValidationIssue;
                    Display.Error(issue.Target + issue.Code);                                        
                    return false;                    
                }

            }

            return base.PageValidate(navigation);

        }





					/// <summary>
					/// Each Enter handler loads its setting's description into quickHelp for that
					/// check box, and the paired Leave handler blanks the panel again.
					/// </summary>
					private void checkAllowRefresh_Enter(object sender, EventArgs e)
					{
							this.quickHelp.Initialize(this.checkAllowRefresh,
								GetQuickHelpText("AllowRefreshDescription")
								);
					}

					private void checkAllowRefresh_Leave(object sender, EventArgs e)
					{
							this.quickHelp.Blank();
					}

					private void checkAgressiveSync_Enter(object sender, EventArgs e)
					{
						this.quickHelp.Initialize(this.checkAgressiveSync,
							GetQuickHelpText("AggressiveSyncDescription")
							);
					}

					private void checkAgressiveSync_Leave(object sender, EventArgs e)
					{
						this.quickHelp.Blank();
					}

					private void checkWorkDisconnected_Enter(object sender, EventArgs e)
					{
						this.quickHelp.Initialize(this.checkWorkDisconnected,
							GetQuickHelpText("WorkDisconnectedDescription")
							);
					}

					private void checkWorkDisconnected_Leave(object sender, EventArgs e)
					{
						this.quickHelp.Blank();
					}

					private void checkRemoteAgentAccess_Enter(object sender, EventArgs e)
					{
						this.quickHelp.Initialize(this.checkRemoteAgentAccess,
							GetQuickHelpText("RemoteAgentAccessDescription")
							);
					}

					private void checkRemoteAgentAccess_Leave(object sender, EventArgs e)
					{
						this.quickHelp.Blank();
					}
					/// <summary>
					/// Uses the same key scheme as SmoothRoamingPage, so "SyncIntervalDescription"
					/// is looked up as "_DeploymentData_SyncIntervalDescription" in the
					/// PasswordManager strings.
					/// </summary>
					private string GetQuickHelpText(string SettingName) 
					{
						string sHelpDescription = "";

						sHelpDescription = LocalisedString.Load("PasswordManager", "_DeploymentData_" + SettingName);

						return sHelpDescription;
					}

	}
}
