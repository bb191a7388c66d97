// Stand-in for the common UI library's Display (outside code): message boxes whose text is the
// string loaded for a message id.
using System;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.WinFormsControls.Forms;

namespace Obrotro.PasswordManager.Admin.CommonUI.Helpers
{
    /// <summary>
    /// Shows errors, warnings, questions and information. Each message id is loaded with the
    /// prefix of its kind (PasswordManager_ErrorMessage_, ..._WarningMessage_, ..._QuestionMessage_,
    /// ..._InformationMessage_) and formatted with the args.
    /// </summary>
    public abstract class Display
    {
        protected Display()
        {
        }

        public static void Error(string id, params object[] args)
        {
            ShowMessageBox(Globals.LocalizedStrings.Load("PasswordManager_ErrorMessage_", id, args), CtxButton.OK, CtxButton.OK, MessageBoxIcon.Error);
        }

        public static CtxButton Warning(string id, params object[] args)
        {
            return Warning(id, CtxButton.OK, CtxButton.OK, args);
        }

        public static CtxButton Warning(string id, CtxButton buttons, params object[] args)
        {
            return Warning(id, buttons, buttons, args);
        }

        public static CtxButton Warning(string id, CtxButton buttons, CtxButton defaultButton, params object[] args)
        {
            return ShowMessageBox(Globals.LocalizedStrings.Load("PasswordManager_WarningMessage_", id, args), buttons, defaultButton, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// A Yes/No question, Yes by default.
        /// </summary>
        public static CtxButton Question(string id, params object[] args)
        {
            return Question(id, CtxButton.Yes, args);
        }

        /// <summary>
        /// A question whose buttons follow the default: OK and Cancel for OK or Cancel, else Yes and No.
        /// </summary>
        public static CtxButton Question(string id, CtxButton defaultButton, params object[] args)
        {
            CtxButton buttons = (defaultButton == CtxButton.OK || defaultButton == CtxButton.Cancel) ? CtxButton.OK | CtxButton.Cancel : CtxButton.YesNo;
            return ShowMessageBox(Globals.LocalizedStrings.Load("PasswordManager_QuestionMessage_", id, args), buttons, defaultButton, MessageBoxIcon.Question);
        }

        public static void Information(string id, params object[] args)
        {
            ShowMessageBox(Globals.LocalizedStrings.Load("PasswordManager_InformationMessage_", id, args), CtxButton.OK, CtxButton.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Asks whether to go on with cancelling: Yes confirms, No keeps on.
        /// </summary>
        public static CtxButton GetConfirmCancel(string caption, string message)
        {
            return CtxMessageBox.Show(message, caption, CtxButton.YesNo, CtxButton.No, MessageBoxIcon.Question);
        }

        /// <summary>
        /// Shows a literal text.
        /// </summary>
        public static CtxButton ShowMessageBox(string text, CtxButton buttons, CtxButton defaultButton, MessageBoxIcon icon)
        {
            return CtxMessageBox.Show(text, Application.ProductName, buttons, defaultButton, icon);
        }

        /// <summary>
        /// Shows the errors of a validation in one box: the message of each id (loaded with the
        /// error prefix), one a line.
        /// </summary>
        public static void ErrorList(string[] ids)
        {
            ErrorList(ids, null);
        }

        /// <summary>
        /// Shows the errors of a validation in one box: the summary message (its id loaded with
        /// the error prefix and formatted with the args; none when summaryId is null), then the
        /// message of each id, one a line.
        /// </summary>
        public static void ErrorList(string[] ids, string summaryId, params string[] args)
        {
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            if (summaryId != null)
            {
                text.Append(Globals.LocalizedStrings.Load("PasswordManager_ErrorMessage_", summaryId, args));
            }
            foreach (string id in ids)
            {
                if (text.Length > 0)
                {
                    text.Append(Environment.NewLine);
                }
                text.Append(Globals.LocalizedStrings.Load("PasswordManager_ErrorMessage_", id));
            }
            ShowMessageBox(text.ToString(), CtxButton.OK, CtxButton.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Shows the issues of a validation in one box: each issue's message id is its Target +
        /// Code.
        /// </summary>
        public static void ErrorList(Obrotro.PasswordManager.Admin.Utilities.Validations.IValidationIssueList issues)
        {
            string[] ids = new string[issues.Count];
            for (int i = 0; i < issues.Count; i++)
            {
                ids[i] = issues[i].Target + issues[i].Code;
            }
            ErrorList(ids);
        }
    }
}
