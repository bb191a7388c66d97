using System;
using System.Windows.Forms;

using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.UI.Localisation;

namespace Obrotro.PasswordManager.UI.Forms.Configure
{
    /// <summary>
    /// Second configuration page: whether the service checks data integrity, and where the
    /// service is. Written into Globals.DataContainer on UpdateOriginalDataContainer.
    /// </summary>
    internal class ServiceConfig : PageBase, IWizardPage
    {
        #region Fields

        private CheckBox m_integrityCheck;
        private Label m_locationLabel;
        private TextBox m_locationText;

        #endregion

        public ServiceConfig()
        {
            InitializeComponent();
            m_integrityCheck.Checked = CmiExtension.DataContainer.ServiceConfiguration.DataIntegrity;
            m_locationText.Text = CmiExtension.DataContainer.ServiceConfiguration.ServiceLocationString;
            m_locationText.Enabled = m_integrityCheck.Checked;
        }

        private void InitializeComponent()
        {
            m_integrityCheck = new CheckBox();
            m_locationLabel = new Label();
            m_locationText = new TextBox();
            SuspendLayout();
            m_integrityCheck.AutoSize = true;
            m_integrityCheck.Location = new System.Drawing.Point(12, 16);
            m_integrityCheck.Text = LocalisedString.Load("PasswordManager_Wizard_", "Discovery_ServiceDataIntegrity");
            m_integrityCheck.CheckedChanged += new EventHandler(OnIntegrityChanged);
            m_locationLabel.AutoSize = true;
            m_locationLabel.Location = new System.Drawing.Point(12, 48);
            m_locationLabel.Text = LocalisedString.Load("PasswordManager_Wizard_", "Discovery_ServiceLocation");
            m_locationText.Location = new System.Drawing.Point(12, 72);
            m_locationText.Size = new System.Drawing.Size(330, 20);
            Controls.Add(m_integrityCheck);
            Controls.Add(m_locationLabel);
            Controls.Add(m_locationText);
            Size = new System.Drawing.Size(450, 200);
            WizardPageTitle = LocalisedString.Load("PasswordManager_Wizard_", "Discovery_Service");
            ResumeLayout(false);
            PerformLayout();
        }

        private void OnIntegrityChanged(object sender, EventArgs e)
        {
            m_locationText.Enabled = m_integrityCheck.Checked;
        }

        /// <summary>
        /// Writes the service settings into the console configuration.
        /// </summary>
        public void UpdateOriginalDataContainer()
        {
            CmiExtension.DataContainer.ServiceConfiguration.DataIntegrity = m_integrityCheck.Checked;
            CmiExtension.DataContainer.ServiceConfiguration.ServiceLocationString = m_locationText.Text.Trim();
        }
    }
}
