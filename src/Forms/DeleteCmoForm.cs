/*
 * Shows a dialog with a prompt, an object name and a warning icon painted over a transparent
 * panel. When the base form calls ProcessTask, it deletes through the inherited data object and
 * passes a callback that reveals and refreshes a progress panel for each notification. The panel
 * is hidden again once the delete reports Done.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Obrotro.PasswordManager.UI;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.UI.Properties;
using Obrotro.PasswordManager.UI.Helpers;

using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.CommonControls.Helpers;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using TaskStatus = Obrotro.PasswordManager.Admin.CommonUI.Data.ValueData.TaskStatus;

namespace Obrotro.PasswordManager.UI.Forms
{
	/// <summary>
	/// Summary description for DeleteCmoForm.
	/// </summary>
	internal class DeleteCmoForm : CmoFormBase
	{
		private System.Windows.Forms.Label labelPrompt;
		private System.Windows.Forms.Label labelObjectName;
        private ProgressStatusDetails progressStatus;
        private System.Windows.Forms.Panel panel1;
		private System.ComponentModel.IContainer components;

		public DeleteCmoForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			WindowsControlHelper.UpdateLabelForAccessibility(this, this.labelPrompt);
			WindowsControlHelper.UpdateLabelForAccessibility(this, this.labelObjectName);
		}

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

        /// <summary>
        /// The icon is painted, not hosted in a control, and panel1 only marks where it goes:
        /// moving the panel moves the icon. It is redrawn on every paint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            //caculate the position of the image
            Point imagePosition = this.panel1.Location;
            // the size of the image is always the actual size of icon
            Size imageSize = new Size(32, 32);
            // draw the warning icon
            e.Graphics.DrawIcon(SystemIcons.Warning, new Rectangle(imagePosition, imageSize));
        }


		/// <summary>
		/// Each SetChildIndex call moves its control to index 0, the front. The last call, for
		/// panel1, leaves the panel frontmost, and the inherited buttons and separator end up
		/// behind the controls added here.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeleteCmoForm));
            this.labelPrompt = new System.Windows.Forms.Label();
            this.labelObjectName = new System.Windows.Forms.Label();
            this.progressStatus = new Obrotro.PasswordManager.Admin.CommonControls.ProgressStatusDetails();
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // labelPrompt
            // 
            resources.ApplyResources(this.labelPrompt, "labelPrompt");
            this.labelPrompt.Name = "labelPrompt";
            // 
            // labelObjectName
            // 
            resources.ApplyResources(this.labelObjectName, "labelObjectName");
            this.labelObjectName.Name = "labelObjectName";
            // 
            // progressStatus
            // 
            this.progressStatus.Details = "Details:";
            resources.ApplyResources(this.progressStatus, "progressStatus");
            this.progressStatus.Name = "progressStatus";
            this.progressStatus.Status = "Status:";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // DeleteCmoForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.progressStatus);
            this.Controls.Add(this.labelPrompt);
            this.Controls.Add(this.labelObjectName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "DeleteCmoForm";
            this.ShowInTaskbar = false;
            this.Controls.SetChildIndex(this.btnOK, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.lblSeperator, 0);
            this.Controls.SetChildIndex(this.labelObjectName, 0);
            this.Controls.SetChildIndex(this.labelPrompt, 0);
            this.Controls.SetChildIndex(this.progressStatus, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.ResumeLayout(false);

		}

		/// <summary>
		/// This property is write-only. Setting it routes the text through the accessibility helper
		/// rather than assigning Text directly.
		/// </summary>
		public string Prompt
		{
			set
			{
				WindowsControlHelper.UpdateLabelTextForAccessibility(this, this.labelPrompt, value);
			}
		}

		public string ObjectName
		{
			set
			{
				WindowsControlHelper.UpdateLabelTextForAccessibility(this, this.labelObjectName, value);
			}
		}

		#region Overrides
		protected override TaskStatus ProcessTask()
		{
            // fix CXM-13834: [MMC DEBUG BUILD crash] - html applications deletion
            // flag delegate called by sync point to check the status of related delete task
            Obrotro.PasswordManager.Admin.BusinessLayer.UpdateProgress _delegate =
                new Obrotro.PasswordManager.Admin.BusinessLayer.UpdateProgress(this.ShowCurrentStatus);

            // Delete receives the callback so it can report progress. Any status other than Done
            // is returned with the progress panel left as it is.
            TaskStatus status = m_ValueData.Delete(_delegate);
            if (status == TaskStatus.Done)
            {
                if (this.progressStatus.Visible)
                    this.progressStatus.Visible = false;
            }
            return status;
		}

        /// <summary>
        /// The panel is shown on the first notification. The notification type is turned into text
        /// and loaded as a localised string under the progress prefix. Update then forces an
        /// immediate repaint, so the new status is drawn without waiting for the message loop.
        /// </summary>
        void ShowCurrentStatus(Admin.BusinessLayer.IProgressNotification notification)
        {
            if (this.progressStatus.Visible == false)
                this.progressStatus.Visible = true;

            string type = LocalisedString.Load("PasswordManager_Progress_", "" + notification.Type);
            this.progressStatus.UpdateStatus(type, notification.CurrentItemName, notification.TotalItems);

            this.Update();
        }

		#endregion
	}
}
