/*
 * Edits the ordered questionnaire of a question-based authentication configuration as a wizard
 * page. On load the language combo is filled and the default language is selected, which raises
 * cbLanguage_SelectedIndexChanged and builds the list; PageActivate rebuilds the list each time
 * the page is shown. The list rows are kept in the same order as QBA2Config.Questionnaire, so the
 * remove and move handlers change both at the same indices and then refresh button states through
 * UpdateButtons. Each move and remove, and an add confirmed with OK, sets QBA2Config.IsChanged,
 * and PageValidate refuses to go forward while the questionnaire is empty.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.ComponentModel;

using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.UI.Helpers;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;
using Obrotro.PasswordManager.UI.Localisation;

using CTX_CMI = Obrotro.CMI;

namespace Obrotro.PasswordManager.UI.Forms.QuestionBasedAuthentication
{
    internal class QuestionnairePage : Obrotro.CMI.CmiLib.CustomControls.PropertyEditor.PageBase
    {
        private System.Windows.Forms.Button bnAdd;
        private System.Windows.Forms.Button bnMoveDown;
        private System.Windows.Forms.Button bnMoveUp;
        private System.Windows.Forms.Button bnRemove;
        private System.Windows.Forms.ColumnHeader chQuestion;
        private System.Windows.Forms.ComboBox cbLanguage;
        private System.Windows.Forms.Label lblInstruction;
        private System.Windows.Forms.Label lblLanguage;
        private System.Windows.Forms.ListView lvSecurityQuestions;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;

        /// <summary>
        /// Configuration whose Questionnaire this page reorders and edits; it is set by the
        /// constructor and read by every handler.
        /// </summary>
        private IQBA2Configuration _qba2Config;

        public QuestionnairePage(IQBA2Configuration qba2Config)
            : base()
        {
            InitializeComponent();
            // The add button is grouped on its own, apart from the three selection-dependent
            // buttons whose Enabled state UpdateButtons computes.
            ButtonHandler.CreateButtonGroup(this.bnAdd);
            ButtonHandler.CreateButtonGroup(this.bnMoveUp, this.bnMoveDown, this.bnRemove);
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
        /// Creates the controls, applies the localized resources of this page and wires the
        /// handlers; the combo and list handlers are what drive every later rebuild and button
        /// update.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuestionnairePage));
            this.lblInstruction = new System.Windows.Forms.Label();
            this.lvSecurityQuestions = new System.Windows.Forms.ListView();
            this.chQuestion = new System.Windows.Forms.ColumnHeader();
            this.bnMoveDown = new System.Windows.Forms.Button();
            this.bnMoveUp = new System.Windows.Forms.Button();
            this.cbLanguage = new System.Windows.Forms.ComboBox();
            this.lblLanguage = new System.Windows.Forms.Label();
            this.bnAdd = new System.Windows.Forms.Button();
            this.bnRemove = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblInstruction
            // 
            resources.ApplyResources(this.lblInstruction, "lblInstruction");
            this.lblInstruction.Name = "lblInstruction";
            // 
            // lvSecurityQuestions
            // 
            resources.ApplyResources(this.lvSecurityQuestions, "lvSecurityQuestions");
            this.lvSecurityQuestions.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.lvSecurityQuestions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chQuestion});
            this.lvSecurityQuestions.FullRowSelect = true;
            this.lvSecurityQuestions.GridLines = true;
            this.lvSecurityQuestions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvSecurityQuestions.HideSelection = false;
            this.lvSecurityQuestions.Name = "lvSecurityQuestions";
            this.lvSecurityQuestions.UseCompatibleStateImageBehavior = false;
            this.lvSecurityQuestions.View = System.Windows.Forms.View.Details;
            this.lvSecurityQuestions.SelectedIndexChanged += new System.EventHandler(this.lvSecurityQuestions_SelectedIndexChanged);
            this.lvSecurityQuestions.GotFocus += new System.EventHandler(this.lvSecurityQuestions_GotFocus);
            // 
            // chQuestion
            // 
            resources.ApplyResources(this.chQuestion, "chQuestion");
            // 
            // bnMoveDown
            // 
            resources.ApplyResources(this.bnMoveDown, "bnMoveDown");
            this.bnMoveDown.Name = "bnMoveDown";
            this.bnMoveDown.Click += new System.EventHandler(this.bnMoveDown_Click);
            // 
            // bnMoveUp
            // 
            resources.ApplyResources(this.bnMoveUp, "bnMoveUp");
            this.bnMoveUp.Name = "bnMoveUp";
            this.bnMoveUp.Click += new System.EventHandler(this.bnMoveUp_Click);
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
            // bnAdd
            // 
            resources.ApplyResources(this.bnAdd, "bnAdd");
            this.bnAdd.Name = "bnAdd";
            this.bnAdd.Click += new System.EventHandler(this.bnAdd_Click);
            // 
            // bnRemove
            // 
            resources.ApplyResources(this.bnRemove, "bnRemove");
            this.bnRemove.Name = "bnRemove";
            this.bnRemove.Click += new System.EventHandler(this.bnRemove_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // QuestionnairePage
            // 
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bnRemove);
            this.Controls.Add(this.bnAdd);
            this.Controls.Add(this.bnMoveUp);
            this.Controls.Add(this.bnMoveDown);
            this.Controls.Add(this.lvSecurityQuestions);
            this.Controls.Add(this.lblLanguage);
            this.Controls.Add(this.cbLanguage);
            this.Controls.Add(this.lblInstruction);
            this.Name = "QuestionnairePage";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.QuestionnairePage_Load);
            this.ResumeLayout(false);

        }

        #region Event Handlers

        /// <summary>
        /// Hands the live questionnaire and the current language to the add dialog. The list is
        /// rebuilt even after Cancel, but IsChanged is set only when the dialog returns OK.
        /// </summary>
        private void bnAdd_Click(object sender, EventArgs e)
        {
            AddToQuestionnaireForm form = new AddToQuestionnaireForm(this.QBA2Config.Questionnaire);
            form.Language = this.SelectedLanguage;
            form.QBA2Configuration = this.QBA2Config;
            if (DialogResult.OK == form.ShowDialog())
            {
                this.QBA2Config.IsChanged = true;
            }

            // The rebuild reselects the row at the previously selected index.
            PopulateSecurityQuestions(SelectedLanguage);
            this.lvSecurityQuestions.Focus();
        }

        /// <summary>
        /// Moves the selected block down one row by taking the entry just below the last selected
        /// index and reinserting it above the first selected one. Example: with rows 2 and 3
        /// selected out of five, entry 4 is removed and inserted at 2, so the old rows 2 and 3
        /// become 3 and 4. It needs a selected row with an entry below it; UpdateButtons decides
        /// when the button is enabled.
        /// </summary>
        private void bnMoveDown_Click(object sender, EventArgs e)
        {
            ListView.SelectedIndexCollection selectedIndices = this.lvSecurityQuestions.SelectedIndices;
            int lastIndex = selectedIndices[selectedIndices.Count - 1];

            IQBA2SimpleQuestionGroup temp = this.QBA2Config.Questionnaire[lastIndex + 1];
            // The key-recovery flag is read before RemoveAt and written back after Insert, so the
            // moved entry ends up with the value it had before the move.
            bool useForKeyRecovery = ((IQBA2QuestionEntity)temp).UseForKeyRecovery;
            this.QBA2Config.Questionnaire.RemoveAt(lastIndex + 1);
            this.QBA2Config.Questionnaire.Insert(selectedIndices[0], temp);
            ((IQBA2QuestionEntity)temp).UseForKeyRecovery = useForKeyRecovery;
            this.QBA2Config.IsChanged = true;

            // The ListView gets the same removal and insertion as the questionnaire so row i keeps
            // showing entry i; removing a row below the selection leaves selectedIndices[0]
            // unchanged.
            ListViewItem item = lvSecurityQuestions.Items[lastIndex + 1];
            lvSecurityQuestions.Items.RemoveAt(lastIndex + 1);
            lvSecurityQuestions.Items.Insert(selectedIndices[0], item);

            // If the list already has focus, Focus would raise no GotFocus, so UpdateButtons is
            // called directly; otherwise focusing the list raises GotFocus, which calls it.
            if (this.lvSecurityQuestions.ContainsFocus)
            {
                UpdateButtons();
            }
            else
            {
                this.lvSecurityQuestions.Focus();
            }
        }

        /// <summary>
        /// Mirror of bnMoveDown_Click: the entry just above the first selected row is moved to just
        /// below the last selected row. Example: with rows 2 and 3 selected, entry 1 is taken;
        /// after RemoveAt(1) the block sits at 1 and 2, and Insert at 3 puts the entry right after
        /// it.
        /// </summary>
        private void bnMoveUp_Click(object sender, EventArgs e)
        {
            ListView.SelectedIndexCollection selectedIndices = this.lvSecurityQuestions.SelectedIndices;
            int firstIndex = selectedIndices[0];

            IQBA2SimpleQuestionGroup temp = this.QBA2Config.Questionnaire[firstIndex - 1];
            bool useForKeyRecovery = ((IQBA2QuestionEntity)temp).UseForKeyRecovery;
            this.QBA2Config.Questionnaire.RemoveAt(firstIndex - 1);
            this.QBA2Config.Questionnaire.Insert(selectedIndices[selectedIndices.Count - 1], temp);
            ((IQBA2QuestionEntity)temp).UseForKeyRecovery = useForKeyRecovery;
            this.QBA2Config.IsChanged = true;

            ListViewItem item = lvSecurityQuestions.Items[firstIndex - 1];
            lvSecurityQuestions.Items.RemoveAt(firstIndex - 1);
            // selectedIndices is read from the ListView after its RemoveAt, so in the example the
            // selected rows already report 1 and 2; adding 1 gives 3, the same position used for
            // the questionnaire, whose index was read before any row shifted.
            lvSecurityQuestions.Items.Insert(selectedIndices[selectedIndices.Count - 1] + 1, item);

            if (this.lvSecurityQuestions.ContainsFocus)
            {
                UpdateButtons();
            }
            else
            {
                this.lvSecurityQuestions.Focus();
            }
        }

        private void bnRemove_Click(object sender, EventArgs e)
        {
            // Acts only when exactly one row is selected, the same condition UpdateButtons uses to
            // enable the button.
            if (lvSecurityQuestions.SelectedIndices.Count == 1)
            {
                int selectedIndex = lvSecurityQuestions.SelectedIndices[0];

                // clear the "use for key recovery" flag so it is not carried over if the entity is added again
                ((IQBA2QuestionEntity)this.QBA2Config.Questionnaire[selectedIndex]).UseForKeyRecovery = false;

                // The questionnaire entry and its row are removed at the same index so the two
                // stay aligned.
                this.QBA2Config.Questionnaire.RemoveAt(selectedIndex);
                this.lvSecurityQuestions.Items.RemoveAt(selectedIndex);

                this.QBA2Config.IsChanged = true;

                if (this.lvSecurityQuestions.ContainsFocus)
                {
                    UpdateButtons();
                }
                else
                {
                    this.lvSecurityQuestions.Focus();
                }
            }
        }

        private void cbLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            PopulateSecurityQuestions(SelectedLanguage);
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

        /// <summary>
        /// Clearing the selection first leaves the rebuild with no index to restore, so each
        /// activation starts with no row selected.
        /// </summary>
        public override void PageActivate(CTX_CMI.CmiInterface.EditorNavigation nav)
        {
            this.lvSecurityQuestions.SelectedItems.Clear();
            PopulateSecurityQuestions(SelectedLanguage);
            base.PageActivate(nav);
        }

        /// <summary>
        /// Returning false keeps the user on this page; backward navigation is never blocked,
        /// forward navigation only when the questionnaire has no entries.
        /// </summary>
        public override bool PageValidate(CTX_CMI.CmiInterface.EditorNavigation navigation)
        {
            // ignore validation if moving back to previous page
            if (navigation == CTX_CMI.CmiInterface.EditorNavigation.Previous)
            {
                return base.PageValidate(navigation);
            }
            // ignore validation if there are questions defined
            else if (this.QBA2Config.Questionnaire.Count > 0)
            {
                return base.PageValidate(navigation);
            }
            // display error and continue on same page
            else
            {
                Display.Warning("Questionnaire_Page_NoQuestions");
                return false;
            }
        }

        /// <summary>
        /// Selecting the default language in the combo raises SelectedIndexChanged, which builds
        /// the question list.
        /// </summary>
        private void QuestionnairePage_Load(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            PopulateLanguageComboBox(MSAuthLangHelper.DefaultLanguage);
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Replaces the combo items with the helper's available languages and selects the first
        /// exact match for language; if none matches, the cleared combo is left with nothing
        /// selected.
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
        /// Rebuilds the rows from the questionnaire in its order. A question shows its text in the
        /// chosen language; failing that, its default-language text prefixed with the default
        /// language in angle brackets; failing both, the text of its first stored language prefixed
        /// with that language's display name. The last two cases are shown gray. A group shows its
        /// name. Each row's Tag holds its entry, and entries that are neither question nor group
        /// get no row.
        /// </summary>
        private void PopulateSecurityQuestions(string language)
        {
            Cursor.Current = Cursors.WaitCursor;
            this.lvSecurityQuestions.BeginUpdate();

            // Only the first selected index is remembered, and after the rebuild the row at that
            // same index is reselected, whichever entry now sits there.
            int lastSelectedItem = -1;
            if (this.lvSecurityQuestions.SelectedItems.Count > 0)
            {
                lastSelectedItem = this.lvSecurityQuestions.SelectedIndices[0];
            }

            this.lvSecurityQuestions.Items.Clear();
            foreach (IQBA2SimpleQuestionGroup simpleQuestionGroup in (this.QBA2Config as IQBA2Configuration).Questionnaire)
            {
                if (simpleQuestionGroup is IQBA2Question)
                {
                    IQBA2Question question = simpleQuestionGroup as IQBA2Question;
                    bool languageFound = false;
                    string questionText;

                    // Question lookups use four-digit codes, so both the chosen and the default
                    // display strings are converted first.
                    string languageId = MSAuthLangHelper.DispStringToFourDigitCode(language);
                    string defaultLanguageId = MSAuthLangHelper.DispStringToFourDigitCode(MSAuthLangHelper.DefaultLanguage);

                    if (question.ContainsLanguage(languageId))
                    {
                        questionText = question[languageId];
                        languageFound = true;
                    }
                    else if (question.ContainsLanguage(defaultLanguageId))
                    {
                        questionText = string.Format("<{0}> {1}", MSAuthLangHelper.DefaultLanguage, question[defaultLanguageId]);
                    }
                    else
                    {
                        string firstLanguageId = question.GetLanguageIds().GetValue(0).ToString();
                        questionText = string.Format("<{0}> {1}", MSAuthLangHelper.FourDigitCodeToDispString(firstLanguageId), question[firstLanguageId]);
                    }

                    ListViewItem item = new ListViewItem(questionText);
                    if (!languageFound)
                    {
                        item.ForeColor = System.Drawing.Color.Gray; // gray out the question text
                    }
                    item.Tag = simpleQuestionGroup;

                    this.lvSecurityQuestions.Items.Add(item);
                }
                else if (simpleQuestionGroup is IQBA2QuestionGroup)
                {
                    IQBA2QuestionGroup questionGroup = simpleQuestionGroup as IQBA2QuestionGroup;

                    ListViewItem item = new ListViewItem(questionGroup.Name);
                    item.Tag = simpleQuestionGroup;

                    this.lvSecurityQuestions.Items.Add(item);
                }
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
            // All three buttons stay disabled unless the list itself has focus; remove needs
            // exactly one selected row, while the move checks are left to
            // Utility.VerifyListViewSelectedIndex.
            this.bnMoveDown.Enabled = this.lvSecurityQuestions.Focused && Utility.VerifyListViewSelectedIndex(this.lvSecurityQuestions, Direction.Down);
            this.bnMoveUp.Enabled = this.lvSecurityQuestions.Focused && Utility.VerifyListViewSelectedIndex(this.lvSecurityQuestions, Direction.Up);
            this.bnRemove.Enabled = this.lvSecurityQuestions.Focused && this.lvSecurityQuestions.SelectedItems.Count == 1;
        }

        /// <summary>
        /// Current display string of the combo; SelectedLanguageId converts it to the four-digit
        /// code.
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
