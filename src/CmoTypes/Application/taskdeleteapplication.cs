/*
 * Offers a single-selection menu task that deletes an application node. Activate takes the first
 * selected object as an ApplicationCmo and fills a DeleteCmoForm with a caption, a prompt, the
 * application's name and an ApplicationData built from that name. It shows the form modally with
 * framework.DiscoveryLock as owner, and rediscovers the parent of the given path when the form
 * reports RefreshTree. An EntityNotFoundException is shown by its ExceptionId and also leads to
 * rediscovery of the parent; any other exception goes to Helper.ProcessGeneralException.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Specialized;
using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.UI.Forms;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.CMI.CmiInterface;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;
using Helper = Obrotro.PasswordManager.UI.Helpers.Helper;

namespace Obrotro.PasswordManager.UI.CmoTypes.Application
{
	/// <summary>
	/// Summary description for TaskDeleteApplication.
	/// </summary>
	[Serializable]
	internal class TaskDeleteApplication : ICmiTask2
	{
		public		TaskDeleteApplication()
		{
			
		}


		#region ICmiTask implementation
		public string LocalisedName
		{
			get
			{
				return LocalisedString.Load("PasswordManager_Task_", "Delete_Application");
			}
		}

		public string LocalisedDescription
		{
			get
			{
				return LocalisedString.Load("PasswordManager_Task_", "Delete_Application_Description");
			}
		}

		/// <summary>
		/// Activate reads only theCmos[0], so limiting the task to one selected object stops extra
		/// selected objects from being silently ignored.
		/// </summary>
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
		/// 40 places this task between rename (30) and edit (60) among the application menu tasks
		/// in this document.
		/// </summary>
		public int TaskPriority
		{
			get
			{
				// Application delete task
				return 40;
			}
		}

		public string MenuLocationLocalisedName
		{
			get
			{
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

		/// <summary>
		/// Only the five-argument overload below does the work; a call that reaches this overload
		/// throws an ApplicationException.
		/// </summary>
		public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos)
		{
			throw new ApplicationException("This method should never be called");
		}

		public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos, StringCollection path, ICmiFramework2 framework)
		{
			try
			{
				ApplicationCmo app = theCmos[0] as ApplicationCmo;

				DeleteCmoForm confirmForm = new DeleteCmoForm();
				confirmForm.Text = LocalisedString.Load("PasswordManager_Task_", "Delete_Application_Dialog_Caption");
				confirmForm.DataObject = new ApplicationData(app.Name);
				confirmForm.Prompt = LocalisedString.Load("PasswordManager_Task_", "Delete_Application_Prompt");
				confirmForm.ObjectName = app.Name;

				// The dialog result is not read; only the form's RefreshTree flag, checked
				// afterwards, decides whether the tree is refreshed.
				confirmForm.ShowDialog(framework.DiscoveryLock);

				if (confirmForm.RefreshTree)
				{
					// Rediscovery starts from the parent of the node's path, because the node at
					// path is the one being deleted.
					framework.DiscoverCmoTree(Utility.GetParentPath(path));
				}
			}
			catch (EntityNotFoundException exp)
			{
				Display.Error(exp.ExceptionId);
				// The parent is rediscovered after the error as well, so the tree is read again
				// from the store even though the delete did not finish normally.
				framework.DiscoverCmoTree(Utility.GetParentPath(path));
			}
			catch (Exception ex)
			{
				// Parse the exception to extract the meaning of the error
				Helper.ProcessGeneralException(ex);
			}

			// No follow-up task is handed back; null is returned on success, on cancel and after
			// every handled exception.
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
