/*
 * Builds a four-page wizard dialog for exporting data. The constructor adds a welcome page, a
 * data-selection page, a location page and a running page, in that order. The dialog exposes a
 * settable DataContainer that holds the data being exported. When the user cancels, a confirmation
 * prompt appears, and the override reports the cancel as confirmed only when the answer is Yes.
 */
using System.ComponentModel;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.UI.Properties;
using Obrotro.CMI.CmiLib.CustomControls;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.UI.Forms.DataTransportationWizard;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.WinFormsControls.Forms;

namespace Obrotro.PasswordManager.UI.Forms.DataTransportationWizard
{
    /// <summary>
    /// Wizard class to export data
    /// </summary>
    internal class ExportDataWizard : WizardDialog
    {
        public ExportDataWizard()
        {
            InitializeComponent();

            AddPage(new ExporDataWelcomePage());
            AddPage(new SelectDataToExportPage());
            AddPage(new SelectLocationPage());
            AddPage(new ExportRunningPage());
        }

        private System.ComponentModel.IContainer components;

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportDataWizard));
            this.SuspendLayout();
            // 
            // ExportDataWizard
            // 
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Name = "ExportDataWizard";
            this.ShowPageNumberInTitle = false;
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Loads the localised cancel warning and shows it with the dialog's current title as the
        /// caption. Returns true only for Yes; every other button returns false.
        /// </summary>
        protected override bool ConfirmCancel()
        {
            string caption = this.Text;
            string actionLabel = LocalisedString.Load("PasswordManager_WarningMessage_", "WizardCancel");
            CtxButton result = Display.GetConfirmCancel(caption, actionLabel);
            return (result == CtxButton.Yes);
        }

        /// <summary>
        /// Backed by a plain field with no checks. It stays null until something assigns it.
        /// </summary>
        public DataContainer DataContainer
        {
            get { return importExportData; }
            set { importExportData = value; }
        }
        DataContainer importExportData;
    }
}
