/*
 * Rename dialog built on CmoFormBase, which supplies the OK, Cancel and separator controls and
 * m_ValueData; this class adds the new-name box and a progress panel. Validation always passes,
 * and ProcessTask does the rename, reporting progress through ShowCurrentStatus.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Obrotro.PasswordManager.UI.Localisation;

using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.Admin.BusinessLayer;

namespace Obrotro.PasswordManager.UI.Forms
{
    internal class RenameCmoForm : CmoFormBase
    {
        private TextBox textBoxNewName;
        private System.Windows.Forms.Label labelMessage;
        private Obrotro.PasswordManager.Admin.CommonControls.ProgressStatusDetails progressStatus;

        private System.ComponentModel.IContainer components = null;

        public RenameCmoForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RenameCmoForm));
            this.textBoxNewName = new System.Windows.Forms.TextBox();
            this.labelMessage = new System.Windows.Forms.Label();
            this.progressStatus = new Obrotro.PasswordManager.Admin.CommonControls.ProgressStatusDetails();
            this.SuspendLayout();
            // 
            // lblSeperator
            // 
            this.lblSeperator.Location = ((System.Drawing.Point)(resources.GetObject("lblSeperator.Location")));
            this.lblSeperator.Name = "lblSeperator";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = ((System.Drawing.Point)(resources.GetObject("btnCancel.Location")));
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOK
            // 
            this.btnOK.Location = ((System.Drawing.Point)(resources.GetObject("btnOK.Location")));
            this.btnOK.Name = "btnOK";
            // 
            // textBoxNewName
            // 
            this.textBoxNewName.AccessibleDescription = resources.GetString("textBoxNewName.AccessibleDescription");
            this.textBoxNewName.AccessibleName = resources.GetString("textBoxNewName.AccessibleName");
            this.textBoxNewName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textBoxNewName.Anchor")));
            this.textBoxNewName.AutoSize = ((bool)(resources.GetObject("textBoxNewName.AutoSize")));
            this.textBoxNewName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textBoxNewName.BackgroundImage")));
            this.textBoxNewName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textBoxNewName.Dock")));
            this.textBoxNewName.Enabled = ((bool)(resources.GetObject("textBoxNewName.Enabled")));
            this.textBoxNewName.Font = ((System.Drawing.Font)(resources.GetObject("textBoxNewName.Font")));
            this.textBoxNewName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textBoxNewName.ImeMode")));
            this.textBoxNewName.Location = ((System.Drawing.Point)(resources.GetObject("textBoxNewName.Location")));
            this.textBoxNewName.MaxLength = ((int)(resources.GetObject("textBoxNewName.MaxLength")));
            this.textBoxNewName.Multiline = ((bool)(resources.GetObject("textBoxNewName.Multiline")));
            this.textBoxNewName.Name = "textBoxNewName";
            this.textBoxNewName.PasswordChar = ((char)(resources.GetObject("textBoxNewName.PasswordChar")));
            this.textBoxNewName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textBoxNewName.RightToLeft")));
            this.textBoxNewName.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textBoxNewName.ScrollBars")));
            this.textBoxNewName.Size = ((System.Drawing.Size)(resources.GetObject("textBoxNewName.Size")));
            this.textBoxNewName.TabIndex = ((int)(resources.GetObject("textBoxNewName.TabIndex")));
            this.textBoxNewName.Text = resources.GetString("textBoxNewName.Text");
            this.textBoxNewName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textBoxNewName.TextAlign")));
            this.textBoxNewName.Visible = ((bool)(resources.GetObject("textBoxNewName.Visible")));
            this.textBoxNewName.WordWrap = ((bool)(resources.GetObject("textBoxNewName.WordWrap")));
            // 
            // labelMessage
            // 
            this.labelMessage.AccessibleDescription = resources.GetString("labelMessage.AccessibleDescription");
            this.labelMessage.AccessibleName = resources.GetString("labelMessage.AccessibleName");
            this.labelMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelMessage.Anchor")));
            this.labelMessage.AutoSize = ((bool)(resources.GetObject("labelMessage.AutoSize")));
            this.labelMessage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelMessage.Dock")));
            this.labelMessage.Enabled = ((bool)(resources.GetObject("labelMessage.Enabled")));
            this.labelMessage.Font = ((System.Drawing.Font)(resources.GetObject("labelMessage.Font")));
            this.labelMessage.Image = ((System.Drawing.Image)(resources.GetObject("labelMessage.Image")));
            this.labelMessage.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelMessage.ImageAlign")));
            this.labelMessage.ImageIndex = ((int)(resources.GetObject("labelMessage.ImageIndex")));
            this.labelMessage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelMessage.ImeMode")));
            this.labelMessage.Location = ((System.Drawing.Point)(resources.GetObject("labelMessage.Location")));
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelMessage.RightToLeft")));
            this.labelMessage.Size = ((System.Drawing.Size)(resources.GetObject("labelMessage.Size")));
            this.labelMessage.TabIndex = ((int)(resources.GetObject("labelMessage.TabIndex")));
            this.labelMessage.Text = resources.GetString("labelMessage.Text");
            this.labelMessage.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelMessage.TextAlign")));
            this.labelMessage.Visible = ((bool)(resources.GetObject("labelMessage.Visible")));
            // 
            // progressStatus
            // 
            this.progressStatus.AccessibleDescription = resources.GetString("progressStatus.AccessibleDescription");
            this.progressStatus.AccessibleName = resources.GetString("progressStatus.AccessibleName");
            this.progressStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("progressStatus.Anchor")));
            this.progressStatus.AutoScroll = ((bool)(resources.GetObject("progressStatus.AutoScroll")));
            this.progressStatus.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("progressStatus.AutoScrollMargin")));
            this.progressStatus.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("progressStatus.AutoScrollMinSize")));
            this.progressStatus.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("progressStatus.BackgroundImage")));
            this.progressStatus.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("progressStatus.Dock")));
            this.progressStatus.Enabled = ((bool)(resources.GetObject("progressStatus.Enabled")));
            this.progressStatus.Font = ((System.Drawing.Font)(resources.GetObject("progressStatus.Font")));
            this.progressStatus.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("progressStatus.ImeMode")));
            this.progressStatus.Location = ((System.Drawing.Point)(resources.GetObject("progressStatus.Location")));
            this.progressStatus.Name = "progressStatus";
            this.progressStatus.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("progressStatus.RightToLeft")));
            this.progressStatus.Size = ((System.Drawing.Size)(resources.GetObject("progressStatus.Size")));
            this.progressStatus.TabIndex = ((int)(resources.GetObject("progressStatus.TabIndex")));
            this.progressStatus.Visible = ((bool)(resources.GetObject("progressStatus.Visible")));
            // 
            // RenameCmoForm
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.progressStatus);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.textBoxNewName);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "RenameCmoForm";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.ShowInTaskbar = false;
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.Controls.SetChildIndex(this.btnOK, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.lblSeperator, 0);
            this.Controls.SetChildIndex(this.textBoxNewName, 0);
            this.Controls.SetChildIndex(this.labelMessage, 0);
            this.Controls.SetChildIndex(this.progressStatus, 0);
            this.ResumeLayout(false);

        }
        #endregion


        #region properties

        /// <summary>
        /// Reads the trimmed text, so "  Sales " yields "Sales"; the setter stores the value
        /// untrimmed.
        /// </summary>
        public string NewName
        {
            get { return textBoxNewName.Text.Trim(); }
            set { textBoxNewName.Text = value; }
        }

        #endregion


        #region privates
        
        protected override bool IsValid()
        {
            return true;
        }

        protected override ValueData.TaskStatus ProcessTask()
        {
            // Case-sensitive compare: a stored name "Sales" and input "  Sales " match after
            // trimming and return Success without calling Rename, while "sales" still triggers a
            // rename.
            if (this.m_ValueData.Name == NewName)
            {
                // if the name did not change, do not need to rename,
                // return success directly
                return ValueData.TaskStatus.Success;
            }
            UpdateProgress progress = ShowCurrentStatus;
            ValueData.TaskStatus statusCode = m_ValueData.Rename(NewName, progress);
            switch (statusCode)
            {
                // On failure the progress panel is hidden again; any other status leaves it as the
                // last callback set it.
                case ValueData.TaskStatus.Failure:
                    // hide the progress status
                    if (progressStatus.Visible)
                    {
                        this.progressStatus.Visible = false;
                    }
                    break;
                default:
                    // No need to do anything
                    break;
            }
            return statusCode;
        }

        private void ShowCurrentStatus(IProgressNotification notification)
        {
            // The panel stays hidden until the first notification, so a rename that sends no
            // notifications never shows it.
            if (false == this.progressStatus.Visible)
            {
                this.progressStatus.Visible = true;
            }

            // The resource key is the notification's Type converted to a string, looked up under
            // the given prefix.
            string localizedtext = LocalisedString.Load("PasswordManager_Progress_", "" + notification.Type);
            this.progressStatus.UpdateStatus(localizedtext, notification.CurrentItemName, notification.TotalItems);

            // Forces pending paints now, so the status appears while the rename is still running
            // inside this call.
            this.Update();
        }
        #endregion // private
    }
}
