/*
 * Base dialog for copying an item under a new name. It adds a name box and a message label to the
 * common form, and ProcessTask passes the trimmed CopyName to the data object's Copy.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Obrotro.PasswordManager.Admin.CommonUI.Data;

using Obrotro.PasswordManager.UI.DataObject;

namespace Obrotro.PasswordManager.UI.Forms
{
	internal class CopyCmoForm : CmoFormBase
	{
		private string m_originalName;
		private Label lblMessage;
		protected TextBox tbCopyName;
		private IContainer components = null;

		#region CODE FOR FORM
		public CopyCmoForm()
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CopyCmoForm));
            this.lblMessage = new System.Windows.Forms.Label();
            this.tbCopyName = new System.Windows.Forms.TextBox();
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
            // lblMessage
            // 
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.Name = "lblMessage";
            // 
            // tbCopyName
            // 
            resources.ApplyResources(this.tbCopyName, "tbCopyName");
            this.tbCopyName.Name = "tbCopyName";
            // 
            // CopyCmoForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.tbCopyName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "CopyCmoForm";
            this.Controls.SetChildIndex(this.btnOK, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.lblSeperator, 0);
            this.Controls.SetChildIndex(this.tbCopyName, 0);
            this.Controls.SetChildIndex(this.lblMessage, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		override protected ValueData.TaskStatus ProcessTask()
		{
			return m_ValueData.Copy( CopyName );
		}

		public string OriginalName
		{
			get { return m_originalName; }
			set { m_originalName = value; }
		}

		/// <summary>
		/// Reading trims surrounding spaces, but setting stores the value as given, so a value read
		/// back can differ from the one written.
		/// </summary>
		public string CopyName
		{
			get { return tbCopyName.Text.Trim();}
			set { tbCopyName.Text = value; }
		}
	}
}
