/*
 * Lets the user pick the domain controller that the deployment treats as its master, and stores
 * that choice in the shared deployment data. The constructor builds the controls. It then fills
 * the drop-down with a default entry, followed by the domain's controllers when the machine is in
 * an Active Directory domain, and preselects any master already stored. On any navigation except
 * cancel, PageValidate writes the selection back, and the default entry is saved as null.
 */
namespace Obrotro.PasswordManager.UI.Forms.DeploymentWizard
{
    using System;
    using System.Collections;
    using System.Windows.Forms;
    using System.ComponentModel;
    using Obrotro.CMI;
    using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
    using Obrotro.CMI.CmiInterface;
    using System.Collections.Generic;
    using Obrotro.PasswordManager.Admin.BusinessLayer;
    using Obrotro.PasswordManager.Admin.CommonUI.Data;
    using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
    using Obrotro.PasswordManager.Admin.Utilities;
    
    
    internal class SyncServerPage : Obrotro.CMI.CmiLib.CustomControls.PropertyEditor.PageBase
    {
        /// <summary>
        /// Index of the default entry, which InitializeADList always adds first, so index 0 selects
        /// it.
        /// </summary>
        private const int defaultADServer = 0;  
        private System.Windows.Forms.Label labelAD;
        private System.Windows.Forms.ComboBox comboBoxMasterADServer;
        
        private System.ComponentModel.Container components = null;
        private Label labelDefaultDC;

        private Obrotro.PasswordManager.UI.DataObject.DeploymentData deployment;
        /// <summary>
        /// Replaced by the domain check in InitializeADList, and then used to enable or disable the
        /// drop-down.
        /// </summary>
        private bool m_isInActiveDirectory = true;
 
        public SyncServerPage(Obrotro.PasswordManager.UI.DataObject.DeploymentData data)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
            deployment = data;
            ConfigurePage();
        }

        private void ConfigurePage()
        {
            InitializeADList();

            // This runs after InitializeADList so the stored name can match a listed item; a null
            // or empty MasterDC keeps the default selected.
            if (deployment.MasterDC != null && deployment.MasterDC.Length > 0)
            {
                comboBoxMasterADServer.SelectedItem = deployment.MasterDC;
            }
        }
        
        private void InitializeADList()
        {
            // The default entry goes in before any controller, so it sits at index 0 and is
            // selected even if controller lookup fails.
            comboBoxMasterADServer.Items.Add(ADDefaultServer);
            comboBoxMasterADServer.SelectedIndex = defaultADServer;
            
            m_isInActiveDirectory = Domain.IsADDomain();
            if (m_isInActiveDirectory)
            {
                try
                {
                    // now get all domain controllers belong to this domain
                    IList domainControllerList = StorageReferenceAD.DomainControllers();

                    foreach (string controller in domainControllerList)
                    {
                        comboBoxMasterADServer.Items.Add(controller); 
                    }
                }
                catch (Exception exc)
                {
                    Helper.ProcessGeneralException(exc);
                }
            }

            comboBoxMasterADServer.Enabled = m_isInActiveDirectory;
        }
        
        private string ADDefaultServer
        {
            get
            {
                // With no localized strings loaded, fixed text is used instead; PageValidate
                // compares the selection against this same property to spot the default.
                if (Globals.LocalizedStrings == null)
                {
                    return "Any Writeable Domain Controller";
                }
                
                return Globals.LocalizedStrings.Load("PasswordManager_Wizard_", 
                                                     "Discovery_ActiveDirectory_DefaultServer");
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyncServerPage));
            this.labelAD = new System.Windows.Forms.Label();
            this.comboBoxMasterADServer = new System.Windows.Forms.ComboBox();
            this.labelDefaultDC = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelAD
            // 
            resources.ApplyResources(this.labelAD, "labelAD");
            this.labelAD.Name = "labelAD";
            // 
            // comboBoxMasterADServer
            // 
            resources.ApplyResources(this.comboBoxMasterADServer, "comboBoxMasterADServer");
            this.comboBoxMasterADServer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMasterADServer.Name = "comboBoxMasterADServer";
            // 
            // labelDefaultDC
            // 
            resources.ApplyResources(this.labelDefaultDC, "labelDefaultDC");
            this.labelDefaultDC.Name = "labelDefaultDC";
            // 
            // SyncServerPage
            // 
            this.Controls.Add(this.labelDefaultDC);
            this.Controls.Add(this.labelAD);
            this.Controls.Add(this.comboBoxMasterADServer);
            this.Name = "SyncServerPage";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
        #endregion

        public override bool PageValidate(EditorNavigation navigation)
        {
            if (navigation != EditorNavigation.CANCEL)
            {
                string masterDC;

                // An item is always selected here, because the default entry is selected during
                // construction.
                masterDC = comboBoxMasterADServer.SelectedItem.ToString();
                
                // For example, choosing the default text stores null, while choosing "dc1" stores
                // "dc1".
                deployment.MasterDC = (masterDC != ADDefaultServer) ? masterDC : null;
            }
            
            return base.PageValidate(navigation);
        }
    }
}
