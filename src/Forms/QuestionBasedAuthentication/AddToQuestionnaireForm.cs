/*
 * A modal dialog that offers, with check boxes, the configuration's questions and question groups
 * that the questionnaire passed to the constructor does not hold yet. Language and
 * QBA2Configuration must be set before the form loads, since Load reads both to build the list.
 * Questions are titled in the chosen language, with fallbacks; groups are titled by name. The
 * questionnaire is changed only in Closing and only for DialogResult.OK, so Cancel or closing the
 * window leaves it as it was.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.UI.Helpers;

#endregion Using Directives

namespace Obrotro.PasswordManager.UI.Forms.QuestionBasedAuthentication
{
    /// <summary>
    /// Lists the questions and question groups that the questionnaire does not hold yet; OK
    /// appends the ticked ones to the questionnaire, in list order (questions, then groups).
    /// </summary>
    internal class AddToQuestionnaireForm : Form
    {
        #region Accessors

        /// <summary>
        /// The display string of the language that question texts are shown in.
        /// </summary>
        public string Language
        {
            get
            {
                return _language;
            }

            set
            {
                _language = value;
            }
        }

        /// <summary>
        /// The configuration whose questions and groups are offered.
        /// </summary>
        public IQBA2Configuration QBA2Configuration
        {
            get
            {
                return _qba2Configuration;
            }

            set
            {
                _qba2Configuration = value;
            }
        }
        #endregion Accessors

        #region Form Methods / Event Handlers

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="questionnaire">the questionnaire that OK appends to.</param>
        public AddToQuestionnaireForm(IQBA2Questionnaire questionnaire)
        {
            InitializeComponent();

            // Only kept here; Load reads it to filter the list and Closing inserts into it.
            _questionnaire = questionnaire;
        }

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddToQuestionnaireForm));
            this.lblInstruction = new System.Windows.Forms.Label();
            this.lvSecurityQuestions = new System.Windows.Forms.ListView();
            this.chQuestion = new System.Windows.Forms.ColumnHeader();
            this.labelSep = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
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
            this.lvSecurityQuestions.CheckBoxes = true;
            this.lvSecurityQuestions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chQuestion});
            this.lvSecurityQuestions.FullRowSelect = true;
            this.lvSecurityQuestions.GridLines = true;
            this.lvSecurityQuestions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvSecurityQuestions.Name = "lvSecurityQuestions";
            this.lvSecurityQuestions.UseCompatibleStateImageBehavior = false;
            this.lvSecurityQuestions.View = System.Windows.Forms.View.Details;
            this.lvSecurityQuestions.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvSecurityQuestions_ItemChecked);
            // 
            // chQuestion
            // 
            resources.ApplyResources(this.chQuestion, "chQuestion");
            // 
            // labelSep
            // 
            resources.ApplyResources(this.labelSep, "labelSep");
            this.labelSep.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelSep.Name = "labelSep";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // AddToQuestionnaireForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.labelSep);
            this.Controls.Add(this.lvSecurityQuestions);
            this.Controls.Add(this.lblInstruction);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddToQuestionnaireForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.AddToQuestionnaireForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.AddToQuestionnaireForm_Closing);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Lists what the questionnaire can still take.
        /// </summary>
        private void AddToQuestionnaireForm_Load(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            // Holding redraw until EndUpdate avoids repainting the list for every added item.
            lvSecurityQuestions.BeginUpdate();
            // Clearing first keeps a repeated Load from listing entries twice.
            lvSecurityQuestions.Items.Clear();

            // Both display strings become four-digit codes, the keys that ContainsLanguage and the
            // question indexer take.
            string languageId = MSAuthLangHelper.DispStringToFourDigitCode(Language);
            string defaultLanguageId = MSAuthLangHelper.DispStringToFourDigitCode(MSAuthLangHelper.DefaultLanguage);

            foreach (IQBA2Question question in QBA2Configuration.Questions)
            {
                // Skipping entries the questionnaire already holds means this dialog cannot add
                // one twice.
                if (!_questionnaire.ContainsQuestionEntity(question))
                {
                    ListViewItem item = new ListViewItem(GetQuestionText(question, languageId, defaultLanguageId));
                    // Gray marks a question whose title comes from a fallback language rather than
                    // the chosen one.
                    if (!question.ContainsLanguage(languageId))
                    {
                        item.ForeColor = Color.Gray;
                    }
                    // The Tag carries the entity itself, which Closing inserts.
                    item.Tag = question;
                    lvSecurityQuestions.Items.Add(item);
                }
            }
            foreach (IQBA2QuestionGroup questionGroup in QBA2Configuration.QuestionGroups)
            {
                if (!_questionnaire.ContainsQuestionEntity(questionGroup))
                {
                    // Groups have no language fallback and are never greyed.
                    ListViewItem item = new ListViewItem(questionGroup.Name);
                    item.Tag = questionGroup;
                    lvSecurityQuestions.Items.Add(item);
                }
            }

            lvSecurityQuestions.EndUpdate();
            // Nothing is ticked after a fresh load, so OK waits for the first tick.
            buttonOK.Enabled = false;
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// OK appends the ticked entries after the questionnaire's last one.
        /// </summary>
        private void AddToQuestionnaireForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only OK changes the questionnaire; any other result returns without touching it.
            if (DialogResult.OK == DialogResult)
            {
                foreach (ListViewItem item in lvSecurityQuestions.CheckedItems)
                {
                    // Inserting at Count appends, and Count grows with each insert, so ticked
                    // entries keep their list order. Each Tag is cast to IQBA2SimpleQuestionGroup,
                    // so both the questions and the groups listed in Load must be of that type.
                    _questionnaire.Insert(_questionnaire.Count, (IQBA2SimpleQuestionGroup)item.Tag);
                }
            }
        }

        /// <summary>
        /// OK is enabled while at least one entry is ticked.
        /// </summary>
        private void lvSecurityQuestions_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Runs on every tick and untick, so unticking the last entry disables OK again.
            buttonOK.Enabled = (lvSecurityQuestions.CheckedItems.Count > 0);
        }

        /// <summary>
        /// The text in the chosen language, else in the console's default language, else in the
        /// question's first language; the last two are prefixed with their language.
        /// </summary>
        private string GetQuestionText(IQBA2Question question, string languageId, string defaultLanguageId)
        {
            if (question.ContainsLanguage(languageId))
            {
                return question[languageId];
            }
            else if (question.ContainsLanguage(defaultLanguageId))
            {
                // A question with no text in the chosen language but one in the default language
                // is shown as "<default language> text".
                return String.Format("<{0}> {1}", MSAuthLangHelper.DefaultLanguage, question[defaultLanguageId]);
            }
            else
            {
                // Relies on the question holding at least one language id; with none, GetValue(0)
                // throws.
                string firstLanguageId = question.GetLanguageIds().GetValue(0).ToString();
                return String.Format("<{0}> {1}", MSAuthLangHelper.FourDigitCodeToDispString(firstLanguageId), question[firstLanguageId]);
            }
        }
        #endregion

        #region Member Variables

        /// <summary>
        /// Null, since InitializeComponent adds no components; Dispose checks for that.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private Label lblInstruction;
        private ListView lvSecurityQuestions;
        private ColumnHeader chQuestion;

        /// This label holds the separator bearing character.
        private Label labelSep;
        private Button buttonOK;
        private Button buttonCancel;

        /// The questionnaire that OK appends to.
        private IQBA2Questionnaire _questionnaire;
        /// <summary>
        /// Read only in Load, so a change after the form has loaded does not re-title the list.
        /// </summary>
        private string _language;
        private IQBA2Configuration _qba2Configuration;
        #endregion
    }
}
