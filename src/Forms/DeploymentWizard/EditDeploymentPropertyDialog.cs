/*
 * Edits an existing deployment through a property dialog whose pages all share one DeploymentData.
 * The set of pages depends on the sync point type and on IsFromWizard. When the dialog is
 * accepted, the Closing handler runs deployment.Edit through a progress form and cancels the close
 * unless the result is Success, listing the validation issues when the result is ValidationFailed.
 * NextPage walks the tree view to find the page that follows a given one.
 */
using System;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;
using TaskStatus = Obrotro.PasswordManager.Admin.CommonUI.Data.ValueData.TaskStatus;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.UI.Localisation;

namespace Obrotro.PasswordManager.UI.Forms.DeploymentWizard
{
    internal class EditDeploymentPropertyDialog : PropertyDialogBase
    {
        /// <summary>
        /// Starts as Failure, so a close is cancelled unless Process has stored another status.
        /// </summary>
        private TaskStatus m_taskStatus = TaskStatus.Failure;

        private System.ComponentModel.IContainer components; 

        private DeploymentData deployment;

        public EditDeploymentPropertyDialog(DeploymentData data)
        {
            InitializeComponent();
            deployment = data;

            // Initialize the dialog title.
            this.Title = LocalisedString.Load("PasswordManager_Caption_", "Edit_User_Configuration");

            // Add the pages of the editor.
            this.AddPage(new NameSubscriberPage(deployment));
            this.AddPage(new LicenseEditionPage(deployment));

            // If SyncPoint, no SyncServer property page.  (Used only for Active Directory.)
            if (Obrotro.PasswordManager.Admin.CommonUI.Data.ValueData.StoreInfo.SyncPointReference.SyncPointType == Obrotro.PasswordManager.SyncPoint.SyncPointType.NetLoggon)
            {
                this.AddPage(new SyncServerPage(deployment));
            }

            this.AddPage(new AgentBehaviorPage(deployment));
            this.AddPage(new AgentUserInterfacePage(deployment));
            this.AddPage(new InteractionBehaviorPage(deployment));
            this.AddPage(new SynchronizationPage(deployment));
this.AddPage(new AccountAssociationPage(deployment));
this.AddPage(new ApplicationSupportPage(deployment));
            this.AddPage(new SmoothRoamingPage(deployment));
            // These pages, including DataProtectionMethodsPage, appear only when the deployment is
            // not being edited from the wizard.
            if (!deployment.IsFromWizard)
            {
                this.AddPage(new LicensingPage(deployment));
                this.AddPage(new DataProtectionMethodsPage(deployment));
                this.AddPage(new SecondaryDataProtectionPage(deployment));
                this.AddPage(new AllocateLicensePage(deployment));
                this.AddPage(new SelfServiceFeaturesPage(deployment));
                this.AddPage(new KeyRecoveryServicePage(deployment));
                this.AddPage(new ProvisioningPage(deployment));
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
          System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EditDeploymentPropertyDialog));
          this.u_topPanel.SuspendLayout();
          this.u_navPanel.SuspendLayout();
          this.u_rightPanel.SuspendLayout();
          this.u_pageDescriptionPanel.SuspendLayout();
          this.SuspendLayout();
          // 			 
          // u_bottomPanel
          // 			
          this.u_bottomPanel.Location = ((System.Drawing.Point)(resources.GetObject("u_bottomPanel.Location")));
          this.u_bottomPanel.Name = "u_bottomPanel";
          this.u_bottomPanel.Size = ((System.Drawing.Size)(resources.GetObject("u_bottomPanel.Size")));
          // 			 
          // u_topPanel
          // 			
          this.u_topPanel.DockPadding.Bottom = 10;
          this.u_topPanel.DockPadding.Left = 4;
          this.u_topPanel.DockPadding.Right = 10;
          this.u_topPanel.DockPadding.Top = 4;
          this.u_topPanel.Name = "u_topPanel";
          this.u_topPanel.Size = ((System.Drawing.Size)(resources.GetObject("u_topPanel.Size")));
          // 			 
          // u_navPanel
          // 			
          this.u_navPanel.DockPadding.Left = 4;
          this.u_navPanel.DockPadding.Right = 8;
          this.u_navPanel.DockPadding.Top = 8;
          this.u_navPanel.Name = "u_navPanel";
          this.u_navPanel.Size = ((System.Drawing.Size)(resources.GetObject("u_navPanel.Size")));
          // 			 
          // u_rightPanel
          // 			
          this.u_rightPanel.Name = "u_rightPanel";
          this.u_rightPanel.Size = ((System.Drawing.Size)(resources.GetObject("u_rightPanel.Size")));
          // 			 
          // u_pageDescriptionPanel
          // 			
          this.u_pageDescriptionPanel.DockPadding.Top = 8;
          this.u_pageDescriptionPanel.Name = "u_pageDescriptionPanel";
          this.u_pageDescriptionPanel.Size = ((System.Drawing.Size)(resources.GetObject("u_pageDescriptionPanel.Size")));
          // 			 
          // u_pagePanel
          // 			
          this.u_pagePanel.Name = "u_pagePanel";
          this.u_pagePanel.Size = ((System.Drawing.Size)(resources.GetObject("u_pagePanel.Size")));
          // 			 
          // u_treeView
          // 			
          this.u_treeView.Location = ((System.Drawing.Point)(resources.GetObject("u_treeView.Location")));
          this.u_treeView.Name = "u_treeView";
          this.u_treeView.ShowLines = false;
          this.u_treeView.ShowPlusMinus = false;
          this.u_treeView.ShowRootLines = false;
          this.u_treeView.Size = ((System.Drawing.Size)(resources.GetObject("u_treeView.Size")));
          // 			 
          // EditDeploymentPropertyDialog
          // 			
          this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
          this.AccessibleName = resources.GetString("$this.AccessibleName");
          this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
          this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
          this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
          this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
          this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
          this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
          this.DockPadding.Left = 4;
          this.DockPadding.Right = 8;
          this.DockPadding.Top = 4;
          this.EditorSize = Obrotro.CMI.CmiInterface.EditorSize.Large;
          this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
          this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
          this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
          this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
          this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
          this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
          this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
          this.Name = "EditDeploymentPropertyDialog";
          this.NavBarTitle = resources.GetString("$this.NavBarTitle");
          this.PrefixToCurrentPageTitle = resources.GetString("$this.PrefixToCurrentPageTitle");
          this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
          this.ShowNavBarTitle = ((bool)(resources.GetObject("$this.ShowNavBarTitle")));
          this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
          this.Text = resources.GetString("$this.Text");
          this.Title = resources.GetString("$this.Title");
          this.Closing += new System.ComponentModel.CancelEventHandler(this.EditDeploymentPropertyDialog_Closing);

