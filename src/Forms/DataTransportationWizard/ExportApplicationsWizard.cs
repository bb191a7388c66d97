/*
 * Wizard dialog for exporting applications. The constructor adds four pages in sequence: welcome,
 * application selection, location choice and a running page. AppList and ExportFileName are simple
 * holders on the wizard, so values set by one page can be read later through the same wizard
 * object.
 */
using System.Windows.Forms;

using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.Admin.Entities;

namespace Obrotro.PasswordManager.UI.Forms.DataTransportationWizard
{
	internal class ExportApplicationsWizard : WizardDialog
	{
		private System.ComponentModel.IContainer components = null;

		#region CODE FOR FORM
		public ExportApplicationsWizard()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// attach the pages
			AddPage(new ExportApplicationsWelcomePage());
			AddPage(new SelectApplicationsToExportPage());
			AddPage(new SelectLocationPage());
			AddPage(new ExportApplicationsRunningPage());
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region CODE FOR AUTO REGENERATION
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportApplicationsWizard));
            this.SuspendLayout();
            // 
            // ExportApplicationsWizard
            // 
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Name = "ExportApplicationsWizard";
            this.ShowPageNumberInTitle = false;
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Both values start as null and change only through their properties. Nothing in this
		/// class reads them itself.
		/// </summary>
		private IApplicationList appList;

		public string ExportFileName
		{
			get { return exportFileName; }
			set { exportFileName = value; }
		}
	
		private string exportFileName;
	
		public IApplicationList AppList
		{
			get { return appList; }
			set { appList = value; }
		}
	}
}
