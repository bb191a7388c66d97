// Stand-in for the utilities library's localisation prefixes (outside code): the base class of the
// extension's LocalisedString, which adds its own prefixes.
namespace Obrotro.PasswordManager.Admin.Utilities.Localisation
{
    /// <summary>
    /// Base of the classes that name string prefixes.
    /// </summary>
    public class Prefixes
    {
    }
}
