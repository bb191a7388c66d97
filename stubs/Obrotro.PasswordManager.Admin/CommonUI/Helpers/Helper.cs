// Stand-in for the common UI library's Helper (outside code).
using System;

namespace Obrotro.PasswordManager.Admin.CommonUI.Helpers
{
    /// <summary>
    /// Shared handling of the common UI.
    /// </summary>
    public class Helper
    {
        /// <summary>
        /// What a caller does after an error was shown. NoAction and noPropagate are two
        /// spellings of one value: the error was shown and handled, nothing goes on.
        /// </summary>
        public enum DisplayAction
        {
            NoAction,
            noPropagate = NoAction,
            ContinueOperation
        }

        /// <summary>
        /// Shows an unexpected error and answers that nothing goes on.
        /// </summary>
        public static DisplayAction ProcessGeneralException(Exception exception)
        {
            Display.Error("GeneralException", exception.Message);
            return DisplayAction.NoAction;
        }
    }
}
