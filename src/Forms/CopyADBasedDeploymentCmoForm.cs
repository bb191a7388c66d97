/*
 * Copies a deployment under a new name and collects Active Directory details through an embedded
 * AD administration control. Each change to the name box, or to the control's AD groups or
 * location, re-runs SetOkButton. On OK, ProcessTask checks the name, lets the control validate,
 * then copies either to the typed AD location or by name alone.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.Entities;

using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.Admin.Utilities.Validations;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using PMDisplay = Obrotro.PasswordManager.Admin.CommonUI.Helpers.Display;

using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.Admin.CommonUI.ObjectModel;

namespace Obrotro.PasswordManager.UI.Forms
{
	internal class CopyADBasedDeploymentCmoForm : CopyCmoForm
	{	
		private ADAdministrationControl adAdministrationControl1;

		#region CODE FOR FORM
		public CopyADBasedDeploymentCmoForm()
		{
			InitializeComponent();
		}

		#endregion

		#region CODE FOR AUTO REGENERATION
        private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CopyADBasedDeploymentCmoForm));
            this.SuspendLayout();
            // 
            // tbCopyName
            // 
            this.tbCopyName.AccessibleName = null;
            resources.ApplyResources(this.tbCopyName, "tbCopyName");
            this.tbCopyName.TextChanged += new System.EventHandler(this.tbCopyName_TextChanged);
            // 
            // lblSeperator
            // 
            resources.ApplyResources(this.lblSeperator, "lblSeperator");
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            // 
            // adAdministrationControl1
            // 
            this.adAdministrationControl1 = new Obrotro.PasswordManager.UI.Forms.ADAdministrationControl();
            resources.ApplyResources(this.adAdministrationControl1, "adAdministrationControl1");
            this.adAdministrationControl1.Name = "adAdministrationControl1";
            this.adAdministrationControl1.ADGroupAdded += new System.EventHandler(this.adAdministrationControl1_ADGroupAdded);
            this.adAdministrationControl1.ADLocationAdded += new System.EventHandler(this.adAdministrationControl1_ADLocationAdded);
            this.adAdministrationControl1.ADLocationRemoved += new System.EventHandler(this.adAdministrationControl1_ADLocationRemoved);
            this.adAdministrationControl1.ADGroupRemoved += new System.EventHandler(this.adAdministrationControl1_ADGroupRemoved);
            // 
            // CopyADBasedDeploymentCmoForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.adAdministrationControl1);
            this.Name = "CopyADBasedDeploymentCmoForm";
            this.Controls.SetChildIndex(this.adAdministrationControl1, 0);
            this.Controls.SetChildIndex(this.btnOK, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.lblSeperator, 0);
            this.Controls.SetChildIndex(this.tbCopyName, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		override protected ValueData.TaskStatus ProcessTask()
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;
				/// We call create initially to verify the new name for validation errors
				IDeployment deployment;
				try
				{
					// This Deployment is never saved or returned. Setting its Name only runs the
					// name checks. If they fail, the first issue is shown and focus goes back to
					// the name box.
					deployment = new Deployment();
					deployment.Name = CopyName;
				}
				catch (ValidationException e)
				{
					IValidationIssue issue = e.FirstValidationIssue;
					PMDisplay.Error(issue.Target + issue.Code);
					tbCopyName.Focus();
					return ValueData.TaskStatus.TaskFailed;
				}
			
				((DeploymentData)m_ValueData).IsFromWizard = true;
				// The copy goes ahead only if the control accepts the data when moving forward.
				adAdministrationControl1.Initialize((DeploymentData)m_ValueData);
				if (!adAdministrationControl1.ValidateAndProcess(EditorNavigation.Forward))
				{
					return ValueData.TaskStatus.TaskFailed;
				}

				ValueData.TaskStatus retVal;
				// In hierarchy mode the trimmed location text goes to the two-argument Copy. Any
				// other mode passes only the name.
				if (adAdministrationControl1.radioButtonADHierarchy.Checked)
				{
					retVal = ((DeploymentData) m_ValueData).Copy( CopyName , adAdministrationControl1.textBoxADLocation.Text.Trim());
				}
				else
				{
					retVal = ((DeploymentData) m_ValueData).Copy( CopyName );
				}

				return retVal;
			}
			finally
			{
				// This restores the cursor on every exit, including the early TaskFailed returns.
				this.Cursor = Cursors.Default;
			}
		}

		private void SetOkButton()
		{
			// Example: name "Sales" with group mode checked and no groups leaves OK disabled, and
			// adding one group enables it. Whitespace-only text counts as empty because of Trim.
			bool nameOk = (tbCopyName.Text.Trim().Length > 0);

			/// Ensure some AD details are selected
			nameOk = nameOk && ( 
				(adAdministrationControl1.radioButtonADHierarchy.Checked && (adAdministrationControl1.textBoxADLocation.Text.Trim().Length > 0)) ||
				(adAdministrationControl1.radioButtonADGroup.Checked && (adAdministrationControl1.ListViewADGroups.Items.Count > 0))
				);

			btnOK.Enabled = nameOk;
		}

		private void adAdministrationControl1_ADGroupAdded(object sender, EventArgs e)
		{
			SetOkButton();
		}

		private void adAdministrationControl1_ADGroupRemoved(object sender, EventArgs e)
		{
			SetOkButton();		
		}

		private void adAdministrationControl1_ADLocationAdded(object sender, EventArgs e)
		{
			SetOkButton();		
		}

		private void adAdministrationControl1_ADLocationRemoved(object sender, EventArgs e)
		{
			SetOkButton();		
		}

		private void tbCopyName_TextChanged(object sender, EventArgs e)
		{
			SetOkButton();		
		}

	}
}
