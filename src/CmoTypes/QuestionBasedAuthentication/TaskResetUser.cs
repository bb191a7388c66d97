/*
 * Resets the question-based authentication registration of one user picked by the administrator.
 * Activate opens a user picker and finds the stored user by its directory path. It then checks
 * that the user is enrolled, asks for confirmation and runs Process in a modal progress form. The
 * user and the manager are kept in fields because Process receives only a progress callback, and
 * m_taskStatus carries Process's outcome back to Activate. A wait cursor covers the lookup and is
 * restored in finally on every exit path.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

using Obrotro.CMI.CmiInterface;

using Obrotro.WinFormsControls.Forms;	// CtxForm

using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.SyncPointClient.Exceptions;
using Obrotro.PasswordManager.UI.Localisation;		// LocalisedString


namespace Obrotro.PasswordManager.UI.CmoTypes.QuestionBasedAuthentication
{
	/// <summary>
	/// Task to reset the question-based authentication registration of a selected user.
	/// </summary>
	[Serializable]
    class TaskResetUser : Obrotro.CMI.CmiInterface.ICmiTask2
	{
        /// <summary>
        /// Set by Activate just before the progress form runs; Process does nothing while either
        /// this field or m_user is null.
        /// </summary>
        private Obrotro.PasswordManager.Admin.BusinessLayer.QBA2Manager m_qba2Manager = null;
        private Obrotro.PasswordManager.Admin.Entities.IUserLocation m_user = null;
        /// <summary>
        /// Starts as Failure and is not reset between activations, so after a success it keeps that
        /// value until Process assigns it again.
        /// </summary>
        private Obrotro.PasswordManager.Admin.CommonUI.Data.ValueData.TaskStatus m_taskStatus =
																							Obrotro.PasswordManager.Admin.CommonUI.Data.ValueData.TaskStatus.Failure;
		
		public TaskResetUser()
		{
		}

		#region ICmiTask Members

		public string LocalisedName
		{
			get 
			{
				return Obrotro.PasswordManager.UI.Localisation.LocalisedString.Load(
					"PasswordManager_Task_", "Reset_User");
			}
		}

		public string LocalisedDescription
		{
			get 
			{
				return Obrotro.PasswordManager.UI.Localisation.LocalisedString.Load(
					"PasswordManager_Task_", "Reset_User_Description");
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
			get { return false; }
		}

		public int TaskPriority
		{
			get { return 100; }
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
            return null;
        }

        public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos, StringCollection path, ICmiFramework2 framework)
		{
			try
			{
				Obrotro.PasswordManager.UI.Helpers.MSObjectPicker msobjectPicker =
					new Obrotro.PasswordManager.UI.Helpers.MSObjectPicker();
				Obrotro.PasswordManager.UI.Helpers.User selectedUser = null;

				// A null result means no user was picked, and the task ends before any lookup is
				// made.
				selectedUser = msobjectPicker.SelectUser(
					Obrotro.PasswordManager.Admin.CommonUI.Data.ValueData.StoreInfo, IntPtr.Zero);
 
				if (selectedUser == null)
				{
					return null;
				}

				// Set cursor to hour glass
				Cursor.Current = Cursors.WaitCursor;

				Obrotro.PasswordManager.Admin.BusinessLayer.UserLocationManager userLocationManager =
					new UserLocationManager();
				m_user = null;

				// If this lookup throws one of the three exception types checked in the catch
				// below, the administrator sees the InvalidUser error instead of the general
				// handler's output.
				m_user = userLocationManager.ReadUserByLocationPath(
					Obrotro.PasswordManager.Admin.CommonUI.Data.ValueData.StoreInfo, selectedUser.ADLocation.PathName);

				m_qba2Manager = new QBA2Manager();

				bool enrolled = m_qba2Manager.IsUserEnrolled(
					Obrotro.PasswordManager.Admin.CommonUI.Data.ValueData.StoreInfo, m_user);

				// An unenrolled user gets a warning and no reset; an enrolled user still needs a
				// Yes to the confirmation.
				if (enrolled)
				{
					if (CtxButton.Yes == Obrotro.PasswordManager.Admin.CommonUI.Helpers.Display.Warning(
						"Reset_SecurityQuestions_Prompt", CtxButton.YesNo, CtxButton.No))
					{
						ShowProgressStatusForm TaskProgress = new ShowProgressStatusForm(
								new Obrotro.PasswordManager.Admin.CommonUI.ProcessWithProgress(Process));
						TaskProgress.ShowDialog();
						// Any status but Success ends quietly, because the handler inside Process
						// has already reported the error.
						if (Obrotro.PasswordManager.Admin.CommonUI.Data.ValueData.TaskStatus.Success != m_taskStatus)
						{
							return null;
						}
						Obrotro.PasswordManager.Admin.CommonUI.Helpers.Display.Information("Reset_SecurityQuestions_Deleted");
					}
					else
					{
						// Cancel
						return null;
					}
				}
				else
				{
					Obrotro.PasswordManager.Admin.CommonUI.Helpers.Display.Warning(
						"Reset_SecurityQuestions_DoesNotExist");
					return null;
				}
			}
			catch (Exception e)
			{
				// These three exception types all map to one InvalidUser error; every other
				// exception goes to the general handler.
				if ( (e is SPInvalidRefException) || (e is SPLocationNotFoundException) || (e is ArgumentOutOfRangeException) )
				{
					Obrotro.PasswordManager.Admin.CommonUI.Helpers.Display.Error("InvalidUser");
				} 
				else
				{
					Obrotro.PasswordManager.Admin.CommonUI.Helpers.Helper.ProcessGeneralException(e);
				}
			
			}
			finally
			{
				// Set cursor to default
				Cursor.Current = Cursors.Default;
			}
            return null;
		}

		void Process(Obrotro.PasswordManager.Admin.BusinessLayer.UpdateProgress updateProgress)
		{
			try
			{
				if ( (null != m_qba2Manager) && (null != m_user) )
				{
					// Uses the user and manager stored by Activate together with the shared
					// StoreInfo; Success is recorded only when the call returns normally.
					m_qba2Manager.ResetUserRegistration(
						Obrotro.PasswordManager.Admin.CommonUI.Data.ValueData.StoreInfo, m_user, updateProgress);
					m_taskStatus = Obrotro.PasswordManager.Admin.CommonUI.Data.ValueData.TaskStatus.Success;
				}
			}
            catch (Exception e)
            {
                // As in the all-users reset, noPropagate from the handler records NotExecuted, and
                // any other action records Success.
                if (Obrotro.PasswordManager.Admin.CommonUI.Helpers.Helper.ProcessGeneralException(e)
						!= Obrotro.PasswordManager.Admin.CommonUI.Helpers.Helper.DisplayAction.noPropagate)
                {
                    m_taskStatus = Obrotro.PasswordManager.Admin.CommonUI.Data.ValueData.TaskStatus.Success;
                } 
				else
				{
					m_taskStatus = Obrotro.PasswordManager.Admin.CommonUI.Data.ValueData.TaskStatus.NotExecuted;
				}
			}
		}

		public bool OpensInNewWindows
		{
			get { return false; }
		}

		#endregion
	}
}
