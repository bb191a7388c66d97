using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.Diagnostics.Tracing;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.Utilities.Validations;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI.Localisation;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;
using Helper = Obrotro.PasswordManager.UI.Helpers.Helper;

namespace Obrotro.PasswordManager.UI.Forms.DataTransportationWizard
{
	/// <summary>
	/// A page shown when processing import request. 
	/// </summary>
	internal partial class ImportRunningPage : PageBase
	{
		internal System.Windows.Forms.Label labelDescription;
		private System.Windows.Forms.Label labelStatus;
		private Obrotro.PasswordManager.Admin.CommonControls.CustomListView listView;
		private System.Windows.Forms.Label labelProgressBar;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.ColumnHeader columnHeaderDescription;
		/// <summary>
		/// This delegate is kept so that Finish can call EndInvoke on the same instance that
		/// started the import.
		/// </summary>
		private DelegateRunImport m_handler = null;
		private System.Windows.Forms.ProgressBar progressBar1;
		private IAsyncResult m_asyncResult;
		/// <summary>
		/// This is set only by RunImport's outer catch. ProcessFinish reads it to choose the final
		/// label.
		/// </summary>
		private bool errorOccurred = false;

		//Data sotre objects which will be imported
		IDataStoreObjects dataStore = null;

		#region counters for summary message
		int policyNewCount = 0;
		int policyOverwriteCount = 0;
		int policyErrorCount = 0;
		int applicationNewCount = 0;
		int applicationOverwriteCount = 0;
		int applicationErrorCount = 0;
		int applicationTemplateNewCount = 0;
		int applicationTemplateOverwriteCount = 0;
		int applicationTemplateErrorCount = 0;
		int qba2QuestionNewCount = 0;
		int qba2QuestionErrorCount = 0;
		int qba2QuestionOverwriteCount = 0;
		int qba2QuestionGroupNewCount = 0;
		int qba2QuestionGroupErrorCount = 0;
		int qba2QuestionGroupOverwriteCount = 0;
		#endregion

		//To show confirm messages
		ConfirmReplaceMessageBox messageBox = null;

		public event ImportCompleteEventHandler ImportComplete;

		public ImportRunningPage()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// update label for accessibility
			Utility.UpdateLabelForAccessibility(this, labelDescription);
			Utility.UpdateLabelForAccessibility(this, labelProgressBar);

			// One box instance is reused for every overwrite prompt in the run.
			messageBox = new ConfirmReplaceMessageBox();
		}

		protected virtual void OnImportComplete(object sender)
		{
			if (ImportComplete!=null)
			{
				ImportComplete(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportRunningPage));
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
			this.progressBar1.Maximum = 0;
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Step = 1;
			this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.progressBar1.UseWaitCursor = true;
			// 
			// ImportRunningPage
			// 
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.listView);
			this.Controls.Add(this.labelProgressBar);
			this.Controls.Add(this.labelStatus);
			this.Controls.Add(this.labelDescription);
			this.Name = "ImportRunningPage";
			this.ParentSize = Obrotro.CMI.CmiInterface.EditorSize.Small;
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Finish, Cancel and Back are disabled before the import starts. Only ProcessFinish turns
		/// Finish back on, so Cancel and Back stay off for the rest of the wizard.
		/// </summary>
		public override void PageActivate(EditorNavigation navigation)
		{
			this.HostDialog.EnableButton( EditorButton.Finish, false );
			this.HostDialog.EnableButton( EditorButton.Cancel, false );
			this.HostDialog.EnableButton( EditorButton.Back, false );

			// This returns at once, because the import runs on a thread-pool thread. Every control
			// access from RunImport therefore goes through the Invoke wrappers below.
			ProcessRequests();		

			base.PageActivate (navigation);
		}

		/// <summary>
		/// Starts running an import
		/// </summary>
		public void ProcessRequests()
		{
			m_handler = new DelegateRunImport(RunImport);
			// Finish runs on the worker thread after RunImport has returned, which includes its
			// finally block. The summary is therefore already listed when ProcessFinish sets the
			// label.
			m_asyncResult = m_handler.BeginInvoke(new AsyncCallback (Finish), null);
		}

