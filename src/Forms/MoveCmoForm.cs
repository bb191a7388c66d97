/*
 * Moves a deployment to a location that is typed in or picked with a browse dialog. Every text
 * change re-checks whether OK may be pressed. ProcessTask hands the location text to the
 * deployment data's Move. The location controls are protected so that derived dialogs can place
 * and reuse them.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Obrotro.PasswordManager.Admin.CommonUI.Data;

using Obrotro.PasswordManager.UI.DataObject;

using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.Admin.CommonUI.ObjectModel;

namespace Obrotro.PasswordManager.UI.Forms
{
	internal class MoveCmoForm : CmoFormBase
	{
		protected System.Windows.Forms.TextBox LocationTextBox;
		protected System.Windows.Forms.Button BrowseButton;
		protected System.Windows.Forms.Label LocationLabel;
	
		/// <summary>
		/// Required designer variable.
		/// </summary>
		protected System.ComponentModel.IContainer components = null;

		#region CODE FOR FORM
		public MoveCmoForm()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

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

		#region Windows Forms Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MoveCmoForm));
            this.LocationTextBox = new System.Windows.Forms.TextBox();
            this.BrowseButton = new System.Windows.Forms.Button();
            this.LocationLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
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
            // LocationTextBox
            // 
            resources.ApplyResources(this.LocationTextBox, "LocationTextBox");
            this.LocationTextBox.Name = "LocationTextBox";
            this.LocationTextBox.TextChanged += new System.EventHandler(this.UpdateOKButton);
            // 
            // BrowseButton
            // 
            resources.ApplyResources(this.BrowseButton, "BrowseButton");
            this.BrowseButton.Name = "BrowseButton";
            this.BrowseButton.Click += new System.EventHandler(this.BrowseButton_Click);
            // 
            // LocationLabel
            // 
            resources.ApplyResources(this.LocationLabel, "LocationLabel");
            this.LocationLabel.Name = "LocationLabel";
            // 
            // MoveCmoForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.LocationLabel);
            this.Controls.Add(this.BrowseButton);
            this.Controls.Add(this.LocationTextBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "MoveCmoForm";
            this.ShowInTaskbar = false;
            this.Controls.SetChildIndex(this.btnOK, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.lblSeperator, 0);
            this.Controls.SetChildIndex(this.LocationTextBox, 0);
            this.Controls.SetChildIndex(this.BrowseButton, 0);
            this.Controls.SetChildIndex(this.LocationLabel, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private void BrowseButton_Click(object sender, EventArgs e)
		{
			BrowseLocationForm browser = new BrowseLocationForm();
			// The shared AllowUserShown setting seeds the browser and is written back only after
			// OK. Cancel leaves both the setting and the text box unchanged.
			browser.AllowUserShown = CmiExtension.AllowUserShown;

			DialogResult result = browser.ShowDialog(this);
			if (result == DialogResult.OK)
			{
				// Setting Text raises TextChanged, which runs UpdateOKButton and enables OK for a
				// non-blank location.
				LocationTextBox.Text = browser.SyncPointLocation;
				CmiExtension.AllowUserShown = browser.AllowUserShown;
			}
		}

		private void UpdateOKButton(object o, EventArgs e)
		{
			if (LocationTextBox.Text.Trim().Length > 0)
			{
				btnOK.Enabled = true;
			}
			else
			{
				btnOK.Enabled = false;
			}

		}

		override protected ValueData.TaskStatus ProcessTask()
		{
			// The location is passed untrimmed; Trim applies only to the OK-button check.
			return ((DeploymentData)m_ValueData).Move( LocationTextBox.Text );
		}
	}
}
