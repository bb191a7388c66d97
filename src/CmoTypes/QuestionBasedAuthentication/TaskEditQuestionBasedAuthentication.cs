/*
 * Defines the edit action for question-based authentication settings. It opens a modal dialog and,
 * when the user confirms, tells the framework that the selected object was modified. It supplies
 * no icons, view control or search, and it allows a single selection only.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.UI.Forms.QuestionBasedAuthentication;
using Obrotro.PasswordManager.UI.Localisation;

namespace Obrotro.PasswordManager.UI.CmoTypes.QuestionBasedAuthentication
{
	/// <summary>
	/// Task to edit the question-based authentication settings.
	/// </summary>
	[Serializable]
    class TaskEditQuestionBasedAuthentication : Obrotro.CMI.CmiInterface.ICmiTask2
	{
		public TaskEditQuestionBasedAuthentication()
		{
		}

		#region ICmiTask Members

		public string LocalisedName
		{
			get 
			{
				return Obrotro.PasswordManager.UI.Localisation.LocalisedString.Load(
					"PasswordManager_Task_", "Edit_QuestionBasedAuthentication");
			}
		}

		public string LocalisedDescription
		{
			get 
			{
				return Obrotro.PasswordManager.UI.Localisation.LocalisedString.Load(
					"PasswordManager_Task_", "Edit_QuestionBasedAuthentication_Description");
			}
		}

		public bool MultiSelectAllowed
		{
			get { return false; }
		}

		public Image SmallIcon
		{ 
			// Size must be 16x16
			get { return null; }
		}

		public Image LargeIcon
		{
			// Size must be 32x32
			get { return null; }
		}

		public bool CommonTask
		{
			get { return true; }
		}

		public int TaskPriority
		{
			get { return 60; }
		}

		public string MenuLocationLocalisedName
		{
			get 
			{
				return string.Empty;
			}
		}

		public TaskType TaskType
		{
			get { return TaskType.Action; } 
		}

		public ICannedSearch SearchQuery
		{
			get { return null; }
		}

		public object SearchOperand
		{
			get { return null; }
		}

        public string MMCNewMenuName
        {
            get { return null; }
        }

		public UserControl CreateViewControl(ICmiExtension extension, CollectionOfICmo theCmos)
		{
			return null;
		}

        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos)
        {
            // Calling this overload always throws an ApplicationException; the edit work is done
            // only by the five-argument overload below.
            throw new ApplicationException("This method should never be called");
        }

        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos, StringCollection path, ICmiFramework2 framework)
		{
			EditQuestionBasedAuthenticationPropertyDialog dialog = new EditQuestionBasedAuthenticationPropertyDialog();
			// Cancel, or any result other than OK, sends no notice to the framework, so nothing is
			// marked as changed.
			if (DialogResult.OK == dialog.ShowDialog())
			{
				// Only the first selected object is used, matching MultiSelectAllowed being false;
				// the as-cast yields null if that object is of another type.
				QuestionBasedAuthenticationCmo cmo = theCmos[0] as QuestionBasedAuthenticationCmo;
				// The change notice is sent only after the dialog closes with OK; the dialog is
				// constructed without the object or the framework.
				framework.NoteCmoChanged(cmo, NotificationFlags.Modified);
			}
		    // Returns null on every path, so no follow-on task is handed back.
		    return null;
		}

		public bool OpensInNewWindows
		{
			get { return false; }
		}

		#endregion
	}
}
