/*
 * Carries the export wizard's choices: five flags for which kinds of data to include, the target
 * file name, and an operation kind that is fixed when the object is created. The selection page
 * builds a fresh instance and sets the flags, then the location page stores the file name, so
 * FileName stays null until that page passes validation on Next.
 */
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.UI;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.UI.Helpers;

namespace Obrotro.PasswordManager.UI.Forms.DataTransportationWizard
{
	internal class DataContainer
	{
		private bool applications = false;
		private bool appTemplates = false;
		private bool policies = false;
		private bool securityQuestions = false;
		private bool securityGroups = false;
		private string fileName = null;

		private OperationType operation = OperationType.None;

		public DataContainer( OperationType operation )
		{
			this.operation = operation;
		}

		public bool Applications
		{
			get { return applications; }
			set { applications = value; }
		}

		public bool AppTemplates
		{
			get { return appTemplates; }
			set { appTemplates = value; }
		}

		public bool Policies
		{
			get { return policies; }
			set { policies = value; }
		}

		/// <summary>
		/// The selection page sets this and SecurityGroups from one checkbox, so the two are always
		/// true or false together.
		/// </summary>
		public bool SecurityQuestions
		{
			get { return securityQuestions; }
			set { securityQuestions = value; }
		}

		public bool SecurityGroups
		{
			get { return securityGroups; }
			set { securityGroups = value; }
		}

		public string FileName
		{
			get { return fileName; }
			set { fileName = value; }
		}

		public OperationType Operation
		{
			get { return operation; }
		}
	}
}
