namespace Obrotro.PasswordManager.UI.CmoTypes.Deployment
{
	using System;
	using System.Collections.Specialized;
	using System.Windows.Forms;

	using Obrotro.CMI.CmiInterface;

	using Obrotro.PasswordManager.UI.Forms;
	using Obrotro.PasswordManager.UI.Localisation;
	using Obrotro.PasswordManager.UI.Helpers;
	using Obrotro.PasswordManager.UI.DataObject;
	using Obrotro.PasswordManager.Admin.Entities.Exceptions;
	using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
	using Display = Obrotro.PasswordManager.UI.Helpers.Display;
	using Helper = Obrotro.PasswordManager.UI.Helpers.Helper;

	/// <summary>
	/// This class represents a task to delete a deployment
	/// </summary>
	[Serializable]
	class TaskDeleteDeployment : ICmiTask2
	{
		///<summary>Constructor</summary>
		public TaskDeleteDeployment()
		{
		}

		/// <summary>
		/// A localized, human readable name for the task.  This should be written
		/// as a sentence.  For example, "Rename workstation."
		/// </summary>
		public string LocalisedName
		{
			get
			{
				return LocalisedString.Load("PasswordManager_Task_", "Delete_Deployment");
			}
		}

		/// <summary>
		/// A longer, localized description of the nature of the task.  For example:
		/// "Enter a new name for the workstation."
		/// </summary>
		public string LocalisedDescription
		{
			get
			{
				return LocalisedString.Load("PasswordManager_Task_", "Delete_Deployment_Description");
			}
		}

		/// <summary>
		/// A boolean that indicates whether the task can take multiple CMOs as selected in the
		/// tree view(true) or if only the first CMO in the selection should be passed
		/// (false).  If true, theCmos will contain all CMOs that were selected on the tree view.
		/// </summary>
		public bool MultiSelectAllowed
		{
			get
			{
				return false;	//false, because this runs on just one of the selected CMOs
			}
		}

		/// <summary>
		/// The small icon that is to appear in the detail pane when this node is selected
		/// </summary>
		public System.Drawing.Image SmallIcon
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// The large icon that appears in the task list
		/// </summary>
		public System.Drawing.Image LargeIcon
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Boolean indicates the task is a common task
		/// </summary>
		public bool CommonTask
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Delete should appear after the other types of task, order is determined by priority, descending
		/// </summary>
		public int TaskPriority
		{
			get
			{
				// Task lists sort by this value in descending order. The deployment tasks use 70
				// for Edit, 60 for New application group, 50 for Move, 40 for Delete, 20 for
				// Generate and Import, and 10 for Properties, so changing 40 moves Delete among
				// them.
				return 40;
			}
		}

		/// <summary>
		/// The location that we want to appear in the right hand column in the detail view
		/// </summary>
		/// <remarks>This is only ever displayed for the user when the task is a common task.</remarks>
		public string MenuLocationLocalisedName
		{
			get
			{
				return "";
			}
		}

		/// <summary>
		/// The task type, which should be one of the defined values in TaskType
		/// </summary>
		public TaskType TaskType
		{
			get
			{
				return TaskType.Action;
			}
		}

		/// <summary>
		/// If this task is attached to a search, this should return an ICannedSearch interface that
		/// implements a search.  This may return null if there is no canned search.  This is in addition
		/// to being abled to return a parameter to be added to the search and a search to use when selected.
		/// </summary>
		public ICannedSearch SearchQuery
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// A bit of data about to be passed to a dynamic search generator.  This is used to localise
		/// searches and allow for parameterised searches to be created.
		/// </summary>
		public object SearchOperand
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// While the position of the menu must be defined in the method createMenu,
		/// the wording of this name is instead pulled from the extension using this
		/// method.  A return value of null or the empty string "" indicates that
		/// this task does not appear in the MMC's New Task menu.
		/// </summary>
		public string MMCNewMenuName
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// If the task's TaskType is TaskType.Navigation or TaskType.Attributes, then this
		/// method will be called to create a viewer control that is hosted in the content
		/// pane.
		/// </summary>
		/// <param name="extension">The extension interface that is used to do work of
		/// the extension.</param>
		/// <param name="theCmos">The selected CMOs, which is to say, the CMOS
		/// that were selected in the tree view when the user browsed to this task.</param>
		/// <returns>A UserControl to use to view the tree, which will be placed in the content control.
		/// Return null if there is no control to be displayed.</returns>
		public UserControl CreateViewControl(ICmiExtension extension, CollectionOfICmo theCmos)
		{
			return null;
		}

