using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Specialized;

using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;


namespace Obrotro.PasswordManager.UI.Forms.DataTransportationWizard
{
	/// <summary>
	/// Runs the export on a thread-pool thread through a delegate BeginInvoke. Every control update
	/// is marshalled back to the UI thread.
	/// </summary>
	internal class ExportRunningPage : PageBase
	{
		internal Label labelDescription;
		private Label labelStatus;
		private Obrotro.PasswordManager.Admin.CommonControls.CustomListView listView;
		private Label labelProgressBar;

		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.ColumnHeader columnHeaderDescription;
		private DelegateRunExport m_handler = null;
		private ProgressBar progressBar1;
		/// <summary>
		/// Written by the worker thread. ProcessFinish reads it only after RunExport has returned,
		/// because the completion callback fires after it.
		/// </summary>
		private bool errorOccurred = false;
		/// <summary>
		/// Asynch dispatcher interface
		/// </summary>
		private IAsyncResult m_asyncResult;

		// Report process has finished
		public event ExportCompleteEventHandler ExportComplete;

		public ExportRunningPage()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			//Add for Accessibility Testing
			Obrotro.PasswordManager.UI.Helpers.Utility.UpdateLabelForAccessibility(this,labelDescription);
			Obrotro.PasswordManager.UI.Helpers.Utility.UpdateLabelForAccessibility(this,labelProgressBar);
		}

