using System.ComponentModel;
using System.Windows.Forms;
using Obrotro.WinFormsControls;

using CommonControls = Obrotro.PasswordManager.Admin.CommonControls;

using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;

namespace Obrotro.PasswordManager.UI.Forms.ProvisioningWizard
{
	using Helpers = Obrotro.PasswordManager.Admin.CommonControls.Helpers;
	/// <summary>
	/// Welcome page of the provisioning wizard.
	/// </summary>
	internal class WelcomePage : PageBase
	{
		private Label labelNote;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Welcome page with only static labels. Every label is passed to the accessibility helper.
		/// </summary>
		public WelcomePage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            // These calls must come after InitializeComponent, because the labels are created
            // there. Any label added to the page needs the same call.
            Helpers.WindowsControlHelper.UpdateLabelForAccessibility(this, labelNote);
            Helpers.WindowsControlHelper.UpdateLabelForAccessibility(this, label1);
            Helpers.WindowsControlHelper.UpdateLabelForAccessibility(this, label2);
            Helpers.WindowsControlHelper.UpdateLabelForAccessibility(this, label3);
            Helpers.WindowsControlHelper.UpdateLabelForAccessibility(this, label4);
            Helpers.WindowsControlHelper.UpdateLabelForAccessibility(this, label5);
            Helpers.WindowsControlHelper.UpdateLabelForAccessibility(this, label6);
            // Need to set this so that page is marked InAccessible since the controls within a page are accessible but are parents are not. 
            //In a normal panel, the and the big black border takes care of this, however on this page we want a white background.
            TabStop = Obrotro.WinFormsControls.Accessibility.IsScreenReaderOn;
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WelcomePage));
            this.labelNote = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelNote
            // 
            resources.ApplyResources(this.labelNote, "labelNote");
            this.labelNote.Name = "labelNote";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // WelcomePage
            // 
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelNote);
            this.Name = "WelcomePage";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
        #endregion
    }
}
