/*
 * Lets the user choose the data file for an import wizard and records it for later pages. Browse
 * fills the text box from a file dialog, and every text change enables Next only when the trimmed
 * path is non-empty. When the user moves Next, validation rejects a path that does not exist.
 * Otherwise it puts a fresh import DataContainer holding that path on the host wizard, where the
 * import-running page reads FileName.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI.Localisation;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;
using Obrotro.WinFormsControls.Forms;

namespace Obrotro.PasswordManager.UI.Forms.DataTransportationWizard
{
	/// <summary>
	/// A page to browse import file
	/// </summary>
	internal class SelectDataFilePage : PageBase
	{
		private System.Windows.Forms.Label labelFileSelection;
		private System.Windows.Forms.TextBox textBoxFile;
		private System.Windows.Forms.Button buttonBrowse;
		private System.Windows.Forms.Label labelDescription;

		private System.ComponentModel.Container components = null;

		public SelectDataFilePage()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			// update label for accessibility
			Utility.UpdateLabelForAccessibility(this, labelDescription);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectDataFilePage));
			this.labelFileSelection = new System.Windows.Forms.Label();
			this.textBoxFile = new System.Windows.Forms.TextBox();
			this.buttonBrowse = new System.Windows.Forms.Button();
			this.labelDescription = new System.Windows.Forms.Label();
			this.SuspendLayout();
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
			// labelDescription
			// 
			resources.ApplyResources(this.labelDescription, "labelDescription");
			this.labelDescription.Name = "labelDescription";
			// 
			// SelectDataFilePage
			// 
			this.Controls.Add(this.labelDescription);
			this.Controls.Add(this.buttonBrowse);
			this.Controls.Add(this.textBoxFile);
			this.Controls.Add(this.labelFileSelection);
			this.Name = "SelectDataFilePage";
			this.ParentSize = Obrotro.CMI.CmiInterface.EditorSize.Small;
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		private void buttonBrowse_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.DefaultExt = "xml";
			dialog.Filter = LocalisedString.Load("PasswordManager_FileFilter_", "XmlOnly");
			dialog.Title = LocalisedString.Load("PasswordManager_Task_", "Import_Data_Open_File");
			// The text box changes only on OK, so cancelling keeps the earlier path.
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				this.textBoxFile.Text = dialog.FileName;
			}
		}

		public override void PageActivate(EditorNavigation navigation)
		{
			base.PageActivate (navigation);

			// Re-applies the Next-button rule on entry, because a path kept from an earlier visit
			// fires no TextChanged.
			this.textBoxFile_TextChanged(this, EventArgs.Empty);

		}

		/// <summary>
		/// Only Next navigation is checked, and Back goes straight to the base validation. Each
		/// successful Next replaces any earlier container on the wizard.
		/// </summary>
		public override bool PageValidate( EditorNavigation navigation )
				{
					if( navigation == EditorNavigation.Next ) 
					{
						// The trimmed value is both checked and stored, so stray spaces around a
						// pasted path don't cause a false "not found".
						string strFileName = this.textBoxFile.Text.Trim();

						// File.Exists is also false for an empty path or a directory.
						if(!File.Exists(strFileName))
						{
							Display.ShowMessageBox(
								LocalisedString.Load("PasswordManager_Provisioning_", "InputFileNotFound", strFileName),
								CtxButton.OK,
								CtxButton.OK,
								MessageBoxIcon.Exclamation
								);
							this.textBoxFile.Focus();
							// Returning false keeps the wizard on this page.
							return false;
						}
						// keep the file name to use later
							((ImportDataWizard)this.HostDialog).DataContainer = new DataContainer(OperationType.ImportAdminData);
							((ImportDataWizard)this.HostDialog).DataContainer.FileName = strFileName;
					}

					return base.PageValidate( navigation );
				}
		private void textBoxFile_TextChanged(object sender, System.EventArgs e)
		{
			// Whitespace-only text such as "  " counts as empty and leaves Next disabled.
			this.HostDialog.EnableButton(EditorButton.Next, this.textBoxFile.Text.Trim().Length > 0);
		}
	}
}
