// Stand-in for the console framework's string library (outside code): looks strings up in the
// resources of the registered assembly.
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace Ironring.Management.MMC.Localisation
{
    /// <summary>
    /// Loads strings by prefix and id from the resources that RegisterAssembly names. Ids arrive
    /// with a leading "$", which marks them as resource ids.
    /// </summary>
    public static class LocalisedString
    {
        private static ResourceManager m_resources;

        public static void RegisterAssembly(Assembly assembly, string baseName)
        {
            m_resources = new ResourceManager(baseName, assembly);
        }

        /// <summary>
        /// Loads prefix + id, formatted with the args; a missing string gives its key.
        /// </summary>
        public static string Load(string prefix, string id, object[] args)
        {
            string text = LoadResString(prefix, id, args);
            return (text != null) ? text : prefix + id.TrimStart('$');
        }

        /// <summary>
        /// Loads prefix + id, formatted with the args; null when there is no such string.
        /// </summary>
        public static string LoadResString(string prefix, string id, object[] args)
        {
            if (m_resources == null)
            {
                return null;
            }
            string text = m_resources.GetString(prefix + id.TrimStart('$'), CultureInfo.CurrentUICulture);
            if (text != null && args != null && args.Length > 0)
            {
                text = String.Format(CultureInfo.CurrentCulture, text, args);
            }
            return text;
        }
    }
}
