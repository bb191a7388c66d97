// Stand-in for the common UI library's string-library base class (outside code).
using System;
using System.Reflection;

namespace Obrotro.PasswordManager.Admin.CommonUI.Localisation.LocalizedStrings
{
    /// <summary>
    /// A string library: registered with an assembly and the base name of its resources, then
    /// asked for strings by prefix and id.
    /// </summary>
    public abstract class LocalizedStringsBase
    {
        public abstract void RegisterAssembly(Assembly assembly, string baseName);

        public abstract string Load(string prefix, string id, params Object[] args);

        public abstract string LoadResString(string prefix, string id, params Object[] args);

        /// <summary>
        /// Loads a string by its full key.
        /// </summary>
        public string Load(string key)
        {
            return Load("", key);
        }
    }
}
