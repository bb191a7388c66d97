/*
 * Lets the user save one selected application as a template. Activate reads the application's name
 * from the first selected object, passes it to SaveApplicationAsTemplateForm and shows that form
 * modally with framework.DiscoveryLock as owner. Nothing is read back from the form, and the tree
 * is not refreshed afterwards. If the entity is missing, its ExceptionId is shown and the parent
 * path rediscovered; other exceptions go to Helper.ProcessGeneralException.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Specialized;
using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.CMI.CmiInterface;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;
using Helper = Obrotro.PasswordManager.UI.Helpers.Helper;

namespace Obrotro.PasswordManager.UI.CmoTypes.Application
{
	/// <summary>
	/// Summary description for TaskSaveAsTemplate.
	/// </summary>
	[Serializable]
	internal class TaskSaveAsTemplate : ICmiTask2
	{
		public TaskSaveAsTemplate()
		{
			
		}

		#region ICmiTask implementation
		public string LocalisedName
		{
			get
			{
				return LocalisedString.Load("PasswordManager_Task_", "Save_As_Template");
			}
		}

		public string LocalisedDescription
		{
			get
			{
				return LocalisedString.Load("PasswordManager_Task_", "Save_As_Template_Description");
			}
		}

		public bool MultiSelectAllowed
		{
			get
			{
				return false;
			}
		}

		public Image SmallIcon
		{
			get
			{
				return null;
			}
		}

		public Image LargeIcon
		{
			get
			{
				return null;
			}
		}

		public bool CommonTask
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// 20 is the lowest priority among the application menu tasks in this document.
		/// </summary>
		public int TaskPriority
		{
			get
			{
				return 20;
			}
		}

		public string MenuLocationLocalisedName
		{
			get
			{
				// No special menu requirements
				return "";
			}
		}

		public TaskType TaskType
		{
			get
			{
				return TaskType.TaskTypeMenuItem;
			}
		}

		public ICannedSearch SearchQuery
		{
			get
			{
				// Not used
				return null;
			}
		}

		public Object SearchOperand
		{
			get
			{
				// Not used
				return null;
			}
		}

		public string MMCNewMenuName
		{
			get
			{
				// Not used
				return null;
			}
		}

		public UserControl CreateViewControl(ICmiExtension extension, CollectionOfICmo theCmos)
		{
			// Not used
			return null;
		}

		public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos)
		{
			// Only the five-argument overload does the work; reaching this one throws an
			// ApplicationException.
			throw new ApplicationException("This method should never be called");
		}

		public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos, StringCollection path, ICmiFramework2 framework)
		{
			try
			{			
				ApplicationCmo app = theCmos[0] as ApplicationCmo;

				//Save as template
				Admin.CommonUI.SaveApplicationAsTemplateForm dlg = new Admin.CommonUI.SaveApplicationAsTemplateForm(app.Name);
				// The dialog's outcome is not examined, so the tree stays as it is whatever the
				// user chooses in the form.
				dlg.ShowDialog(framework.DiscoveryLock);
			}
			catch (EntityNotFoundException exp)
			{
				Display.Error(exp.ExceptionId);
				// The missing-entity case is the only path in this task that refreshes the tree,
				// by rediscovering from the parent of the node's path.
				framework.DiscoverCmoTree(Utility.GetParentPath(path));
			}
			catch (Exception ex)
			{
				// Parse the exception to extract the meaning of the error
				Helper.ProcessGeneralException(ex);
			}

			// Null is returned after the dialog closes and after every handled exception.
			return null;
		}

		public bool OpensInNewWindows
		{
			get
			{
				return false;
			}
		}
		#endregion
	}
}
