/*
 * Builds three parallel lists, once per process in the static constructor, that map between a
 * two-letter language code, a four-digit locale code and a display name, and offers lookups in
 * each direction through their shared index. The lists begin with a placeholder row, then five
 * built-in languages plus any extra value names found under a local-machine registry key. Display
 * names come from localised resources, falling back to the .NET culture's DisplayName. The
 * constructor calls Globals.LocalizedStrings, so that must be set, as LocalisedString.Register
 * does, before this class is first used. GetQBA2Configuration is a separate loader that reports
 * failures and returns null.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using Obrotro.PasswordManager.UI.Localisation;
using LocalizedString = Obrotro.PasswordManager.UI.Localisation.LocalisedString;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Microsoft.Win32;
using Obrotro.PasswordManager.Admin.BusinessLayer;

namespace Obrotro.PasswordManager.UI.Helpers
{
	/// <summary>
	/// Class MSAuthLangHelper
	/// </summary>
	internal class MSAuthLangHelper
	{
		/// <summary>
		/// Parallel to m_oDisplayName and m_oCulture: one index in all three describes one
		/// language, so entries must be added to all three together or every lookup goes out of
		/// step.
		/// </summary>
		private static ArrayList m_o2LetterISOLang;
		private static ArrayList m_oDisplayName;
		private static ArrayList m_oCulture;
		/// <summary>
		/// Cache for AvailableLanguages, built lazily on the first read and never rebuilt
		/// afterwards.
		/// </summary>
		private static StringCollection m_availableLanguages = null;
		static MSAuthLangHelper()
		{
			m_o2LetterISOLang = new ArrayList();
			m_oDisplayName       = new ArrayList();
			m_oCulture           = new ArrayList();
			// Index 0 is the placeholder row, so looking up "None" by code or display name finds
			// it; its locale code is "----" rather than NONE, so DispStringToFourDigitCode("None")
			// returns "----".
			m_o2LetterISOLang.Add(MSAuthLangHelper.NONE);
			m_oDisplayName.Add(MSAuthLangHelper.NONE);
			m_oCulture.Add( "----" );
				
			Hashtable localeNames	= new Hashtable();
			Hashtable displayNames	= new Hashtable();
				
			// Work around this issue with the current resource files.
			// Expand this with other languages as resource files should be updated!
			localeNames.Add("de", "0407");
			localeNames.Add("en", "0409");
			localeNames.Add("es", "040A");
			localeNames.Add("fr", "040C");
			localeNames.Add("ja", "0411");
				
			// Each value name under this key is taken as a two-letter code and its data as the
			// locale code; names already in the built-in table are skipped, so the built-ins take
			// priority. The data is later read back with a string cast, so it must be a string
			// value.
			Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey( LANGUAGE_KEY );
			if( key != null && key.GetValueNames() != null )
			{
				string[] strLanguages = key.GetValueNames();
				for(int i=0; i < strLanguages.Length; i++)
				{
					if(localeNames.ContainsKey(strLanguages[i]) == false)
					{
						localeNames.Add(strLanguages[i], key.GetValue(strLanguages[i]));
					}
				}
			}
				
			// Hashtable enumeration does not follow insertion order, so the position of each
			// language after index 0 is unspecified; both loops walk the same unchanged table,
			// which keeps the three lists aligned.
			foreach (string langTemp in localeNames.Keys)
			{
				string name = Globals.LocalizedStrings.LoadResString("PasswordManager_IVQ_", "AvailableLanguage_" + langTemp);
				if(name != null)
					displayNames.Add(langTemp, name);
				else
				{
					// A code with no resource string must be a culture name CultureInfo accepts,
					// otherwise the constructor throws and the type initializer fails.
					CultureInfo culture = new CultureInfo(langTemp);
					displayNames.Add(langTemp, culture.DisplayName );
				}
			}
			foreach (string szTemp in localeNames.Keys)
			{
				m_o2LetterISOLang.Add(szTemp);
				m_oCulture.Add(localeNames[szTemp]);
				m_oDisplayName.Add(displayNames[szTemp]);
			}
		}

		public static string DispStringToFourDigitCode(string szDispString)
		{
			// IndexOf compares with Equals, so the match is exact and case-sensitive; an unknown
			// name gives NONE, while "None" itself gives "----".
			int iPos = m_oDisplayName.IndexOf(szDispString);
			if (iPos < 0)
			{
				return MSAuthLangHelper.NONE;
			}
			else
			{
				return (string )m_oCulture[iPos];
			}
		}

		public static string FourDigitCodeToDispString(string szFourDigit)
		{
			// Inverse of DispStringToFourDigitCode; if two languages shared a locale code, the
			// lower index wins.
			int iPos = m_oCulture.IndexOf(szFourDigit);
			if (iPos < 0)
			{
				return MSAuthLangHelper.NONE;
			}
			else
			{
				return (string )m_oDisplayName[iPos];
			}
		}

		public static string DispStringToTwoLetterCode(string szDispString)
		{
			int iPos = m_oDisplayName.IndexOf(szDispString);
			if (iPos < 0)
			{
				return MSAuthLangHelper.NONE;
			}
			else
			{
				return (string )m_o2LetterISOLang[iPos];
			}
		}

		public static string TwoLetterCodeToDispString(string szTwoLetter)
		{
			// Looking up NONE returns NONE, since index 0 holds it in both lists.
			int iPos = m_o2LetterISOLang.IndexOf(szTwoLetter);
			if (iPos < 0)
			{
				return MSAuthLangHelper.NONE;
			}
			else
			{
				return (string )m_oDisplayName[iPos];
			}
		}
		public static readonly string LANGUAGE_KEY = "SOFTWARE\\Obrotro\\Metaframe Password Manager\\Console\\Languages";
		public static readonly string NONE = "None";

		public static StringCollection AvailableLanguages
		{
			get
			{
				// Leaves out the placeholder row by comparing each display name with NONE.
				if(m_availableLanguages == null)
				{
					m_availableLanguages = new StringCollection();
					for(int i = 0; i < m_oDisplayName.Count; i++)
					{
						string name = (string)m_oDisplayName[i];
						if(name != NONE)
							m_availableLanguages.Add(name);
					}
				}
				return m_availableLanguages;
			}
		}

		public static string DefaultLanguage
		{
			get
			{
				CultureInfo culture = CultureInfo.CurrentCulture;
				// A specific culture such as de-DE is replaced by its parent de before its
				// two-letter code is matched; a language not in the list falls back to the English
				// display string.
				if(!culture.IsNeutralCulture)
					culture = culture.Parent;
				if(m_o2LetterISOLang.Contains(culture.TwoLetterISOLanguageName))
				{
					return TwoLetterCodeToDispString(culture.TwoLetterISOLanguageName);
				}
				else
				{
					return LocalizedString.Load("PasswordManager_IVQ_", "AvailableLanguage_en");
				}
			}
		}

		// Common function to help the UI load the IVQ_A2ConfigObject
		public static IQBA2Configuration GetQBA2Configuration()
		{
			// Any exception from the read is handed to Helper.ProcessGeneralException and null is
			// returned, so callers must check for null.
			IQBA2Configuration QBA2Configuration = null;
			try
			{
				QBA2Manager mgr = new QBA2Manager();
				QBA2Configuration = mgr.Read(ValueData.StoreInfo);
			}
			catch (Exception e)
			{
				Helper.ProcessGeneralException(e);
			}
			return QBA2Configuration;
		}
	}
}
