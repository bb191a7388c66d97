using System;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.CommonControls;

namespace Obrotro.PasswordManager.UI.Forms.DataTransportationWizard
{
	/// <summary>
	/// Asks whether an imported item replaces the one of the same name in the store: Yes, Yes to
	/// all, No or Cancel. One instance is shown again for every prompt of an import.
	/// </summary>
	internal class ConfirmReplaceMessageBox : Form
	{
		private Label labelMessage;
		private Button buttonYes;
		private Button buttonYesToAll;
		private Button buttonNo;
		private Button buttonCancel;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The button pressed; closing the box any other way counts as Cancel.
		/// </summary>
		private DialogAction m_action = DialogAction.Cancel;

		public ConfirmReplaceMessageBox()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Shows the box modally and answers the button pressed.
		/// </summary>
		public DialogAction Show(string caption, string message)
		{
			this.Text = caption;
			this.labelMessage.Text = message;
			m_action = DialogAction.Cancel;
			this.ShowDialog();
			return m_action;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfirmReplaceMessageBox));
			this.labelMessage = new System.Windows.Forms.Label();
			this.buttonYes = new System.Windows.Forms.Button();
			this.buttonYesToAll = new System.Windows.Forms.Button();
			this.buttonNo = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelMessage
			// 
			resources.ApplyResources(this.labelMessage, "labelMessage");
			this.labelMessage.Name = "labelMessage";
			// 
			// buttonYes
			// 
			resources.ApplyResources(this.buttonYes, "buttonYes");
			this.buttonYes.Name = "buttonYes";
			this.buttonYes.Click += new System.EventHandler(this.buttonYes_Click);
			// 
			// buttonYesToAll
			// 
			resources.ApplyResources(this.buttonYesToAll, "buttonYesToAll");
			this.buttonYesToAll.Name = "buttonYesToAll";
			this.buttonYesToAll.Click += new System.EventHandler(this.buttonYesToAll_Click);
			// 
			// buttonNo
			// 
			resources.ApplyResources(this.buttonNo, "buttonNo");
			this.buttonNo.Name = "buttonNo";
			this.buttonNo.Click += new System.EventHandler(this.buttonNo_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// ConfirmReplaceMessageBox
			// 
			this.AcceptButton = this.buttonYes;
			this.CancelButton = this.buttonCancel;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonNo);
			this.Controls.Add(this.buttonYesToAll);
			this.Controls.Add(this.buttonYes);
			this.Controls.Add(this.labelMessage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConfirmReplaceMessageBox";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
		}
		#endregion

		#region Event Handlers
		private void buttonYes_Click(object sender, EventArgs e)
		{
			Answer(DialogAction.Yes);
		}

		private void buttonYesToAll_Click(object sender, EventArgs e)
		{
			Answer(DialogAction.YesToAll);
		}

		private void buttonNo_Click(object sender, EventArgs e)
		{
			Answer(DialogAction.No);
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			Answer(DialogAction.Cancel);
		}

		private void Answer(DialogAction action)
		{
			m_action = action;
			this.Close();
		}
		#endregion
	}
}
