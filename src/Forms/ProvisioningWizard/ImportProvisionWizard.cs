using System.Xml;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.WinFormsControls.Forms;

namespace Obrotro.PasswordManager.UI.Forms.ProvisioningWizard
{
    /// <summary>
    /// Wizard that imports a provisioning file into a deployment: welcome, choose the file,
    /// preview it, then send its requests to the deployment's provisioning service.
    /// </summary>
    internal class ImportProvisionWizard : WizardDialog
    {
        #region Fields
        private System.ComponentModel.IContainer components;
        private string m_provisionSvcBaseURL;
        private string m_consoleFile;
        private XmlDocument m_spmlDocument;
        #endregion

        public ImportProvisionWizard()
            : base()
        {
            InitializeComponent();
            // The order of AddPage calls sets the order in which the wizard shows its pages.
            AddPage(new WelcomePage());
            AddPage(new SelectProvisioningFilePage());
            AddPage(new PreviewProvisioningPage());
            AddPage(new ServiceRunningPage());
        }

        #region Properties
        /// <summary>
        /// The deployment's provisioning service address, ending in "/".
        /// </summary>
        public string ProvisionSvcBaseURL
        {
            get { return m_provisionSvcBaseURL; }
            set { m_provisionSvcBaseURL = value; }
        }

        /// <summary>
        /// The provisioning file chosen on the file page.
        /// </summary>
        public string ConsoleFile
        {
            get { return m_consoleFile; }
            set { m_consoleFile = value; }
        }

        /// <summary>
        /// The SPML requests made from the file by the preview; set from its worker thread.
        /// </summary>
        public XmlDocument SpmlDocument
        {
            get { return m_spmlDocument; }
            set { m_spmlDocument = value; }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportProvisionWizard));
            this.SuspendLayout();
            // 
            // ImportProvisionWizard
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "ImportProvisionWizard";
            this.ShowPageNumberInTitle = false;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Cancels only when the user confirms.
        /// </summary>
        protected override bool ConfirmCancel()
        {
            string message = LocalisedString.Load("PasswordManager_WarningMessage_", "WizardCancel");
            return Display.GetConfirmCancel(this.Text, message) == CtxButton.Yes;
        }
    }
}