		protected virtual void OnExportComplete(object sender)
		{
			if (ExportComplete!=null)
				ExportComplete(this, EventArgs.Empty);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportRunningPage));
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelStatus = new System.Windows.Forms.Label();
            this.listView = new Obrotro.PasswordManager.Admin.CommonControls.CustomListView();
            this.columnHeaderDescription = new System.Windows.Forms.ColumnHeader();
            this.labelProgressBar = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // labelStatus
            // 
            resources.ApplyResources(this.labelStatus, "labelStatus");
            this.labelStatus.Name = "labelStatus";
            // 
            // listView
            // 
            resources.ApplyResources(this.listView, "listView");
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderDescription});
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listView.Name = "listView";
            this.listView.ShowLinkLabel = false;
            this.listView.ShowSortingStatus = true;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderDescription
            // 
            resources.ApplyResources(this.columnHeaderDescription, "columnHeaderDescription");
            // 
            // labelProgressBar
            // 
            resources.ApplyResources(this.labelProgressBar, "labelProgressBar");
            this.labelProgressBar.Name = "labelProgressBar";
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Step = 1;
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar1.UseWaitCursor = true;
            // 
            // ExportRunningPage
            // 
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.listView);
            this.Controls.Add(this.labelProgressBar);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.labelDescription);
            this.Name = "ExportRunningPage";
            this.ParentSize = Obrotro.CMI.CmiInterface.EditorSize.Wide;
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

		}
		#endregion

        // NOTE: We must be careful not to call any base propertyEditor methods, which
        //       can cause the page to be revisited.

		// Overload PageActivate (but make sure to call default code too with base.PageActivate)
		public override void PageActivate( EditorNavigation navigation)
		{
			// We need to disable these buttons until the export completes.
			this.HostDialog.EnableButton(EditorButton.Cancel, false);
			// Finish comes back in ProcessFinish when the export ends. Cancel and Back are not
			// re-enabled on this page.
			this.HostDialog.EnableButton(EditorButton.Back, false);
			this.HostDialog.EnableButton(EditorButton.Finish, false);

			// BeginInvoke returns at once, so base.PageActivate runs while the export is already
			// under way.
			ProcessRequests();

			// We use the base.method explicitly as it won't cause the page
			// to be revisited
			base.PageActivate( navigation );
		}

		public void ProcessRequests()
		{
			// We go async here so the main UI thread can update the progress bar.
			// Without this the bar is frozen until the this thread has completed.
			m_handler = new DelegateRunExport(RunExport);
			// Finish is called on the worker thread once RunExport returns.
			m_asyncResult = m_handler.BeginInvoke(new AsyncCallback(Finish), null);
		}

		private void ShowCurrentStatus(IProgressNotification notification)
		{
			// Invoke blocks the worker until the UI thread has applied the values, so the shared
			// notification object is not changed mid-update.
			if (this.InvokeRequired)
			{
				// There's a more elegant way to do this.
				// Using anonymous delegates would mean you don't need a delegate
				// explicitly defined in this class.
				this.Invoke(new UpdateProgressCallback(
					this.ShowCurrentStatus),new object[] {notification});
				return;
			}

			// Maximum is set before Value, which must lie within the bar's range. With
			// applications and policies selected, TotalItems is 3 and Value steps 0, 1, 2, 3.
			this.progressBar1.Maximum  = notification.TotalItems;
			this.progressBar1.Value = notification.CurrentItem;
		}


		private void UpdateProgressLabel( string localizedStringIdentifier )
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new UpdateProgressLabelCallback(
					this.UpdateProgressLabel), new object[]{localizedStringIdentifier});
				return;
			}

			this.labelProgressBar.Text = LocalisedString.Load( "PasswordManager", localizedStringIdentifier );
		}

		/// <summary>
		/// Main routine to validate and process data file.
		/// </summary>
		public void RunExport()
		{
			// Report summary to user
			StringCollection rptOutput = new StringCollection();

			IProgressNotification notification = new ProgressNotification();
			try
			{
				IDataStoreObjectsManager factory = new DataStoreObjectsManager();
				// The lists are created up front so unselected categories are saved empty and show
				// a count of 0 in the summary.
				IDataStoreObjects dataStoreObjects = new DataStoreObjects();
				// Initialise all the stores.
				dataStoreObjects.ApplicationList = new ApplicationList();
				dataStoreObjects.ApplicationTemplateList = new ApplicationTemplateList();
				dataStoreObjects.PolicyList = new PolicyList();
			
				DataContainer dataContainer = ((ExportDataWizard)this.HostDialog).DataContainer;

				UpdateProgress m_notification = new UpdateProgress(this.ShowCurrentStatus);

				#region  Calculate total items

				if(dataContainer.Applications)
				{
					notification.TotalItems++;
				}
				if(dataContainer.AppTemplates)
				{
					notification.TotalItems++;
				}

				if(dataContainer.Policies)
				{
					notification.TotalItems++;
				}

				// Counts the security-question step only when both flags are set, matching the
				// test at export time.
				if(dataContainer.SecurityGroups && dataContainer.SecurityQuestions)
				{
					notification.TotalItems++;
				}
				// The save step is always counted, so TotalItems is at least 1 and Maximum is
				// never 0.
				notification.TotalItems++; // save

				// Send total items
				notification.CurrentItem = 0;
				ShowCurrentStatus(notification);
				#endregion

				#region Copy selected data from store
				if(dataContainer.Applications)
				{
					// Read applications
					this.UpdateProgressLabel( "_ExportingApplications" );
					dataStoreObjects.ApplicationList = factory.ReadAllApplicationObjects( 
						ValueData.StoreInfo );

					notification.CurrentItem++;
					ShowCurrentStatus(notification);
				}

				if(dataContainer.AppTemplates)
				{
					// Read application templates
					this.UpdateProgressLabel( "_ExportingAppTemplates" );
					dataStoreObjects.ApplicationTemplateList = factory.ReadAllAppTemplateObjects( 
						ValueData.StoreInfo );

					notification.CurrentItem++;
					ShowCurrentStatus(notification);
				}

				if (dataContainer.Policies)
				{
					// Read policies
					this.UpdateProgressLabel( "_ExportingPolicies" );
					dataStoreObjects.PolicyList = factory.ReadAllPolicyObjects( 
						ValueData.StoreInfo );

					// Remove DEFAULT and DOMAIN (policy editor will re-create)
					IPolicy domainPolicy = null;
					IPolicy defaultPolicy = null;

					PolicyManager mgr = new PolicyManager();
					for(int i=0; i < dataStoreObjects.PolicyList.Count; i++)
					{
						if(dataStoreObjects.PolicyList[i].Guid == mgr.DefaultPolicyGuid)
						{
							defaultPolicy = dataStoreObjects.PolicyList[i];
						}
						else if(dataStoreObjects.PolicyList[i].Guid == mgr.DomainPolicyGuid)
						{
							domainPolicy = dataStoreObjects.PolicyList[i];
						}
					}

					// Removal happens after the scan so the list is not changed while it is being
					// indexed.
					if(defaultPolicy != null)
						dataStoreObjects.PolicyList.Remove(defaultPolicy);

					if(domainPolicy != null)
						dataStoreObjects.PolicyList.Remove(domainPolicy);

					notification.CurrentItem++;
					ShowCurrentStatus(notification);
				}

				// Questions and groups are always read, even when not selected, and cleared below
				// if not wanted. A failed read here ends the whole export in the catch block.
				IDataStoreObjects dataStoreObjectsQBA =
                    (DataStoreObjects)factory.ReadAllQBA2Objects(ValueData.StoreInfo);

				dataStoreObjects.QBA2Questions = dataStoreObjectsQBA.QBA2Questions;
				dataStoreObjects.QBA2QuestionGroups = dataStoreObjectsQBA.QBA2QuestionGroups;

				if(dataContainer.SecurityQuestions && dataContainer.SecurityGroups)
				{
					// Security Questions/Answers
					this.UpdateProgressLabel( "_ExportingQBA" );

					notification.CurrentItem++;
					ShowCurrentStatus(notification);
				}
				else
				{
					// clear the data
					dataStoreObjects.QBA2Questions.Clear();
					dataStoreObjects.QBA2QuestionGroups.Clear();
				}
				#endregion

				// save it!
				factory.SerializeToFile( dataStoreObjects, dataContainer.FileName );
				
				// The bar reaches its maximum only after the file has been written.
				notification.CurrentItem++;
				ShowCurrentStatus(notification);

				#region Create output report

				// Create output report
				string msg = string.Format( LocalisedString.Load(
					"PasswordManager_InformationMessage_", "Export_Data_Complete" ), 
					dataStoreObjects.PolicyList.Count,
					dataStoreObjects.ApplicationList.Count,
					dataStoreObjects.ApplicationTemplateList.Count,
					dataStoreObjects.QBA2Questions.Count,
					dataStoreObjects.QBA2QuestionGroups.Count );

				// remove extra tabs in message
				msg = msg.Replace( "\t", String.Empty );

				// Each non-empty line of the formatted message becomes one row in the summary
				// list.
				string[] lines = msg.Split( new string[]{Environment.NewLine}, 
					StringSplitOptions.RemoveEmptyEntries );

				rptOutput.AddRange( lines ); 
				#endregion
			}
			catch(Exception exp)
			{
				// write error
				this.Invoke( new ShowErrorMessageCallback( Helper.ProcessGeneralException ),
					new object[]{ exp } );

				// ProcessFinish reads this to choose the final label text.
				this.errorOccurred = true;
				rptOutput.Add(LocalisedString.Load("PasswordManager","_Export_Data_ErrorOccurred"));
				// Resets the bar to empty so a failed export does not look partly done.
				notification.CurrentItem=0;
				ShowCurrentStatus(notification);
			}
			finally
			{
				// message to user will now be updated
				this.UpdateSummary(rptOutput);
			}
		}

		/// <summary>
		/// Called from the finally block, so ExportComplete is raised after both success and
		/// failure.
		/// </summary>
		private void UpdateSummary( StringCollection sc )
		{
			if( this.InvokeRequired )
			{
				this.Invoke( new UpdateSummaryCallback( this.UpdateSummary ), 
					new object[]{ sc } );
				return;
			}

			// Load the time into the Listview
			listView.BeginUpdate();
			foreach( string line in sc )
			{
				// must load it into the collection in 
				// order for it to get cleaned up on close.

				ListViewItem rptItem = new ListViewItem( line );
				listView.Items.Add( rptItem );
			}

			// Update the listview
			listView.EndUpdate();

			// Notify the parent
			// This must be called after listview has been refreshed
			OnExportComplete(this);
		}

		/// <summary>
		/// Runs on the worker thread. EndInvoke ends the asynchronous call and rethrows anything
		/// that escaped RunExport.
		/// </summary>
		private void Finish( IAsyncResult ar )
		{
			// We must call EndInvoke on the asynch dispatcher
			m_handler.EndInvoke(ar);
			ProcessFinish();
		}

		private delegate void ProcessFinishCallback();
		private void ProcessFinish( )
		{
			if (this.InvokeRequired)
			{
				// There's a more elegant way to do this.
				// Using anonymous delegates would mean you don't need a delegate
				// explicitly defined in this class.
				this.Invoke(new ProcessFinishCallback(
					this.ProcessFinish));
				return;
			}

			if(!this.errorOccurred)
			{
				this.labelProgressBar.Text = LocalisedString.Load( "PasswordManager", "_Export_Data_Completed" );
			}
			else
			{
				this.labelProgressBar.Text = LocalisedString.Load( "PasswordManager", "_Export_Data_ErrorOccurred" );
			}

			// Finish is the only button this page enables again.
			this.HostDialog.EnableButton(EditorButton.Finish, true);

			if(this.listView.Items.Count>0)
			{
				this.listView.Items[0].Focused = true;
			}
		}
		private delegate void UpdateProgressCallback(IProgressNotification notification);
		private delegate void UpdateProgressLabelCallback(string localizedStringIdentifier);
		private delegate void UpdateSummaryCallback( StringCollection sc );
		private delegate Helper.DisplayAction ShowErrorMessageCallback( Exception exp );
	}
}
