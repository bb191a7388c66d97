#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Validations;
using Obrotro.WinFormsControls.Forms;
using Obrotro.PasswordManager.UI.Helpers;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;

#endregion Using Directives

///////////////////////////////////////////////////////////////////////////////
//
//  Class Hierarchy:
//       System.Object
//         System.MarshalByRefObject
//           System.ComponentModel.Component
//             System.Windows.Forms.Control
//               System.Windows.Forms.ScrollableControl
//                 System.Windows.Forms.ContainerControl
//                   System.Windows.Forms.Form
//
///////////////////////////////////////////////////////////////////////////////

namespace Obrotro.PasswordManager.UI.Forms.QuestionBasedAuthentication
{
    /// <summary>
    /// Summary description for EditSecurityQuestionGroupForm.
    /// </summary>
    internal class EditSecurityQuestionGroupForm : Form
    {
        #region Accessors

        /// <summary>
        /// Gets/Sets the GroupName property.
        /// </summary>
        public string GroupName
        {
            get
            {
                // The value is trimmed, so a whitespace-only name counts as empty. That keeps OK
                // disabled and fails the empty-name check.
                return this.txtQuestionGroupName.Text.Trim();
            }

            set
            {
                this.txtQuestionGroupName.Text = value;
            }
        }

        /// <summary>
        /// Gets/Sets the AnswerCount property.
        /// </summary>
        public int AnswerCount
        {
            get
            {
                // This is within range for int, because the control never exceeds 99999 or the
                // question count.
                return Convert.ToInt32(numAnswerCount.Value);
            }

            set
            {
                numAnswerCount.Value = Convert.ToDecimal(value);
            }
        }

        /// <summary>
        /// Object representing the configuration.
        /// </summary>
        public IQBA2Configuration QBA2Config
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

        /// <summary>
        /// Object representing the QBA group.
        /// </summary>
        public IQBA2QuestionGroup QuestionGroup
        {
            get
            {
                return _questionGroup;
            }

            set
            {
                _questionGroup = value;
            }
        }

        /// <summary>
        /// Is this dialog adding a new group or editing an existing group.
        /// </summary>
        public bool IsNewQuestionGroup
        {
            get
            {
                // A null QuestionGroup means the dialog was opened to add a group. This changes
                // once OK creates one.
                return (QuestionGroup == null);
            }
        }

        /// <summary>
        /// Language of the security questions to display in the dialog.
        /// </summary>
        /// 
        /// <example>
        ///        0009 is English,
        ///        0809 is English (Great Britain),
        ///        0c0a is Spanish etc.
        ///  Refer to http://msdn.microsoft.com/library/?url=/library/en-us/winprog/winprog/locale_names__languages__and_country_region_strings.asp
        /// </example>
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
        #endregion Accessors

        #region Form Methods / Event Handlers

        /// <summary>
        /// Constructor.
        /// </summary>
        public EditSecurityQuestionGroupForm(IQBA2QuestionGroup questionGroup)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //
            // Create button groups (in case we go visually modern).
            //

            ButtonHandler.CreateButtonGroup
                (
                    new ButtonBase[]
                    {
                        buttonOK,
                        buttonCancel
                    }
                );

