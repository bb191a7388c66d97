/*
 * Shows a modal dialog that resets one provisioning object. Before the dialog appears, it builds a
 * batch request holding a single synchronous reset request for the given identifier, plus an
 * authentication token. Once the form is shown, it hands that document and the service URL to the
 * embedded ServiceRunningPage, and the OK button is enabled when the page raises
 * ProvisionComplete.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Obrotro.PasswordManager.Service.Proxy.Provisioning;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.UI.Forms;

namespace Obrotro.PasswordManager.UI.Forms.ProvisioningWizard
{
    public class ResetUserFinalForm : Form
    {
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button buttonOK;
        private System.ComponentModel.Container components = null;
        private ServiceRunningPage serviceRunningPage1;

        /// <summary>
        /// Plain concatenation, so the base URL must end with its path separator; a base of "svc/"
        /// gives "svc/ProvisionSvc.asmx".
        /// </summary>
        public string ProvisionSvcURL { get { return provisionSvcBaseURL + "ProvisionSvc.asmx"; } }
        public ResetUserFinalForm(string userFQDNToReset, string provisionSvcBaseURL)
        {
            InitializeComponent();
            this.provisionSvcBaseURL = provisionSvcBaseURL;
            this.userFQDNToReset = userFQDNToReset;
        }

        /// <summary>
        /// Displays the provisioning running form and returns Ok or Cancel on exiting.
        /// </summary>
        /// <returns>DialogResult.</returns>
        public new DialogResult ShowDialog()
        {
            // ShowDialog hides Form.ShowDialog with new, so a call made through a Form-typed
            // reference skips building and sending the request. The request is built first, and
            // processing starts from the Shown event, so it begins only after the dialog is
            // visible.
            XmlDocument doc = CreateResetRequest(userFQDNToReset);
            serviceRunningPage1.labelDescription.Text = LocalisedString.Load("PasswordManager_Provisioning_", "ResetDescription");
            this.Shown += delegate { serviceRunningPage1.ProcessRequests(doc, ProvisionSvcURL); };
            return base.ShowDialog();
        }

        /// <summary>
        /// Serializes the reset request, renames its root from the type name to the element name by
        /// string replacement and reparses it. It then wraps that element in a batch request and
        /// repeats the rename, so the returned document has a batchRequest root containing one
        /// resetRequest.
        /// </summary>
        private XmlDocument CreateResetRequest(string psoId)
        {
            const string ns = "http://provision.example/Provision";
            XmlDocument doc = new XmlDocument();

            // Create the authenticationtoken XmlElement.
            XmlElement authenticationToken = doc.CreateElement("ctxs", "authentication-token", ns);
            authenticationToken.InnerText = Helper.GetAuthToken();

            PSOIdentifierType psoIdentifier = new PSOIdentifierType();
            psoIdentifier.ID = psoId;

            ResetRequestType resetRequest = new ResetRequestType();
            // A new GUID on each call gives every request its own ID.
            resetRequest.requestID = System.Guid.NewGuid().ToString();
            resetRequest.psoID = psoIdentifier;
            resetRequest.executionMode = ExecutionModeType.synchronous;
            // The token element travels in the request's extensible Any content.
            resetRequest.Any = new XmlElement[] { authenticationToken };
            
            string xml = GetXmlString(resetRequest);

            // Hack to fix element name from XML serializer output:
            //  - Serializer outputs "<ResetRequestType>".
            //  - BatchRequest.xsd expects "<resetRequest>".
            xml = xml.Replace("ResetRequestType", "resetRequest");
            doc.LoadXml(xml);

            // Wrap the ResetRequestType element in a BatchRequestType element.
            BatchRequestType batchRequest = new BatchRequestType();
            // Takes the first resetRequest element of the document just loaded; LoadXml has
            // replaced the earlier contents.
            batchRequest.Any = new XmlElement[] { (XmlElement)doc.GetElementsByTagName("resetRequest")[0] };

            xml = GetXmlString(batchRequest);

            // Hack to fix element name from XML serializer output:
            //  - Serializer outputs "<BatchRequestType>".
            //  - BatchRequest.xsd expects "<batchRequest>".
            xml = xml.Replace("BatchRequestType", "batchRequest");
            doc.LoadXml(xml);

            return doc;
        }

        /// <summary>
        /// Serializes any extensible request into memory with an XmlSerializer for its runtime type
        /// and reads the text back. The stream is rewound first; otherwise the reader would start
        /// at the end and return an empty string.
        /// </summary>
        private string GetXmlString(ExtensibleType request)
        {
            // Serialize request object into Xml.
            XmlSerializer serializer = new XmlSerializer(request.GetType());

            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            serializer.Serialize(stream, request); // Output written to stream.
            stream.Seek(0, System.IO.SeekOrigin.Begin);
            System.IO.StreamReader reader = new System.IO.StreamReader(stream);

            string xml = reader.ReadToEnd();

            reader.Close();

            return xml;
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResetUserFinalForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.serviceRunningPage1 = new Obrotro.PasswordManager.UI.Forms.ProvisioningWizard.ServiceRunningPage();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // serviceRunningPage1
            // 
            this.serviceRunningPage1.DisposeOnClose = true;
            resources.ApplyResources(this.serviceRunningPage1, "serviceRunningPage1");
            this.serviceRunningPage1.Name = "serviceRunningPage1";
            this.serviceRunningPage1.PagePriority = ((short)(0));
            this.serviceRunningPage1.ParentSize = Obrotro.CMI.CmiInterface.EditorSize.Large;
            this.serviceRunningPage1.ProvisionComplete += new Obrotro.PasswordManager.UI.Forms.ProvisioningWizard.ProvisioningCompleteEventHandler(this.serviceRunningPage1_ProvisionComplete);
            // 
            // ResetUserFinalForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.serviceRunningPage1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ResetUserFinalForm";
            this.ResumeLayout(false);

        }

        #endregion

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        
        private void serviceRunningPage1_ProvisionComplete(object sender, EventArgs e)
        {
            buttonOK.Enabled = true;
        }

        string provisionSvcBaseURL;
        string userFQDNToReset;
    }
}
