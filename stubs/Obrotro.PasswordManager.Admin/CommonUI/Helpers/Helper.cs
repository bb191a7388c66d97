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

        /// <summary>
        /// True for a port number from 1 to 65535 written in digits.
        /// </summary>
        public static bool IsPortNumberValid(string port)
        {
            int number;
            if (port == null || port.Trim().Length == 0 || !int.TryParse(port.Trim(), System.Globalization.NumberStyles.None,
                System.Globalization.CultureInfo.InvariantCulture, out number))
            {
                return false;
            }
            return number >= 1 && number <= 65535;
        }

        /// <summary>
        /// Shows that a web service could not be reached, with the request's reason.
        /// </summary>
        public static DisplayAction ProcessWebException(System.Net.WebException exception)
        {
            Display.Error("WebServiceNotReached", exception.Message);
            return DisplayAction.NoAction;
        }

        /// <summary>
        /// Asks the service at the address (its location, ending in '/') for its version: the
        /// X-Service-Version header of its answer. A version whose major and minor numbers differ
        /// from this console's asks whether to use the service anyway (OK uses it); an answer
        /// without a version cannot be compared and is taken. A service that cannot be reached
        /// throws the request's WebException.
        /// </summary>
        public static bool CheckServiceVersionWithPrompt(string serviceUrl, bool isWizard)
        {
            System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(serviceUrl);
            System.Net.HttpWebResponse response = null;
            string reported;
            try
            {
                try
                {
                    response = (System.Net.HttpWebResponse)request.GetResponse();
                }
                catch (System.Net.WebException exception)
                {
                    if (exception.Status != System.Net.WebExceptionStatus.ProtocolError)
                    {
                        throw;
                    }
                    response = (System.Net.HttpWebResponse)exception.Response;
                }
                reported = response.Headers["X-Service-Version"];
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
            }
            if (reported == null || reported.Trim().Length == 0)
            {
                return true;
            }
            Version console = typeof(Helper).Assembly.GetName().Version;
            Version service;
            try
            {
                service = new Version(reported.Trim());
            }
            catch (Exception)
            {
                service = null;
            }
            if (service != null && service.Major == console.Major && service.Minor == console.Minor)
            {
                return true;
            }
            return Display.Warning("ServiceVersionMismatch",
                Obrotro.WinFormsControls.Forms.CtxButton.OK | Obrotro.WinFormsControls.Forms.CtxButton.Cancel,
                Obrotro.WinFormsControls.Forms.CtxButton.Cancel, reported.Trim(), console.ToString(2))
                == Obrotro.WinFormsControls.Forms.CtxButton.OK;
        }
    }
}
