/*
 * Lists every defined security question and question group of the configuration, with a column
 * telling whether each is in the questionnaire, and lets the user add or edit them. Loading
 * selects the default language, whose SelectedIndexChanged builds the list; PageActivate, each
 * successful add and each edit confirmed with OK rebuild it. Rows hold all questions first, then
 * all groups, and each row's Tag carries its entity, so editing works through the Tag rather than
 * through a list index. UpdateButtons enables editing only when the list has focus and exactly one
 * row is selected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.ComponentModel;

using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;

using CTX_CMI = Obrotro.CMI;

namespace Obrotro.PasswordManager.UI.Forms.QuestionBasedAuthentication
{
    internal class SecurityQuestionsPage : Obrotro.CMI.CmiLib.CustomControls.PropertyEditor.PageBase
    {
        /// <summary>
        /// Indexes into the subitem array of each question row; MaxColumns equals the number of
        /// real columns.
        /// </summary>
        private enum Column
        {
            Question = 0,
            InUse = 1,
            MaxColumns = 2,
        }

        private System.Windows.Forms.Button bnAddGroup;
        private System.Windows.Forms.Button bnAddQuestion;
        private System.Windows.Forms.Button bnEdit;
        private System.Windows.Forms.ColumnHeader chInUse;
        private System.Windows.Forms.ColumnHeader chQuestion;
        private System.Windows.Forms.ComboBox cbLanguage;
        private System.Windows.Forms.Label lblInstruction;
        private System.Windows.Forms.Label lblLanguage;
        private System.Windows.Forms.ListView lvSecurityQuestions;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Configuration whose Questions, QuestionGroups and Questionnaire this page reads; set by
        /// the constructor.
        /// </summary>
        private IQBA2Configuration _qba2Config;

        public SecurityQuestionsPage(IQBA2Configuration qba2Config)
            : base()
        {
            InitializeComponent();
            this.QBA2Config = qba2Config;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, applies the localized resources, marks the page as large and wires
        /// the handlers that drive every rebuild.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SecurityQuestionsPage));
            this.lblInstruction = new System.Windows.Forms.Label();
            this.bnEdit = new System.Windows.Forms.Button();
            this.bnAddGroup = new System.Windows.Forms.Button();
            this.bnAddQuestion = new System.Windows.Forms.Button();
            this.cbLanguage = new System.Windows.Forms.ComboBox();
            this.lblLanguage = new System.Windows.Forms.Label();
            this.lvSecurityQuestions = new System.Windows.Forms.ListView();
            this.chQuestion = new System.Windows.Forms.ColumnHeader();
            this.chInUse = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblInstruction
            // 
            resources.ApplyResources(this.lblInstruction, "lblInstruction");
            this.lblInstruction.Name = "lblInstruction";
            // 
            // bnEdit
            // 
            resources.ApplyResources(this.bnEdit, "bnEdit");
            this.bnEdit.Name = "bnEdit";
            this.bnEdit.Click += new System.EventHandler(this.bnEdit_Click);
            // 
            // bnAddGroup
            // 
            resources.ApplyResources(this.bnAddGroup, "bnAddGroup");
            this.bnAddGroup.Name = "bnAddGroup";
            this.bnAddGroup.Click += new System.EventHandler(this.bnAddGroup_Click);
            // 
            // bnAddQuestion
            // 
            resources.ApplyResources(this.bnAddQuestion, "bnAddQuestion");
            this.bnAddQuestion.Name = "bnAddQuestion";
            this.bnAddQuestion.Click += new System.EventHandler(this.bnAddQuestion_Click);
            // 
            // cbLanguage
            // 
            this.cbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbLanguage, "cbLanguage");
            this.cbLanguage.Name = "cbLanguage";
            this.cbLanguage.SelectedIndexChanged += new System.EventHandler(this.cbLanguage_SelectedIndexChanged);
            // 
            // lblLanguage
            // 
            resources.ApplyResources(this.lblLanguage, "lblLanguage");
            this.lblLanguage.Name = "lblLanguage";
            // 
            // lvSecurityQuestions
            // 
            resources.ApplyResources(this.lvSecurityQuestions, "lvSecurityQuestions");
            this.lvSecurityQuestions.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.lvSecurityQuestions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chQuestion,
            this.chInUse});
            this.lvSecurityQuestions.FullRowSelect = true;
            this.lvSecurityQuestions.GridLines = true;
            this.lvSecurityQuestions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvSecurityQuestions.HideSelection = false;
            this.lvSecurityQuestions.Name = "lvSecurityQuestions";
            this.lvSecurityQuestions.UseCompatibleStateImageBehavior = false;
            this.lvSecurityQuestions.View = System.Windows.Forms.View.Details;
            this.lvSecurityQuestions.SelectedIndexChanged += new System.EventHandler(this.lvSecurityQuestions_SelectedIndexChanged);
            this.lvSecurityQuestions.DoubleClick += new System.EventHandler(this.lvSecurityQuestions_DoubleClick);
            this.lvSecurityQuestions.GotFocus += new System.EventHandler(this.lvSecurityQuestions_GotFocus);
            // 
            // chQuestion
            // 
            resources.ApplyResources(this.chQuestion, "chQuestion");
            // 
            // chInUse
            // 
            resources.ApplyResources(this.chInUse, "chInUse");
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // SecurityQuestionsPage
            // 
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bnEdit);
            this.Controls.Add(this.bnAddGroup);
            this.Controls.Add(this.bnAddQuestion);
            this.Controls.Add(this.lvSecurityQuestions);
            this.Controls.Add(this.lblLanguage);
            this.Controls.Add(this.cbLanguage);
            this.Controls.Add(this.lblInstruction);
            this.Name = "SecurityQuestionsPage";
            this.ParentSize = Obrotro.CMI.CmiInterface.EditorSize.Large;
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.SecurityQuestionsPage_Load);
            this.ResumeLayout(false);

        }

        #region Event Handlers

        /// <summary>
        /// Passing null opens the dialog for a new question in the selected language. Only on OK is
        /// the result added to QBA2Config.Questions; if that add throws EntityException, an error
        /// is shown instead and the list is not rebuilt.
        /// </summary>
        private void bnAddQuestion_Click(object sender, EventArgs e)
        {
            EditSecurityQuestionForm form = new EditSecurityQuestionForm(null);
            form.LanguageId = SelectedLanguageId;
            if (DialogResult.OK == form.ShowDialog())
            {
                try
                {
                    QBA2Config.Questions.Add(form.Question);
                    PopulateSecurityQuestions(SelectedLanguage);
                }
                catch (Obrotro.PasswordManager.Admin.Entities.Exceptions.EntityException)
                {
                    Display.Error("Edit_Security_Question_Group_CannotAddQuestions");
                }
            }
            this.lvSecurityQuestions.Focus();
        }

        /// <summary>
        /// Same pattern for groups: the dialog also receives the configuration, and the new group
        /// goes into QBA2Config.QuestionGroups.
        /// </summary>
        private void bnAddGroup_Click(object sender, EventArgs e)
        {
            EditSecurityQuestionGroupForm form = new EditSecurityQuestionGroupForm(null);
            form.QBA2Config = this.QBA2Config;
            form.Language = SelectedLanguage;
            if (DialogResult.OK == form.ShowDialog())
            {
                try
                {
                    QBA2Config.QuestionGroups.Add(form.QuestionGroup);
                    PopulateSecurityQuestions(SelectedLanguage);
                }
                catch (Obrotro.PasswordManager.Admin.Entities.Exceptions.EntityException)
                {
                    Display.Error("Edit_Security_Question_Group_CannotAddGroup");
                }
            }
            this.lvSecurityQuestions.Focus();
        }

        /// <summary>
        /// Chooses the dialog by the type of the single selected row's Tag: a group opens the group
        /// editor with the language and configuration, a question opens the question editor with
        /// the language code. With no single selection, or another Tag type, no dialog opens and
        /// only focus returns to the list.
        /// </summary>
        private void bnEdit_Click(object sender, EventArgs e)
        {
            Form form = null;
            if (this.lvSecurityQuestions.SelectedItems.Count == 1)
            {
                if (this.lvSecurityQuestions.SelectedItems[0].Tag is IQBA2QuestionGroup)
                {
                    form = new EditSecurityQuestionGroupForm(this.lvSecurityQuestions.SelectedItems[0].Tag as IQBA2QuestionGroup);
                    (form as EditSecurityQuestionGroupForm).Language = SelectedLanguage;
                    (form as EditSecurityQuestionGroupForm).QBA2Config = this.QBA2Config;
                }
                else if (this.lvSecurityQuestions.SelectedItems[0].Tag is IQBA2Question)
                {
                    form = new EditSecurityQuestionForm(this.lvSecurityQuestions.SelectedItems[0].Tag as IQBA2Question);
                    (form as EditSecurityQuestionForm).LanguageId = SelectedLanguageId;
                }
            }

            if (form != null)
            {
                if (DialogResult.OK == form.ShowDialog())
                {
                    // Only an OK result rebuilds the list; the dialog was given the entity taken
                    // from the row's Tag.
                    PopulateSecurityQuestions(SelectedLanguage);
                }
            }
            this.lvSecurityQuestions.Focus();
        }

        private void cbLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            PopulateSecurityQuestions(SelectedLanguage);
        }

        /// <summary>
        /// Double-click reuses the edit path, including its single-selection check.
        /// </summary>
        private void lvSecurityQuestions_DoubleClick(object sender, EventArgs e)
        {
            bnEdit_Click(sender, e);
        }

        private void lvSecurityQuestions_GotFocus(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void lvSecurityQuestions_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        #endregion

        public override void PageActivate(CTX_CMI.CmiInterface.EditorNavigation nav)
        {
            // Clearing the selection first leaves the rebuild nothing to reselect, so each
            // activation starts with no row selected.
            this.lvSecurityQuestions.SelectedItems.Clear();
            PopulateSecurityQuestions(SelectedLanguage);
            base.PageActivate(nav);
        }

        private void SecurityQuestionsPage_Load(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            PopulateLanguageComboBox(MSAuthLangHelper.DefaultLanguage);
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Replaces the combo items with the available languages and selects the first exact match
        /// for language; with no match nothing is selected.
        /// </summary>
        private void PopulateLanguageComboBox(string language)
        {
            StringCollection collLang = MSAuthLangHelper.AvailableLanguages;
            string[] arrLang = new string[collLang.Count];
            collLang.CopyTo(arrLang, 0);

            this.cbLanguage.Items.Clear();
            this.cbLanguage.Items.AddRange(arrLang);

            for (int i = 0; i < this.cbLanguage.Items.Count; i++)
            {
                if ((string)this.cbLanguage.Items[i] == language)
                {
                    this.cbLanguage.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the rows, questions first and then groups. Question text falls back from the
        /// chosen language to the default language, then to the first stored language, the last two
        /// prefixed with that language in angle brackets and shown gray. The In Use cell is loaded
        /// with the prefix and the True or False result of Questionnaire.ContainsQuestionEntity.
        /// </summary>
        private void PopulateSecurityQuestions(string language)
        {
            Cursor.Current = Cursors.WaitCursor;
            this.lvSecurityQuestions.BeginUpdate();

            // Selection is restored by index; since questions come before groups, adding a
            // question shifts every group row down by one, so the same index can then point at a
            // different entity.
            int lastSelectedItem = -1;
            if (this.lvSecurityQuestions.SelectedItems.Count > 0)
            {
                lastSelectedItem = this.lvSecurityQuestions.SelectedIndices[0];
            }

            this.lvSecurityQuestions.Items.Clear();
            foreach (IQBA2Question question in (this.QBA2Config as IQBA2Configuration).Questions)
            {
                bool questionFound = false;

                string[] questionTextArray = new string[2];

                string languageId = MSAuthLangHelper.DispStringToFourDigitCode(language);
                string defaultLanguageId = MSAuthLangHelper.DispStringToFourDigitCode(MSAuthLangHelper.DefaultLanguage);

                if (question.ContainsLanguage(languageId))
                {
                    questionTextArray[(int)Column.Question] = question[languageId];
                    questionFound = true;
                }
                else if (question.ContainsLanguage(defaultLanguageId))
                {
                    questionTextArray[(int)Column.Question] = string.Format("<{0}> {1}", MSAuthLangHelper.DefaultLanguage, question[defaultLanguageId]);
                }
                else
                {
                    string firstLanguageId = question.GetLanguageIds().GetValue(0).ToString();
                    questionTextArray[(int)Column.Question] = string.Format("<{0}> {1}", MSAuthLangHelper.FourDigitCodeToDispString(firstLanguageId), question[firstLanguageId]);
                }

                // "In Use" column shows whether the question is part of the questionnaire
                questionTextArray[(int)Column.InUse] = LocalisedString.Load("PasswordManager_Global_", this.QBA2Config.Questionnaire.ContainsQuestionEntity((IQBA2QuestionEntity)question).ToString());

                ListViewItem item = new ListViewItem(questionTextArray);
                if (!questionFound)
                {
                    item.ForeColor = System.Drawing.Color.Gray; // gray out the question text
                }
                item.Tag = question;

                this.lvSecurityQuestions.Items.Add(item);
            }

            foreach (IQBA2QuestionGroup questionGroup in this.QBA2Config.QuestionGroups)
            {
                // Group rows carry only the name and In Use cell; no language fallback applies, so
                // they are never grayed.
                ListViewItem item = new ListViewItem(new string[] { questionGroup.Name, LocalisedString.Load("PasswordManager_Global_", this.QBA2Config.Questionnaire.ContainsQuestionEntity((IQBA2QuestionEntity)questionGroup).ToString()) });
                item.Tag = questionGroup;

                this.lvSecurityQuestions.Items.Add(item);
            }

            if (lastSelectedItem >= 0)
            {
                this.lvSecurityQuestions.Items[lastSelectedItem].Selected = this.lvSecurityQuestions.Items[lastSelectedItem].Focused = true;
            }

            this.lvSecurityQuestions.EndUpdate();
            Cursor.Current = Cursors.Default;
        }

        private void UpdateButtons()
        {
            // bnEdit is the only button on this page whose state depends on the list.
            this.bnEdit.Enabled = this.lvSecurityQuestions.Focused && this.lvSecurityQuestions.SelectedItems.Count == 1;
        }

        /// <summary>
        /// Current display string of the combo; SelectedLanguageId converts it to the four-digit
        /// code the question editor takes.
        /// </summary>
        public string SelectedLanguage
        {
            get
            {
                return this.cbLanguage.SelectedItem.ToString();
            }
        }

        public string SelectedLanguageId
        {
            get
            {
                return MSAuthLangHelper.DispStringToFourDigitCode(SelectedLanguage);
            }
        }

        public IQBA2Configuration QBA2Config
        {
            get
            {
                return _qba2Config;
            }
            set
            {
                _qba2Config = value;
            }
        }
    }
}
