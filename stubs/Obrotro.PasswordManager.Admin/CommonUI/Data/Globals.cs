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
        private static DataContainer m_dataContainer = new DataContainer();
        private static string m_helpFile = "PasswordManagerConsole.chm";

        /// <summary>
        /// The string library that the program registers; null until then.
        /// </summary>
        public static LocalizedStringsBase LocalizedStrings
        {
            get { return m_localizedStrings; }
            set { m_localizedStrings = value; }
        }

        /// <summary>
        /// The console's settings: where the central store is and how the services are reached.
        /// The store folder is DataContainer.SynchronizationType.CentralStoreDetails.
        /// </summary>
        public static DataContainer DataContainer
        {
            get { return m_dataContainer; }
        }

        /// <summary>
        /// The console's help file.
        /// </summary>
        public static string HelpFile
        {
            get { return m_helpFile; }
            set { m_helpFile = value; }
        }

        /// <summary>
        /// The common UI library's resources. Here its strings live in the string library that the
        /// program registers (LocalizedStrings), so the manager looks them up there.
        /// </summary>
        public static System.Resources.ResourceManager CommonUIResourceManager
        {
            get { return m_commonUIResourceManager; }
        }

        private static System.Resources.ResourceManager m_commonUIResourceManager = new CommonUIResources();

        /// <summary>
        /// Resource manager over the registered string library: a name is a full string id.
        /// </summary>
        private class CommonUIResources : System.Resources.ResourceManager
        {
            public override string GetString(string name)
            {
                return GetString(name, null);
            }

            public override string GetString(string name, System.Globalization.CultureInfo culture)
            {
                return (m_localizedStrings == null) ? null : m_localizedStrings.LoadResString("", name);
            }
        }
    }
}
