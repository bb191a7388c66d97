/*
 * Runs a provisioning wizard page that sends the root's child elements of an SPML document to a
 * provisioning web service in batches on a background thread and lists a summary line per result.
 * PageActivate reads the service URL and document from the host wizard and calls ProcessRequests,
 * which starts RunProvision asynchronously with Finish as its completion callback. RunProvision
 * repeatedly takes the next batch through GetBatchRequestElements, posts it, and turns the
 * response into text via AnalyzeBatchResponse and GetDetailDescription before handing rows to
 * UpdateSummary on the UI thread. The Stop button and ProcessFinish coordinate through two shared
 * flags, and ProcessFinish enables saving the report and raises ProvisionComplete.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ObrotroServiceAdapter = Obrotro.PasswordManager.Service.Proxy.Provisioning;

using Obrotro.CDF.Exceptions;
using Obrotro.Diagnostics.ExceptionHandler;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.CommonControls.Helpers;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Utilities;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.UI.Forms.ProvisioningWizard.Data;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.WinFormsControls;
using Obrotro.WinFormsControls.Forms;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.CMI.CmiInterface;

namespace Obrotro.PasswordManager.UI.Forms.ProvisioningWizard
{
    internal class ServiceRunningPage : PageBase
    {
        /// <summary>
        /// Used with Control.Invoke so ProcessFinish can re-enter itself on the UI thread when
        /// called from the worker's completion callback.
        /// </summary>
        private delegate void ProcessFinishCallback();
        /// <summary>
        /// Used with Control.Invoke so UpdateSummary can re-enter itself on the UI thread with the
        /// batch's rows.
        /// </summary>
        private delegate void UpdateSummaryCallback(ListViewItem[] listViewItems);

        #region Local fields
        internal System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Label labelStatus;
        private Obrotro.PasswordManager.Admin.CommonControls.CustomListView listView;
        private Obrotro.WinFormsControls.Forms.ActivityBar activityBar;
        private System.Windows.Forms.Label labelProgressBar;
        private System.Windows.Forms.Button buttonSaveAs;
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.ColumnHeader columnHeaderOperation;
        private System.Windows.Forms.ColumnHeader columnHeaderStatus;
        private System.Windows.Forms.ColumnHeader columnHeaderDescription;
        internal System.Windows.Forms.Button buttonStop;
        #endregion

        /// <summary>
        /// Bound to the ctxs prefix in XPath queries that find application names and lookup
        /// credentials in the request document and lookup responses.
        /// </summary>
        private const string nsProvision = "http://provision.example/Provision";
        /// <summary>
        /// Bound to the reset prefix so reset requests can locate their psoID element, which lives
        /// in this namespace rather than the default one.
        /// </summary>
        private const string nsReset = "http://provision.example/Provision/reset";
        /// <summary>
        /// Bound to the spml prefix when reading the errorMessage child of a failed response
        /// element.
        /// </summary>
        private const string nsSPML = "urn:oasis:names:tc:SPML:2:0";
        /// <summary>
        /// Registry subkey under HKEY_LOCAL_MACHINE that may hold the batch size and service
        /// timeout; missing values fall back to built-in defaults.
        /// </summary>
        private const string keyProvisioning = @"SOFTWARE\Obrotro\Metaframe Password Manager\Console\Provisioning";
        private const string regBatchSize = "BatchSize";
        private const string regProvisioningTimeout = "ServiceTimeout";

        /// <summary>
        /// Delegate wrapping RunProvision; the same instance must be used for BeginInvoke in
        /// ProcessRequests and EndInvoke in Finish.
        /// </summary>
        private DelegateRunProvision m_handler;
        private IAsyncResult m_asyncResult;
        /// <summary>
        /// All requests to send, in document order; batches are consecutive slices of this array.
        /// </summary>
        private XmlElement[] m_spmlRequests;
        /// <summary>
        /// Index of the first request not yet sent; GetBatchRequestElements advances it before each
        /// batch is posted, so a batch that fails is not sent again.
        /// </summary>
        private int m_lastRequestIndex;
        /// <summary>
        /// Accumulates every result line across batches; it feeds the list view and is what Save As
        /// writes to a file.
        /// </summary>
        private Summary m_summary = new Summary();
        /// <summary>
        /// Starts true and is cleared only by the Stop button; the worker loop checks it before
        /// each batch, so a batch already in flight still finishes.
        /// </summary>
        private bool m_isProvisionRunning = true;
        /// <summary>
        /// Set on the UI thread by ProcessFinish; the Stop button's wait loop polls it to know when
        /// the worker has ended.
        /// </summary>
        private bool m_isProvisioningCompleted;
        /// <summary>
        /// Holds the result of the last save; PageValidate warns before moving on while it is
        /// false.
        /// </summary>
        private bool m_reportSaved;
        private string provisionSvcURL;
        private XmlDocument spmlDocument;
        public event ProvisioningCompleteEventHandler ProvisionComplete;

        #region Constructor
        public ServiceRunningPage()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }
        #endregion

        #region Override methods

        /// <summary>
        /// Raises ProvisionComplete with this page as sender; called last in ProcessFinish, after
        /// the page has shown its final state.
        /// </summary>
        protected virtual void OnProvisioningComplete(object sender)
        {
            if (ProvisionComplete != null)
                ProvisionComplete(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServiceRunningPage));
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelStatus = new System.Windows.Forms.Label();
            this.listView = new Obrotro.PasswordManager.Admin.CommonControls.CustomListView();
            this.columnHeaderOperation = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderStatus = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDescription = new System.Windows.Forms.ColumnHeader();
            this.activityBar = new Obrotro.WinFormsControls.Forms.ActivityBar();
            this.labelProgressBar = new System.Windows.Forms.Label();
            this.buttonSaveAs = new System.Windows.Forms.Button();
            this.buttonStop = new System.Windows.Forms.Button();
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
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                       this.columnHeaderOperation,
                                                                                       this.columnHeaderStatus,
                                                                                       this.columnHeaderDescription});
            this.listView.FullRowSelect = true;
            resources.ApplyResources(this.listView, "listView");
            this.listView.Name = "listView";
            this.listView.ShowLinkLabel = false;
            this.listView.ShowSortingStatus = true;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderOperation
            // 
            resources.ApplyResources(this.columnHeaderOperation, "columnHeaderOperation");
            // 
            // columnHeaderStatus
            // 
            resources.ApplyResources(this.columnHeaderStatus, "columnHeaderStatus");
            // 
            // columnHeaderDescription
            // 
            resources.ApplyResources(this.columnHeaderDescription, "columnHeaderDescription");
            // 
            // activityBar
            // 
            resources.ApplyResources(this.activityBar, "activityBar");
            this.activityBar.Name = "activityBar";
            // 
            // labelProgressBar
            // 
            resources.ApplyResources(this.labelProgressBar, "labelProgressBar");
            this.labelProgressBar.Name = "labelProgressBar";
            // 
            // buttonSaveAs
            // 
            resources.ApplyResources(this.buttonSaveAs, "buttonSaveAs");
            this.buttonSaveAs.Name = "buttonSaveAs";
            this.buttonSaveAs.Click += new System.EventHandler(this.buttonSaveAs_Click);
            // 
            // buttonStop
            // 
            resources.ApplyResources(this.buttonStop, "buttonStop");
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // ServiceRunningPage
            // 
            this.Controls.Add(this.buttonStop);
            this.Controls.Add(this.listView);
            this.Controls.Add(this.activityBar);
            this.Controls.Add(this.labelProgressBar);
            this.Controls.Add(this.buttonSaveAs);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.labelDescription);
            this.Name = "ServiceRunningPage";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

        #region PageBase event methods

        /// <summary>
        /// Back, Cancel and Finished are disabled for the whole run so the user cannot leave
        /// mid-provisioning; only Finished is enabled again, in ProcessFinish.
        /// </summary>
        public override void PageActivate(EditorNavigation navigation)
        {
            this.HostDialog.EnableButton(EditorButton.Back, false);
            this.HostDialog.EnableButton(EditorButton.Cancel, false);
            this.HostDialog.EnableButton(EditorButton.Finished, false);

            // The service file name is appended directly, so the wizard's base URL must already
            // end with a path separator.
            this.provisionSvcURL = ((ImportProvisionWizard)this.HostDialog).ProvisionSvcBaseURL + "ProvisionSvc.asmx";
            this.spmlDocument = ((ImportProvisionWizard)this.HostDialog).SpmlDocument;

            // Returns as soon as the worker has started; the page stays interactive while batches
            // are processed.
            ProcessRequests(this.spmlDocument, this.provisionSvcURL);

            base.PageActivate(navigation);
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Stores the inputs and starts RunProvision on a thread-pool thread through the delegate's
        /// BeginInvoke, with Finish as the completion callback.
        /// </summary>
        public void ProcessRequests(XmlDocument document, string provisionSvcURL)
        {
            this.spmlDocument = document;
            // The request array and URL must be set before BeginInvoke, because RunProvision reads
            // both fields from the worker thread.
            this.m_spmlRequests = CreateBatchRequestElements(document);
            this.m_handler = new DelegateRunProvision(this.RunProvision);
            this.provisionSvcURL = provisionSvcURL;
            this.m_asyncResult = this.m_handler.BeginInvoke(new AsyncCallback(this.Finish), null);
        }

        /// <summary>
        /// Runs a SPML request processing job through the service.
        /// </summary>
        public void RunProvision()
        {
            // Stops either when Stop clears the running flag or when every request has been sent;
            // with 120 requests and batch size 50 it runs three times, sending 50, 50 and 20.
            while (m_isProvisionRunning && m_lastRequestIndex < m_spmlRequests.Length)
            {
                ObrotroServiceAdapter.BatchRequestType request = new ObrotroServiceAdapter.BatchRequestType();
                // Asks the service to run the batch's requests in order and to continue past a
                // failing request, so one bad request still yields responses for the rest.
                request.processing = ObrotroServiceAdapter.ProcessingType.sequential;
                request.onError = ObrotroServiceAdapter.OnErrorType.resume;

                // Takes the next slice and advances m_lastRequestIndex, so the loop condition sees
                // the new position on the next pass.
                request.Any = GetBatchRequestElements();

                // A new proxy is built per batch, so timeout changes made in the registry between
                // batches take effect.
                ObrotroServiceAdapter.ProvisionSvc provisionSvc = new ObrotroServiceAdapter.ProvisionSvc(this.provisionSvcURL);
                // Authenticates as the user running the console.
                provisionSvc.Credentials = System.Net.CredentialCache.DefaultCredentials;
                provisionSvc.PreAuthenticate = true;
                // Falls back to 1000000 when the key or value is absent; the stored value must be
                // readable as an int for this cast to succeed.
                provisionSvc.Timeout = (int)GetRegistryKeyValue(regProvisioningTimeout, 1000000);

                StringCollection strCollection = new StringCollection();
                try
                {
                    ObrotroServiceAdapter.BatchResponseType response = provisionSvc.BatchRequest(request);

                    // Replaces the empty collection only when the call returns; on an exception
                    // the empty collection receives a single failure line instead.
                    strCollection = AnalyzeBatchResponse(response);
                }
                catch (WebException webex)
                {
                    // Builds the failure text from the localised name of the WebException status.
                    strCollection.Add(string.Format(LocalisedString.Load("PasswordManager_Provisioning_", "BatchResponseFailure"),
                        LocalisedString.Load("PasswordManager_Provisioning_", webex.Status.ToString())));
                    // A network-level failure ends the whole run, leaving any remaining requests
                    // unsent; the finally block still posts the failure line.
                    break;
                }
                catch (Exception exp)
                {
                    // Any other exception is logged and reported, but the loop carries on with the
                    // next batch.
                    Log.Error(exp);

                    strCollection.Add(string.Format(LocalisedString.Load("PasswordManager_Provisioning_", "BatchResponseFailure"), exp.Message));
                }
                finally
                {
                    // For each batch request, append the results to the summary list view.
                    UpdateSummary(m_summary.AppendToListView(strCollection));
                }
            } // while
        }
        #endregion

        #region Local methods

        // Method is called from RunProvision for each processed batch

        private void UpdateSummary(ListViewItem[] listViewItems)
        {
            // If this control is on a different thread (if this is true),
            // when the control gets created on the same thread which
            // create this control.
            if (this.InvokeRequired)
            {
                // Calls this same method again within the other thread.
                this.Invoke(new UpdateSummaryCallback(UpdateSummary), new object[] { listViewItems });
                // The marshalled call has already added the rows, so the worker-thread call must
                // not add them again.
                return;
            }

            // Suspends redrawing while a batch of rows is added, so the list repaints once per
            // batch.
            listView.BeginUpdate();
            // Add the batch summaries into the listview
            listView.Items.AddRange(listViewItems);
            listView.EndUpdate();
        }

        /// <summary>
        /// Produces service-level error lines first, then one line per detail response, with lookup
        /// credentials listed right after their lookup line; any exception while reading stops the
        /// scan and keeps the lines gathered so far.
        /// </summary>
        private StringCollection AnalyzeBatchResponse(ObrotroServiceAdapter.BatchResponseType response)
        {
            StringCollection strCollection = new StringCollection();
            try
            {
                // Any status other than success counts as failed, and only then are the service's
                // error messages reported.
                bool failed = response.status != ObrotroServiceAdapter.StatusCodeType.success;

                if (failed && response.errorMessage != null)
                {
                    foreach (string message in response.errorMessage)
                    {
                        strCollection.Add(LocalisedString.Load("PasswordManager_Provisioning_", "BatchResponseFailure", message));
                    }
                }

                // Add the batch details into the StringCollection
                if (response.Any != null)
                {
                    foreach (XmlElement detailResponse in response.Any)
                    {
                        // Each detail element is matched back to its original request by requestID
                        // to describe what it was about.
                        strCollection.Add(GetDetailDescription(detailResponse));

                        // Lookup response: Add the details
                        if (detailResponse.Name == "lookupResponse")
                        {
                            strCollection.AddRange(GetLookupResponseDetails(detailResponse));
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Analyse the response and ignore if there is any error
            }
            return strCollection;
        }

        /// <summary>
        /// Runs on the worker side as the BeginInvoke callback, after RunProvision returns or
        /// throws.
        /// </summary>
        private void Finish(IAsyncResult ar)
        {
            // EndInvoke completes the BeginInvoke call from ProcessRequests. It rethrows any
            // exception that escaped RunProvision, which is logged before ProcessFinish runs.
            try
            {
                this.m_handler.EndInvoke(ar);
            }
            catch (Exception exp)
            {
                Log.Error(exp);
            }
            // Reached whether or not RunProvision threw, so the page always leaves its running
            // state.
            ProcessFinish();
        }

        private void ProcessFinish()
        {
            // Called from Finish off the UI thread; Invoke blocks until the UI thread has run the
            // method, which is why the Stop button's wait loop pumps messages.
            if (this.InvokeRequired)
            {
                this.Invoke(new ProcessFinishCallback(ProcessFinish));
                return;
            }

            // Set first so the Stop button's wait loop can exit once this marshalled call returns.
            m_isProvisioningCompleted = true;

            // The running flag is still true only if Stop was never pressed, which decides between
            // the completed and stopped messages.
            if (this.m_isProvisionRunning)
                this.labelProgressBar.Text = LocalisedString.Load("PasswordManager_Provisioning_", "ProvisioningCompleted");
            else
                this.labelProgressBar.Text = LocalisedString.Load("PasswordManager_Provisioning_", "ProvisioningStopped");

            this.activityBar.Complete();

            // Report is ready to be saved at this point.
            this.buttonSaveAs.Enabled = true;

            // Report is completed. Cannot stop any more.
            this.buttonStop.Enabled = false;

            // Finished was disabled in PageActivate; HostDialog may be null when ProcessRequests
            // was called without the page being activated.
            if (this.HostDialog != null)
            {
                this.HostDialog.EnableButton(EditorButton.Finished, true);
            }

            // raise the provisioning complete event
            this.OnProvisioningComplete(this);
        }

        /// <summary>
        /// Each child node of the root is treated as one request; a child that is not an element is
        /// stored as null.
        /// </summary>
        private XmlElement[] CreateBatchRequestElements(XmlDocument document)
        {
            ArrayList list = new ArrayList();
            foreach (XmlNode childNode in document.DocumentElement.ChildNodes)
            {
                list.Add(childNode as XmlElement);
            }

            return (XmlElement[])list.ToArray(typeof(XmlElement));
        }

        private XmlElement[] GetBatchRequestElements()
        {
            // Read on every batch, defaulting to 50 when the registry key or value is missing.
            int batchSize = (int)GetRegistryKeyValue(regBatchSize, 50);
            // Caps the last batch at what remains; with 120 requests, index 100 and size 50 it
            // yields 20 and moves the index to 120.
            int count = Math.Min(batchSize, m_spmlRequests.Length - m_lastRequestIndex);

            XmlElement[] notes = new XmlElement[count];

            for (int i = 0; i < count; i++)
            {
                notes[i] = m_spmlRequests[m_lastRequestIndex + i];
            }
            m_lastRequestIndex += count;

            return notes;
        }

        private void buttonSaveAs_Click(object sender, System.EventArgs e)
        {
            // Summary.ToFile's return value records whether the report was written, which
            // PageValidate checks before leaving the page.
            m_reportSaved = m_summary.ToFile();
        }

        private RequestType GetRequestType(string request)
        {
            // Strips the response suffix and parses case-insensitively, so an element named
            // addResponse maps to RequestType.Add.
            return (RequestType)Enum.Parse(typeof(RequestType), request.Replace("Response", ""), true);
        }

        /// <summary>
        /// Finds the request that produced this response in the submitted document and formats an
        /// operation, status and description line from it.
        /// </summary>
        private string GetDetailDescription(XmlElement element)
        {
            RequestType requestType = GetRequestType(element.Name);
            string requestID = element.GetAttribute("requestID");
            string status = element.GetAttribute("status");

            // Queries run against the document that was sent, not the response, because the
            // identifiers shown come from the original requests.
            XmlDocument document = spmlDocument;
            XmlNamespaceManager nsmanager = new XmlNamespaceManager(document.NameTable);
            nsmanager.AddNamespace("ctxs", nsProvision);
            nsmanager.AddNamespace("reset", nsReset);

            // For a response of type Add with requestID 7 this builds
            // //addRequest[@requestID='7'], lower-casing the enum name to match the request
            // element.
            string requestElement = string.Format("//{0}Request[@requestID='{1}']", requestType.ToString().ToLower(), requestID);
            string fqdn = null;
            string credID = null;
            string appName = null;
            string reasonForFailure = null;

            // Only an exact failure status gets a reason; for any other non-success status the
            // WithErr formats receive null as the reason.
            if (status == "failure")
            {
                reasonForFailure = GetErrorMessage(element);
            }

            switch (requestType)
            {
                case RequestType.Add:
                    fqdn = (document.SelectSingleNode(requestElement + "//containerID") as XmlElement).GetAttribute("ID");
                    XmlElement appElement = (XmlElement)document.SelectSingleNode(requestElement + "//ctxs:name", nsmanager);
                    if (appElement != null) appName = appElement.InnerText;
                    break;
                case RequestType.Modify:
                    fqdn = (document.SelectSingleNode(requestElement + "//containerID") as XmlElement).GetAttribute("ID");
                    credID = (document.SelectSingleNode(requestElement + "//psoID") as XmlElement).GetAttribute("ID");
                    break;
                case RequestType.Delete:
                    XmlElement containerElement = document.SelectSingleNode(requestElement + "//containerID") as XmlElement;
                    XmlElement psoElement = document.SelectSingleNode(requestElement + "//psoID") as XmlElement;
                    // A delete request without a containerID is reported as a Remove, showing the
                    // psoID as its target; otherwise the container is shown as the target and the
                    // psoID as the credential.
                    if (containerElement == null)
                    {
                        fqdn = psoElement.GetAttribute("ID");
                        requestType = RequestType.Remove;
                    }
                    else
                    {
                        fqdn = containerElement.GetAttribute("ID");
                        credID = psoElement.GetAttribute("ID");
                    }
                    break;
                case RequestType.Reset:
                    // Reset requests keep their psoID in the reset namespace, so the prefixed
                    // query is needed to find it.
                    fqdn = (document.SelectSingleNode(requestElement + "//reset:psoID", nsmanager) as XmlElement).GetAttribute("ID");
                    break;
                case RequestType.Lookup:
                    fqdn = (document.SelectSingleNode(requestElement + "//psoID") as XmlElement).GetAttribute("ID");
                    break;
            }

            SummaryDetails details = new SummaryDetails();
            details.Operation = LocalisedString.Load("PasswordManager_Provisioning_", requestType.ToString());

            details.Status = LocalisedString.Load("PasswordManager_Provisioning_", element.GetAttribute("status"));

            // The description format is chosen by what was found: an application name takes
            // priority, then a credential ID, otherwise the target alone.
            if (!String.IsNullOrEmpty(appName))
            {
                if (status == "success")
                {
                    details.Description = String.Format(LocalisedString.Load("PasswordManager_Provisioning_", "FormatFQDNandAppName"),
                        fqdn, appName);
                }
                else
                {
                    details.Description =   String.Format(LocalisedString.Load("PasswordManager_Provisioning_", "FormatFQDNandAppNameWithErr"),
                        fqdn, appName, reasonForFailure);
                }
            }
            else if (!String.IsNullOrEmpty(credID))
            {
                if (status == "success")
                {
                    details.Description = String.Format(LocalisedString.Load("PasswordManager_Provisioning_", "FormatFQDNandCredID"),
                        fqdn, credID);
                }
                else
                {
                    details.Description = String.Format(LocalisedString.Load("PasswordManager_Provisioning_", "FormatFQDNandCredIDWithErr"),
                        fqdn, credID, reasonForFailure);
                }
            }
            else
            {
                if (status == "success")
                {
                    details.Description = String.Format(LocalisedString.Load("PasswordManager_Provisioning_", "FormatFQDNonly"),
                        fqdn);
                }
                else
                {
                    details.Description = String.Format(LocalisedString.Load("PasswordManager_Provisioning_", "FormatFQDNonlyWithErr"),
                        fqdn, reasonForFailure);
                }
            }

            // Format the description for this operation
            return LocalisedString.Load("PasswordManager_Provisioning_", "BatchResponse", details.Operation, details.Status, details.Description);
        }

        /// <summary>
        /// Returns the error attribute as is, unless it is customError and an spml:errorMessage
        /// child exists, in which case that message is used instead.
        /// </summary>
        private string GetErrorMessage(XmlElement element)
        {
            string error = element.GetAttribute("error");
            if (error == "customError")
            {
                XmlDocument document = element.OwnerDocument;
                XmlNamespaceManager nsmanager = new XmlNamespaceManager(document.NameTable);
                nsmanager.AddNamespace("spml", nsSPML);

                XmlElement errorElement = element.SelectSingleNode("spml:errorMessage", nsmanager) as XmlElement;
                if (errorElement != null)
                {
                    // Is provisioning service error?
                    if (IsValidProvisioningErrorCode(errorElement.InnerText))
                    {
                        // A numeric message that names a defined error code is shown as the
                        // localised text for that code's name; any other text is shown verbatim.
                        ProvisionErrorCode code = (ProvisionErrorCode)(int.Parse(errorElement.InnerText));
                        error = LocalisedString.Load("PasswordManager_Provisioning_", code.ToString());
                    }
                    else
                    {
                        error = errorElement.InnerText;
                    }
                }
            }
            return error;
        }

        /// <summary>
        /// Non-numeric text makes int.Parse throw FormatException, which is treated as not a
        /// defined code.
        /// </summary>
        private bool IsValidProvisioningErrorCode(string errorCode)
        {
            try
            {
                if (Enum.IsDefined(typeof(ProvisionErrorCode), int.Parse(errorCode)))
                {
                    return true;
                }
            }
            catch (FormatException)
            {
            }
            return false;
        }

        /// <summary>
        /// Turns each credential found anywhere under the lookup response into one line made from
        /// its name and id children.
        /// </summary>
        private string[] GetLookupResponseDetails(XmlElement lookup)
        {
            // Create the name space manager
            XmlDocument document = lookup.OwnerDocument;
            XmlNamespaceManager nsmanager = new XmlNamespaceManager(document.NameTable);
            nsmanager.AddNamespace("ctxs", nsProvision);

            // Get the list of <ctxs:credential> list
            XmlNodeList credentials = lookup.SelectNodes((".//ctxs:credential"), nsmanager);
            if (credentials == null) return null;

            ArrayList list = new ArrayList();
            foreach (XmlNode node in credentials)
            {
                // Get the <ctxs:name> and <ctxs:id> elements
                XmlElement nameElement = node.SelectSingleNode("./ctxs:name", nsmanager) as XmlElement;
                XmlElement idElement = node.SelectSingleNode("./ctxs:id", nsmanager) as XmlElement;

                // Format the object name and ID into a specific string format to show on the result page of the wizard
                list.Add(LocalisedString.Load("PasswordManager_Provisioning_", "FormatLookupResponse",
                    nameElement.InnerText, idElement.InnerText));
            }

            return (string[])list.ToArray(typeof(string));
        }

        /// <summary>
        /// Clears the running flag so the worker stops after its current batch, then waits on the
        /// UI thread until ProcessFinish has run.
        /// </summary>
        private void buttonStop_Click(object sender, System.EventArgs e)
        {
            this.m_isProvisionRunning = false;
            this.labelProgressBar.Text = LocalisedString.Load("PasswordManager_Provisioning_", "ProvisioningStopping");
            this.buttonStop.Enabled = false;

            // DoEvents keeps messages flowing so the worker's Invoke calls for UpdateSummary and
            // ProcessFinish can complete; without it the UI thread would wait on a flag that only
            // those calls set.
            while (!this.m_isProvisioningCompleted)
            {
                Cursor.Current = Cursors.WaitCursor;
                Application.DoEvents();
                Thread.Sleep(25);
            }
            // Restore the cursor back to default icon
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Only Next and Finish are checked; if the report has not been saved the user is warned,
        /// and answering No keeps the wizard on this page.
        /// </summary>
        public override bool PageValidate(EditorNavigation navigation)
        {
            // If user navigates to Back or Cancel without accepting the warning report, will not close the dialog and get back to the report file.
            if (navigation == EditorNavigation.Next || navigation == EditorNavigation.Finish)
            {
                if (!m_reportSaved)
                {
                    if (CtxButton.No == Display.Warning(@"ProvisionResultNotSaved", CtxButton.Yes | CtxButton.No, CtxButton.No))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        #region Registry Methods
        /// <summary>
        /// Reads a registry value from default or user defined key.
        /// </summary>
        /// <param name="name">The name of the value.</param>
        /// <param name="defaultValue">The value to return if the named value is not found.</param>
        /// <returns>The registry key value if found or the <paramref name="defaultValue"/> otherwise.</returns>
        private object GetRegistryKeyValue(string name, object defaultValue)
        {
            // "SOFTWARE\\Obrotro\\Metaframe Password Manager\\Console\\Provisioning";
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyProvisioning);
            // Returns the default when the subkey does not exist; GetValue does the same when the
            // named value is missing.
            if (key == null) return defaultValue;

            return key.GetValue(name, defaultValue);
        }
        #endregion
        #endregion
    }
}