          this.u_topPanel.ResumeLayout(false);
          this.u_navPanel.ResumeLayout(false);
          this.u_rightPanel.ResumeLayout(false);
          this.u_pageDescriptionPanel.ResumeLayout(false);
          this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Only an OK result triggers the save. Process is handed to the progress form as its
        /// ProcessWithProgress delegate, and m_taskStatus is read after ShowDialog returns.
        /// </summary>
        private void EditDeploymentPropertyDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // When the user accepts the dialog box, check if an error occurred.
            if (this.DialogResult == DialogResult.OK)
            {
                // Validate & save the configuration...
                Cursor.Current = Cursors.WaitCursor;
                ShowProgressStatusForm showProgressForm = new ShowProgressStatusForm(new ProcessWithProgress(this.Process));
                showProgressForm.ShowDialog();
                switch (m_taskStatus)
                {
                    // Failure needs no message here because one has already been displayed.
                    case TaskStatus.Failure:
                        // Nothing to do: a message has been displayed.
                        break;
                    // Validation issues gathered by the deployment are shown as one list.
                    case TaskStatus.ValidationFailed:
                        Display.ErrorList(deployment.ValidationIssues);
                        break;
                }
                // Any status other than Success cancels the close, so the user stays in the dialog
                // to correct the settings.
                if (m_taskStatus != TaskStatus.Success) { e.Cancel = true; };
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Matches a top-level tree node's Tag by reference and returns the Tag of the next node.
        /// For example, if the current page sits at index 2, the result is the Tag of node 3. It
        /// returns null when the page is last or not found.
        /// </summary>
        public IPropertyPage NextPage( IPropertyPage currentPage )
        {
            IPropertyPage nextPage = null;
            if ( u_treeView.Nodes != null )
            {
                foreach ( TreeNode node in u_treeView.Nodes )
                {
                    if ( node.Tag == currentPage && u_treeView.Nodes.Count > node.Index + 1 )
                    {
                        nextPage = (IPropertyPage)u_treeView.Nodes[node.Index + 1].Tag;
                        break;
                    }
                }
            }
            return nextPage;
        }

        private void Process( Obrotro.PasswordManager.Admin.BusinessLayer.UpdateProgress updateProgress)
        {
            // Stores the status returned by deployment.Edit, which reports progress through the
            // given callback, for the Closing handler to read.
            m_taskStatus = deployment.Edit(updateProgress);
        }

        public string DeploymentDescription
        {
            get {return deployment.Description;}
        }
    }
}
