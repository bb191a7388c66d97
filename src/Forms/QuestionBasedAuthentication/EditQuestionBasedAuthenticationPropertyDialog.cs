using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.Utilities.Validations;
using Obrotro.PasswordManager.UI.Helpers;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;
using Helper = Obrotro.PasswordManager.UI.Helpers.Helper;

namespace Obrotro.PasswordManager.UI.Forms.QuestionBasedAuthentication
{
    /// <summary>
    /// The property dialog of the question-based authentication: the settings, the security
    /// questions, the questionnaire and key recovery, all over one configuration read from the
    /// store. OK validates the configuration and saves it; Cancel drops every change.
    /// </summary>
    internal class EditQuestionBasedAuthenticationPropertyDialog : PropertyDialogBase
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The configuration that the pages edit; null when the store could not be read (the
        /// error has been shown then).
        /// </summary>
        private IQBA2Configuration m_qba2Config;

        public EditQuestionBasedAuthenticationPropertyDialog()
        {
            InitializeComponent();

            m_qba2Config = MSAuthLangHelper.GetQBA2Configuration();
            if (m_qba2Config != null)
            {
                this.AddPage(new SettingsPage(m_qba2Config));
                this.AddPage(new SecurityQuestionsPage(m_qba2Config));
                this.AddPage(new QuestionnairePage(m_qba2Config));
                this.AddPage(new KeyRecoveryPage(m_qba2Config));
            }
        }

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

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditQuestionBasedAuthenticationPropertyDialog));
            this.SuspendLayout();
            // 
            // EditQuestionBasedAuthenticationPropertyDialog
            // 
            resources.ApplyResources(this, "$this");
            this.EditorSize = Obrotro.CMI.CmiInterface.EditorSize.Large;
            this.Name = "EditQuestionBasedAuthenticationPropertyDialog";
            this.Load += new System.EventHandler(this.EditQuestionBasedAuthenticationPropertyDialog_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.EditQuestionBasedAuthenticationPropertyDialog_Closing);
            this.ResumeLayout(false);
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Without a configuration there is nothing to edit: the dialog closes as cancelled.
        /// </summary>
        private void EditQuestionBasedAuthenticationPropertyDialog_Load(object sender, EventArgs e)
        {
            if (m_qba2Config == null)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        /// <summary>
        /// OK saves the configuration once it is valid; an invalid one or a failed save keeps the
        /// dialog open.
        /// </summary>
        private void EditQuestionBasedAuthenticationPropertyDialog_Closing(object sender, CancelEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK && m_qba2Config != null)
            {
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    ValidationIssueList validationIssues = new ValidationIssueList();
                    if (m_qba2Config.Validate(validationIssues) == false)
                    {
                        ArrayList validationResults = new ArrayList();
                        foreach (ValidationIssue validationIssue in validationIssues)
                        {
                            validationResults.Add(validationIssue.Target + validationIssue.Code);
                        }
                        Display.ErrorList((string[])validationResults.ToArray(typeof(string)), "Edit_QBA2Configuration_Validate_Error");
                        e.Cancel = true;
                    }
                    else
                    {
                        IQBA2Manager manager = new QBA2Manager();
                        manager.Update(ValueData.StoreInfo, m_qba2Config, null);
                    }
                }
                catch (Exception ex)
                {
                    Helper.ProcessGeneralException(ex);
                    e.Cancel = true;
                }
                Cursor.Current = Cursors.Default;
            }
        }
        #endregion
    }
}
