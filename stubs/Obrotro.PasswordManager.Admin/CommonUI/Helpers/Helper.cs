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

        /// <summary>
        /// True when the central store's folder is there; else shows the error and answers false.
        /// </summary>
        public static bool CheckDataStoreWithPrompt(Obrotro.PasswordManager.Admin.Entities.IStorageReference store)
        {
            if (store == null || !System.IO.Directory.Exists(store.Location))
            {
                Display.Error("CentralStoreNotFound", (store == null) ? string.Empty : store.Location);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gives the control an accessible name made of the texts, in order.
        /// </summary>
        public static void BuildAccessibleName(System.Windows.Forms.Control control, params string[] texts)
        {
            control.AccessibleName = string.Join(" ", texts);
        }
    }
}
