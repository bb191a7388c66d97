/*
 * Extends the common Helper with GetAuthToken, which returns a fixed literal string.
 */
namespace Obrotro.PasswordManager.UI.Helpers
{
    public class Helper : Obrotro.PasswordManager.Admin.CommonUI.Helpers.Helper
    {
        public static string GetAuthToken()
        {
            return "token";
        }
    }
}
