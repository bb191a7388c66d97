/*
 * First page of the export-applications wizard, showing a single resource-defined label.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using PMDisplay = Obrotro.PasswordManager.Admin.CommonUI.Helpers.Display;
using Timer = Obrotro.PasswordManager.Admin.CommonUI.ObjectModel.Timer;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.CommonControls.Helpers;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI.ObjectModel;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Validations;


namespace Obrotro.PasswordManager.UI.Forms.DataTransportationWizard
{
	internal class ExportApplicationsWelcomePage : PageBase
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label1;

		public ExportApplicationsWelcomePage()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// The label is set up for accessibility. The page can take focus by Tab only when a
			// screen reader is on at construction, so screen-reader users can reach the static
			// text.
			WindowsControlHelper.UpdateLabelForAccessibility(this, label1); 
			this.TabStop = Obrotro.WinFormsControls.Accessibility.IsScreenReaderOn;
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is released here. Child controls are disposed by
			// base.Dispose.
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportApplicationsWelcomePage));
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ExportApplicationsWelcomePage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Name = "ExportApplicationsWelcomePage";
            this.ParentSize = Obrotro.CMI.CmiInterface.EditorSize.Normal;
            this.ResumeLayout(false);

		}
		#endregion
	}
}
