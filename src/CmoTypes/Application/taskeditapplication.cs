/*
 * Lets the user edit the properties of a single selected application from a menu item. Activate
 * takes the first selected object as an ApplicationCmo and asks
 * ADTCore.GetEditApplicationPropertyDialog for a dialog bound to ValueData.StoreInfo and the
 * application's name. It then shows that dialog modally. Only an OK result copies the new
 * description onto the node and tells the framework the node is dirty. A missing entity is
 * reported and the parent path rediscovered; other exceptions go to
 * Helper.ProcessGeneralException.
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
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.CMI.CmiInterface;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;
using Helper = Obrotro.PasswordManager.UI.Helpers.Helper;

namespace Obrotro.PasswordManager.UI.CmoTypes.Application
{
	/// <summary>
	/// Summary description for TaskEditApplication.
	/// </summary>
	[Serializable]
	internal class TaskEditApplication : ICmiTask2
	{
		public TaskEditApplication()
		{
			
		}

		#region ICmiTask implementation
		public string LocalisedName
		{
			get
			{
				return LocalisedString.Load("PasswordManager_Task_", "Edit_Application");
			}
		}

		public string LocalisedDescription
		{
			get
			{
				return LocalisedString.Load("PasswordManager_Task_", "Edit_Application_Description");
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
		/// 60 is the highest priority among the application menu tasks shown here (template 20,
		/// rename 30, delete 40).
		/// </summary>
		public int TaskPriority
		{
			get
			{
				//Application edit task					
				return 60;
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

				ApplicationEditingPropertyDialog form = ADTCore.GetEditApplicationPropertyDialog(ValueData.StoreInfo, app.Name);
				// When no dialog is returned, the task ends silently and leaves the node
				// untouched.
				if (null != form)
				{
					// Any result other than OK, such as a cancel, leaves both the ApplicationCmo
					// and the tree as they were.
					if (form.ShowDialog(framework.DiscoveryLock) == DialogResult.OK)
					{
						//write configuration back to CMO
						app.Description = form.ApplicationDescription;
						//notify property changed
						framework.NoteCmoChanged(app, NotificationFlags.NotificationFlagDirty);
					}
				}
			}
			catch (EntityNotFoundException exp)
			{
				Display.Error(exp.ExceptionId);
				// The tree is refreshed from the parent path instead of the node being updated,
				// because the store did not find the application.
				framework.DiscoverCmoTree(Utility.GetParentPath(path));
			}
			catch (Exception ex)
			{
				// Parse the exception to extract the meaning of the error
				Helper.ProcessGeneralException(ex);
			}
			// Null is returned whether the edit was saved, cancelled or failed.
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
