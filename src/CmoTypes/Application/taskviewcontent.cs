/*
 * Supplies the default action for an application node by building an ApplicationContentView
 * instead of doing work in Activate. CreateViewControl links the view to the extension, the
 * selected objects and this task. It then reads the application from ValueData.StoreInfo by name,
 * falls back to a lookup by Guid when the name is not found, and hands the application's Pages to
 * the view. Errors are shown or passed to Helper.ProcessGeneralException. The view is still
 * returned in that case, without pages set.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Specialized;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.BusinessLayer;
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
	/// Summary description for TaskViewContent.
	/// </summary>
	[Serializable]
	internal class TaskViewContent : ICmiTask2
	{
		public TaskViewContent()
		{
			
		}

		#region ICmiTask implementation
		public string LocalisedName
		{
			get
			{
				return LocalisedString.Load("PasswordManager_Task_", "View_Content");
			}
		}

		public string LocalisedDescription
		{
			get
			{
				return LocalisedString.Load("PasswordManager_Task_", "View_Content_Description");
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
		/// Int32.MaxValue cannot be exceeded by any other int priority, so no other task can rank
		/// above this one.
		/// </summary>
		public int TaskPriority
		{
			get
			{
				// Highest priority = always first in the list of tasks
				return Int32.MaxValue;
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

		/// <summary>
		/// This is the only task in this document that is a default action; all the others are menu
		/// items.
		/// </summary>
		public TaskType TaskType
		{
			get
			{
				return TaskType.TaskTypeDefaultAction;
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
			// The view is created before the try so that there is an object to return even when
			// loading the application fails.
			ApplicationContentView appContentView = new ApplicationContentView();
			
			try
			{
				// need to refresh data 
				ApplicationCmo app = theCmos[0] as ApplicationCmo;
				appContentView.Extension = extension;
				appContentView.Cmos = theCmos;
				appContentView.Task = this;
				ApplicationManager appManager = new ApplicationManager();
				Admin.Entities.IApplication tempApplication = null;
				
				try
				{
					// The lookup by name comes first; if it raises EntityNotFoundException,
					// control falls through to the Guid lookup instead of the outer handler.
					tempApplication = appManager.ReadApplicationByName(ValueData.StoreInfo, app.Name, false);
				}
				catch (EntityNotFoundException)
				{
					// If the Guid lookup also fails, its EntityNotFoundException reaches the outer
					// handler, which shows the error and leaves Pages unset.
					tempApplication = appManager.ReadApplicationByGuid(ValueData.StoreInfo, app.Guid, false);
				}

				// Only Pages is taken from the loaded application. A failure before this line
				// leaves the view with Extension, Cmos and Task set but no pages.
				appContentView.Pages = tempApplication.Pages;
			}
			catch (EntityNotFoundException exp)
			{
				Display.Error(exp.ExceptionId);
			}
			catch (Exception ex)
			{		
				// Parse the exception to extract the meaning of the error
				Helper.ProcessGeneralException(ex);
			}

			return appContentView;
		}

		public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos)
		{
			throw new ApplicationException("This method should never be called");
		}

		public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos, StringCollection path, ICmiFramework2 framework)
		{
			// Nothing to do since the control is the container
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
