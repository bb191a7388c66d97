/*
 * Runs the preview step of the provisioning import wizard. On activation the page starts
 * PreviewInput on a background delegate. PreviewInput schema-validates the chosen file into
 * m_document, checks each add request against its stored application definition, counts the
 * operations and transforms the document into SPML for the wizard. Each step writes to the shared
 * m_summary and passes a ref isValid flag forward, so validation and conversion skip their work
 * once an earlier step has failed. Control updates from the worker go through the InvokeRequired
 * helpers, and DisplaySummary enables Next only for a valid preview.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Xsl;
using System.Xml.XPath;
using Obrotro.PasswordManager.UI.Forms;
using Obrotro.PasswordManager.UI.Forms.ProvisioningWizard;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.UI.Forms.ProvisioningWizard.Data;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Service.Proxy.Provisioning;
using System.Collections.Specialized;
using Obrotro.WinFormsControls.Forms;

using Obrotro.PasswordManager.Admin.CommonControls;
using ProvisionNS=Obrotro.PasswordManager.Service.Proxy.Provisioning;

namespace Obrotro.PasswordManager.UI.Forms.ProvisioningWizard
{
    /// ///////////////////////////////////////////////////////////////
    /// PreviewProvisioningPage
    /// this page validate input xml, run XSLT to convert it to SPML,
    /// and display summary.
    /// /////////////////////////////////////////////////////////////*/
    internal class PreviewProvisioningPage : Obrotro.CMI.CmiLib.CustomControls.PropertyEditor.PageBase
    {
        /// <summary>
        /// Prefix that turns a resource file name into a manifest resource name; a schema or
        /// stylesheet embedded under another path is not found, and GetManifestResourceStream
        /// returns null.
        /// </summary>
        private const string c_resourceNameSpace = "Obrotro.PasswordManager.UI.Forms.ProvisioningWizard.Data.";
        private Button buttonSaveAs;
        private Label labelProgressBar;
        private ActivityBar activityBar;
        private Label labelAdditionalInfo;
        private Label labelDescription;
        private Label labelStatus;

        // Required designer variable.
        private System.ComponentModel.Container components = null;

        private TextBox textBoxSummary;
        private ColumnHeader columnHeaderDescription;

        /// <summary>
        /// Collects errors and operation counts from all preview steps; it is cleared on each
        /// activation, shown by DisplaySummary and saved by Save As.
        /// </summary>
        private Summary m_summary = new Summary();

        /// <summary>
        /// Parsed input file, filled by ValidateInputXmlSchema and then read by the application
        /// check, the operation count and the SPML transform.
        /// </summary>
        private XmlDocument m_document = new XmlDocument();

        /// <summary>
        /// Namespace of the import file's elements; XPath queries bind the ctxs prefix to it, and
        /// ConvertToSpml rewrites it to nsProvision in the transform output.
        /// </summary>
        private const string nsProvisionImport = "http://provision.example/Provision/Import";
        private const string nsProvision = "http://provision.example/Provision";        
        private Obrotro.PasswordManager.Admin.CommonControls.CustomListView listView;
        /// <summary>
        /// Kept so that Finish can call EndInvoke on the same delegate that started PreviewInput.
        /// </summary>
        private DelegatePreviewProvision m_handler;
        private IAsyncResult m_asyncResult;

        public PreviewProvisioningPage()
        {
            InitializeComponent();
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PreviewProvisioningPage));
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelStatus = new System.Windows.Forms.Label();
            this.buttonSaveAs = new System.Windows.Forms.Button();
            this.labelProgressBar = new System.Windows.Forms.Label();
            this.activityBar = new Obrotro.WinFormsControls.Forms.ActivityBar();
            this.labelAdditionalInfo = new System.Windows.Forms.Label();
            this.textBoxSummary = new System.Windows.Forms.TextBox();
            this.columnHeaderDescription = new System.Windows.Forms.ColumnHeader();
            this.listView = new Obrotro.PasswordManager.Admin.CommonControls.CustomListView();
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
            // buttonSaveAs
            // 
            resources.ApplyResources(this.buttonSaveAs, "buttonSaveAs");
            this.buttonSaveAs.Name = "buttonSaveAs";
            this.buttonSaveAs.Click += new System.EventHandler(this.buttonSaveAs_Click);
            // 
            // labelProgressBar
            // 
            resources.ApplyResources(this.labelProgressBar, "labelProgressBar");
            this.labelProgressBar.Name = "labelProgressBar";
            // 
            // activityBar
            // 
            resources.ApplyResources(this.activityBar, "activityBar");
            this.activityBar.Name = "activityBar";
            // 
            // labelAdditionalInfo
            // 
            resources.ApplyResources(this.labelAdditionalInfo, "labelAdditionalInfo");
            this.labelAdditionalInfo.Name = "labelAdditionalInfo";
            // 
            // textBoxSummary
            // 
            resources.ApplyResources(this.textBoxSummary, "textBoxSummary");
            this.textBoxSummary.Name = "textBoxSummary";
            // 
            // columnHeaderDescription
            // 
            resources.ApplyResources(this.columnHeaderDescription, "columnHeaderDescription");
            // 
            // listView
            // 
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderDescription});
            this.listView.FullRowSelect = true;
            resources.ApplyResources(this.listView, "listView");
            this.listView.Name = "listView";
            this.listView.ShowLinkLabel = false;
            this.listView.ShowSortingStatus = true;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            // 
            // PreviewProvisioningPage
            // 
            this.Controls.Add(this.listView);
            this.Controls.Add(this.labelAdditionalInfo);
            this.Controls.Add(this.activityBar);
            this.Controls.Add(this.labelProgressBar);
            this.Controls.Add(this.buttonSaveAs);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.labelDescription);
            this.Name = "PreviewProvisioningPage";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Resets the page for a fresh preview on every activation, then runs PreviewInput
        /// asynchronously so the dialog stays responsive; Next stays disabled until DisplaySummary
        /// decides.
        /// </summary>
        public override void PageActivate(Obrotro.CMI.CmiInterface.EditorNavigation navigation)
        {
            HostDialog.EnableButton(Obrotro.CMI.CmiInterface.EditorButton.Next, false);
            activityBar.Start();
            labelAdditionalInfo.Text = "";
            buttonSaveAs.Enabled = false;
            this.listView.Items.Clear();
            this.m_summary.Clear();
            m_handler = new DelegatePreviewProvision(this.PreviewInput);
            // BeginInvoke runs PreviewInput on a thread-pool thread and calls Finish on that
            // thread when it returns.
            m_asyncResult = m_handler.BeginInvoke(new AsyncCallback(Finish), null);

            base.PageActivate(navigation);
        }

        /// <summary>
        /// Worker-thread body of the preview; an exception that no step handles is logged as an
        /// error and reported as a failed preview, so the page still reaches DisplaySummary.
        /// </summary>
        public void PreviewInput()
        {
            try
            {
                ImportProvisionWizard wizard = this.HostDialog as ImportProvisionWizard;

                // Starts true and is cleared by the first failing step; later steps check it
                // before doing their main work.
                bool isValid = true;
                ValidateInputXmlSchema(wizard.ConsoleFile, ref isValid);
                ValidateApplicationDefinition(m_document, ref isValid);
                
                //retrieves ticket for user with NTLM
                string ntlmUserAuthToken = GetAuthToken(ref isValid);
                
                //convert input xml to SPML
                XmlDocument spmlDocument = ConvertToSpml(m_document, ntlmUserAuthToken, ref isValid);
                // Assigned even after a failure, when ConvertToSpml has returned an empty
                // document; Next stays disabled in that case.
                wizard.SpmlDocument =  spmlDocument;

                string completeText = LocalisedString.Load("PasswordManager_Provisioning_", "PreviewCompleted");
                SetProgressBarLabelText(completeText);
                
                InvokeDisplaySummary(isValid);
            }
            catch (Exception e)
            {
                m_summary.LogError(e.Message);
                InvokeDisplaySummary(false);
            }
        }

        private delegate void DisplaySummaryCallback(bool buttonEnabled);
        /// <summary>
        /// Marshals DisplaySummary to the UI thread; Control.Invoke is synchronous, so the worker
        /// waits until the summary is shown, and only then do PreviewInput return and Finish
        /// complete the activity bar.
        /// </summary>
        private void InvokeDisplaySummary(bool buttonEnabled)
        {
            if (this.InvokeRequired == true)
            {
                this.Invoke(new DisplaySummaryCallback(DisplaySummary),new object[] {buttonEnabled});
            }
            else
            {
                DisplaySummary(buttonEnabled);
            }
        }

        private delegate void ProvisionDelegate();
        private void SetActivityBarComplete()
        {
            if (this.InvokeRequired == true)
            {
                this.Invoke(new ProvisionDelegate(delegate() { this.activityBar.Complete(); }));
            }
            else
            {
                this.activityBar.Complete();
            }
        }

        private void SetProgressBarLabelText(string text)
        {
            if (this.InvokeRequired == true)
            {
                this.Invoke(new ProvisionDelegate(delegate() { this.labelProgressBar.Text = text; }));
            }
            else
            {
                this.labelProgressBar.Text = text;
            }
        }

        /// <summary>
        /// AsyncCallback for the BeginInvoke in PageActivate; it runs after PreviewInput has
        /// finished and completes the bar after the summary is already displayed.
        /// </summary>
        private void Finish(IAsyncResult ar)
        {
            m_handler.EndInvoke(ar);
            SetActivityBarComplete();
        }

        /// <summary>
        /// Loads the file into m_document and validates it against the embedded schema. The first
        /// parse or validation error stops the load; its position is logged and isValid is cleared.
        /// A missing file or folder logs a localised message. Other exceptions, including errors
        /// from reading the schema before the try, reach PreviewInput's catch.
        /// </summary>
        private void ValidateInputXmlSchema(string filename, ref bool isValid)
        {
            SetProgressBarLabelText(LocalisedString.Load("PasswordManager_Provisioning_", "ValidateInputXml"));
            FileStream fs = null;

            Stream xsdStream = typeof(PreviewProvisioningPage).Assembly.GetManifestResourceStream(c_resourceNameSpace + "cpm-provision.xsd");
            XmlSchema mySchema = XmlSchema.Read(xsdStream, new ValidationEventHandler(reader_ValidationEventHandler));

            try
            {
                // FileShare.ReadWrite lets the file be read while another process still has it
                // open for writing.
                fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                //Create the XmlReader object.
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.Schemas.Add(mySchema);
                settings.ValidationType = ValidationType.Schema;
                // The handler throws, so each reported validation error becomes an
                // XmlSchemaValidationException, which the XmlSchemaException catch below handles.
                settings.ValidationEventHandler += new ValidationEventHandler(reader_ValidationEventHandler);
                XmlReader reader = XmlReader.Create(fs, settings);

                // Parse the file. 
                m_document.Load(reader);
            }
            catch (XmlSchemaException e)
            {
                m_summary.LogException(e.LineNumber, e.LinePosition, e.Message);
                isValid = false;
            }
            catch (XmlException e)
            {
                m_summary.LogException(e.LineNumber, e.LinePosition, e.Message);
                isValid = false;
            }
            catch (FileNotFoundException)
            {
                m_summary.LogError(LocalisedString.Load("PasswordManager_Provisioning_", "InputFileNotFound", new object[] {filename}));
                isValid = false;
            }
            catch (DirectoryNotFoundException)
            {
                m_summary.LogError(LocalisedString.Load("PasswordManager_Provisioning_", "InputFileNotFound", new object[] { filename }));
                isValid = false;
            }
            finally
            {
                if (fs != null) fs.Close();
            }
        }

        /// <summary>
        /// Rethrows the reported exception, so validation stops at the first problem instead of
        /// collecting all of them.
        /// </summary>
        private void reader_ValidationEventHandler(object sender, ValidationEventArgs args)
        {
            throw args.Exception;
        }

        /// <summary>
        /// The ref flag only controls the progress caption; the token is requested even when
        /// earlier steps have failed.
        /// </summary>
        private string GetAuthToken(ref bool isValid)
        {
            if (isValid == true)
            {
                SetProgressBarLabelText(LocalisedString.Load("PasswordManager_Provisioning_", "GetNTLMAuthToken"));
            }

            return Helper.GetAuthToken();
        }

        /// <summary>
        /// Applies the embedded XSLT to the input, passing the token as the authToken parameter,
        /// and parses the result. If isValid is already false, or the transform or the parse
        /// throws, the method returns an empty document; a thrown failure clears isValid without
        /// adding a summary entry.
        /// </summary>
        private XmlDocument ConvertToSpml(XmlDocument document, string authToken, ref bool isValid)
        {
            XmlDocument spmlDoc = new XmlDocument();

            if (isValid == true)
            {
                SetProgressBarLabelText(LocalisedString.Load("PasswordManager_Provisioning_", "ConvertToSPML"));

                Stream transformStream = typeof(PreviewProvisioningPage).Assembly.GetManifestResourceStream(c_resourceNameSpace + "cpm-spml-provision.xslt");
                XmlTextReader transformReader = new XmlTextReader(transformStream);
                StringWriter outputWriter = new StringWriter();

                XsltArgumentList argList = new XsltArgumentList();
                argList.AddParam("authToken", "", authToken);
                try
                {
                    // Compile the XSLT style sheet to run faster.
                    XslCompiledTransform transform = new XslCompiledTransform();
                    // Null settings select the default XSLT settings, and a null resolver leaves
                    // xsl:import and xsl:include references unresolved.
                    transform.Load(transformReader, null, null);
                    // Perform the actual transform.
                    transform.Transform(document.CreateNavigator(), argList, outputWriter);
                    outputWriter.Flush();
                    // Rewrites every occurrence of the import namespace URI in the output text
                    // before parsing, so the SPML elements end up in nsProvision.
                    spmlDoc.LoadXml(outputWriter.ToString().Replace(nsProvisionImport, nsProvision));
                }
                catch (Exception)
                {
                    isValid = false;
                }
                finally
                {
                    transformReader.Close();
                    outputWriter.Close();
                    transformStream.Close();
                }
            }

            return spmlDoc;
        }

        /// <summary>
        /// Builds the summary lines: a localised heading, then one line for each operation kind
        /// found anywhere in the document. With 3 add elements, 2 delete elements and nothing else,
        /// the list holds the heading, a line with count 3 for adds and a line with count 2 for
        /// deletes.
        /// </summary>
        private StringCollection AnalyzeInputXml(XmlDocument document)
        {
            StringCollection list = new StringCollection();

            list.Add(LocalisedString.Load("PasswordManager_Provisioning_", "PreviewSummary"));
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(document.NameTable);
            nsmgr.AddNamespace("ctxs", nsProvisionImport);

            int count = 0;
            XmlElement root = document.DocumentElement;
            count = root.SelectNodes("//ctxs:list-credentials", nsmgr).Count;
            AddOperationCounts(list, count, "ListOperations");

            count = root.SelectNodes("//ctxs:add", nsmgr).Count;
            AddOperationCounts(list, count, "AddOperations");

            count = root.SelectNodes("//ctxs:modify", nsmgr).Count;
            AddOperationCounts(list, count, "ModifyOperations");

            count = root.SelectNodes("//ctxs:delete", nsmgr).Count;
            AddOperationCounts(list, count, "DeleteOperations");

            count = root.SelectNodes("//ctxs:remove", nsmgr).Count;
            AddOperationCounts(list, count, "RemoveOperations");

            count = root.SelectNodes("//ctxs:reset", nsmgr).Count;
            AddOperationCounts(list, count, "ResetOperations");

            return list;
        }

        /// <summary>
        /// Example: count 3 with AddOperations adds "3 " followed by that key's localised text.
        /// </summary>
        private void AddOperationCounts(StringCollection output, int count, string operation)
        {
            // Only add non-zero values.
            if (count > 0)
            {
                output.Add(count + " " + LocalisedString.Load("PasswordManager_Provisioning_", operation));
            }
        }

        /// <summary>
        /// Checks every add request against its stored application, then counts the operations. The
        /// field checks are chained with &amp;&amp;, so after the first failure no more field
        /// checks run for this or later requests, while unknown applications are still reported. A
        /// document with no recognised operation is also marked invalid.
        /// </summary>
        private void ValidateApplicationDefinition(XmlDocument document, ref bool isValid)
        {
            //validates add request for any missing elements that have rights to be set at application scope
            //verifies app def exists
            if (isValid == true)
            {
                SetProgressBarLabelText(LocalisedString.Load("PasswordManager_Provisioning_", "AnalyzeXml"));
                ApplicationManager appMgr = new ApplicationManager();

                // Fetch all add requests from the document
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(document.NameTable);
                nsmgr.AddNamespace("ctxs", nsProvisionImport);


                foreach (XmlNode addRequest in document.SelectNodes("//ctxs:add", nsmgr))
                {

                    // The application element's text is the application GUID. It also serves as
                    // the display name unless a name element, or else the application's name
                    // attribute, supplies one. A missing application element leaves node null, and
                    // the resulting exception reaches PreviewInput's catch.
                    XmlNode node = addRequest.SelectSingleNode("./ctxs:application", nsmgr);
                    string appDisplayName = node.InnerText;

                    XmlNode nameNode = addRequest.SelectSingleNode("./ctxs:name", nsmgr);
                    if (nameNode != null)
                        appDisplayName = nameNode.InnerText;
                    else
                    {
                        XmlAttribute nameAttrib = node.Attributes["name"];
                        if (nameAttrib != null)
                            appDisplayName = nameAttrib.InnerText;
                    }

                    try
                    {
                        // An AdminException from this lookup is logged as an unknown application
                        // ID, using the request's display name.
                        IApplication app = appMgr.ReadApplicationByGuid(ValueData.StoreInfo, node.InnerText, false);

                        // Each call checks one field function of the application's pages against
                        // the matching element; the custom-field checks select by index attribute
                        // 1 and 2.
                        isValid = isValid && ValidateRequiredFiledForAddRequest(addRequest, nsmgr, "./ctxs:userID", app.Pages, FieldFunctionValues.UserId, appDisplayName, "userID");
                        isValid = isValid && ValidateRequiredFiledForAddRequest(addRequest, nsmgr, "./ctxs:password", app.Pages, FieldFunctionValues.Password, appDisplayName, "password");
                        isValid = isValid && ValidateRequiredFiledForAddRequest(addRequest, nsmgr, "./ctxs:custom-field[@index=1]", app.Pages, FieldFunctionValues.OtherField1, appDisplayName, "custom-field");
                        isValid = isValid && ValidateRequiredFiledForAddRequest(addRequest, nsmgr, "./ctxs:custom-field[@index=2]", app.Pages, FieldFunctionValues.OtherField2, appDisplayName, "custom-field");

                    }
                    catch (Obrotro.PasswordManager.Admin.Utilities.Exceptions.AdminException)
                    {
                        m_summary.LogError(LocalisedString.Load("PasswordManager_Provisioning_", "AppIDNotExist", new object[] { appDisplayName }));
                        isValid = false;
                    }
                }

                // Carry on processing...
                if (isValid == true)
                {
                    StringCollection list = AnalyzeInputXml(m_document);

                    // The heading is always entry 0, so a count of 1 means that none of the six
                    // operation kinds occurred.
                    if (list.Count == 1)
                    {
                        list.Add(LocalisedString.Load("PasswordManager_Provisioning_", "NoValidOperation"));
                        isValid = false;
                    }

                    m_summary.Append(list);
                }
            }
        }

        // validate presence of element using xpath and identifying if required at rights/application template level

        private bool ValidateRequiredFiledForAddRequest(XmlNode addRequest, XmlNamespaceManager nsmgr, string search, IPageList pages, FieldFunctionValues fieldFunc, string prefix, string fieldName)
        {
            // Fails only when the application's pages offer the field and the request lacks the
            // matching element; a present element, or a field the application lacks, passes. The
            // error names the request's display name and the field.
            bool isPresent = addRequest.SelectSingleNode(search, nsmgr) != null;
            if (Obrotro.PasswordManager.UI.Helpers.Utility.IsFieldAvailable(pages, fieldFunc)&&! isPresent) 
            {
                m_summary.LogError(LocalisedString.Load("PasswordManager_Provisioning_", "MissingRequiredField", new object[] { prefix, fieldName }));

                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs on the UI thread. Save As is enabled in both outcomes, so a failed preview's
        /// messages can also be saved, while Next follows the validity flag.
        /// </summary>
        private void DisplaySummary(bool buttonEnabled)
        {
            if (buttonEnabled == true)
            {
                labelAdditionalInfo.Text = LocalisedString.Load("PasswordManager_Provisioning_", "PreviewSuccess");
            }
            else
            {
                labelAdditionalInfo.Text = LocalisedString.Load("PasswordManager_Provisioning_", "PreviewFailed");
            }

            this.listView.Items.AddRange(m_summary.ToListView());
            buttonSaveAs.Enabled = true;
            HostDialog.EnableButton(Obrotro.CMI.CmiInterface.EditorButton.Next, buttonEnabled);
        }

        private void buttonSaveAs_Click(object sender, EventArgs e)
        {
            m_summary.ToFile();
        }
    }
}
