namespace Obrotro.PasswordManager.UI.Forms.PolicyWizard
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
        using Obrotro.Diagnostics.Tracing;
    using Obrotro.CMI.CmiInterface;
    using Obrotro.CMI.CmiLib;
    using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
    using Obrotro.PasswordManager.UI.DataObject;
    using Obrotro.PasswordManager.UI.Localisation;
    using Obrotro.PasswordManager.UI.Helpers;
    using Obrotro.PasswordManager.Admin.Utilities.Validations;
    using Obrotro.PasswordManager.Admin.Utilities.Exceptions;

    internal partial class PasswordGenerationBasicPage : PageBase
    {
        private IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PasswordGenerationBasicPage));
            this.labelMinimumLength = new System.Windows.Forms.Label();
            this.labelMaximumLength = new System.Windows.Forms.Label();
            this.labelAdjacentDuplicateCharacterLimit = new System.Windows.Forms.Label();
            this.labelCharacterRepetitionLimit = new System.Windows.Forms.Label();
            this.quickHelp = new Obrotro.PasswordManager.Admin.CommonControls.QuickHelp();
            this.nudAdjDupCharLimit = new Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown();
            this.nudCharRepetitionLimit = new Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown();
            this.nudMaxLength = new Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown();
            this.nudMinLength = new Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown();
            this.gbLengthRules = new System.Windows.Forms.GroupBox();
            this.gbRepetitionRules = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudAdjDupCharLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCharRepetitionLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinLength)).BeginInit();
            this.SuspendLayout();
            // 
            // labelMinimumLength
            // 
            resources.ApplyResources(this.labelMinimumLength, "labelMinimumLength");
            this.labelMinimumLength.Name = "labelMinimumLength";
            // 
            // labelMaximumLength
            // 
            resources.ApplyResources(this.labelMaximumLength, "labelMaximumLength");
            this.labelMaximumLength.Name = "labelMaximumLength";
            // 
            // labelAdjacentDuplicateCharacterLimit
            // 
            resources.ApplyResources(this.labelAdjacentDuplicateCharacterLimit, "labelAdjacentDuplicateCharacterLimit");
            this.labelAdjacentDuplicateCharacterLimit.Name = "labelAdjacentDuplicateCharacterLimit";
            // 
            // labelCharacterRepetitionLimit
            // 
            resources.ApplyResources(this.labelCharacterRepetitionLimit, "labelCharacterRepetitionLimit");
            this.labelCharacterRepetitionLimit.Name = "labelCharacterRepetitionLimit";
            // 
            // quickHelp
            // 
            this.quickHelp.AccessibleNameSuffix = "";
            resources.ApplyResources(this.quickHelp, "quickHelp");
            this.quickHelp.Name = "quickHelp";
            // 
            // nudAdjDupCharLimit
            // 
            resources.ApplyResources(this.nudAdjDupCharLimit, "nudAdjDupCharLimit");
            this.nudAdjDupCharLimit.Maximum = new decimal(new int[] {
            128,
            0,
            0,
            0});
            this.nudAdjDupCharLimit.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudAdjDupCharLimit.Name = "nudAdjDupCharLimit";
            this.nudAdjDupCharLimit.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudAdjDupCharLimit.Enter += new System.EventHandler(this.nudAdjDupCharLimit_Enter);
            this.nudAdjDupCharLimit.Leave += new System.EventHandler(this.nudAdjDupCharLimit_Leave);
            // 
            // nudCharRepetitionLimit
            // 
            resources.ApplyResources(this.nudCharRepetitionLimit, "nudCharRepetitionLimit");
            this.nudCharRepetitionLimit.Maximum = new decimal(new int[] {
            128,
            0,
            0,
            0});
            this.nudCharRepetitionLimit.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCharRepetitionLimit.Name = "nudCharRepetitionLimit";
            this.nudCharRepetitionLimit.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCharRepetitionLimit.Enter += new System.EventHandler(this.nudCharRepetitionLimit_Enter);
            this.nudCharRepetitionLimit.Leave += new System.EventHandler(this.nudCharRepetitionLimit_Leave);
            // 
            // nudMaxLength
            // 
            resources.ApplyResources(this.nudMaxLength, "nudMaxLength");
            this.nudMaxLength.Maximum = new decimal(new int[] {
            128,
            0,
            0,
            0});
            this.nudMaxLength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMaxLength.Name = "nudMaxLength";
            this.nudMaxLength.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMaxLength.Enter += new System.EventHandler(this.nudMaxLength_Enter);
            this.nudMaxLength.Leave += new System.EventHandler(this.nudMaxLength_Leave);
            // 
            // nudMinLength
            // 
            resources.ApplyResources(this.nudMinLength, "nudMinLength");
            this.nudMinLength.Maximum = new decimal(new int[] {
            128,
            0,
            0,
            0});
            this.nudMinLength.Name = "nudMinLength";
            this.nudMinLength.Enter += new System.EventHandler(this.nudMinLength_Enter);
            this.nudMinLength.Leave += new System.EventHandler(this.nudMinLength_Leave);
            // 
            // gbLengthRules
            // 
            resources.ApplyResources(this.gbLengthRules, "gbLengthRules");
            this.gbLengthRules.Name = "gbLengthRules";
            this.gbLengthRules.TabStop = false;
            // 
            // gbRepetitionRules
            // 
            resources.ApplyResources(this.gbRepetitionRules, "gbRepetitionRules");
            this.gbRepetitionRules.Name = "gbRepetitionRules";
            this.gbRepetitionRules.TabStop = false;
            // 
            // PasswordGenerationBasicPage
            // 
            this.Controls.Add(this.nudMinLength);
            this.Controls.Add(this.nudMaxLength);
            this.Controls.Add(this.nudCharRepetitionLimit);
            this.Controls.Add(this.nudAdjDupCharLimit);
            this.Controls.Add(this.quickHelp);
            this.Controls.Add(this.labelMinimumLength);
            this.Controls.Add(this.labelMaximumLength);
            this.Controls.Add(this.labelAdjacentDuplicateCharacterLimit);
            this.Controls.Add(this.labelCharacterRepetitionLimit);
            this.Controls.Add(this.gbLengthRules);
            this.Controls.Add(this.gbRepetitionRules);
            this.Name = "PasswordGenerationBasicPage";
            this.PagePriority = 100;
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.nudAdjDupCharLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCharRepetitionLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinLength)).EndInit();
            this.ResumeLayout(false);

        }

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Windows Form Designer generated code

        private System.Windows.Forms.Label labelMinimumLength;
        private System.Windows.Forms.Label labelMaximumLength;
        private System.Windows.Forms.Label labelAdjacentDuplicateCharacterLimit;
        private System.Windows.Forms.Label labelCharacterRepetitionLimit;
        private PolicyData policy;

        private Obrotro.PasswordManager.Admin.CommonControls.QuickHelp quickHelp;
        private Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown nudAdjDupCharLimit;
        private Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown nudCharRepetitionLimit;
        private Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown nudMaxLength;
        private Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown nudMinLength;
        private System.Windows.Forms.GroupBox gbLengthRules;
        private System.Windows.Forms.GroupBox gbRepetitionRules;

        #endregion
    }
}
