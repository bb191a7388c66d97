/*
 * Provides a settings page that edits two values of a question-based authentication configuration:
 * a backward-compatibility flag and a default language. The constructor stores the configuration
 * object. The Load handler copies its values into the checkbox and the language combo box.
 * PageValidate writes the edited values back into the configuration's Questionnaire and sets
 * IsChanged. The configuration is therefore shared state: it must be assigned before the page
 * loads, and it is read on load and written on validation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Collections.Specialized;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.AdminUtilities;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.UI.Helpers;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;


namespace Obrotro.PasswordManager.UI.Forms.QuestionBasedAuthentication
{
    /// <summary>
    /// This is the page where you can SET the QBA 2.0 default language and backward compatibility
    /// </summary>
    internal class SettingsPage : PageBase
    {
        private System.Windows.Forms.CheckBox cbBackwardCompatible;
        private System.Windows.Forms.ComboBox cbLanguage;
        private System.Windows.Forms.Label lblDefaultLanguage;
        private System.Windows.Forms.Label lblInstruction;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbLanguage;
        private System.Windows.Forms.Label lblLanguage;
        private System.Windows.Forms.GroupBox gbBackwardCompatible;
        private System.Windows.Forms.Label lblBackwardCompatible;
        private System.Windows.Forms.LinkLabel linkBackwardCompatibleHelp;

        /// <summary>
        /// Backing field for QBA2Config. The Load handler reads it and PageValidate writes to it,
        /// so it must be non-null before either runs.
        /// </summary>
        IQBA2Configuration _qba2Config;

        #region Constructor, Destructor

        /// <summary>
        /// InitializeComponent must run before ButtonHandler.CreateButtonGroup, because it creates
        /// the cbBackwardCompatible instance that is passed in.
        /// </summary>
        public SettingsPage(IQBA2Configuration qba2Config)
        {
            InitializeComponent();
          
            // Get the buttons onto their own button group
            ButtonHandler.CreateButtonGroup(new ButtonBase[] { this.cbBackwardCompatible });
            
            QBA2Config = qba2Config;
        }

        /// <summary>
        /// Only the designer's components container is disposed here, and only when disposing is
        /// true.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #endregion

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SettingsPage));
            this.lblInstruction = new System.Windows.Forms.Label();
            this.cbBackwardCompatible = new System.Windows.Forms.CheckBox();
            this.cbLanguage = new System.Windows.Forms.ComboBox();
            this.lblDefaultLanguage = new System.Windows.Forms.Label();
            this.gbLanguage = new System.Windows.Forms.GroupBox();
            this.lblLanguage = new System.Windows.Forms.Label();
            this.gbBackwardCompatible = new System.Windows.Forms.GroupBox();
            this.linkBackwardCompatibleHelp = new System.Windows.Forms.LinkLabel();
            this.lblBackwardCompatible = new System.Windows.Forms.Label();
            this.gbLanguage.SuspendLayout();
            this.gbBackwardCompatible.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblInstruction
            // 
            this.lblInstruction.AccessibleDescription = resources.GetString("lblInstruction.AccessibleDescription");
            this.lblInstruction.AccessibleName = resources.GetString("lblInstruction.AccessibleName");
            this.lblInstruction.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblInstruction.Anchor")));
            this.lblInstruction.AutoSize = ((bool)(resources.GetObject("lblInstruction.AutoSize")));
            this.lblInstruction.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblInstruction.Dock")));
            this.lblInstruction.Enabled = ((bool)(resources.GetObject("lblInstruction.Enabled")));
            this.lblInstruction.Font = ((System.Drawing.Font)(resources.GetObject("lblInstruction.Font")));
            this.lblInstruction.Image = ((System.Drawing.Image)(resources.GetObject("lblInstruction.Image")));
            this.lblInstruction.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblInstruction.ImageAlign")));
            this.lblInstruction.ImageIndex = ((int)(resources.GetObject("lblInstruction.ImageIndex")));
            this.lblInstruction.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblInstruction.ImeMode")));
            this.lblInstruction.Location = ((System.Drawing.Point)(resources.GetObject("lblInstruction.Location")));
            this.lblInstruction.Name = "lblInstruction";
            this.lblInstruction.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblInstruction.RightToLeft")));
            this.lblInstruction.Size = ((System.Drawing.Size)(resources.GetObject("lblInstruction.Size")));
            this.lblInstruction.TabIndex = ((int)(resources.GetObject("lblInstruction.TabIndex")));
            this.lblInstruction.Text = resources.GetString("lblInstruction.Text");
            this.lblInstruction.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblInstruction.TextAlign")));
            this.lblInstruction.Visible = ((bool)(resources.GetObject("lblInstruction.Visible")));
            // 
            // cbBackwardCompatible
            // 
            this.cbBackwardCompatible.AccessibleDescription = resources.GetString("cbBackwardCompatible.AccessibleDescription");
            this.cbBackwardCompatible.AccessibleName = resources.GetString("cbBackwardCompatible.AccessibleName");
            this.cbBackwardCompatible.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbBackwardCompatible.Anchor")));
            this.cbBackwardCompatible.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("cbBackwardCompatible.Appearance")));
            this.cbBackwardCompatible.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbBackwardCompatible.BackgroundImage")));
            this.cbBackwardCompatible.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbBackwardCompatible.CheckAlign")));
            this.cbBackwardCompatible.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbBackwardCompatible.Dock")));
            this.cbBackwardCompatible.Enabled = ((bool)(resources.GetObject("cbBackwardCompatible.Enabled")));
            this.cbBackwardCompatible.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("cbBackwardCompatible.FlatStyle")));
            this.cbBackwardCompatible.Font = ((System.Drawing.Font)(resources.GetObject("cbBackwardCompatible.Font")));
            this.cbBackwardCompatible.Image = ((System.Drawing.Image)(resources.GetObject("cbBackwardCompatible.Image")));
            this.cbBackwardCompatible.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbBackwardCompatible.ImageAlign")));
            this.cbBackwardCompatible.ImageIndex = ((int)(resources.GetObject("cbBackwardCompatible.ImageIndex")));
            this.cbBackwardCompatible.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbBackwardCompatible.ImeMode")));
            this.cbBackwardCompatible.Location = ((System.Drawing.Point)(resources.GetObject("cbBackwardCompatible.Location")));
            this.cbBackwardCompatible.Name = "cbBackwardCompatible";
            this.cbBackwardCompatible.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbBackwardCompatible.RightToLeft")));
            this.cbBackwardCompatible.Size = ((System.Drawing.Size)(resources.GetObject("cbBackwardCompatible.Size")));
            this.cbBackwardCompatible.TabIndex = ((int)(resources.GetObject("cbBackwardCompatible.TabIndex")));
            this.cbBackwardCompatible.Text = resources.GetString("cbBackwardCompatible.Text");
            this.cbBackwardCompatible.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbBackwardCompatible.TextAlign")));
            this.cbBackwardCompatible.Visible = ((bool)(resources.GetObject("cbBackwardCompatible.Visible")));
            // 
            // cbLanguage
            // 
            this.cbLanguage.AccessibleDescription = resources.GetString("cbLanguage.AccessibleDescription");
            this.cbLanguage.AccessibleName = resources.GetString("cbLanguage.AccessibleName");
            this.cbLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbLanguage.Anchor")));
            this.cbLanguage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbLanguage.BackgroundImage")));
            this.cbLanguage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbLanguage.Dock")));
            this.cbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLanguage.Enabled = ((bool)(resources.GetObject("cbLanguage.Enabled")));
            this.cbLanguage.Font = ((System.Drawing.Font)(resources.GetObject("cbLanguage.Font")));
            this.cbLanguage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbLanguage.ImeMode")));
            this.cbLanguage.IntegralHeight = ((bool)(resources.GetObject("cbLanguage.IntegralHeight")));
            this.cbLanguage.ItemHeight = ((int)(resources.GetObject("cbLanguage.ItemHeight")));
            this.cbLanguage.Location = ((System.Drawing.Point)(resources.GetObject("cbLanguage.Location")));
            this.cbLanguage.MaxDropDownItems = ((int)(resources.GetObject("cbLanguage.MaxDropDownItems")));
            this.cbLanguage.MaxLength = ((int)(resources.GetObject("cbLanguage.MaxLength")));
            this.cbLanguage.Name = "cbLanguage";
            this.cbLanguage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbLanguage.RightToLeft")));
            this.cbLanguage.Size = ((System.Drawing.Size)(resources.GetObject("cbLanguage.Size")));
            this.cbLanguage.Sorted = true;
            this.cbLanguage.TabIndex = ((int)(resources.GetObject("cbLanguage.TabIndex")));
            this.cbLanguage.Text = resources.GetString("cbLanguage.Text");
            this.cbLanguage.Visible = ((bool)(resources.GetObject("cbLanguage.Visible")));
            // 
            // lblDefaultLanguage
            // 
            this.lblDefaultLanguage.AccessibleDescription = resources.GetString("lblDefaultLanguage.AccessibleDescription");
            this.lblDefaultLanguage.AccessibleName = resources.GetString("lblDefaultLanguage.AccessibleName");
            this.lblDefaultLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblDefaultLanguage.Anchor")));
            this.lblDefaultLanguage.AutoSize = ((bool)(resources.GetObject("lblDefaultLanguage.AutoSize")));
            this.lblDefaultLanguage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblDefaultLanguage.Dock")));
            this.lblDefaultLanguage.Enabled = ((bool)(resources.GetObject("lblDefaultLanguage.Enabled")));
            this.lblDefaultLanguage.Font = ((System.Drawing.Font)(resources.GetObject("lblDefaultLanguage.Font")));
            this.lblDefaultLanguage.Image = ((System.Drawing.Image)(resources.GetObject("lblDefaultLanguage.Image")));
            this.lblDefaultLanguage.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblDefaultLanguage.ImageAlign")));
            this.lblDefaultLanguage.ImageIndex = ((int)(resources.GetObject("lblDefaultLanguage.ImageIndex")));
            this.lblDefaultLanguage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblDefaultLanguage.ImeMode")));
            this.lblDefaultLanguage.Location = ((System.Drawing.Point)(resources.GetObject("lblDefaultLanguage.Location")));
            this.lblDefaultLanguage.Name = "lblDefaultLanguage";
            this.lblDefaultLanguage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblDefaultLanguage.RightToLeft")));
            this.lblDefaultLanguage.Size = ((System.Drawing.Size)(resources.GetObject("lblDefaultLanguage.Size")));
            this.lblDefaultLanguage.TabIndex = ((int)(resources.GetObject("lblDefaultLanguage.TabIndex")));
            this.lblDefaultLanguage.Text = resources.GetString("lblDefaultLanguage.Text");
            this.lblDefaultLanguage.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblDefaultLanguage.TextAlign")));
            this.lblDefaultLanguage.Visible = ((bool)(resources.GetObject("lblDefaultLanguage.Visible")));
            // 
            // gbLanguage
            // 
            this.gbLanguage.AccessibleDescription = resources.GetString("gbLanguage.AccessibleDescription");
            this.gbLanguage.AccessibleName = resources.GetString("gbLanguage.AccessibleName");
            this.gbLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("gbLanguage.Anchor")));
            this.gbLanguage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("gbLanguage.BackgroundImage")));
            this.gbLanguage.Controls.Add(this.lblLanguage);
            this.gbLanguage.Controls.Add(this.lblDefaultLanguage);
            this.gbLanguage.Controls.Add(this.cbLanguage);
            this.gbLanguage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("gbLanguage.Dock")));
            this.gbLanguage.Enabled = ((bool)(resources.GetObject("gbLanguage.Enabled")));
            this.gbLanguage.Font = ((System.Drawing.Font)(resources.GetObject("gbLanguage.Font")));
            this.gbLanguage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("gbLanguage.ImeMode")));
            this.gbLanguage.Location = ((System.Drawing.Point)(resources.GetObject("gbLanguage.Location")));
            this.gbLanguage.Name = "gbLanguage";
            this.gbLanguage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("gbLanguage.RightToLeft")));
            this.gbLanguage.Size = ((System.Drawing.Size)(resources.GetObject("gbLanguage.Size")));
            this.gbLanguage.TabIndex = ((int)(resources.GetObject("gbLanguage.TabIndex")));
            this.gbLanguage.TabStop = false;
            this.gbLanguage.Text = resources.GetString("gbLanguage.Text");
            this.gbLanguage.Visible = ((bool)(resources.GetObject("gbLanguage.Visible")));
            // 
            // lblLanguage
            // 
            this.lblLanguage.AccessibleDescription = resources.GetString("lblLanguage.AccessibleDescription");
            this.lblLanguage.AccessibleName = resources.GetString("lblLanguage.AccessibleName");
            this.lblLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblLanguage.Anchor")));
            this.lblLanguage.AutoSize = ((bool)(resources.GetObject("lblLanguage.AutoSize")));
            this.lblLanguage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblLanguage.Dock")));
            this.lblLanguage.Enabled = ((bool)(resources.GetObject("lblLanguage.Enabled")));
            this.lblLanguage.Font = ((System.Drawing.Font)(resources.GetObject("lblLanguage.Font")));
            this.lblLanguage.Image = ((System.Drawing.Image)(resources.GetObject("lblLanguage.Image")));
            this.lblLanguage.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblLanguage.ImageAlign")));
            this.lblLanguage.ImageIndex = ((int)(resources.GetObject("lblLanguage.ImageIndex")));
            this.lblLanguage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblLanguage.ImeMode")));
            this.lblLanguage.Location = ((System.Drawing.Point)(resources.GetObject("lblLanguage.Location")));
            this.lblLanguage.Name = "lblLanguage";
            this.lblLanguage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblLanguage.RightToLeft")));
            this.lblLanguage.Size = ((System.Drawing.Size)(resources.GetObject("lblLanguage.Size")));
            this.lblLanguage.TabIndex = ((int)(resources.GetObject("lblLanguage.TabIndex")));
            this.lblLanguage.Text = resources.GetString("lblLanguage.Text");
            this.lblLanguage.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblLanguage.TextAlign")));
            this.lblLanguage.Visible = ((bool)(resources.GetObject("lblLanguage.Visible")));
            // 
            // gbBackwardCompatible
            // 
            this.gbBackwardCompatible.AccessibleDescription = resources.GetString("gbBackwardCompatible.AccessibleDescription");
            this.gbBackwardCompatible.AccessibleName = resources.GetString("gbBackwardCompatible.AccessibleName");
            this.gbBackwardCompatible.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("gbBackwardCompatible.Anchor")));
            this.gbBackwardCompatible.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("gbBackwardCompatible.BackgroundImage")));
            this.gbBackwardCompatible.Controls.Add(this.linkBackwardCompatibleHelp);
            this.gbBackwardCompatible.Controls.Add(this.lblBackwardCompatible);
            this.gbBackwardCompatible.Controls.Add(this.cbBackwardCompatible);
            this.gbBackwardCompatible.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("gbBackwardCompatible.Dock")));
            this.gbBackwardCompatible.Enabled = ((bool)(resources.GetObject("gbBackwardCompatible.Enabled")));
            this.gbBackwardCompatible.Font = ((System.Drawing.Font)(resources.GetObject("gbBackwardCompatible.Font")));
            this.gbBackwardCompatible.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("gbBackwardCompatible.ImeMode")));
            this.gbBackwardCompatible.Location = ((System.Drawing.Point)(resources.GetObject("gbBackwardCompatible.Location")));
            this.gbBackwardCompatible.Name = "gbBackwardCompatible";
            this.gbBackwardCompatible.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("gbBackwardCompatible.RightToLeft")));
            this.gbBackwardCompatible.Size = ((System.Drawing.Size)(resources.GetObject("gbBackwardCompatible.Size")));
            this.gbBackwardCompatible.TabIndex = ((int)(resources.GetObject("gbBackwardCompatible.TabIndex")));
            this.gbBackwardCompatible.TabStop = false;
            this.gbBackwardCompatible.Text = resources.GetString("gbBackwardCompatible.Text");
            this.gbBackwardCompatible.Visible = ((bool)(resources.GetObject("gbBackwardCompatible.Visible")));
            // 
            // linkBackwardCompatibleHelp
            // 
            this.linkBackwardCompatibleHelp.AccessibleDescription = resources.GetString("linkBackwardCompatibleHelp.AccessibleDescription");
            this.linkBackwardCompatibleHelp.AccessibleName = resources.GetString("linkBackwardCompatibleHelp.AccessibleName");
            this.linkBackwardCompatibleHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("linkBackwardCompatibleHelp.Anchor")));
            this.linkBackwardCompatibleHelp.AutoSize = ((bool)(resources.GetObject("linkBackwardCompatibleHelp.AutoSize")));
            this.linkBackwardCompatibleHelp.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("linkBackwardCompatibleHelp.Dock")));
            this.linkBackwardCompatibleHelp.Enabled = ((bool)(resources.GetObject("linkBackwardCompatibleHelp.Enabled")));
            this.linkBackwardCompatibleHelp.Font = ((System.Drawing.Font)(resources.GetObject("linkBackwardCompatibleHelp.Font")));
            this.linkBackwardCompatibleHelp.Image = ((System.Drawing.Image)(resources.GetObject("linkBackwardCompatibleHelp.Image")));
            this.linkBackwardCompatibleHelp.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("linkBackwardCompatibleHelp.ImageAlign")));
            this.linkBackwardCompatibleHelp.ImageIndex = ((int)(resources.GetObject("linkBackwardCompatibleHelp.ImageIndex")));
            this.linkBackwardCompatibleHelp.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("linkBackwardCompatibleHelp.ImeMode")));
            this.linkBackwardCompatibleHelp.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("linkBackwardCompatibleHelp.LinkArea")));
            this.linkBackwardCompatibleHelp.Location = ((System.Drawing.Point)(resources.GetObject("linkBackwardCompatibleHelp.Location")));
            this.linkBackwardCompatibleHelp.Name = "linkBackwardCompatibleHelp";
            this.linkBackwardCompatibleHelp.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("linkBackwardCompatibleHelp.RightToLeft")));
            this.linkBackwardCompatibleHelp.Size = ((System.Drawing.Size)(resources.GetObject("linkBackwardCompatibleHelp.Size")));
            this.linkBackwardCompatibleHelp.TabIndex = ((int)(resources.GetObject("linkBackwardCompatibleHelp.TabIndex")));
            this.linkBackwardCompatibleHelp.TabStop = true;
            this.linkBackwardCompatibleHelp.Text = resources.GetString("linkBackwardCompatibleHelp.Text");
            this.linkBackwardCompatibleHelp.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("linkBackwardCompatibleHelp.TextAlign")));
            this.linkBackwardCompatibleHelp.Visible = ((bool)(resources.GetObject("linkBackwardCompatibleHelp.Visible")));
            this.linkBackwardCompatibleHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkBackwardCompatibleHelp_LinkClicked);
            // 
            // lblBackwardCompatible
            // 
            this.lblBackwardCompatible.AccessibleDescription = resources.GetString("lblBackwardCompatible.AccessibleDescription");
            this.lblBackwardCompatible.AccessibleName = resources.GetString("lblBackwardCompatible.AccessibleName");
            this.lblBackwardCompatible.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblBackwardCompatible.Anchor")));
            this.lblBackwardCompatible.AutoSize = ((bool)(resources.GetObject("lblBackwardCompatible.AutoSize")));
            this.lblBackwardCompatible.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblBackwardCompatible.Dock")));
            this.lblBackwardCompatible.Enabled = ((bool)(resources.GetObject("lblBackwardCompatible.Enabled")));
            this.lblBackwardCompatible.Font = ((System.Drawing.Font)(resources.GetObject("lblBackwardCompatible.Font")));
            this.lblBackwardCompatible.Image = ((System.Drawing.Image)(resources.GetObject("lblBackwardCompatible.Image")));
            this.lblBackwardCompatible.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblBackwardCompatible.ImageAlign")));
            this.lblBackwardCompatible.ImageIndex = ((int)(resources.GetObject("lblBackwardCompatible.ImageIndex")));
            this.lblBackwardCompatible.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblBackwardCompatible.ImeMode")));
            this.lblBackwardCompatible.Location = ((System.Drawing.Point)(resources.GetObject("lblBackwardCompatible.Location")));
            this.lblBackwardCompatible.Name = "lblBackwardCompatible";
            this.lblBackwardCompatible.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblBackwardCompatible.RightToLeft")));
            this.lblBackwardCompatible.Size = ((System.Drawing.Size)(resources.GetObject("lblBackwardCompatible.Size")));
            this.lblBackwardCompatible.TabIndex = ((int)(resources.GetObject("lblBackwardCompatible.TabIndex")));
            this.lblBackwardCompatible.Text = resources.GetString("lblBackwardCompatible.Text");
            this.lblBackwardCompatible.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblBackwardCompatible.TextAlign")));
            this.lblBackwardCompatible.Visible = ((bool)(resources.GetObject("lblBackwardCompatible.Visible")));
            // 
            // SettingsPage
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.gbBackwardCompatible);
            this.Controls.Add(this.gbLanguage);
            this.Controls.Add(this.lblInstruction);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "SettingsPage";
            this.PropertyPageDescription = resources.GetString("$this.PropertyPageDescription");
            this.PropertyPageTitle = resources.GetString("$this.PropertyPageTitle");
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.WizardHeaderDescription = resources.GetString("$this.WizardHeaderDescription");
            this.WizardPageDescription = resources.GetString("$this.WizardPageDescription");
            this.WizardPageTitle = resources.GetString("$this.WizardPageTitle");
            this.WizardStepCaption = resources.GetString("$this.WizardStepCaption");
            this.Load += new System.EventHandler(this.SettingsPage_Load);
            this.gbLanguage.ResumeLayout(false);
            this.gbBackwardCompatible.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Event Handler

        private void linkBackwardCompatibleHelp_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e )
        {
            Help.ShowHelp( this, Globals.HelpFile,
                           HelpNavigator.Topic, "DefaultIVQuestion.html" );
        }

        /// <summary>
        /// Cancel returns true and writes nothing. Any other navigation blocks leaving the page
        /// when no language is chosen. Otherwise it copies changed values into the Questionnaire.
        /// IsChanged is set only when a value differs, so an untouched page leaves the flag as it
        /// was.
        /// </summary>
        public override bool PageValidate(Obrotro.CMI.CmiInterface.EditorNavigation nav)
        {
            if (nav != Obrotro.CMI.CmiInterface.EditorNavigation.Cancel)
            {
                // DefaultLanguage is empty when the combo box has no selected item.
                if (0 == this.DefaultLanguage.Length)
                {
                    Display.Warning("QBANoDefaultLanguageSelected");
                    return false;
                }
                if (QBA2Config.Questionnaire.IsBackwardCompatible != IsBackwardCompatible)
                {
                    QBA2Config.Questionnaire.IsBackwardCompatible = IsBackwardCompatible;
                    QBA2Config.IsChanged = true;
                }
                // The stored value is a four-digit code, not the display text shown in the list.
                // IsChanged is raised only when the code differs from the stored value.
                string languageCode = MSAuthLangHelper.DispStringToFourDigitCode(DefaultLanguage);
                if (QBA2Config.Questionnaire.DefaultLanguage != languageCode)
                {
                    QBA2Config.Questionnaire.DefaultLanguage = languageCode;
                    QBA2Config.IsChanged = true;
                }
            }

            return true;
		}

        private void SettingsPage_Load(object sender, EventArgs e)
        {
            // Shows a wait cursor while the language list is built, then restores the default
            // cursor.
            Cursor.Current = Cursors.WaitCursor;

            this.IsBackwardCompatible = QBA2Config.Questionnaire.IsBackwardCompatible;

            PopulateLanguageComboBox(QBA2Config.Questionnaire.DefaultLanguage);

            Cursor.Current = Cursors.Default;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Clears the list, refills it from MSAuthLangHelper.AvailableLanguages, and selects the
        /// entry whose text equals the display string for languageId. If no entry matches, nothing
        /// is selected after the Clear, so PageValidate will warn and block navigation.
        /// </summary>
        private void PopulateLanguageComboBox(string languageId)
        {
            StringCollection availableLanguages;
            availableLanguages = MSAuthLangHelper.AvailableLanguages;
            string[] strList = new string[availableLanguages.Count];
            availableLanguages.CopyTo(strList, 0);
            cbLanguage.Items.Clear();

            // NOTE: Add items to combobox in ANSI order because 'Sorted' property is set to alphabetics.
            cbLanguage.Items.AddRange(strList);

            for (int nIndex = 0; nIndex < cbLanguage.Items.Count; ++nIndex)
            {
                // The comparison is an ordinal, case-sensitive string match against the display
                // form of the stored code.
                if (((string)cbLanguage.Items[nIndex]) == MSAuthLangHelper.FourDigitCodeToDispString(languageId))
                {
                    cbLanguage.SelectedIndex = nIndex;
                    break;
                }
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Returns the display text of the selection, not the stored code. PageValidate converts it
        /// to the four-digit code.
        /// </summary>
        public string DefaultLanguage
        {
            get
            {
                return cbLanguage.SelectedItem == null ? string.Empty : cbLanguage.SelectedItem.ToString();
            }
        }

        /// <summary>
        /// Has no backing field: it reads and writes the checkbox state directly.
        /// </summary>
        public bool IsBackwardCompatible
        {
            get
            {
                return cbBackwardCompatible.Checked;
            }
            set
            {
                cbBackwardCompatible.Checked = value;
            }
        }

        public IQBA2Configuration QBA2Config
        {
            set { _qba2Config = value; }
            get { return _qba2Config; }
        }
        #endregion
    }
}
