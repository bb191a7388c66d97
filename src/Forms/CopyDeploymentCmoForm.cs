/*
 * Copies a deployment to a chosen location. It reuses the move dialog's location box and Browse
 * button and adds a box for the copy's name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Obrotro.PasswordManager.UI.DataObject;


using Obrotro.PasswordManager.Admin.CommonUI.Data;
using PMDisplay = Obrotro.PasswordManager.Admin.CommonUI.Helpers.Display;

namespace Obrotro.PasswordManager.UI.Forms
{
	internal class CopyDeploymentCmoForm : MoveCmoForm
	{
		private Label CopyNameLabel;
		private TextBox tbCopyName;

		#region CODE FOR FORM
		public CopyDeploymentCmoForm()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}
		#endregion

		#region CODE FOR AUTO GENERATED
		private void InitializeComponent()
		{
			System.Resources.ResourceManager	resources = new System.Resources.ResourceManager(typeof(CopyDeploymentCmoForm));
			this.tbCopyName = new TextBox();
			this.CopyNameLabel = new Label();
			this.SuspendLayout();
			// 
			// LocationTextBox
			// 
			this.LocationTextBox.Location = ((Point)(resources.GetObject("LocationTextBox.Location")));
			this.LocationTextBox.Name = "LocationTextBox";
			this.LocationTextBox.Size = ((Size)(resources.GetObject("LocationTextBox.Size")));
			// 
			// BrowseButton
			// 
			this.BrowseButton.Location = ((Point)(resources.GetObject("BrowseButton.Location")));
			this.BrowseButton.Name = "BrowseButton";
			this.BrowseButton.Text = resources.GetString("BrowseButton.Text");
			// 
			// LocationLabel
			// 
			this.LocationLabel.Location = ((Point)(resources.GetObject("LocationLabel.Location")));
			this.LocationLabel.Name = "LocationLabel";
			this.LocationLabel.Size = ((Size)(resources.GetObject("LocationLabel.Size")));
			this.LocationLabel.Text = resources.GetString("LocationLabel.Text");
			// 
			// lblSeperator
			// 
			this.lblSeperator.Location = ((Point)(resources.GetObject("lblSeperator.Location")));
			this.lblSeperator.Name = "lblSeperator";
			this.lblSeperator.Size = ((Size)(resources.GetObject("lblSeperator.Size")));
			// 
			// btnCancel
			// 
			this.btnCancel.Location = ((Point)(resources.GetObject("btnCancel.Location")));
			this.btnCancel.Name = "btnCancel";
			// 
			// btnOK
			// 
			this.btnOK.Location = ((Point)(resources.GetObject("btnOK.Location")));
			this.btnOK.Name = "btnOK";
			// 
			// tbCopyName
			// 
			this.tbCopyName.AccessibleDescription = resources.GetString("tbCopyName.AccessibleDescription");
			this.tbCopyName.AccessibleName = resources.GetString("tbCopyName.AccessibleName");
			this.tbCopyName.Anchor = ((AnchorStyles)(resources.GetObject("tbCopyName.Anchor")));
			this.tbCopyName.AutoSize = ((bool)(resources.GetObject("tbCopyName.AutoSize")));
			this.tbCopyName.BackgroundImage = ((Image)(resources.GetObject("tbCopyName.BackgroundImage")));
			this.tbCopyName.Dock = ((DockStyle)(resources.GetObject("tbCopyName.Dock")));
			this.tbCopyName.Enabled = ((bool)(resources.GetObject("tbCopyName.Enabled")));
			this.tbCopyName.Font = ((Font)(resources.GetObject("tbCopyName.Font")));
			this.tbCopyName.ImeMode = ((ImeMode)(resources.GetObject("tbCopyName.ImeMode")));
			this.tbCopyName.Location = ((Point)(resources.GetObject("tbCopyName.Location")));
			this.tbCopyName.MaxLength = ((int)(resources.GetObject("tbCopyName.MaxLength")));
			this.tbCopyName.Multiline = ((bool)(resources.GetObject("tbCopyName.Multiline")));
			this.tbCopyName.Name = "tbCopyName";
			this.tbCopyName.PasswordChar = ((char)(resources.GetObject("tbCopyName.PasswordChar")));
			this.tbCopyName.RightToLeft = ((RightToLeft)(resources.GetObject("tbCopyName.RightToLeft")));
			this.tbCopyName.ScrollBars = ((ScrollBars)(resources.GetObject("tbCopyName.ScrollBars")));
			this.tbCopyName.Size = ((Size)(resources.GetObject("tbCopyName.Size")));
			this.tbCopyName.TabIndex = ((int)(resources.GetObject("tbCopyName.TabIndex")));
			this.tbCopyName.Text = resources.GetString("tbCopyName.Text");
			this.tbCopyName.TextAlign = ((HorizontalAlignment)(resources.GetObject("tbCopyName.TextAlign")));
			this.tbCopyName.Visible = ((bool)(resources.GetObject("tbCopyName.Visible")));
			this.tbCopyName.WordWrap = ((bool)(resources.GetObject("tbCopyName.WordWrap")));
			// 
			// CopyNameLabel
			// 
			this.CopyNameLabel.AccessibleDescription = resources.GetString("CopyNameLabel.AccessibleDescription");
			this.CopyNameLabel.AccessibleName = resources.GetString("CopyNameLabel.AccessibleName");
			this.CopyNameLabel.Anchor = ((AnchorStyles)(resources.GetObject("CopyNameLabel.Anchor")));
			this.CopyNameLabel.AutoSize = ((bool)(resources.GetObject("CopyNameLabel.AutoSize")));
			this.CopyNameLabel.Dock = ((DockStyle)(resources.GetObject("CopyNameLabel.Dock")));
			this.CopyNameLabel.Enabled = ((bool)(resources.GetObject("CopyNameLabel.Enabled")));
			this.CopyNameLabel.Font = ((Font)(resources.GetObject("CopyNameLabel.Font")));
			this.CopyNameLabel.Image = ((Image)(resources.GetObject("CopyNameLabel.Image")));
			this.CopyNameLabel.ImageAlign = ((ContentAlignment)(resources.GetObject("CopyNameLabel.ImageAlign")));
			this.CopyNameLabel.ImageIndex = ((int)(resources.GetObject("CopyNameLabel.ImageIndex")));
			this.CopyNameLabel.ImeMode = ((ImeMode)(resources.GetObject("CopyNameLabel.ImeMode")));
			this.CopyNameLabel.Location = ((Point)(resources.GetObject("CopyNameLabel.Location")));
			this.CopyNameLabel.Name = "CopyNameLabel";
			this.CopyNameLabel.RightToLeft = ((RightToLeft)(resources.GetObject("CopyNameLabel.RightToLeft")));
			this.CopyNameLabel.Size = ((Size)(resources.GetObject("CopyNameLabel.Size")));
			this.CopyNameLabel.TabIndex = ((int)(resources.GetObject("CopyNameLabel.TabIndex")));
			this.CopyNameLabel.Text = resources.GetString("CopyNameLabel.Text");
			this.CopyNameLabel.TextAlign = ((ContentAlignment)(resources.GetObject("CopyNameLabel.TextAlign")));
			this.CopyNameLabel.Visible = ((bool)(resources.GetObject("CopyNameLabel.Visible")));
			// 
			// CopyDeploymentCmoForm
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.tbCopyName);
			this.Controls.Add(this.CopyNameLabel);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((Font)(resources.GetObject("$this.Font")));
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "CopyDeploymentCmoForm";
			this.RightToLeft = ((RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Controls.SetChildIndex(this.btnOK, 0);
			this.Controls.SetChildIndex(this.btnCancel, 0);
			this.Controls.SetChildIndex(this.lblSeperator, 0);
			this.Controls.SetChildIndex(this.LocationTextBox, 0);
			this.Controls.SetChildIndex(this.BrowseButton, 0);
			this.Controls.SetChildIndex(this.LocationLabel, 0);
			this.Controls.SetChildIndex(this.CopyNameLabel, 0);
			this.Controls.SetChildIndex(this.tbCopyName, 0);
			this.ResumeLayout(false);
		}
		#endregion

		override protected ValueData.TaskStatus ProcessTask()
		{
			// Both the name and the location are trimmed here, whereas MoveCmoForm passes its
			// location text untrimmed.
			return ((DeploymentData)m_ValueData).Copy( CopyName, LocationName );
		}

		public string CopyName
		{
			get { return tbCopyName.Text.Trim();}
			set { tbCopyName.Text = value; }
		}
		public string LocationName
		{
			get { return LocationTextBox.Text.Trim();}
			set { LocationTextBox.Text = value; }
		}
	}
}