		/// <summary>
		/// Sent when the task is activated.  If the task is a simple action type task, or
		/// it kicks off a wizard (or some process that keeps running after the method returns),
		/// then all of the work should be done here and the method should return null without
		/// doing anything else.  If performing the task creates a control that will stay in
		/// the content pane, then that control should be created here and returned.
		/// </summary>
		/// <param name="context">An object that identifies the context in which the extension is running</param>
		/// <param name="extension">The extension interface that is used to do work of
		/// the extension.</param>
		/// <param name="theCmos">The CMOs the user has selected that the task is to act upon.</param>
		/// <returns>Null if the task completes (or starts a process that completes without
		/// further user interaction) within this call or the a user control that is to
		/// be displayed in the results pane.</returns>
		/// <exception cref="Obrotro.CMI.CmiInterface.SelectionsNotActivatableException">This
		/// exception must be thrown by any task that cannot start because the selection
		/// is not valid for the task in question.
		public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos)
		{
			// The host calls the five-argument overload whenever a task defines it, so this one is
			// not expected to run. Throwing makes any unexpected call surface at once rather than
			// silently doing nothing.
			throw new ApplicationException("This method should never be called");
		}

		/// <summary>
		/// This method is a version of the Activate that takes the path and the framework interface.
		/// This version of the Activate method is called when the node (the ICmiTask) has this
		/// method defined and that method is not null.  The equivalent method without this
		/// extended parameter list is not called in this case at all.
		/// </summary>
		/// <param name="context">An object that identifies where the task is being activated</param>
		/// <param name="extension">An interface to the extension</param>
		/// <param name="theCmos">The currently selected CMOs</param>
		/// <param name="path">The path to the CMO that is on-screen right now</param>
		/// <param name="framework">The ICmiFramework interface for the codebase</param>
		/// <returns></returns>
		public ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos, StringCollection path, ICmiFramework2 framework)
		{
			try
			{
				// Only the first selected CMO is used, matching MultiSelectAllowed returning
				// false.
				DeploymentCmo cmo = theCmos[0] as DeploymentCmo;
				DeleteCmoForm dlg = new DeleteCmoForm();
				dlg.Text = LocalisedString.Load("PasswordManager_Task_", "Delete_Deployment_Dialog_Caption");
				// The dialog works on a DeploymentData built from the CMO's name and Guid. Any
				// EntityNotFoundException raised in this block is handled below by rediscovering
				// the parent.
				dlg.DataObject = new DeploymentData(cmo.Name, cmo.Guid);
				dlg.Prompt = LocalisedString.Load("PasswordManager_Task_", "Delete_Deployment_Prompt");
				dlg.ObjectName = cmo.Name;
				// The dialog is modal and owned by framework.DiscoveryLock, so the refresh check
				// below runs only after it closes.
				dlg.ShowDialog(framework.DiscoveryLock);
				// The tree is rediscovered only when the dialog reports a change. The parent path
				// is used because the deleted node itself no longer exists to be rediscovered.
				if( dlg.RefreshTree )
				{
					framework.DiscoverCmoTree(Utility.GetParentPath(path));
				}
			}
			catch( EntityNotFoundException enfEx )
			{
				// The deployment is already gone from the store. Report it and rediscover the
				// parent so the stale node drops out of the tree.
				Display.Error(enfEx.ExceptionId);
				framework.DiscoverCmoTree(Utility.GetParentPath(path));
			}
			catch( System.Exception ex )
			{
				// Any other failure is reported, and the tree is left as it is.
				Helper.ProcessGeneralException(ex);
			}

			// Null tells the host that the task finished within this call and nothing is placed in
			// the results pane.
			return null;
		}

		/// <summary>
		/// Tells the user interface to open this task in a new
		/// window
		/// </summary>
		public bool OpensInNewWindows
		{
			get { return false; }
		}
	}
}
