/*
 * Resets the question-based authentication registration of every user after the administrator
 * confirms a warning. Activate asks for confirmation, then passes Process as a delegate to a modal
 * progress form, which supplies the progress callback. Process records its outcome in
 * m_taskStatus. Activate reads that field after the form closes to decide whether to show the
 * completion message. Any exception raised in Activate itself goes to the general exception
 * handler.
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
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.UI.Localisation;



namespace Obrotro.PasswordManager.UI.CmoTypes.QuestionBasedAuthentication
{
	/// <summary>
	/// Task to reset the question-based authentication registration of all users.
	/// </summary>
	[Serializable]
	class TaskResetAllUsers : Obrotro.CMI.CmiInterface.ICmiTask2
	{
        /// <summary>
        /// Holds the outcome written by Process and read by Activate. It is set only at
        /// construction, so a later activation sees the previous run's value until Process assigns
        /// it again.
        /// </summary>
        private Obrotro.PasswordManager.Admin.CommonUI.Data.ValueData.TaskStatus m_taskStatus =
																							Obrotro.PasswordManager.Admin.CommonUI.Data.ValueData.TaskStatus.Failure;

		public TaskResetAllUsers()
		{
		}

		#region ICmiTask Members

		public string LocalisedName
		{
			get 
			{
				return Obrotro.PasswordManager.UI.Localisation.LocalisedString.Load(
					"PasswordManager_Task_", "Reset_All_Users");
			}
		}

		public string LocalisedDescription
		{
			get 
			{
				return Obrotro.PasswordManager.UI.Localisation.LocalisedString.Load(
					"PasswordManager_Task_", "Reset_All_Users_Description");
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
			get { return 50; }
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
				// Only a Yes answer goes on to the reset; any other answer skips it and returns
				// null.
				if (CtxButton.Yes == Display.Warning(
					"Reset_All_Users_Prompt", CtxButton.YesNo, CtxButton.No))
				{
					// Process is wrapped in a ProcessWithProgress delegate for the form to run,
					// and ShowDialog blocks until the form closes.
					ShowProgressStatusForm TaskProgress = new ShowProgressStatusForm(
							new ProcessWithProgress(Process));

					TaskProgress.ShowDialog();
					// Only Success shows the confirmation; Failure and NotExecuted end quietly,
					// because Process has already routed its errors through the general handler.
					if (Obrotro.PasswordManager.Admin.CommonUI.Data.ValueData.TaskStatus.Success == m_taskStatus)
					{
						// Notify the user that the operation succeeded
						Display.Information("Reset_All_Users_Complete");
					}
				}
			}
			catch (Exception ex)
			{

				// Covers failures outside Process, such as in the prompt or while building the
				// form.
				Obrotro.PasswordManager.Admin.CommonUI.Helpers.Helper.ProcessGeneralException(ex);
			}
            return null;
		}

		public bool OpensInNewWindows
		{
			get { return false; }
		}

		#endregion

		//----------------------------------------------------------------------------------------------------------
		#region Control
		//
		private void Process(Obrotro.PasswordManager.Admin.BusinessLayer.UpdateProgress updateProgress)
		{
			try
			{
				Obrotro.PasswordManager.Admin.BusinessLayer.QBA2Manager manager = new QBA2Manager();
				if (manager != null)
				{
					// Works on the store given by the shared StoreInfo and reports through the
					// form's updater; Success is recorded only if this call returns normally.
					manager.ResetAllUsersRegistration(Obrotro.PasswordManager.Admin.CommonUI.Data.ValueData.StoreInfo, updateProgress);
					m_taskStatus = Obrotro.PasswordManager.Admin.CommonUI.Data.ValueData.TaskStatus.Success;
				}
			}
            catch (Exception e)
            {
                // The handler's return value decides the recorded status: noPropagate maps to
                // NotExecuted and every other action maps to Success.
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
		#endregion
	}
}
