/*
 * Holds six fixed GUID strings under descriptive property names; the private constructor prevents
 * instances, so they are read only through the static properties. Each getter lower-cases its
 * literal on every read, so callers comparing against these values get the lower-case form.
 */
using System;

namespace Obrotro.PasswordManager.UI.Helpers
{
	/// <summary>
	/// Summary description for PasswordManagerWellKnownGuid.
	/// </summary>
	internal class PasswordManagerWellKnownGuid
	{
		private PasswordManagerWellKnownGuid()
		{
		}
		public static string Root
		{
			get
			{
				return "8EEA93D3-C06D-405a-A4AD-D6EF535C53E3".ToLower();
			}
		}
		public static string Deployments
		{
			get
			{
				return "5B4CB718-1933-4305-AF5D-4932639009B1".ToLower();
			}
		}
		public static string Applications
		{
			get
			{
				return "3FED67A0-3E4E-42f6-B7DC-DDF458D365E6".ToLower();
			}
		}
		public static string Policies
		{
			get
			{
				return "3DCC6886-03DB-47a7-B134-4DAF3D304AB5".ToLower();
			}
		}
		public static string IdentityVerificationFolder
		{
			get
			{
				return "AA24CCCA-F9FB-4322-B068-6D88CFD6A70B".ToLower();
			}
		}
		public static string QuestionBasedAuthentication
		{
			get
			{
				return "B5D11FE6-A273-4911-A1FF-E3C8EB183B49".ToLower();
			}
		}
	}
}
