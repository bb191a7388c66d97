/*
 * Defines the inspection task that shows the content of a question-based authentication object as
 * an embedded view rather than running an action. CreateViewControl builds the view and hands it
 * the extension, the selected objects and this task. Neither Activate overload does any work, and
 * the three-argument overload throws.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.UI.Forms.QuestionBasedAuthentication;


namespace Obrotro.PasswordManager.UI.CmoTypes.QuestionBasedAuthentication
{
	/// <summary>
	/// Task to view the question-based authentication settings.
	/// </summary>
	[Serializable]
    class TaskViewContent : Obrotro.CMI.CmiInterface.ICmiTask2
	{
		public TaskViewContent()
		{
		}

		#region ICmiTask Members

		public string LocalisedName
		{
			get 
			{
				return Obrotro.PasswordManager.UI.Localisation.LocalisedString.Load(
					"PasswordManager_Task_", "View_Content");
			}
		}

		public string LocalisedDescription
		{
			get 
			{
				return Obrotro.PasswordManager.UI.Localisation.LocalisedString.Load(
					"PasswordManager_Task_", "View_Content_Description");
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
			// This is the largest possible int, well above the 100, 60 and 50 used by the other
			// three tasks of this type.
			get { return Int32.MaxValue; }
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
			get { return TaskType.Inspection; }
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
			QuestionBasedAuthenticationCmo cmo = theCmos[0] as QuestionBasedAuthenticationCmo;
			QuestionBasedAuthenticationContentView view = new QuestionBasedAuthenticationContentView();
			// The view gets the extension, the whole selected collection and a reference back to
			// this task; a new view is built on every call rather than cached.
			view.Extension = extension;
			view.Cmos = theCmos;
			view.Task = this;

			return view;
		}

        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos)
        {
            throw new ApplicationException("This method should never be called");
        }

        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos, StringCollection path, ICmiFramework2 framework)
		{
            // Returns null and does nothing; this task's output is the control built by
            // CreateViewControl.
            return null;
        }

		public bool OpensInNewWindows
		{
			get { return false; }
		}

		#endregion
	}
}
