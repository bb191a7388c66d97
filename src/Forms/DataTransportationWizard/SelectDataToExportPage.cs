/*
 * Wizard page where the user picks which kinds of admin data to export. Four checkboxes, all
 * checked by default, control the Next button: it is enabled only while at least one box is
 * checked, and it is re-evaluated on every CheckedChanged. When the user moves forward,
 * PageValidate replaces the wizard's DataContainer with a new one built from the current boxes.
 * The single security-question box feeds both the question flag and the group flag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;

namespace Obrotro.PasswordManager.UI.Forms.DataTransportationWizard
{
	/// <summary>
	/// Summary description for SelectDataToExportPage.
	/// </summary>
	internal class SelectDataToExportPage : PageBase
	{
		private System.ComponentModel.IContainer components = null;
		private CheckBox checkBoxApps;
		private CheckBox checkBoxAppTemplates;
		private CheckBox checkBoxPolicies;
		private CheckBox checkBoxIVQs;
		private Label labelDescription;
        private Label label2;

		public SelectDataToExportPage()
		{
			InitializeComponent();

			// auto assign access key
			Obrotro.PasswordManager.UI.Helpers.Utility.UpdateLabelForAccessibility(this,labelDescription);
            Obrotro.PasswordManager.UI.Helpers.Utility.UpdateLabelForAccessibility(this, label2);
			//Setup the button handler for our checkboxes
			ButtonHandler.CreateButtonGroup(new ButtonBase[] { 
																			this.checkBoxApps,
																			this.checkBoxAppTemplates,
																			this.checkBoxPolicies,
																			this.checkBoxIVQs});
		}

		/// <summary>
		/// Selections are written only on Next; Back leaves the existing container untouched. A new
		/// container is created on each Next, so a file name stored by the location page on an
		/// earlier pass is dropped until that page validates again.
		/// </summary>
		public override bool PageValidate(EditorNavigation navigation)
		{
			if( navigation == EditorNavigation.Next )
			{
				ExportDataWizard exportDataWizard = (ExportDataWizard)this.HostDialog;
				// update the data container with selections
				
				// update each member of the container
				exportDataWizard.DataContainer = new DataContainer( OperationType.ExportAdminData );
				exportDataWizard.DataContainer.Applications = this.checkBoxApps.Checked;
				exportDataWizard.DataContainer.AppTemplates = this.checkBoxAppTemplates.Checked;
				exportDataWizard.DataContainer.Policies = this.checkBoxPolicies.Checked;
				// QBA and QBA Groups always selected or not selected as a unit
				exportDataWizard.DataContainer.SecurityGroups = 
					exportDataWizard.DataContainer.SecurityQuestions = this.checkBoxIVQs.Checked;
			}

			return base.PageValidate (navigation);
		}

		#region NextButton
		/// <summary>
		/// Example: with only Policies checked the expression is true and Next is enabled;
		/// unchecking Policies makes all four terms false, which disables Next.
		/// </summary>
		private void UpdateNextButton()
		{
			bool isenabled = this.checkBoxApps.Checked || this.checkBoxAppTemplates.Checked ||
				this.checkBoxPolicies.Checked || this.checkBoxIVQs.Checked;

			this.HostDialog.EnableButton(EditorButton.Next, isenabled);
		}

		/// <summary>
		/// Each of the four handlers only re-evaluates the Next button, so a new checkbox needs a
		/// matching handler and a term in UpdateNextButton.
		/// </summary>
		private void checkBoxApps_CheckedChanged(object sender, EventArgs e)
		{
			UpdateNextButton();
		}

		private void checkBoxAppTemplates_CheckedChanged(object sender, EventArgs e)
		{
			UpdateNextButton();
		}

		private void checkBoxPolicies_CheckedChanged(object sender, EventArgs e)
		{
			UpdateNextButton();
		}

		private void checkBoxIVQs_CheckedChanged(object sender, EventArgs e)
		{
			UpdateNextButton();
		}
		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectDataToExportPage));
            this.checkBoxApps = new System.Windows.Forms.CheckBox();
            this.checkBoxAppTemplates = new System.Windows.Forms.CheckBox();
            this.checkBoxPolicies = new System.Windows.Forms.CheckBox();
            this.checkBoxIVQs = new System.Windows.Forms.CheckBox();
            this.labelDescription = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // checkBoxApps
            // 
            resources.ApplyResources(this.checkBoxApps, "checkBoxApps");
            this.checkBoxApps.Checked = true;
            this.checkBoxApps.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxApps.Name = "checkBoxApps";
            this.checkBoxApps.UseVisualStyleBackColor = true;
            this.checkBoxApps.CheckedChanged += new System.EventHandler(this.checkBoxApps_CheckedChanged);
            // 
            // checkBoxAppTemplates
            // 
            resources.ApplyResources(this.checkBoxAppTemplates, "checkBoxAppTemplates");
            this.checkBoxAppTemplates.Checked = true;
            this.checkBoxAppTemplates.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAppTemplates.Name = "checkBoxAppTemplates";
            this.checkBoxAppTemplates.UseVisualStyleBackColor = true;
            this.checkBoxAppTemplates.CheckedChanged += new System.EventHandler(this.checkBoxAppTemplates_CheckedChanged);
            // 
            // checkBoxPolicies
            // 
            resources.ApplyResources(this.checkBoxPolicies, "checkBoxPolicies");
            this.checkBoxPolicies.Checked = true;
            this.checkBoxPolicies.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxPolicies.Name = "checkBoxPolicies";
            this.checkBoxPolicies.UseVisualStyleBackColor = true;
            this.checkBoxPolicies.CheckedChanged += new System.EventHandler(this.checkBoxPolicies_CheckedChanged);
            // 
            // checkBoxIVQs
            // 
            this.checkBoxIVQs.Checked = true;
            this.checkBoxIVQs.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBoxIVQs, "checkBoxIVQs");
            this.checkBoxIVQs.Name = "checkBoxIVQs";
            this.checkBoxIVQs.UseVisualStyleBackColor = true;
            this.checkBoxIVQs.CheckedChanged += new System.EventHandler(this.checkBoxIVQs_CheckedChanged);
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // SelectDataToExportPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.checkBoxIVQs);
            this.Controls.Add(this.checkBoxPolicies);
            this.Controls.Add(this.checkBoxAppTemplates);
            this.Controls.Add(this.checkBoxApps);
            this.Name = "SelectDataToExportPage";
            this.ParentSize = Obrotro.CMI.CmiInterface.EditorSize.Wide;
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
