/*
 * Wraps an AppDefinitionsType so that a control showing it through ToString displays a localised
 * label instead of the raw value.
 */
using System.Windows.Forms;
using System.Xml.XPath;
using Obrotro.PasswordManager.Admin.Entities;

namespace Obrotro.PasswordManager.UI.Helpers
{
	/// <summary>
	/// Summary description for ClientSideAppDefinitions.
	/// </summary>
	internal class ClientSideAppDefinitions
	{
		private AppDefinitionsType m_type;

		public ClientSideAppDefinitions(AppDefinitionsType type)
		{
			m_type = type;
		}

		public AppDefinitionsType AppDefType
		{
			get { return m_type; }
			set { m_type = value; }
		}

		public override string ToString()
		{
			// The resource id is ClientSideAppDefinitions_ followed by the value's string form, so
			// each distinct value needs its own matching resource entry.
			return Obrotro.PasswordManager.UI.Localisation.LocalisedString.Load("PasswordManager_Type_", "ClientSideAppDefinitions_" + m_type);
		}
	}
}
