/*
 * Lays out a static page of five labels whose text and placement come from the page's resources,
 * then passes each label to the accessibility helper. It holds no data and handles no events; the
 * only state it owns is the designer container released in Dispose.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI.Forms;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;


namespace Obrotro.PasswordManager.UI.Forms.DataTransportationWizard
{
	/// <summary>
	/// Summary description for ExporDataWelcomePage.
	/// </summary>
	internal class ExporDataWelcomePage : Obrotro.CMI.CmiLib.CustomControls.PropertyEditor.PageBase
	{
		private System.ComponentModel.IContainer components;
        private Label labelAppDefinitions;
        private Label labelTopInstruction;
        private Label labelSecurityQuestions;
        private Label labelPwdPolicies;
        private Label labelAppTemplates;

		public ExporDataWelcomePage()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// These calls must come after InitializeComponent, because the label fields are null
			// until it has created them.
			Utility.UpdateLabelForAccessibility(this, this.labelTopInstruction);
			Utility.UpdateLabelForAccessibility(this, this.labelAppDefinitions);
			Utility.UpdateLabelForAccessibility(this, this.labelAppTemplates);
			Utility.UpdateLabelForAccessibility(this, this.labelPwdPolicies);
			Utility.UpdateLabelForAccessibility(this, this.labelSecurityQuestions);
			// The page joins the tab order only while a screen reader is reported on; otherwise
			// tabbing passes over it.
			this.TabStop = Obrotro.WinFormsControls.Accessibility.IsScreenReaderOn;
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExporDataWelcomePage));
            this.labelAppDefinitions = new System.Windows.Forms.Label();
            this.labelTopInstruction = new System.Windows.Forms.Label();
            this.labelSecurityQuestions = new System.Windows.Forms.Label();
            this.labelPwdPolicies = new System.Windows.Forms.Label();
            this.labelAppTemplates = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelAppDefinitions
            // 
            resources.ApplyResources(this.labelAppDefinitions, "labelAppDefinitions");
            this.labelAppDefinitions.Name = "labelAppDefinitions";
            // 
            // labelTopInstruction
            // 
            resources.ApplyResources(this.labelTopInstruction, "labelTopInstruction");
            this.labelTopInstruction.Name = "labelTopInstruction";
            // 
            // labelSecurityQuestions
            // 
            resources.ApplyResources(this.labelSecurityQuestions, "labelSecurityQuestions");
            this.labelSecurityQuestions.Name = "labelSecurityQuestions";
            // 
            // labelPwdPolicies
            // 
            resources.ApplyResources(this.labelPwdPolicies, "labelPwdPolicies");
            this.labelPwdPolicies.Name = "labelPwdPolicies";
            // 
            // labelAppTemplates
            // 
            resources.ApplyResources(this.labelAppTemplates, "labelAppTemplates");
            this.labelAppTemplates.Name = "labelAppTemplates";
            // 
            // ExporDataWelcomePage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelAppTemplates);
            this.Controls.Add(this.labelPwdPolicies);
            this.Controls.Add(this.labelSecurityQuestions);
            this.Controls.Add(this.labelAppDefinitions);
            this.Controls.Add(this.labelTopInstruction);
            this.Name = "ExporDataWelcomePage";
            this.ParentSize = Obrotro.CMI.CmiInterface.EditorSize.Small;
            this.ResumeLayout(false);

        }
	}
}
