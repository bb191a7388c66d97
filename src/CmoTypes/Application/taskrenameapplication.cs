/*
 * Renames a single selected application through a RenameCmoForm. Activate seeds the form with the
 * current name and an ApplicationData for that name, then shows it modally. If the form sets
 * RefreshTree, Activate rediscovers the parent path and then calls app.RenameCmo with the path,
 * the framework and the name left in the form. A missing entity is shown by its ExceptionId and
 * followed by a parent rediscovery. Other exceptions go to Helper.ProcessGeneralException, and
 * null is returned in every case.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Specialized;
using Obrotro.PasswordManager.Admin.BusinessLayerClient;
using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.UI.Forms;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.CMI.CmiInterface;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;
using Helper = Obrotro.PasswordManager.UI.Helpers.Helper;

namespace Obrotro.PasswordManager.UI.CmoTypes.Application
{
	/// <summary>
	/// Summary description for TaskRenameApplication.
	/// </summary>
	[Serializable]
	internal class TaskRenameApplication : ICmiTask2
	{
		public TaskRenameApplication()
		{
			
		}

		#region ICmiTask implementation
		public string LocalisedName
		{
			get
			{
				return LocalisedString.Load("PasswordManager_Task_", "Rename_Application");
			}
		}

		public string LocalisedDescription
		{
			get
			{
				return LocalisedString.Load("PasswordManager_Task_", "Rename_Application_Description");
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
		/// 30 ranks rename below delete (40) and edit (60) but above save as template (20).
		/// </summary>
		public int TaskPriority
		{
			get
			{
				//Application rename task
				return 30;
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

				RenameCmoForm dlgRename = new RenameCmoForm();
				dlgRename.Text = LocalisedString.Load("PasswordManager_Task_", "Rename_Application_Dialog_Caption");
				// NewName is both the starting value shown and the property read back later, so an
				// unchanged form passes the current name to RenameCmo.
				dlgRename.NewName = app.Name;
				dlgRename.DataObject = new ApplicationData(app.Name);
				dlgRename.ShowDialog(framework.DiscoveryLock);

				// The dialog result is ignored; the RefreshTree flag alone decides whether the
				// rename is carried into the tree.
				if (dlgRename.RefreshTree)
				{
					// Discover the tree path
					framework.DiscoverCmoTree(Utility.GetParentPath(path));
					// RenameCmo runs only after the parent has been rediscovered, and it uses the
					// original path passed in together with the name read back from the form.
					app.RenameCmo(path, framework, dlgRename.NewName);
				}
			}
			catch (EntityNotFoundException exp)
			{
				Display.Error(exp.ExceptionId);
				// After the error is shown, the parent is rediscovered so the tree is read again
				// from the store.
				framework.DiscoverCmoTree(Utility.GetParentPath(path));
			}
			catch (Exception ex)
			{
				// Parse the exception to extract the meaning of the error
				Helper.ProcessGeneralException(ex);
			}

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
