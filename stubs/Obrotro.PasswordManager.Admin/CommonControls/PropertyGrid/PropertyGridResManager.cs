// Stand-in for the common controls' property-grid resource registry (outside code): the resource
// managers, each with its string prefix, that the property grids take their texts from.
using System;
using System.Collections;
using System.Resources;

namespace Obrotro.PasswordManager.Admin.CommonControls.PropertyGrid
{
    /// <summary>
    /// Keeps the resource managers registered for the property grids, in registration order.
    /// </summary>
    public static class PropertyGridResManager
    {
        /// <summary>
        /// Each entry is a DictionaryEntry: the resource manager and its prefix.
        /// </summary>
        private static ArrayList m_registered = new ArrayList();

        /// <summary>
        /// Registers a resource manager whose strings carry the given prefix; registering the
        /// same pair again changes nothing.
        /// </summary>
        public static void Register(ResourceManager resourceManager, string prefix)
        {
            lock (m_registered)
            {
                foreach (DictionaryEntry entry in m_registered)
                {
                    if (entry.Key == resourceManager && (string)entry.Value == prefix)
                    {
                        return;
                    }
                }
                m_registered.Add(new DictionaryEntry(resourceManager, prefix));
            }
        }
    }
}
