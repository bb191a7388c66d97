// Stand-in for the common UI library's Globals (outside code): the process-wide settings that the
// extension reads.
using Obrotro.PasswordManager.Admin.CommonUI.Localisation.LocalizedStrings;

namespace Obrotro.PasswordManager.Admin.CommonUI.Data
{
    /// <summary>
    /// Process-wide values shared by the common UI and the extension.
    /// </summary>
    public static class Globals
    {
        private static LocalizedStringsBase m_localizedStrings;

        /// <summary>
        /// The string library that the program registers; null until then.
        /// </summary>
        public static LocalizedStringsBase LocalizedStrings
        {
            get { return m_localizedStrings; }
            set { m_localizedStrings = value; }
        }
    }
}
