/*
 * Collects a deployment's name, description, and the directory location or groups it administers,
 * for both the creation wizard and the property editor, writing into the shared DeploymentData.
 * The constructor decides from the container's synchronization type whether Active Directory
 * administration applies. Load then fills the fields and shows either the AD control or the
 * location panel to match. Edits to the name, location or AD control call SetNextButton, which
 * gates the wizard's Next button. PageValidate copies values into the deployment and has the
 * matching control or helper process the administration settings, stopping at the first failure.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.WinFormsControls.Forms;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.BusinessLayerClient;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.SyncPoint;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.Utilities.Validations;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;
using Helper = Obrotro.PasswordManager.UI.Helpers.Helper;

namespace Obrotro.PasswordManager.UI.Forms.DeploymentWizard
{
	/// <summary>
	/// Summary description for NameSubscriberPage.
	/// </summary>
	internal class NameSubscriberPage : PageBase 
    {
		private TextBox textBoxName;
		private TextBox textBoxDescription;
		private TextBox textBoxLocation;
		private Button buttonBrowse;
		private System.Windows.Forms.Label labelDescription;
		private System.Windows.Forms.Label labelLocation;
		private System.ComponentModel.IContainer components;
		private Panel panelInstructions;
		private Label labelInstructions;
		private Label infolabelLocation;
		private RadioButton radioButtonOUAdministration;
		private Panel panelOUAdministration;
		private Label labelName;

		private DeploymentData deployment;
        /// <summary>
        /// True for AD_Store and AD_GroupPolicy synchronization. It is fixed in the constructor and
        /// read by Load, SetNextButton and PageValidate.
        /// </summary>
        private bool IsADAdministration = true;
        private Panel panelControls;
        private ADAdministrationControl adAdministrationControl1;

        public NameSubscriberPage(DeploymentData data)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			deployment = data;
            IsADAdministration = ((CmiExtension.DataContainer.SynchronizationType.Type == SyncTypes.AD_Store)
                                    || (CmiExtension.DataContainer.SynchronizationType.Type == SyncTypes.AD_GroupPolicy));
            // In editor mode the instructions are hidden, the controls are moved up into their
            // place, and the name becomes read-only. Location editing is turned off only when AD
            // administration does not apply.
            if (!deployment.IsFromWizard)
            {
                panelInstructions.Visible = false;
                panelControls.Top = panelInstructions.Top;
                textBoxName.ReadOnly = true;
                if (!IsADAdministration)
                {
                    textBoxLocation.Enabled = false;
                    buttonBrowse.Enabled = false;
                }

                infolabelLocation.Text = LocalisedString.Load("PasswordManager_Caption_",
                                                                "User_Configuration_Location_Editor");
            }
            else
                infolabelLocation.Text = LocalisedString.Load("PasswordManager_Caption_",
                                                                    "User_Configuration_Location_Wizard");
		}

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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NameSubscriberPage));
            this.adAdministrationControl1 = new Obrotro.PasswordManager.UI.Forms.ADAdministrationControl();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelDescription = new System.Windows.Forms.Label();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.labelLocation = new System.Windows.Forms.Label();
            this.textBoxLocation = new System.Windows.Forms.TextBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.panelInstructions = new System.Windows.Forms.Panel();
            this.labelInstructions = new System.Windows.Forms.Label();
            this.panelOUAdministration = new System.Windows.Forms.Panel();
            this.infolabelLocation = new System.Windows.Forms.Label();
            this.radioButtonOUAdministration = new System.Windows.Forms.RadioButton();
            this.labelName = new System.Windows.Forms.Label();
            this.panelControls = new System.Windows.Forms.Panel();
            this.panelInstructions.SuspendLayout();
            this.panelOUAdministration.SuspendLayout();
            this.panelControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // adAdministrationControl1
            // 
            resources.ApplyResources(this.adAdministrationControl1, "adAdministrationControl1");
            this.adAdministrationControl1.Name = "adAdministrationControl1";
            this.adAdministrationControl1.ADGroupAdded += new System.EventHandler(this.adGroupsControl1_ADGroupAdded);
            this.adAdministrationControl1.ADLocationAdded += new System.EventHandler(this.adAdministrationControl1_ADLocationAdded);
            this.adAdministrationControl1.ADLocationRemoved += new System.EventHandler(this.adAdministrationControl1_ADLocationRemoved);
            this.adAdministrationControl1.ADGroupRemoved += new System.EventHandler(this.adGroupsControl1_ADGroupRemoved);
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.TextChanged += new System.EventHandler(this.textBoxName_TextChanged);
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // textBoxDescription
            // 
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.textBoxDescription.Name = "textBoxDescription";
            // 
            // labelLocation
            // 
            resources.ApplyResources(this.labelLocation, "labelLocation");
            this.labelLocation.Name = "labelLocation";
            // 
            // textBoxLocation
            // 
            resources.ApplyResources(this.textBoxLocation, "textBoxLocation");
            this.textBoxLocation.Name = "textBoxLocation";
            this.textBoxLocation.TextChanged += new System.EventHandler(this.textBoxLocation_TextChanged);
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // panelInstructions
            // 
            this.panelInstructions.Controls.Add(this.labelInstructions);
            resources.ApplyResources(this.panelInstructions, "panelInstructions");
            this.panelInstructions.Name = "panelInstructions";
            // 
            // labelInstructions
            // 
            resources.ApplyResources(this.labelInstructions, "labelInstructions");
            this.labelInstructions.Name = "labelInstructions";
            // 
            // panelOUAdministration
            // 
            this.panelOUAdministration.Controls.Add(this.textBoxLocation);
            this.panelOUAdministration.Controls.Add(this.buttonBrowse);
            this.panelOUAdministration.Controls.Add(this.infolabelLocation);
            this.panelOUAdministration.Controls.Add(this.labelLocation);
            this.panelOUAdministration.Controls.Add(this.radioButtonOUAdministration);
            resources.ApplyResources(this.panelOUAdministration, "panelOUAdministration");
            this.panelOUAdministration.Name = "panelOUAdministration";
            // 
            // infolabelLocation
            // 
            resources.ApplyResources(this.infolabelLocation, "infolabelLocation");
            this.infolabelLocation.Name = "infolabelLocation";
            // 
            // radioButtonOUAdministration
            // 
            this.radioButtonOUAdministration.Checked = true;
            resources.ApplyResources(this.radioButtonOUAdministration, "radioButtonOUAdministration");
            this.radioButtonOUAdministration.Name = "radioButtonOUAdministration";
            this.radioButtonOUAdministration.TabStop = true;
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // panelControls
            // 
            this.panelControls.Controls.Add(this.adAdministrationControl1);
            this.panelControls.Controls.Add(this.labelDescription);
            this.panelControls.Controls.Add(this.textBoxName);
            this.panelControls.Controls.Add(this.labelName);
            this.panelControls.Controls.Add(this.textBoxDescription);
            this.panelControls.Controls.Add(this.panelOUAdministration);
            resources.ApplyResources(this.panelControls, "panelControls");
            this.panelControls.Name = "panelControls";
            // 
            // NameSubscriberPage
            // 
            this.Controls.Add(this.panelControls);
            this.Controls.Add(this.panelInstructions);
            this.Name = "NameSubscriberPage";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.NameSubscriberPage_Load);
            this.panelInstructions.ResumeLayout(false);
            this.panelOUAdministration.ResumeLayout(false);
            this.panelOUAdministration.PerformLayout();
            this.panelControls.ResumeLayout(false);
            this.panelControls.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		private void buttonBrowse_Click(object sender, System.EventArgs e)
		{
			BrowseLocationForm form = new BrowseLocationForm();
            form.AllowUserShown = CmiExtension.AllowUserShown;
            
			// Cancel leaves both the location text and the AllowUserShown setting unchanged. OK
			// copies both back, and setting the text also re-runs SetNextButton through
			// TextChanged.
			DialogResult result = form.ShowDialog(this);
			if (result == DialogResult.OK)
			{
				textBoxLocation.Text = form.SyncPointLocation;
                CmiExtension.AllowUserShown = form.AllowUserShown;
			}
			
		}

		public override void PageActivate(EditorNavigation navigation)
		{
			SetNextButton();
			
			base.PageActivate (navigation);
		}

		public override void SetPageFocus()
		{
			base.SetPageFocus ();

			// Read-only does not disable a TextBox, so the name box also takes focus in editor
			// mode; the description gets focus only when the name box is disabled.
			if (textBoxName.Enabled)
			{
				textBoxName.Focus();
			}
			else
			{
				textBoxDescription.Focus();
			}
		}

		private void SetNextButton()
		{
			// Only the wizard has a Next button to manage; in the editor this method does nothing.
			if (deployment.IsFromWizard && HostDialog != null)
			{
				// Blank or whitespace-only text counts as empty. Example: name "Sales" with the AD
				// group option checked and no groups listed leaves Next disabled; adding one group
				// enables it.
				bool enabled = textBoxName.Text.Trim().Length > 0;

                if (IsADAdministration)
                {
                    enabled = enabled &&
                        ((adAdministrationControl1.radioButtonADHierarchy.Checked && adAdministrationControl1.textBoxADLocation.Text.Trim().Length > 0) ||
                        (adAdministrationControl1.radioButtonADGroup.Checked && adAdministrationControl1.ListViewADGroups.Items.Count > 0));
                }
                else
                {
                    enabled = enabled && textBoxLocation.Text.Trim().Length > 0;
                }

				HostDialog.EnableButton(EditorButton.Next, enabled);
			}
		}


		public override bool PageValidate (EditorNavigation navigation)
		{
		    try
			{
                // Values are committed on wizard Next or on any editor move except Filter; Back in
                // the wizard skips every check and keeps the entered values unsaved.
                if ((deployment.IsFromWizard && navigation == EditorNavigation.Next) ||
                    (!deployment.IsFromWizard && navigation != EditorNavigation.Filter))
                {
                    //name is compulsory, first time from the wizard
                    if (deployment.IsFromWizard)
                    {
                        try
                        {
                            // The name is stored before the duplicate check, so a
                            // ValidationException from the setter is caught here and focus returns
                            // to the name box.
                            deployment.Name = textBoxName.Text.Trim();
                            // A name that already exists in the store is rejected, and the page
                            // stays open with the name focused.
                            if (new DeploymentManager().ExistsDeployment(ValueData.StoreInfo, deployment.Name))
                            {
                                Display.Error("EntityAlreadyExists.Deployment"); 
                                textBoxName.Focus();
                                return false;
                            }
                        }
                        catch (ValidationException vex)
                        {
                            IValidationIssue issue = vex.FirstValidationIssue;
                            // The message key is formed by joining the issue's target and code.
                            Display.Error(issue.Target + issue.Code);
                            textBoxName.Focus();
                            return false;
                        }
                    }

                    // Only one administration mode is processed, and a false result stops
                    // validation before the description is saved.
                    if (IsADAdministration)
                    {
                        if (!adAdministrationControl1.ValidateAndProcess(navigation))
                            return false;
                    }
                    else
                    {
                        if (!Utility.ProcessLocationBasedAdministration(textBoxLocation, deployment))
                            return false;
                    }

                    try
                    {
                        deployment.Description = textBoxDescription.Text.Trim();
                    }
                    catch (ValidationException vex)
                    {
                        IValidationIssue issue = vex.FirstValidationIssue;
                        Display.Error(issue.Target + issue.Code);
                        textBoxDescription.Focus();
                        return false;
                    }
                }
			}
			catch(Exception exception)
			{
				// Any other exception goes to the general handler and keeps the user on the page.
				Helper.ProcessGeneralException(exception);

				return(false);
			}

			// This is also reached when no checks ran, for example on Back in the wizard.
			return base.PageValidate (navigation);

		}

        private void NameSubscriberPage_Load(object sender, EventArgs e)
        {
            try
            {
                // The wait cursor is restored in finally even if initialization throws.
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                textBoxName.Text = deployment.Name;
                textBoxDescription.Text = deployment.Description;
                adAdministrationControl1.Visible = IsADAdministration;
                panelOUAdministration.Visible = !adAdministrationControl1.Visible;

                if (IsADAdministration)
                    adAdministrationControl1.Initialize(deployment);
                else
                {
                    // In the wizard the location box starts empty; the editor fills it from the
                    // saved location.
                    if (!deployment.IsFromWizard)
                        Utility.PopulateLocationBasedAdministration(textBoxLocation, deployment.SyncPointLocation);
                }
            }
            finally { this.Cursor = System.Windows.Forms.Cursors.Default; }
        }
        private void textBoxName_TextChanged(object sender, System.EventArgs e)
        {
            SetNextButton();
        }

        private void NameSubscriberPage_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            //Focus on name textbox explicitly (necessary for people with A/T tools because most A/T products use paint event to listen for forms events)
            if (textBoxName.Text.Trim().Length == 0)
            {
                textBoxName.Focus();
            }
        }

        private void textBoxLocation_TextChanged(object sender, System.EventArgs e)
        {
            SetNextButton();
        }

        private void adGroupsControl1_ADGroupAdded(object sender, EventArgs e)
        {
            // Applies only to user-type sync points. Groups whose domain part (the text before the
            // first backslash) differs case-insensitively from the current user's domain are
            // removed, with a single error shown. Example: for a CORP user, CORP\Admins stays and
            // OTHER\Admins is removed; text without a backslash is compared as a whole.
            if (ValueData.StoreInfo.SyncPointReference.SyncPointType == SyncPointType.User)
            {
                // Items are collected first and removed after the loop, so the list is not changed
                // while it is being enumerated.
                List<ListViewItem> lviList = new List<ListViewItem>();                
                foreach(ListViewItem lvi in adAdministrationControl1.listViewGroups.Items)
                {
                    string domainName = lvi.Text.Split('\\')[0];
                    if (!Environment.UserDomainName.Equals(domainName, StringComparison.CurrentCultureIgnoreCase))
                        lviList.Add(lvi);
                }

                if (lviList.Count > 0)
                {
                    Display.Error("DifferentDomainGroupNotAllowedInAD");

                    foreach (ListViewItem lvi in lviList)
                        adAdministrationControl1.listViewGroups.Items.Remove(lvi);
                }
            }
            // The Next state is recomputed after any removals, so dropping every group disables
            // Next again.
            SetNextButton();
        }

        private void adGroupsControl1_ADGroupRemoved(object sender, EventArgs e)
        {
            SetNextButton();
        }

        private void adAdministrationControl1_ADLocationAdded(object sender, EventArgs e)
        {
            SetNextButton();
        }

        private void adAdministrationControl1_ADLocationRemoved(object sender, EventArgs e)
        {
            SetNextButton();
        }
	}
}
