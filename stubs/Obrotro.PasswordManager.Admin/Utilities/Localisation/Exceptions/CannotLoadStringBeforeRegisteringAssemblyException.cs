// Stand-in for the utilities library's localisation exception (outside code).
using System;

namespace Obrotro.PasswordManager.Admin.Utilities.Localisation.Exceptions
{
    /// <summary>
    /// Thrown when a string is asked for before the string library has an assembly.
    /// </summary>
    public class CannotLoadStringBeforeRegisteringAssemblyException : Exception
    {
        public CannotLoadStringBeforeRegisteringAssemblyException()
            : base("Strings cannot be loaded before an assembly is registered.")
        {
        }
    }
}