            // Initialize the board.
            QuestionGroup = questionGroup;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditSecurityQuestionGroupForm));
            this.labelSep = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.lblQuestionGroupName = new System.Windows.Forms.Label();
            this.lblAnswerCount = new System.Windows.Forms.Label();
            this.numAnswerCount = new Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown();
            this.lvSecurityQuestions = new System.Windows.Forms.ListView();
            this.chSelected = new System.Windows.Forms.ColumnHeader();
            this.txtQuestionGroupName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numAnswerCount)).BeginInit();
            this.SuspendLayout();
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
            // lblQuestionGroupName
            // 
            resources.ApplyResources(this.lblQuestionGroupName, "lblQuestionGroupName");
            this.lblQuestionGroupName.Name = "lblQuestionGroupName";
            // 
            // lblAnswerCount
            // 
            resources.ApplyResources(this.lblAnswerCount, "lblAnswerCount");
            this.lblAnswerCount.Name = "lblAnswerCount";
            // 
            // numAnswerCount
            // 
            resources.ApplyResources(this.numAnswerCount, "numAnswerCount");
            this.numAnswerCount.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.numAnswerCount.Name = "numAnswerCount";
            this.numAnswerCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lvSecurityQuestions
            // 
            resources.ApplyResources(this.lvSecurityQuestions, "lvSecurityQuestions");
            this.lvSecurityQuestions.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.lvSecurityQuestions.CheckBoxes = true;
            this.lvSecurityQuestions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chSelected});
            this.lvSecurityQuestions.GridLines = true;
            this.lvSecurityQuestions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvSecurityQuestions.Name = "lvSecurityQuestions";
            this.lvSecurityQuestions.UseCompatibleStateImageBehavior = false;
            this.lvSecurityQuestions.View = System.Windows.Forms.View.Details;
            // 
            // chSelected
            // 
            resources.ApplyResources(this.chSelected, "chSelected");
            // 
            // txtQuestionGroupName
            // 
            resources.ApplyResources(this.txtQuestionGroupName, "txtQuestionGroupName");
            this.txtQuestionGroupName.Name = "txtQuestionGroupName";
            this.txtQuestionGroupName.TextChanged += new System.EventHandler(this.txtQuestionGroupName_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // EditSecurityQuestionGroupForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtQuestionGroupName);
            this.Controls.Add(this.lvSecurityQuestions);
            this.Controls.Add(this.numAnswerCount);
            this.Controls.Add(this.lblAnswerCount);
            this.Controls.Add(this.labelSep);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.lblQuestionGroupName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditSecurityQuestionGroupForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.EditSecurityQuestionGroupForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.EditSecurityQuestionGroupForm_Closing);
            ((System.ComponentModel.ISupportInitialize)(this.numAnswerCount)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Are we done.  If we are, we are.  If we're not, well, we make you continue.
        /// </summary>
        private void EditSecurityQuestionGroupForm_Closing(object sender, CancelEventArgs e)
        {
            //
            // If ok was pressed
            //
            if (DialogResult.OK == DialogResult)
            {
                //
                // Check if all is kosher
                //
                string errorMessage = ValidateDialogValues();
                // ValidateDialogValues returns a resource key, or an empty string when all checks
                // pass. Checks stop at the first failure.
                if (errorMessage.Length > 0)
                {
                    Display.Warning
                        (
                            errorMessage,
                            CtxButton.OK
                        );
                    e.Cancel = true;
                    return;
                }

                //
                // If the target is null, create a new QBA Question Group (the page adds it to the collection)
                //
                if (null == QuestionGroup)
                {
                    // The group is created only after ValidateDialogValues has passed, so rejected
                    // input never adds a group to the configuration. Once set, QuestionGroup stays
                    // assigned even if this close is cancelled below. A later OK therefore edits
                    // the same group, and IsNewQuestionGroup then reports false.
                    QuestionGroup = QBA2Config.QuestionGroups.CreateNewGroup();
                }

                //
                // Update the question group
                //
                _groupChanged = true;
                if (UpdateQuestionGroup() == false)
                {
                    e.Cancel = true;
                    return;
                }

                // 
                // Validate the entity
                //
                ValidationIssueList validationIssues = new ValidationIssueList();
                // Entity-level validation runs after the group holds the final name, questions and
                // count. On failure the close is cancelled, but the group keeps those values.
                if (QuestionGroup.Validate(validationIssues) == false)
                {
                    //
                    // Display the validation results
                    //
                    ArrayList validationResults = new ArrayList();
                    foreach (ValidationIssue validationIssue in validationIssues)
                    {
                        // Each entry is the issue's Target followed directly by its Code, with no
                        // separator.
                        validationResults.Add(validationIssue.Target + validationIssue.Code);
                    }
                    Display.ErrorList((string[])validationResults.ToArray(typeof(string)), "Edit_Security_Question_Group_Validate_Error");
                    e.Cancel = true;
                }
            }
            else if (_groupChanged && null != _originalQuestions)
            {
                // Closing without OK puts back the values the group had when the dialog opened.
                QuestionGroup.Clear();
                foreach (IQBA2Question question in _originalQuestions)
                {
                    QuestionGroup.Add(question);
                }
                QuestionGroup.MustAnswerCount = _originalAnswerCount;
                QuestionGroup.Name = _originalName;
            }
        }

        /// <summary>
        /// Initialize the display.
        /// </summary>
        private void EditSecurityQuestionGroupForm_Load(object sender, EventArgs e)
        {
            //
            // Set the wait cursor.
            //
            Cursor.Current = Cursors.WaitCursor;

            //
            // If this is an edit (splits defaults pretty much, so make sure if we need to)
            //
            if (null != QuestionGroup)
            {
                GroupName = QuestionGroup.Name;
                _originalName = QuestionGroup.Name;
                _originalAnswerCount = QuestionGroup.MustAnswerCount;
                _originalQuestions = new ArrayList();
                foreach (IQBA2Question question in QBA2Config.Questions)
                {
                    if (QuestionGroup.Contains(question))
                    {
                        _originalQuestions.Add(question);
                    }
                }
                // This is written before Load narrows numAnswerCount's range to the list size,
                // while the designer maximum of 99999 still applies.
                AnswerCount = QuestionGroup.MustAnswerCount;
            }

            //
            // Populate the question lists.
            //
            PopulateSecurityQuestions(Language);

            //
            // Initiialize scroll controls
            //
            numAnswerCount.Maximum = Convert.ToDecimal(lvSecurityQuestions.Items.Count);
            // A minimum of 1 matches the rule in ValidateDialogValues that a group must contain at
            // least one question.
            numAnswerCount.Minimum = new Decimal(1);

            //
            // Reset the cursor.
            //
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Handles changes to the question group name.
        /// </summary>
        private void txtQuestionGroupName_TextChanged(object sender, EventArgs e)
        {
            // OK is enabled only while the trimmed name is non-empty.
            UpdateButtons();
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Add all security questions in the current configuration to the list view.
        /// If any question are in the same group as the current group, they will be checked as
        /// selected.
        /// </summary>
        /// 
        /// <param name="languageId">language of the question text to show.</param>
        /// <param name="defaultLanguageId">default language of the console.</param>
        private void AddAllSecurityQuestions(string languageId, string defaultLanguageId)
        {
            // Routines that require the same text value.
            bool containsLanguage = false;
            string questionText;

            //
            // Add every question to the list view.  Select the Questions
            // that are already in the Group.
            //
            foreach (IQBA2Question question in QBA2Config.Questions)
            {
                questionText = string.Empty;
                containsLanguage = GetQuestionText(question, languageId, defaultLanguageId, out questionText);

                //
                // Add the item.
                //
                ListViewItem lvi = new ListViewItem(questionText);

                // Item uses a differant color if we do not contain the text.
                if (containsLanguage == false)
                {
                    // Gray marks text that is not in the requested language, so the admin can tell
                    // fallback text apart.
                    lvi.ForeColor = Color.Gray;
                }

                //
                // If we are editing an existing security group, then
                // check off the questions that already exist in the group.
                //
                if (QuestionGroup != null && QuestionGroup.Contains(question))
                {
                    lvi.Checked = true;
                }

                //
                // Set the tag and add it.
                //
                lvi.Tag = question;

                lvSecurityQuestions.Items.Add(lvi);
            }
        }

        /// <summary>
        /// Add all security questions in the current configuration that do not exist in the
        /// questionnaire to the list view.
        /// 
        /// If the selected question group contains the question, mark the question as checked.
        /// </summary>
        /// 
        /// <param name="languageId">language of the question text to show.</param>
        /// <param name="defaultLanguageId">default language of the console.</param>
        private void AddSecurityQuestions(string languageId, string defaultLanguageId)
        {
            // Routines that require the same text value.
            bool containsLanguage = false;
            bool groupContainsQuestion = false;
            string questionText;

            //
            // Add every question to the list view.  Select the Questions
            // that are already in the Group.
            //
            foreach (IQBA2Question question in QBA2Config.Questions)
            {
                containsLanguage = false;
                groupContainsQuestion = false;

                //
                // If this question already exists in the questionnaire,
                // do not consider it.
                //
                if (QBA2Config.Questionnaire.ContainsQuestionEntity(question))
                {
                    //
                    // If we are editing an existing group, the current group
                    // may contain the question (because a previous edit added the 
                    // question to this group.
                    //
                    if (QuestionGroup == null || !QuestionGroup.Contains(question))
                    {
                        // Questions already in the questionnaire are left out, unless this group
                        // holds them, so the same question is not offered to a second group.
                        continue;
                    }
                    else
                    {
                        groupContainsQuestion = true;
                    }
                }

                //
                // Add to display
                //
                containsLanguage = GetQuestionText(question, languageId, defaultLanguageId, out questionText);

                //
                // Add the item.
                //
                ListViewItem lvi = new ListViewItem(questionText);

                // Item uses a differant color if we do not contain the text.
                if (containsLanguage == false)
                {
                    lvi.ForeColor = Color.Gray;
                }

                //
                // Does the selected group contain this question
                //
                lvi.Checked = groupContainsQuestion;

                //
                // Set the tag and add it.
                //
                lvi.Tag = question;

                lvSecurityQuestions.Items.Add(lvi);
            }
        }

        /// <summary>
        /// Gets the text of a question to display in the list.
        /// </summary>
        /// 
        /// <remarks>1. Use the question's text in the requested language if there is one.</remarks>
        /// <remarks>2. Otherwise use the text in the default language of the console,
        /// prefixed with that language.</remarks>
        /// <remarks>3. Otherwise use the text in the first language the question has,
        /// prefixed with that language.</remarks>
        /// 
        /// <param name="question">the question whose text is to be retrived.</param>
        /// <param name="languageId">get the question's text for this language.</param>
        /// <param name="defaultLanguageId">default language of the console.</param>
        /// <param name="questionText">The text for the question in the specified language.</param>
        /// 
        /// <returns>true if the question's text was retrieved for the specified language(each question 
        /// should have its text set at least for the default language of the console) else false.</returns>
        bool GetQuestionText(IQBA2Question question, string languageId, string defaultLanguageId, out string questionText)
        {
            bool containsLanguage = false;

            // The fallback order is the requested language, then the console default, then the
            // question's first language. Only the first case returns true. Callers use a false
            // result to gray the item.
            if (question.ContainsLanguage(languageId))
            {
                // Case 1.
                questionText = question[languageId];
                containsLanguage = true;
            }
            else if (question.ContainsLanguage(defaultLanguageId))
            {
                // Case 2.
                questionText = String.Format("<{0}> {1}", MSAuthLangHelper.DefaultLanguage, question[defaultLanguageId]);
            }
            else
            {
                // Case 3.
                string defaultLang = question.GetLanguageIds().GetValue(0).ToString();
                // The prefix names the language the text really comes from. For example, a
                // question that only has one other language shows as "<that language's display
                // string> text".
                questionText = String.Format("<{0}> {1}", MSAuthLangHelper.FourDigitCodeToDispString(defaultLang), question[defaultLang]);
            }

            return containsLanguage;
        }

        /// <summary>
        /// Determines if a QBAQuestionGroup name is already used by another group.  
        /// The check is case insensitive.
        /// </summary>
        private bool IsGroupNameInUse(string groupName)
        {
            bool nameInUse = false;

            IQBA2QuestionGroup existingQGroup = QBA2Config.QuestionGroups.GetItemByName(groupName);
            if (existingQGroup != null)
            {
                //
                // If we have a current selection, and it is the same
                // as the one we just checked, then we are currently
                // editing a group not trying to add a new one.
                //
                if (QuestionGroup != null)
                {
                    // A name match with the group being edited is not a conflict. Renaming a group
                    // to its own name passes, because the Ids compare equal. Only a different Id
                    // counts as in use.
                    if (existingQGroup.Id.CompareTo(QuestionGroup.Id) != 0)
                    {
                        nameInUse = true;
                    }
                }
                else
                {
                    nameInUse = true;
                }
            }
            return nameInUse;
        }

        /// <summary>
        /// Populate the question lists.
        /// </summary>
        private void PopulateSecurityQuestions(string language)
        {
            // Setup some local variables
            Cursor.Current = Cursors.WaitCursor;
            // BeginUpdate with EndUpdate avoids a repaint per item. Items are cleared first so
            // that repeated calls do not duplicate rows.
            lvSecurityQuestions.BeginUpdate();

            // Remove all the current security questions
            lvSecurityQuestions.Items.Clear();

            // Language holds a display string. It is converted to the four-digit code that the
            // question indexer and ContainsLanguage expect.
            string languageId = MSAuthLangHelper.DispStringToFourDigitCode(language);
            string defaultLanguageId = MSAuthLangHelper.DispStringToFourDigitCode((MSAuthLangHelper.DefaultLanguage)); //get the licenses current language code.

            //
            // If there is no question group, add all configured questions.
            //
            // If there is a group and it belongs to the questionnaire, add the
            // questions not yet in the questionnaire and those in the group.
            // If there is a group and it does not belong to the questionnaire,
            // add all configured questions.
            //

            if (IsNewQuestionGroup)
            {
                // A new group has no questionnaire membership yet, so every configured question is
                // offered.
                AddAllSecurityQuestions(languageId, defaultLanguageId);
            }
            else if (QBA2Config.Questionnaire.ContainsQuestionEntity(QuestionGroup))
            {
                // We're editing an existing QBA Group that is in the
                // questionnaire, so show only those questiions that aren't in the
                // questionnaire yet, AND questions that are in this group.
                AddSecurityQuestions(languageId, defaultLanguageId);
            }
            else
            {
                AddAllSecurityQuestions(languageId, defaultLanguageId);
            }

            // Finish add to view session
            lvSecurityQuestions.EndUpdate();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Updates the button states based on the state of the data within the dialog.
        /// </summary>
        private void UpdateButtons()
        {
            // Make sure something is in the Group Name.
            buttonOK.Enabled = (GroupName.Length > 0);
        }

        /// <summary>
        /// Update a question group based on the state of this dialog.
        /// </summary>
        /// 
        /// <returns>true/false depending on success</returns>
        private bool UpdateQuestionGroup()
        {
            //
            // Update the group's name.
            //
            try
            {
                QuestionGroup.Name = GroupName;
            }
            catch (ArgumentException)
            {
                // The limit is enforced by the Name setter, which throws ArgumentException. 64 is
                // only the number shown in the message and has to be kept in step with that
                // setter.
                Display.Warning("Edit_Security_Question_Group_NameTooLong", 64);
                return false;
            }

            // Clearing first makes the group end up with exactly the checked items, so questions
            // the user unchecked are dropped.
            try
            {
                //
                // Empty the group's current questions
                //
                QuestionGroup.Clear();

                //
                // Add the selected questions
                //
                foreach (ListViewItem lItem in lvSecurityQuestions.CheckedItems)
                {
                    // Tag holds the IQBA2Question set when the list was filled. The list text is
                    // display-only and is never used to find the question.
                    QuestionGroup.Add(lItem.Tag as IQBA2Question);
                }
            }
            catch (EntityException)
            {
                Display.Error("Edit_Security_Question_Group_CannotAddQuestions");
                return false;
            }

            //
            // Update the group's must answer count
            //
            try
            {
                // The count is set only after the questions are in place. An ArgumentException
                // here is reported with the same resource as the count check in
                // ValidateDialogValues.
                QuestionGroup.MustAnswerCount = AnswerCount;
            }
            catch (ArgumentException)
            {
                Display.Warning("QBAAnswerCountTooLarge");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines whether or not the values in the dialog are valid
        /// and are enough to create verify the OK button.
        /// </summary>
        /// <returns>EMPTY string if valid otherwise error resource string</returns>
        private string ValidateDialogValues()
        {
            string errorMessage = string.Empty;

            if (GroupName.Length == 0)
            {
                errorMessage = "QBAGroupNameIsEmpty";
            }
            else if (IsGroupNameInUse(GroupName))
            {
                errorMessage = "QBAGroupNameAlreadyUsed";
            }
            else if (lvSecurityQuestions.CheckedItems.Count == 0)
            {
                errorMessage = "QBAGroupMustContainAtLeastOneQuestion";
            }
            else if (AnswerCount > lvSecurityQuestions.CheckedItems.Count)
            {
                // numAnswerCount's Maximum is the number of listed questions, not the number
                // checked, so this check is still needed. Example: with 5 questions listed and 2
                // checked, an answer count of 3 is allowed by the control but rejected here.
                errorMessage = "QBAAnswerCountTooLarge";
            }

            return errorMessage;
        }
        #endregion
        #region Private Member Variables

        /// Buttons.
        private Button buttonCancel;
        private Button buttonOK;

        /// The header for the column that contains whether
        /// a particular question is checked.
        private ColumnHeader chSelected;

        /// This label holds the separator bearing character.
        private Label labelSep;

        /// This is the label for the number of security questions that must be answered.
        private Label lblAnswerCount;

        /// This is the label for updating the display name of the question group
        private Label lblQuestionGroupName;

        /// This is the list of security questions.
        private ListView lvSecurityQuestions;

        /// This is a field to hold the question group name
        private TextBox txtQuestionGroupName;

        // Required designer variable.
        private Container components = null;

        /// This is the number of security questions that must be answered.
        private NumberOnlyUpDown numAnswerCount;

        /// Language of the security questions to list in combo box.
        private string _language;

        /// The items to use for configuraion.
        private IQBA2Configuration _qba2Configuration;
        private Label label1;

        /// The question group that we are working with.
        private IQBA2QuestionGroup _questionGroup;

        /// Values of an existing group when the dialog opened.
        private string _originalName;
        private int _originalAnswerCount;
        private ArrayList _originalQuestions = null;
        private bool _groupChanged = false;
        #endregion
    }
}
