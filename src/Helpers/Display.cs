/*
 * Makes the common admin Display helper reachable from this UI namespace, adding no members.
 */
namespace Obrotro.PasswordManager.UI.Helpers
{
    public abstract class Display : Obrotro.PasswordManager.Admin.CommonUI.Helpers.Display
    {
        protected Display()
        {
        }
    }
}
