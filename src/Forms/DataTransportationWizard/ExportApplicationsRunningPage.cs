/*
 * Runs the application export on a background thread and reports its progress and result on this
 * wizard page. PageActivate locks the wizard buttons and calls ProcessRequests, which starts
 * RunExport through an asynchronous delegate whose callback is Finish. RunExport reads the
 * selected applications and the target file name from the host ExportApplicationsWizard and
 * serializes them. It sends progress values, label text and summary lines back to the UI thread
 * through Invoke. UpdateSummary raises ExportComplete once the summary rows are shown. Finish then
 * goes through ProcessFinish, which picks the final label from the shared errorOccurred flag and
 * re-enables Cancel.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.CommonControls.Helpers;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.UI.Localisation;

namespace Obrotro.PasswordManager.UI.Forms.DataTransportationWizard
{
    /// <summary>
    /// Control for showing exporting progress and summary.
    /// </summary>
    internal class ExportApplicationsRunningPage : PageBase
    {
        internal Label labelDescription;
        #region Fields
        private Label labelStatus;
        private CustomListView listView;
        private Label labelProgressBar;
        private Container components = null;
        private ColumnHeader columnHeaderDescription;

        /// <summary>
        /// Delegate types used to re-enter the matching methods on the UI thread through
        /// Control.Invoke; each signature matches the method it wraps.
        /// </summary>
        private delegate void UpdateProgressCallback(IProgressNotification notification);
        private delegate void UpdateSummaryCallback(StringCollection sc);
        private delegate Helper.DisplayAction ShowErrorMessageCallback(Exception exp);
        private delegate void UpdateProgressLabelCallback(string localizedStringIdentifier);
        private delegate void ProcessFinishCallback();

        /// <summary>
        /// Kept so that Finish can call EndInvoke on the same delegate instance that started the
        /// export.
        /// </summary>
        private DelegateRunExport m_handler;
        private ProgressBar progressBar1;
        private IAsyncResult m_asyncResult;
        /// <summary>
        /// Set on the worker thread in RunExport's catch block and read by ProcessFinish, which
        /// runs only after EndInvoke has returned.
        /// </summary>
        private bool errorOccurred;
        #endregion Fields

        #region events
        /// <summary>
        /// Raised from UpdateSummary on the UI thread after the summary rows are added, before the
        /// final label and the Cancel button are updated.
        /// </summary>
        public event ExportCompleteEventHandler ExportComplete;
        #endregion
        #region Constructors
        public ExportApplicationsRunningPage()
            : base()
        {
            InitializeComponent();
            WindowsControlHelper.UpdateLabelForAccessibility(this, this.labelDescription);
        }
        #endregion

        #region Protected Methods
        protected virtual void OnExportComplete(object sender)
        {
            if (ExportComplete != null ) ExportComplete(this, new EventArgs() );
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportApplicationsRunningPage));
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
            // ExportApplicationsRunningPage
            // 
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.listView);
            this.Controls.Add(this.labelProgressBar);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.labelDescription);
            this.Name = "ExportApplicationsRunningPage";
            this.ParentSize = Obrotro.CMI.CmiInterface.EditorSize.Wide;
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Disables the wizard buttons and starts the export.
        /// </summary>
        /// <param name="navigation">The navigation</param>
        public override void PageActivate(EditorNavigation navigation)
        {
            // Finish, Back and Cancel stay disabled while the export runs; only ProcessFinish
            // turns Cancel back on, so the user can't leave the page mid-export.
            this.HostDialog.EnableButton(EditorButton.Finish, false);
            this.HostDialog.EnableButton(EditorButton.Back, false);
            this.HostDialog.EnableButton(EditorButton.Cancel, false);

            ProcessRequests();

            base.PageActivate(navigation);
        }

        public void ProcessRequests()
        {
            m_handler = new DelegateRunExport(RunExport);
            // BeginInvoke returns at once, so PageActivate doesn't block the UI; RunExport runs on
            // a thread-pool thread, and Finish is called on that thread when it ends.
            m_asyncResult = m_handler.BeginInvoke(new AsyncCallback(Finish), null);

        }
        #endregion

        #region Private methods
        void ShowCurrentStatus(IProgressNotification notification)
        {
            // Called from the worker thread; Invoke blocks it until the UI thread has run this
            // method again, and the return stops the values being applied twice.
            if (this.InvokeRequired == true)
            {
                this.Invoke(new UpdateProgressCallback(ShowCurrentStatus), new object[] { notification });
                return;
            }
            // Maximum is set before Value so Value never exceeds it; RunExport uses a Maximum of 2
            // and steps Value through 0, 1 and 2.
            this.progressBar1.Maximum = notification.TotalItems;
            this.progressBar1.Value = notification.CurrentItem;
        }

        private void UpdateProgressLabel(string localizedStringIdentifier)
        {
            if (this.InvokeRequired == true)
            {
                this.Invoke(new UpdateProgressLabelCallback(UpdateProgressLabel), new object[] { localizedStringIdentifier });
                return;
            }
            // The identifier is looked up in the PasswordManager string table, and the lookup runs
            // on the UI thread.
            this.labelProgressBar.Text = LocalisedString.Load("PasswordManager", localizedStringIdentifier);

        }

        public void RunExport()
        {
            StringCollection sc = new StringCollection();
            IProgressNotification notification = new ProgressNotification();

            try
            {

                IDataStoreObjectsManager dso = new DataStoreObjectsManager();
                IDataStoreObjects ids = new DataStoreObjects();
                ids.ApplicationList = new ApplicationList();

                IApplicationList apps = ((ExportApplicationsWizard)HostDialog).AppList;
                string fileName = ((ExportApplicationsWizard)HostDialog).ExportFileName;

                // TotalItems ends at 1 + 1 = 2: one step for taking over the application list and
                // one for writing the file.
                notification.TotalItems = 1;

                UpdateProgress updateProgress = new UpdateProgress(ShowCurrentStatus);

                notification.TotalItems = (notification.TotalItems + 1);

                notification.CurrentItem = 0;
                ShowCurrentStatus(notification);

                UpdateProgressLabel("_ExportingApplications");

                // The empty ApplicationList created above is replaced by the wizard's selection,
                // which is what gets serialized and counted in the message.
                ids.ApplicationList = apps;

                notification.CurrentItem += 1;
                ShowCurrentStatus(notification);

                // Serialize into a file
                dso.SerializeToFile(ids, fileName);

                notification.CurrentItem += 1;
                ShowCurrentStatus(notification);

                // The localised completion text takes the number of exported applications as its
                // single format argument.
                string msg = string.Format(LocalisedString.Load("PasswordManager_InformationMessage_", "Export_Application_Complete"), ids.ApplicationList.Count);

                // remove tab from message
                msg = msg.Replace("\t", string.Empty);

                // insert into summary
                string[] summaryStrings = msg.Split(new string[] { System.Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                // Tabs were removed and the text split on Environment.NewLine with empty entries
                // dropped, so a two-line message with a blank line between the lines becomes two
                // list rows.
                sc.AddRange(summaryStrings);
            }
            catch (Exception exp)
            {
                // Invoke runs the error display on the UI thread and waits for it to finish before
                // the flag, the error summary line and the zeroed progress are set.
                this.Invoke(new ShowErrorMessageCallback(Helper.ProcessGeneralException), new object[] { exp });
                errorOccurred = true;
                sc.Add(LocalisedString.Load("PasswordManager", "_Export_Data_ErrorOccurred"));
                notification.CurrentItem = 0;
                ShowCurrentStatus(notification);
            }
            finally
            {
                // Placed in finally so that the summary, and with it ExportComplete, is produced
                // on both the success path and the failure path.
                UpdateSummary(sc);
            }
        }

        private void UpdateSummary(StringCollection sc)
        {
            if (this.InvokeRequired == true)
            {
                this.Invoke(new UpdateSummaryCallback(UpdateSummary), new object[] { sc });
                return;
            }
            // BeginUpdate and EndUpdate suppress repainting while the rows are added in collection
            // order.
            listView.BeginUpdate();
            foreach (string str in sc)
            {
                ListViewItem item = new ListViewItem(str);
                this.listView.Items.Add(item);
            }
            listView.EndUpdate();
            OnExportComplete(this);
        }

        private void Finish(IAsyncResult ar)
        {
            // EndInvoke completes the asynchronous call and rethrows anything RunExport let
            // escape; in that case ProcessFinish is not reached.
            m_handler.EndInvoke(ar);
            ProcessFinish();
        }

        private void ProcessFinish()
        {
            if (this.InvokeRequired == true)
            {
                this.Invoke(new ProcessFinishCallback(ProcessFinish));
                return;
            }
            // The label reflects errorOccurred; on success it replaces the exporting text set
            // earlier by UpdateProgressLabel.
            if (!errorOccurred)
            {
                this.labelProgressBar.Text = LocalisedString.Load("PasswordManager", "_Export_Data_Completed");
            }
            else
            {
                this.labelProgressBar.Text = LocalisedString.Load("PasswordManager", "_Export_Data_ErrorOccurred");
            }
            this.HostDialog.EnableButton(EditorButton.Cancel, true);
        }

        #endregion

    }
}