		/// <summary>
		/// Step progress bar
		/// </summary>
		/// <param name="numberOfSteps">step value, if 0, the progress bar will be set to 100%</param>
		private void UpdateProgressBar(int numberOfSteps)
		{
			// for thread safe
			if (this.InvokeRequired)
			{
				this.progressBar1.Invoke(new UpdateProgressCallback(this.UpdateProgressBar), new object[] {numberOfSteps});
			}
			else
			{
				// A value of 0 jumps the bar to full and is used after failures. Negative values
				// perform no step.
				if (numberOfSteps == 0)
				{
					this.progressBar1.Value = progressBar1.Maximum;
				}
				else
				{
					for (int i = 0; i < numberOfSteps; i++)
					{
						this.progressBar1.PerformStep();
					}
				}
			}
		}

		/// <summary>
		/// Actual import implementation
		/// </summary>
		public void RunImport()
		{
			StringCollection sc = new StringCollection();
			try
			{
				// for access the selected file name
				string fileName = ((ImportDataWizard)this.HostDialog).DataContainer.FileName;

				// prepare manager
				IDataStoreObjectsManager manager = new DataStoreObjectsManager();
				// import data file
				this.dataStore = manager.DeserializeFromFile(fileName);

				//update progress bar
				int maximum = 0;
				if (dataStore.ApplicationList != null) maximum += dataStore.ApplicationList.Count;
				// The designer sets Maximum to 0, and each item later steps the bar by 1. For
				// example, 3 applications, 2 policies and 4 questions give a Maximum of 9. Null
				// lists add nothing.
				if (dataStore.ApplicationTemplateList != null) maximum += dataStore.ApplicationTemplateList.Count;
				if (dataStore.PolicyList != null) maximum += dataStore.PolicyList.Count;
				if (dataStore.QBA2Questions != null) maximum += dataStore.QBA2Questions.Count;
				if (dataStore.QBA2QuestionGroups != null) maximum += dataStore.QBA2QuestionGroups.Count;
				this.Invoke(new MethodInvoker(delegate { this.progressBar1.Maximum += maximum; }));

				// Items are imported in this order: applications, templates, policies, then
				// security questions and groups. The summary arguments below use a different
				// order, policies first, and must match the placeholders in the localised text.
				ImportApplications();

				ImportApplicationTemplates();

				ImportPolicies();

				ImportQBA2Entities();

				// display summary
				string summaryMessage = string.Format(
					LocalisedString.Load("PasswordManager_InformationMessage_", "Import_Data_Complete"),
					this.policyNewCount,
					this.policyOverwriteCount,
					this.policyErrorCount,
					this.applicationNewCount,
					this.applicationOverwriteCount,
					this.applicationErrorCount,
					this.applicationTemplateNewCount,
					this.applicationTemplateOverwriteCount,
					this.applicationTemplateErrorCount,
					this.qba2QuestionNewCount,
					this.qba2QuestionOverwriteCount,
					this.qba2QuestionErrorCount,
					this.qba2QuestionGroupNewCount,
					this.qba2QuestionGroupOverwriteCount,
					this.qba2QuestionGroupErrorCount
					);

				// Tabs are stripped from the localised text and each line becomes one list row.
				// Blank lines are dropped.
				summaryMessage = summaryMessage.Replace("\t", string.Empty);

				string[] lines = summaryMessage.Split(new String[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

				sc.AddRange(lines);
			}
			catch (Exception e)
			{
				// A SerializationException means the file could not be read as a data store, so
				// the invalid-file message is shown. Any other failure goes to the general
				// handler.
				if (e is System.Runtime.Serialization.SerializationException)
				{
					string[] values = null;
					this.Invoke(new DisplayErrorCallback(Display.Error), new object[] { "Import_Data_InvalidFile", values });
				}
				else
				{
					this.Invoke(new ShowErrorMessageCallback(Helper.ProcessGeneralException), e);
				}
				
				this.errorOccurred = true;
				sc.Add(LocalisedString.Load("PasswordManager", "_Import_Data_ErrorOccurred"));

				// set the progress bar to 100%
				UpdateProgressBar(0);

			}
			finally
			{
				// This runs on success and on failure. UpdateSummary also raises ImportComplete,
				// so the event fires once per run.
				UpdateSummary(sc);
			}
		}

		#region for controls access

		private void UpdateSummary(StringCollection sc)
		{
			// for thread safe
			if (this.InvokeRequired)
			{
				// Invoke blocks the worker until the rows are added.
				this.Invoke(new UpdateSummaryCallback(this.UpdateSummary), new object[] { sc });
			}
			else
			{
				listView.BeginUpdate();
				ListViewItem item = null;
				foreach (string str in sc)
				{
					item = new ListViewItem(str);
					this.listView.Items.Add(item);
				}
				listView.EndUpdate();
				// ImportComplete is raised on the UI thread, after the list is filled.
				this.OnImportComplete(this);
			}
		}

		private void Finish(IAsyncResult ar)
		{
			// EndInvoke completes the asynchronous call. It rethrows any exception that escaped
			// RunImport, and in that case ProcessFinish is not reached.
			m_handler.EndInvoke(ar);
			ProcessFinish();
		}

		private DialogAction DisplayPrompt(DataContainer data, params object[] args)
		{
			// for thread safe
			if (this.InvokeRequired)
			{
				// The prompt is shown on the UI thread, and the worker blocks here until the user
				// answers.
				return (DialogAction)this.Invoke(new ShowUserPromptCallback(this.DisplayPrompt), new object[] { data, args });
			}
			else
			{
				string message = string.Empty;
				string caption = string.Empty;

				// The first flag that is true picks the text, and Applications is checked first.
				// Callers must clear the previous flag when they move to another entity type. If
				// no flag is set, both the caption and the message are empty.
				if (data.Applications)
				{
					message = LocalisedString.Load("PasswordManager_QuestionMessage_", "Import_Data_Overwrite_Application", args);
					caption = LocalisedString.Load("PasswordManager", "_ReplaceApplication");
				}
				else if (data.AppTemplates)
				{
					message = LocalisedString.Load("PasswordManager_QuestionMessage_", "Import_Data_Overwrite_ApplicationTemplate", args);
					caption = LocalisedString.Load("PasswordManager", "_ReplaceApplicationTemplate");
				}
				else if (data.Policies)
				{
					message = LocalisedString.Load("PasswordManager_QuestionMessage_", "Import_Data_Overwrite_Policy", args);
					caption = LocalisedString.Load("PasswordManager", "_ReplacePolicy");
				}
				else if (data.SecurityGroups)
				{
					message = LocalisedString.Load("PasswordManager_QuestionMessage_", "Import_Data_Overwrite_Security_Question_Group", args);
					caption = LocalisedString.Load("PasswordManager", "_ReplaceQBA_QuestionGroup");
				}
				else if (data.SecurityQuestions)
				{
					message = LocalisedString.Load("PasswordManager_QuestionMessage_", "Import_Data_Overwrite_Security_Question", args);
					caption = LocalisedString.Load("PasswordManager", "_ReplaceQBA_Question");
				}

				return messageBox.Show(caption, message);
			}
		}


		private delegate void ProcessFinishCallback();
		private void ProcessFinish()
		{
			// for thread safe
			if (this.InvokeRequired)
			{
				this.Invoke(new ProcessFinishCallback(ProcessFinish));
			}
			else
			{
				// all process been completed
				if (!errorOccurred)
				{
					labelProgressBar.Text = LocalisedString.Load("PasswordManager", "_Import_Data_Completed");
				}
				// if error occurred, then show summary only
				else
				{
					labelProgressBar.Text = LocalisedString.Load("PasswordManager", "_Import_Data_ErrorOccurred");
				}

				// enable finish button
				this.HostDialog.EnableButton(EditorButton.Finish, true);

				//focus the first item
				if (this.listView.Items.Count > 0)
				{
					// The first row is focused so that keyboard and accessibility users land on
					// the summary.
					this.listView.Items[0].Focused = true;
				}
			}
		}

		/// <summary>
		/// Update status
		/// </summary>
		/// <param name="status">status message</param>
		private delegate void UpdateStatusMessageCallback(string status);
		private void UpdateStatus(string status)
		{
			// for thread safe
			if (this.InvokeRequired)
			{
				this.Invoke(new UpdateStatusMessageCallback(this.UpdateStatus), new object[] { status });
			}
			else
			{
				this.labelProgressBar.Text = status;
			}
		}
		#endregion

		#region import methods
		private void ImportQBA2Entities()
		{
			// Groups are processed only inside this block, so a file with groups but no questions
			// imports no groups.
			if (this.dataStore.QBA2Questions != null && this.dataStore.QBA2Questions.Count > 0)
			{
				UpdateStatus(LocalisedString.Load("PasswordManager", "_ImportingQBA"));

				IQBA2Manager qba2Manager = new QBA2Manager();
				// This flag is shared by questions and groups. Choosing Yes to all for a question
				// also replaces matching groups without asking.
				bool isOverwriteAll = false;

				// Prepare container
				DataContainer data = new DataContainer(OperationType.ImportAdminData);

				try
				{
					//Get existing configuration and import questions
					IQBA2Configuration qba2Configuration = qba2Manager.Read(ValueData.StoreInfo);

					#region Import security questions
					try
					{
						data.SecurityQuestions = true;

						for (int i = 0; i < this.dataStore.QBA2Questions.Count; i++)
						{
							IQBA2Question question = this.dataStore.QBA2Questions[i];

							// validate it before processing
							if (this.ValidateEntity(question, "Import_Data_Security_Question_Error", question.Id.ToString()))
							{
								// check if the questions have the same GUID
								// Note: technically, question GUID should be unique, so check for name is not necessary
								if (qba2Configuration.Questions.ContainsId(question.Id))
								{
									// A No answer leaves the existing question unchanged and is
									// not counted.
									DialogAction result = DialogAction.No;

									// if User choose No to all, then do not check the next one.
									if (!isOverwriteAll)
									{
										// Question Overwrite confirmation dialog shows
										result = DisplayPrompt(data, question.Id.ToString());

										// if user choose Yes to all, then remove the the next confirmation message
										if (result == DialogAction.YesToAll) isOverwriteAll = true;

										// Cancel fills the rest of the bar and returns. The
										// remaining groups and the save are skipped, so nothing
										// from this QBA2 pass is stored.
										if (result == DialogAction.Cancel)
										{
											// set the progress bar to 100%
											UpdateProgressBar((this.dataStore.QBA2Questions.Count + this.dataStore.QBA2QuestionGroups.Count) - i);
											return;
										}
									}

									// if user choose Yes or Yes to all, then overwrite
									if (result == DialogAction.Yes || isOverwriteAll)
									{
										// Remove comes before Add so that only one question holds
										// this Id.
										qba2Configuration.Questions.RemoveById(question.Id);
										qba2Configuration.Questions.Add(question);
										this.qba2QuestionOverwriteCount++;
									}
								}
								else
								{
									qba2Configuration.Questions.Add(question);
									this.qba2QuestionNewCount++;
								}
							}
							else
							{
								this.qba2QuestionErrorCount++;
							}

							// The bar steps once per item whatever the outcome, so it ends at
							// Maximum.
							UpdateProgressBar(1);
						}
					}
					catch (Exception e)
					{
						// An exception ends the question loop and counts as one error. Its
						// remaining questions are not stepped, but groups are still processed.
						this.qba2QuestionErrorCount++;
						this.Invoke(new ShowErrorMessageCallback(Helper.ProcessGeneralException), e);
					}

					#endregion

					#region Import security group
					try
					{
						// The question flag is cleared so that only the group flag selects the
						// prompt text.
						data.SecurityQuestions = false;
						data.SecurityGroups = true;

						for (int i = 0; i < this.dataStore.QBA2QuestionGroups.Count; i++)
						{
							IQBA2QuestionGroup questionGroup = this.dataStore.QBA2QuestionGroups[i];
							// validate it before processing
							if (this.ValidateEntity(questionGroup, "Import_Data_Security_Question_Group_Error", questionGroup.Name))
							{
								//check if the name exists
								bool nameMatch = qba2Configuration.QuestionGroups.ContainsName(questionGroup.Name);

								bool finalGroupMatch = false;
								bool idMatch = false;

								string finalGroupNameOfTheId = string.Empty;

								// if the same name exists, then check GUID
								if (nameMatch)
								{
									int index = qba2Configuration.QuestionGroups.IndexOfName(questionGroup.Name);
									// if the same name exists and their GUIDs are same, we overwite security question group
									if (qba2Configuration.QuestionGroups[index].Id.Equals(questionGroup.Id))
									{
										finalGroupMatch = true;
										idMatch = true;
									}
								}

								// if the combination match is not matched already, check the GUID (Id) only
								if (!idMatch)
								{
									// This lookup runs when the name is absent, or when it belongs
									// to another Id. The name of the group holding this Id is kept
									// for the warning.
									idMatch = qba2Configuration.QuestionGroups.ContainsId(questionGroup.Id);
									if (idMatch)
									{
										int index = qba2Configuration.QuestionGroups.IndexOfId(questionGroup.Id);
										finalGroupNameOfTheId = qba2Configuration.QuestionGroups[index].Name;
									}
								}

								// if both id name not match -> add new

								if (!nameMatch && !idMatch)
								{
									qba2Configuration.QuestionGroups.AddCopy(questionGroup);
									this.qba2QuestionGroupNewCount++;
								}
								else if (nameMatch && !idMatch)
								{
									// generate unique name

									string name = this.CreateUniqueSecurityQuestionGroupName(ValueData.StoreInfo, qba2Configuration.QuestionGroups, questionGroup.Name);
									// The imported object itself is renamed. It is validated again
									// because the suffix changes the name.
									questionGroup.Name = name;
									// validate it before processing
									if (this.ValidateEntity(questionGroup, "Import_Data_Security_Question_Group_Error", questionGroup.Name))
									{
										qba2Configuration.QuestionGroups.AddCopy(questionGroup);
										this.qba2QuestionGroupNewCount++;
									}
									else
									{
										this.qba2QuestionGroupErrorCount++;
									}
								}
								else if (finalGroupMatch)
								{
									DialogAction action = DialogAction.No;

									// if User choose No to all, then do not check the next one.
									if (!isOverwriteAll)
									{
										// Question Overwrite confirmation dialog shows
										action = DisplayPrompt(data, questionGroup.Name, questionGroup.Id.ToString());

										// if user choose Yes to all, then remove the the next confirmation message
										if (action == DialogAction.YesToAll) isOverwriteAll = true;

										if (action == DialogAction.Cancel)
										{
											// set the progress bar to 100%
											UpdateProgressBar(this.dataStore.QBA2QuestionGroups.Count - i);
											return;
										}
									}

									// if user choose Yes or Yes to all, then overwrite
									if (action == DialogAction.Yes || isOverwriteAll)
									{
										qba2Configuration.QuestionGroups.RemoveById(questionGroup.Id);
										qba2Configuration.QuestionGroups.AddCopy(questionGroup);
										this.qba2QuestionGroupOverwriteCount++;
									}
								}

								else
								{
									// error due to no unique id and name
									string[] args = new string[]
										{
											questionGroup.Id.ToString(), questionGroup.Name, finalGroupNameOfTheId
										};
									this.Invoke(new DisplayMessageCallback(Display.Warning), "Import_Data_CannotOverwrite_Security_Question_Group", args);
									this.qba2QuestionGroupErrorCount++;
								}
							}
							else
							{
								this.qba2QuestionGroupErrorCount++;
							}

							UpdateProgressBar(1);
						}
					}
					catch (Exception e)
					{
						this.qba2QuestionGroupErrorCount++;
						this.Invoke(new ShowErrorMessageCallback(Helper.ProcessGeneralException), e);
					}
					#endregion

					// update if there was at least one object added or overwrited
					if (this.qba2QuestionNewCount > 0 || this.qba2QuestionOverwriteCount > 0
						|| this.qba2QuestionGroupNewCount > 0 || this.qba2QuestionGroupOverwriteCount > 0)
					{
						// validate it before committing
						if (this.ValidateEntity(qba2Configuration, "Import_Data_QBA2Configuration_Validate_Error"))
						{
							// save to store
							qba2Manager.Update(ValueData.StoreInfo, qba2Configuration, null);
						}
					}
				}
				catch (Exception e)
				{
					// Read or save failures are reported here, but they are not counted in the
					// summary and do not set errorOccurred.
					this.Invoke(new ShowErrorMessageCallback(Helper.ProcessGeneralException), e);
				}
			}
		}
		#endregion

		#region Error Handling
		/// <summary>
		/// Validate Entity
		/// </summary>
		/// <param name="entity">processing Entity</param>
		/// <param name="errorSummaryCategory">error message category</param>
		/// <param name="args">arguments for error summary message</param>
		/// <returns>true if the entity preperties are all valid; otherwise, false.</returns>
		private bool ValidateEntity(IEntityInfo entity, string errorSummaryCategory, params string[] args)
		{
			// Each issue is shown as its Target joined directly to its Code. The popup is raised
			// on the UI thread while the worker waits.
			IValidationIssueList result = new ValidationIssueList();
			bool valid = entity.Validate(result);
			if (!valid)
			{
				// display popup as warning to notify any invalid values
				ArrayList list = new ArrayList();
				foreach (ValidationIssue issue in result)
				{
					list.Add(issue.Target + issue.Code);
				}
				string[] errorDetail = (string[])list.ToArray(typeof(string));

				this.Invoke(new ShowErrorListCallback(Display.ErrorList), new object[] { errorDetail, errorSummaryCategory, args });
			}

			return valid;
		}
		#endregion

		#region Unique name generation

		/// <summary>
		/// Create unique name for Application
		/// </summary>
		/// <param name="storageRef">Store reference</param>
		/// <param name="manager">App manager</param>
		/// <param name="originalName">Name to check is copy need to be created</param>
		/// <returns>Unique name.</returns>
		private string CreateUniqueApplicationName(IStorageReference storageRef, IApplicationManager manager, string originalName)
		{
			// The method tries the original name first, then "name (1)", "name (2)" and so on.
			// Each suffix is built from the original name, not added to the previous attempt. For
			// example, if "Mail" and "Mail (1)" exist, the result is "Mail (2)".
			string result = originalName;
			int num = 1;
			while (manager.ExistsApplication(storageRef, result))
			{
				StringBuilder sb = new StringBuilder(originalName);
				result = sb.Append(" (").Append(num).Append(")").ToString();
				num++;
			}
			return result;
		}

		/// <summary>
		/// Create unique name for Application Template
		/// </summary>
		/// <param name="storageRef">Store reference</param>
		/// <param name="manager">App manager</param>
		/// <param name="originalName">Name to check is copy need to be created</param>
		/// <returns>Unique name</returns>
		private string CreateUniqueApplicationTemplateName(IStorageReference storageRef, IApplicationTemplateManager manager, string originalName)
		{
			string result = originalName;
			int num = 1;
			while (manager.ExistsApplicationTemplate(storageRef, result))
			{
				StringBuilder sb = new StringBuilder(originalName);
				result = sb.Append(" (").Append(num).Append(")").ToString();
				num++;
			}
			return result;
		}

		/// <summary>
		/// Create unique name for Policy
		/// </summary>
		/// <param name="storageRef">Store reference</param>
		/// <param name="manager">App manager</param>
		/// <param name="originalName">Name to check is copy need to be created</param>
		/// <returns>Unique name</returns>
		private string CreateUniquePolicyName(IStorageReference storageRef, IPolicyManager manager, string originalName)
		{
			string result = originalName;
			int num = 1;
			while (manager.ExistsPolicy(storageRef, result))
			{
				StringBuilder sb = new StringBuilder(originalName);
				result = sb.Append(" (").Append(num).Append(")").ToString();
				num++;
			}
			return result;
		}

		/// <summary>
		/// Create unique name for a security group
		/// </summary>
		/// <param name="storageRef">store reference</param>
		/// <param name="container">question group container to check name duplication</param>
		/// <param name="originalName">name to check if copy need to be created</param>
		/// <returns>Unique name</returns>
		private string CreateUniqueSecurityQuestionGroupName(IStorageReference storageRef, IQBA2QuestionGroupContainer container, string originalName)
		{
			string result = originalName;
			int num = 1;
			// Only the in-memory container is checked, so groups already added earlier in this
			// import count as taken.
			while (container.ContainsName(result))
			{
				StringBuilder sb = new StringBuilder(originalName);
				result = sb.Append(" (").Append(num).Append(")").ToString();
				num++;
			}
			return result;
		}
		#endregion

		#region Delegates for Invoke
		private delegate Helper.DisplayAction ShowErrorMessageCallback(Exception exp);
		private delegate void DisplayErrorCallback(string messageCategory, params string[] args);
		private delegate Obrotro.WinFormsControls.Forms.CtxButton DisplayMessageCallback(string messageCategory, params string[] args);
		private delegate void ShowErrorListCallback(string[] errorCategoryList, string errorSummaryCategory, params string[] args);
		/// <summary>
		/// For progress bar
		/// </summary>
		private delegate void UpdateProgressCallback(int numberOfSteps);
		/// <summary>
		/// For update list
		/// </summary>
		private delegate void UpdateSummaryCallback(StringCollection sc);
		/// <summary>
		/// For influence UI thread
		/// </summary>
		/// <param name="data">context</param>
		/// <param name="args">paramters for message format</param>
		/// <returns>selected dialog action</returns>
		private delegate Obrotro.PasswordManager.Admin.CommonControls.DialogAction ShowUserPromptCallback(DataContainer data, params object[] args);

		#endregion
	}
}
