#region Using Directives

using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Validations;
using Obrotro.WinFormsControls.Forms;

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
    /// Summary description for EditSecurityQuestionForm.
    /// </summary>
    internal class EditSecurityQuestionForm : Form
    {
        #region Accessors

        /// <summary>
        /// Gets/Sets the IsCaseSensitive property.
        /// </summary>
        /// 
        /// <value>
        /// IsCaseSensitive is whether or not the answer used with this security question must be entered
        /// using the same case that was used when the security question was created.
        /// </value>
        public bool IsCaseSensitive
        {
            get
            {
                return cbCaseSensitive.Checked;
            }

            set
            {
                cbCaseSensitive.Checked = value;
            }
        }

        /// <summary>
        /// Gets/Sets the MinimumAnswerLength property.
        /// </summary>
        /// 
        /// <value>MinimumAnswerLength the length that all answers for this question must meet.</value>
        public int MinimumAnswerLength
        {
            get
            {
                // The designer range of 1..1024 keeps this conversion within int.
                return Convert.ToInt32(numMinimumLength.Value);
            }

            set
            {
                numMinimumLength.Value = Convert.ToDecimal(value);
            }
        }

        public string LanguageId
        {
            get { return _languageId; }
            set { _languageId = value; }
        }

        /// <summary>
        /// Gets/Sets the QuestionText property.
        /// </summary>
        /// 
        /// <value>QuestionText is the textual representation of the security question.</value>
        public string QuestionText
        {
            get
            {
                // The value is trimmed, so whitespace-only text counts as empty. That disables OK
                // through txtQuestion_TextChanged, and the trimmed text is what gets stored.
                return this.txtQuestion.Text.Trim();
            }

            set
            {
                this.txtQuestion.Text = value;
            }
        }

        /// <summary>
        /// Gets/Sets the Question property.
        /// </summary>
        /// 
        public IQBA2Question Question
        {
            get
            {
                return _qba2Question;
            }

            set
            {
                _qba2Question = value;
            }
        }
        #endregion Accessors

        #region Form Methods / Event Handlers

        /// <summary>
        /// These constants only feed the warning messages. They must match the 1 and 1024 set as
        /// Minimum and Maximum on numMinimumLength in InitializeComponent.
        /// </summary>
        const int Min_Length = 1;
        const int Max_Length = 1024;
        /// <summary>
        /// Constructor that takes a security question.
        /// </summary>
        /// 
        /// <param name="question">the question to edit.</param>
        public EditSecurityQuestionForm(IQBA2Question question)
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
                        cbCaseSensitive
                    }
                );

            ButtonHandler.CreateButtonGroup
                (
                    new ButtonBase[]
                    {
                        buttonOK,
                        buttonCancel
                    }
                );

            // Initialize the board.
            Question = question;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditSecurityQuestionForm));
            this.labelSep = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.txtQuestion = new System.Windows.Forms.TextBox();
            this.lblSecurityQuestion = new System.Windows.Forms.Label();
            this.lblMinimumLength = new System.Windows.Forms.Label();
            this.numMinimumLength = new Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown();
            this.lblCharacters = new System.Windows.Forms.Label();
            this.cbCaseSensitive = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.numMinimumLength)).BeginInit();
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
            // txtQuestion
            // 
            resources.ApplyResources(this.txtQuestion, "txtQuestion");
            this.txtQuestion.Name = "txtQuestion";
            this.txtQuestion.TextChanged += new System.EventHandler(this.txtQuestion_TextChanged);
            // 
            // lblSecurityQuestion
            // 
            resources.ApplyResources(this.lblSecurityQuestion, "lblSecurityQuestion");
            this.lblSecurityQuestion.Name = "lblSecurityQuestion";
            // 
            // lblMinimumLength
            // 
            resources.ApplyResources(this.lblMinimumLength, "lblMinimumLength");
            this.lblMinimumLength.Name = "lblMinimumLength";
            // 
            // numMinimumLength
            // 
            resources.ApplyResources(this.numMinimumLength, "numMinimumLength");
            this.numMinimumLength.Maximum = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            this.numMinimumLength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numMinimumLength.Name = "numMinimumLength";
            this.numMinimumLength.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
            // 
            // lblCharacters
            // 
            resources.ApplyResources(this.lblCharacters, "lblCharacters");
            this.lblCharacters.Name = "lblCharacters";
            // 
            // cbCaseSensitive
            // 
            resources.ApplyResources(this.cbCaseSensitive, "cbCaseSensitive");
            this.cbCaseSensitive.Name = "cbCaseSensitive";
            // 
            // EditSecurityQuestionForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.cbCaseSensitive);
            this.Controls.Add(this.lblCharacters);
            this.Controls.Add(this.numMinimumLength);
            this.Controls.Add(this.lblMinimumLength);
            this.Controls.Add(this.labelSep);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.txtQuestion);
            this.Controls.Add(this.lblSecurityQuestion);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditSecurityQuestionForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.EditSecurityQuestionForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.EditSecurityQuestionForm_Closing);
            ((System.ComponentModel.ISupportInitialize)(this.numMinimumLength)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Are we done.  If we are, we are.  If we're not, well, we make you continue.
        /// </summary>    
        private void EditSecurityQuestionForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //
            // If ok was pressed
            //
            if (this.DialogResult == DialogResult.OK)
            {
                //
                // If the target is null, create a new QBA Question
                //
                if (null == Question)
                {
                    // The new question is kept in Question even if this close is cancelled below,
                    // so a retried OK fills the same object rather than creating another.
                    Question = new QBA2Question();
                }

                //
                // Update the Question's Text
                //
                _questionChanged = true;
                try
                {
                    // This sets the text only for the current LanguageId. An ArgumentException is
                    // reported as text outside the Min_Length to Max_Length range, and the dialog
                    // stays open.
                    Question[this.LanguageId] = this.QuestionText;
                }
                catch (ArgumentException)
                {
                    Display.Warning
                    (
                        "Edit_Security_Question_Text",
                        Min_Length,
                        Max_Length
                    );
                    e.Cancel = true;
                    return;
                }

                //
                // Update the Question's Min Length
                //
                try
                {
                    // The control already limits input to 1..1024. This catch reports a value the
                    // entity's own setter rejects.
                    Question.MinimumAnswerLength = MinimumAnswerLength;
                }
                catch (ArgumentException)
                {
                    Display.Warning
                    (
                        "Edit_Security_Question_MinAnswerLength",
                        Min_Length,
                        Max_Length
                    );
                    e.Cancel = true;
                    return;
                }

                //
                // Update Case Sensitivty
                //
                Question.IsAnswerCaseSensitive = IsCaseSensitive;

                // 
                // Validate the entity
                //
                ValidationIssueList validationIssues = new ValidationIssueList();
                // Validation runs after text, length and case sensitivity are all written, so
                // entity rules see the final values. On failure, Question holds the edited values
                // until the dialog closes without OK.
                if (Question.Validate(validationIssues) == false)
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
                    Display.ErrorList((string[])validationResults.ToArray(typeof(string)), "Edit_Security_Question_Validate_Error");
                    e.Cancel = true;
                }
            }
            else if (_questionChanged && _isExistingQuestion)
            {
                // Closing without OK puts back the values the question had when the dialog opened.
                // Text in a language the question did not have cannot be taken off again.
                if (null != _originalText)
                {
                    Question[this.LanguageId] = _originalText;
                }
                Question.MinimumAnswerLength = _originalMinimumLength;
                Question.IsAnswerCaseSensitive = _originalCaseSensitive;
            }
        }

        /// <summary>
        /// Initialize the display.
        /// </summary>    
        private void EditSecurityQuestionForm_Load(object sender, EventArgs e)
        {
            // 
            // Set the wait cursor.
            //
            Cursor.Current = Cursors.WaitCursor;

            //
            // If this is an edit.
            //
            if (null != Question)
            {
                _isExistingQuestion = true;
                _originalText = Question[this.LanguageId];
                _originalMinimumLength = Question.MinimumAnswerLength;
                _originalCaseSensitive = Question.IsAnswerCaseSensitive;

                // 
                // If we are in the same language as the Admin
                // 
                if (Question.ContainsLanguage(this.LanguageId) == true)
                {
                    // The admin confirms before existing text in this language is loaded. Cancel
                    // closes the dialog from inside Load. A question without this language skips
                    // the prompt and leaves the box empty, so OK adds text for LanguageId.
                    int getChangeOfQuestionTextResult = (int)Display.Warning("QBAChangeOfQuestionText",
                        CtxButton.OK | CtxButton.Cancel,
                        CtxButton.OK);
                    // The change was not accepted.
                    if (getChangeOfQuestionTextResult == (int)CtxButton.Cancel)
                    {
                        //Customer reject to input question name, then close form.
                        this.Close();
                    }
                    else
                    {
                        this.QuestionText = this.Question[this.LanguageId];
                    }
                }

                //
                // Setup Case Sensitivity
                //
                this.IsCaseSensitive = this.Question.IsAnswerCaseSensitive;

                //
                // Setup Min Length
                //
                this.MinimumAnswerLength = this.Question.MinimumAnswerLength;
            }
            else
            {
                // This is new, we need to create the min answer length to something
                this.MinimumAnswerLength = 12;
            }

            // 
            // Reset the cursor.
            //
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Someone Updated the Security Question's Text.
        /// </summary>
        private void txtQuestion_TextChanged(object sender, EventArgs e)
        {
            // Make sure something is in the Security Question.
            buttonOK.Enabled = (this.QuestionText.Length > 0);
        }
        #endregion

        #region Member Variables

        /// This label holds the separator bearing character.
        private Label labelSep;

        // Member variables.
        private Container components = null;
        private CheckBox cbCaseSensitive;
        private Button buttonOK;
        private Button buttonCancel;
        private Label lblSecurityQuestion;
        private TextBox txtQuestion;
        private Label lblCharacters;
        private NumberOnlyUpDown numMinimumLength;
        private Label lblMinimumLength;
        private string _languageId;
        private IQBA2Question _qba2Question;

        /// Values of an existing question when the dialog opened.
        private bool _isExistingQuestion = false;
        private string _originalText;
        private int _originalMinimumLength;
        private bool _originalCaseSensitive;
        private bool _questionChanged = false;
        #endregion
    }
}
