/*
 * Menu task on the deployment folder that deletes all stored user data for a user picked at run
 * time, not one taken from the tree selection. Activate opens MSObjectPicker to choose a user and
 * resolves that user's ADLocation path to an IUserLocation. It checks that data exists for that
 * location and asks for confirmation before calling DeleteAllUserData. Each kind of failure maps
 * to its own message key, and the finally block resets the wait cursor on every exit.
 */
using System;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.SyncPointClient.Exceptions;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.Admin.Utilities.Validations;
using Obrotro.WinFormsControls.Forms;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;
using Helper = Obrotro.PasswordManager.UI.Helpers.Helper;

namespace Obrotro.PasswordManager.UI.CmoTypes.DeploymentFolder
{
	/// <summary>
	/// Summary description for TaskDeleteUserCredentials.
	/// </summary>
	[Serializable]
	internal class TaskDeleteUserCredentials : ICmiTask2
	{
		public TaskDeleteUserCredentials()
		{
			
		}

		#region ICmiTask implementation
		public string LocalisedName
		{
			get
			{
				return LocalisedString.Load("PasswordManager_Task_", "Delete_UserCredentials");
			}
		}

		public string LocalisedDescription
		{
			get
			{
				return LocalisedString.Load("PasswordManager_Task_", "Delete_UserCredentials_Description");
			}
		}

		public bool MultiSelectAllowed
		{
			get
			{
				return false;
			}
		}

		public System.Drawing.Image SmallIcon
		{
			get
			{
				return null;
			}
		}

		public System.Drawing.Image LargeIcon
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Returns false, whereas every application task in this document returns true.
		/// </summary>
		public bool CommonTask
		{
			get
			{
				return false;
			}
		}

		public int TaskPriority
		{
			get
			{
				// 200 is above every application task priority here except the view task's
				// Int32.MaxValue.
				return 200;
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

		/// <summary>
		/// Unlike the application tasks, this overload returns null instead of throwing.
		/// </summary>
		public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos)
		{
			// Not used
			return null;
		}

		public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos, System.Collections.Specialized.StringCollection path, ICmiFramework2 framework)
		{

			// Both managers are created before the try and are used only inside it.
			UserLocationManager locMgr = new UserLocationManager();
			UserDataManager udMgr = new UserDataManager();

			try
			{
							
					MSObjectPicker ObjSelector = new MSObjectPicker();
					// A null user ends the task without any message, and the finally block still
					// resets the cursor on that early return.
					User user = ObjSelector.SelectUser(ValueData.StoreInfo, IntPtr.Zero);
					if(null == user)
					{	
						return null;
					}

					try
					{
						// The wait cursor covers the store lookups. It is set back to Default
						// before the confirmation prompt, so the user does not see a busy cursor
						// while answering.
						Cursor.Current = Cursors.WaitCursor;

						IUserLocation loc = locMgr.ReadUserByLocationPath(ValueData.StoreInfo, user.ADLocation.PathName);

						if(udMgr.UserDataExists(ValueData.StoreInfo, loc))
						{
							Cursor.Current = Cursors.Default;
							// Only a Yes answer deletes anything; any other result returns without
							// deleting and without a further message.
							if(CtxButton.Yes == Display.Warning("Delete_UserData_Prompt", CtxButton.Yes | CtxButton.No, CtxButton.No))
							{
								udMgr.DeleteAllUserData(ValueData.StoreInfo, loc);
								// The success notice goes through Display.Warning, the same call
								// used for the prompt, with a different key.
								Display.Warning("Delete_UserData_Deleted");
							}
						}
						else
						{
							// Also reached when the location resolves but holds no user data,
							// which gives the same key as the ArgumentOutOfRangeException case
							// below.
							Display.Error("Delete_UserData_DoesNotExist");
						}
					}
					catch (ArgumentOutOfRangeException)
					{
						// An ArgumentOutOfRangeException thrown by the lookup is treated the same
						// as no data existing and gets the same message key.
						Display.Error("Delete_UserData_DoesNotExist");
					}
			}
			catch (ValidationException vex)
			{
				IValidationIssue issue = vex.FirstValidationIssue;
				// The message key joins the first issue's Target and Code; for example, a Target
				// of "User" and a Code of "Missing" give "UserMissing". Any later issues are not
				// shown.
				Display.Error(issue.Target+issue.Code);
			}
			catch (SPInvalidRefException)
			{
				// We have no idea what domain this user item is from so presume bogus user.
				Display.Error("InvalidUser");
			}
			catch (SPLocationNotFoundException)
			{
				// We have no idea what domain this user item is from so presume bogus user.
				Display.Error("InvalidUser");
			}
			catch (Exception ex)
			{
				Helper.ProcessGeneralException(ex);
			}
			finally
			{
				// Resetting here covers the early return after a cancelled pick and every
				// exception path, including exceptions thrown after the cursor was set to wait.
				Cursor.Current = Cursors.Default;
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
