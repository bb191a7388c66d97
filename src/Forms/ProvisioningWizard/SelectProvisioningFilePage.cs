/*
 * A wizard page where the user picks an existing file to import, either by typing a path or
 * through a browse dialog. Next is enabled while the box holds non-blank text. Pressing Next
 * checks that the trimmed path names an existing file and stores it on the host
 * ImportProvisionWizard as ConsoleFile.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.WinFormsControls.Forms;

namespace Obrotro.PasswordManager.UI.Forms.ProvisioningWizard
{
    /// <summary>
    /// Chooses the provisioning file that the wizard imports.
    /// </summary>
    internal class SelectProvisioningFilePage : PageBase
    {
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Label labelFileSelection;
        private System.Windows.Forms.TextBox textBoxFile;
        private System.Windows.Forms.Button buttonBrowse;
        /// <summary>
        /// Stays null, because InitializeComponent adds no components; Dispose skips it then.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public SelectProvisioningFilePage()
        {
            InitializeComponent();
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
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectProvisioningFilePage));
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelFileSelection = new System.Windows.Forms.Label();
            this.textBoxFile = new System.Windows.Forms.TextBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // labelFileSelection
            // 
            resources.ApplyResources(this.labelFileSelection, "labelFileSelection");
            this.labelFileSelection.Name = "labelFileSelection";
            // 
            // textBoxFile
            // 
            resources.ApplyResources(this.textBoxFile, "textBoxFile");
            this.textBoxFile.Name = "textBoxFile";
            this.textBoxFile.TextChanged += new System.EventHandler(this.textBoxFile_TextChanged);
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // SelectProvisioningFilePage
            // 
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.textBoxFile);
            this.Controls.Add(this.labelFileSelection);
            this.Controls.Add(this.labelDescription);
            this.Name = "SelectProvisioningFilePage";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }
        #endregion

        public override void PageActivate(EditorNavigation navigation)
        {
            base.PageActivate(navigation);
            // TextChanged does not fire when the user comes back to this page.
            this.textBoxFile_TextChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Going on needs a file that exists; it is handed to the wizard for the preview.
        /// </summary>
        public override bool PageValidate(EditorNavigation navigation)
        {
            // Only Next checks the file, so going back never stops on a bad path.
            if (navigation == EditorNavigation.Next)
            {
                // Trimmed so that surrounding spaces neither fail File.Exists nor reach
                // ConsoleFile; textBoxFile_TextChanged trims the same way.
                string fileName = this.textBoxFile.Text.Trim();
                // File.Exists is also false for a folder path or an unreadable location, so those
                // get the same message.
                if (!File.Exists(fileName))
                {
                    Display.ShowMessageBox(
                        LocalisedString.Load("PasswordManager_Provisioning_", "InputFileNotFound", fileName),
                        CtxButton.OK,
                        CtxButton.OK,
                        MessageBoxIcon.Exclamation);
                    this.textBoxFile.Focus();
                    // False keeps the wizard on this page, with the caret back in the box to
                    // correct.
                    return false;
                }
                ((ImportProvisionWizard)this.HostDialog).ConsoleFile = fileName;
            }
            return base.PageValidate(navigation);
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            // The extension is added when the user types a file name without one.
            dialog.DefaultExt = "xml";
            dialog.Filter = LocalisedString.Load("PasswordManager_FileFilter_", "XmlOnly");
            dialog.Title = LocalisedString.Load("PasswordManager_Task_", "Import_Provisioning_Open_File");
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Setting Text raises TextChanged, so a chosen file enables Next at once.
                this.textBoxFile.Text = dialog.FileName;
            }
        }

        private void textBoxFile_TextChanged(object sender, EventArgs e)
        {
            // Next depends only on non-blank text here; whether the file exists is left to
            // PageValidate.
            this.HostDialog.EnableButton(EditorButton.Next, this.textBoxFile.Text.Trim().Length > 0);
        }
    }
}
