/*
 * Wizard page that collects the path of the XML file an export writes to, shared by the data
 * export wizard and the applications export wizard. The user types the path or picks it through a
 * save dialog whose title depends on which wizard hosts the page. Next is enabled only while the
 * trimmed text is non-empty, and on Next PageValidate stores the trimmed path in whichever wizard
 * is the host.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;

namespace Obrotro.PasswordManager.UI.Forms.DataTransportationWizard
{
	/// <summary>
	/// Summary description for SelectLocationPage.
	/// </summary>
	internal class SelectLocationPage : PageBase
	{
		private Label labelDescription;
		private Label labelFileSelection;
		private TextBox textBoxFile;
		private Button buttonBrowse;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SelectLocationPage()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			//Add for Accessibility Testing
			Obrotro.PasswordManager.UI.Helpers.Utility.UpdateLabelForAccessibility(this,labelDescription);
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectLocationPage));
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
			// SelectLocationPage
			// 
			this.Controls.Add(this.buttonBrowse);
			this.Controls.Add(this.textBoxFile);
			this.Controls.Add(this.labelFileSelection);
			this.Controls.Add(this.labelDescription);
			this.Name = "SelectLocationPage";
			this.ParentSize = Obrotro.CMI.CmiInterface.EditorSize.Wide;
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// The dialog asks before overwriting an existing file. Its result only fills the text box,
		/// which raises TextChanged and updates Next in turn; Cancel leaves the text as it was.
		/// </summary>
		private void buttonBrowse_Click(object sender, EventArgs e)
		{
			SaveFileDialog saveFileDialog1 = new SaveFileDialog();
			saveFileDialog1.DefaultExt = "xml";
			saveFileDialog1.Filter = LocalisedString.Load( "PasswordManager_FileFilter_", "XmlOnly" );
			saveFileDialog1.OverwritePrompt = true;
			if( HostDialog is ExportApplicationsWizard )
			{
				saveFileDialog1.Title = LocalisedString.Load(
					"PasswordManager_Task_", "ExportApplications_Save_File" );
			}
			else
			{
				saveFileDialog1.Title = LocalisedString.Load(
					"PasswordManager_Task_", "Export_Data_Save_File" );
			}

			if( saveFileDialog1.ShowDialog() == DialogResult.OK )
			{
				textBoxFile.Text = saveFileDialog1.FileName; 
			}
		}

		/// <summary>
		/// The handler is called directly because activating the page does not change the text.
		/// This makes the Next button match any path already in the box, for example when the user
		/// returns to this page.
		/// </summary>
		public override void PageActivate(EditorNavigation navigation)
		{
			// Also need to call base to cause the other page members 
			// to get called - if user selected to go back one page we
			// also need to make sure the page has the values the user
			// previously selected.
			base.PageActivate(navigation);

			textBoxFile_TextChanged( this, EventArgs.Empty );
		}

		/// <summary>
		/// A host that is neither wizard gets nothing stored. Example: "  report.xml " is stored as
		/// "report.xml", because the same trimmed text also decides whether Next is enabled.
		/// </summary>
		public override bool PageValidate(EditorNavigation navigation)
		{
			if( navigation == EditorNavigation.Next )
			{
				if( HostDialog is ExportDataWizard )
				{
					((ExportDataWizard)HostDialog).DataContainer.FileName = textBoxFile.Text.Trim();
				}
				else if( HostDialog is ExportApplicationsWizard )
				{
					((ExportApplicationsWizard)HostDialog).ExportFileName = textBoxFile.Text.Trim();
				}
			}

			return base.PageValidate (navigation);
		}
		

		private void textBoxFile_TextChanged(object sender, EventArgs e)
		{
			this.HostDialog.EnableButton(EditorButton.Next, textBoxFile.Text.Trim().Length > 0 );
		}
	}
}
