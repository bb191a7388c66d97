using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.WinFormsControls.Forms;

namespace Obrotro.PasswordManager.UI.Forms.DataTransportationWizard
{
    /// <summary>
    /// Wizard for Import Data
    /// </summary>
    internal class ImportDataWizard : WizardDialog
    {
        System.ComponentModel.IContainer components;
        DataContainer importExportData;

        /// <summary>
        /// Initialises a new instance of the <see cref="ImportDataWizard"/> class.
        /// </summary>
        public ImportDataWizard()
            : base()
        {
            InitializeComponent();
            // The order of AddPage calls sets the order in which the wizard shows its pages.
            AddPage(new ImportDataWelcomePage());
            AddPage(new SelectDataFilePage());
            AddPage(new ImportRunningPage());
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportDataWizard));
            this.SuspendLayout();
            // 
            // ImportDataWizard
            // 
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Name = "ImportDataWizard";
            this.ShowPageNumberInTitle = false;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Confirm the cancel operation
        /// </summary>
        /// <returns>true or false</returns>
        protected override bool ConfirmCancel()
        {
            string caption = this.Text;
            string message = LocalisedString.Load("PasswordManager_WarningMessage_", "WizardCancel");
            CtxButton result = Display.GetConfirmCancel(caption, message);
            // Returns true only when the user answers Yes in the confirmation. Any other answer
            // keeps the wizard open.
            return (result == CtxButton.Yes);
        }

        /// <summary>
        /// Gets or sets the data container.
        /// </summary>
        /// <value>The data container.</value>
        public DataContainer DataContainer
        {
            // Holds the data shared between the import pages; it is null until a page sets it.
            get { return importExportData; }
            set { importExportData = value; }
        }
    }
}
