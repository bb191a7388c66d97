using System;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI.Localisation.LocalizedStrings;
using Obrotro.PasswordManager.Admin.Utilities.Localisation;
using Obrotro.PasswordManager.Admin.Utilities.Localisation.Exceptions;

namespace Obrotro.PasswordManager.UI.Localisation
{
    internal class IronringLocalizedStrings : LocalizedStringsBase
    {
        /// <summary>
        /// The first registration wins. Later calls, even with a different assembly or base name,
        /// are ignored.
        /// </summary>
        private bool c_Registered;

        public override void RegisterAssembly(System.Reflection.Assembly assembly, string baseName)
        {
            if (!c_Registered)
            {
                Ironring.Management.MMC.Localisation.LocalisedString.RegisterAssembly(assembly, baseName);
                c_Registered = true;
            }
        }

        public override string Load (string prefix, string id, params Object[] args)
        {
            // Strings cannot be loaded until RegisterAssembly has run.
            if (!c_Registered) throw new CannotLoadStringBeforeRegisteringAssemblyException();

            // Callers pass ids without the leading "$", which is added here for the underlying
            // library.
            return Ironring.Management.MMC.Localisation.LocalisedString.Load(prefix, "$" + id, args);
        }

        public override string LoadResString (string prefix, string id, params Object[] args)
        {
            if (!c_Registered) throw new CannotLoadStringBeforeRegisteringAssemblyException();

            return Ironring.Management.MMC.Localisation.LocalisedString.LoadResString(prefix, "$" + id, args);
        }
    }

    /// <summary>
	/// This class accesses the localised string library. 
	/// It contains new prefixes unique to the Dublin CUI extension.
	/// </summary>
	internal sealed class LocalisedString : Prefixes
    {
        /// <summary>
        /// Initialize the ExtensionAPI, which was formerly how the localisation strings
        /// were managed. Every program should call this to specify the string management
        /// implementation.
        /// </summary>
        public static void Register ()
        {
            // Must run before any Load call. This includes the MSAuthLangHelper static
            // constructor, which loads strings through Globals.LocalizedStrings.
            Globals.LocalizedStrings = new IronringLocalizedStrings();
            Globals.LocalizedStrings.RegisterAssembly(typeof(LocalisedString).Assembly, "Obrotro.PasswordManager.UI.Localisation.Strings");
        }


        /// <summary>
		/// Load string asscociated with prefix and id
		/// </summary>
		/// <param name="prefix">String resource prefix</param>
		/// <param name="id">String identifier</param>
		/// <returns>The loaded string</returns>
		public static string Load(string prefix, string id)
		{
            // No format arguments are passed.
            return Load(prefix, id, null);
		}

		public static string Load(string prefix, string id, params Object[] args)
		{
		    return Globals.LocalizedStrings.Load(prefix, id, args);
		}
    }
}
