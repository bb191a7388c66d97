/*
 * Builds a text-only page from five labels whose text and layout come from resources, and hands
 * each label to the accessibility helper. Nothing here reads or writes data, and the designer
 * container, when present, is released in Dispose.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI.Forms;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;

namespace Obrotro.PasswordManager.UI.Forms.DataTransportationWizard
{
	internal class ImportDataWelcomePage : Obrotro.CMI.CmiLib.CustomControls.PropertyEditor.PageBase
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelAppTemplates;
		private System.Windows.Forms.Label labelPwdPolicies;
		private System.Windows.Forms.Label labelSecurityQuestions;
		private System.Windows.Forms.Label labelAppDefinitions;
		private System.Windows.Forms.Label labelTopInstruction;

		public ImportDataWelcomePage()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// These calls run after InitializeComponent, since the labels exist only once it has
			// created them.
			Utility.UpdateLabelForAccessibility(this, this.labelTopInstruction);
			Utility.UpdateLabelForAccessibility(this, this.labelAppDefinitions);
			Utility.UpdateLabelForAccessibility(this, this.labelAppTemplates);
			Utility.UpdateLabelForAccessibility(this, this.labelPwdPolicies);
			Utility.UpdateLabelForAccessibility(this, this.labelSecurityQuestions);
			// The screen reader flag is read once, at construction, so the page is focusable by
			// keyboard only if a reader was on when it was built.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportDataWelcomePage));
            this.labelAppTemplates = new System.Windows.Forms.Label();
            this.labelPwdPolicies = new System.Windows.Forms.Label();
            this.labelSecurityQuestions = new System.Windows.Forms.Label();
            this.labelAppDefinitions = new System.Windows.Forms.Label();
            this.labelTopInstruction = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelAppTemplates
            // 
            resources.ApplyResources(this.labelAppTemplates, "labelAppTemplates");
            this.labelAppTemplates.Name = "labelAppTemplates";
            // 
            // labelPwdPolicies
            // 
            resources.ApplyResources(this.labelPwdPolicies, "labelPwdPolicies");
            this.labelPwdPolicies.Name = "labelPwdPolicies";
            // 
            // labelSecurityQuestions
            // 
            resources.ApplyResources(this.labelSecurityQuestions, "labelSecurityQuestions");
            this.labelSecurityQuestions.Name = "labelSecurityQuestions";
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
            // ImportDataWelcomePage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelAppTemplates);
            this.Controls.Add(this.labelPwdPolicies);
            this.Controls.Add(this.labelSecurityQuestions);
            this.Controls.Add(this.labelAppDefinitions);
            this.Controls.Add(this.labelTopInstruction);
            this.Name = "ImportDataWelcomePage";
            this.ParentSize = Obrotro.CMI.CmiInterface.EditorSize.Small;
            this.ResumeLayout(false);

		}
	}
}
