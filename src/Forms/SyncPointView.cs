/*
 * User control that shows a collapsible titled panel over a location tree for the selected
 * deployment's sync point. The SyncType setter picks the panel title from the sync point type. On
 * Load, when store info is present, it reads the first selected object as a deployment. For a
 * group deployment it fills the tree with the group's subscribers; in every other case it loads
 * the locations under the deployment's sync point location.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;

using Obrotro.PasswordManager.UI.Localisation;
using Salamander.Windows.Forms;

using Obrotro.PasswordManager.UI.CmoTypes.Deployment;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.SyncPoint;

namespace Obrotro.PasswordManager.UI.Forms
{
    internal class SyncPointView : CustomUserControlBase
    {
        private LocationTreeView treeView;
        private Obrotro.WinFormsControls.CmiStyleForms.Header3CollapsiblePanel collapsiblePanel;

        public SyncPointView()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();                        
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.treeView = new LocationTreeView();
            this.collapsiblePanel = new Obrotro.WinFormsControls.CmiStyleForms.Header3CollapsiblePanel();
            this.SuspendLayout();
            // 
            // treeView
            // 
            this.treeView.AllowUserShown = true;
            this.treeView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.treeView.Location = new System.Drawing.Point(0, 24);
            this.treeView.Name = "treeView";
            this.treeView.Size = new System.Drawing.Size(416, 352);
            this.treeView.TabIndex = 1;
            // 
            // collapsiblePanel
            // 
            this.collapsiblePanel.AccessibleName = "";
            this.collapsiblePanel.BackColor = System.Drawing.SystemColors.Window;
            this.collapsiblePanel.CollapseExpandButtonVisible = false;
            this.collapsiblePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.collapsiblePanel.LinkText = "Choose Columns";
            this.collapsiblePanel.LinkToolTipText = "Select the columns to display in this view";
            this.collapsiblePanel.LinkVisible = false;
            this.collapsiblePanel.Location = new System.Drawing.Point(0, 0);
            this.collapsiblePanel.Name = "collapsiblePanel";
            this.collapsiblePanel.PanelState = Salamander.Windows.Forms.PanelState.Expanded;
            this.collapsiblePanel.Size = new System.Drawing.Size(416, 400);
            this.collapsiblePanel.TabIndex = 1;
            this.collapsiblePanel.TitleText = "";
            this.collapsiblePanel.ToolTip = null;
            // 
            // SyncPointView
            // 
            this.Controls.Add(this.treeView);
            this.Controls.Add(this.collapsiblePanel);
            this.Name = "SyncPointView";
            this.Size = new System.Drawing.Size(416, 400);
            this.Load += new System.EventHandler(this.SyncPointView_Load);
            this.ResumeLayout(false);

        }
        #endregion // Component Designer generated code

        #region Event Handlers

        private void SyncPointView_Load(object sender, System.EventArgs e)
        {
            // Without store info nothing is loaded and the tree stays empty.
            if(ValueData.StoreInfo != null)
            {
                string syncPointLocation = null;
                DeploymentData deploymentData = null;
                if (Cmos != null)
                {
                    //Assumption here is stores are all in the same deployment
                    // and are all standalone or all grouped

                    // refresh the UI, otherwise the CollapsiblePanel might not show up.
                    try
                    {
                        // Four levels of parents are assumed; any exception here, such as from a
                        // missing ancestor, is swallowed so loading continues.
                        Parent.Parent.Parent.Parent.Update();
                    }
                    catch (Exception)
                    {
                       // ignore 
                    }

                    Cursor.Current = Cursors.WaitCursor;
                    // Only the first selected object is used. If it is not a DeploymentCmo,
                    // deploymentData stays null and the tree is loaded below with a null location.
                    DeploymentCmo deploymentCmo = Cmos[0] as DeploymentCmo;
                    if(deploymentCmo != null)
                    {
                        try
                        {
                            // Constructing DeploymentData may throw. EntityNotFoundException is
                            // caught first so its own error id is shown, and any other exception
                            // goes to the general handler.
                            deploymentData = new DeploymentData(deploymentCmo.Name, deploymentCmo.Guid);
                            syncPointLocation = deploymentData.SyncPointLocation;

                            // if our deployment is grouped, fill the treeview with the subscribers associated
                            if (deploymentData.IsGroupDeployment)
                            {
                                treeView.LoadTreeViewForGroupDeployment(deploymentData.Deployment);                                
                            }
                        }
                        catch(Obrotro.PasswordManager.Admin.Entities.Exceptions.EntityNotFoundException authExceptionEx)
                        {
                            // Each error path restores the cursor and returns before the tree is
                            // loaded.
                            Display.Error(authExceptionEx.ExceptionId);
                            Cursor.Current = Cursors.Default;
                            return;
                        }
                        catch(Exception ex)
                        {
                            Helper.ProcessGeneralException(ex);
                            Cursor.Current = Cursors.Default;
                            return;
                        }
                        Cursor.Current = Cursors.Default;
                    }
                }                   
                // Covers three cases: Cmos was null, the first object was not a deployment, or the
                // deployment is standalone; group deployments were already loaded above.
                if (deploymentData == null || deploymentData.IsGroupDeployment == false)
                {
                    // load our treeview with only subscriber locations
                    treeView.LoadTreeView(syncPointLocation);
                }
            }
        }

        #endregion // Event Handlers

        #region public Properties

        /// <summary>
        /// Write-only. A null value or reference shows the NullSyncPointReference error and leaves
        /// the title unchanged. Each of the four known types maps to a localised key with the same
        /// name, and any other type also leaves the title as it was.
        /// </summary>
        public Obrotro.PasswordManager.Admin.Entities.IStorageReference SyncType
        {
            set
            {
                if (value == null || value.SyncPointReference == null)
                {
                    Display.Error("NullSyncPointReference");
                    return;
                }
                switch (value.SyncPointReference.SyncPointType)
                {
                    case SyncPointType.ActiveDirectory: 
                        {
                            collapsiblePanel.TitleText = LocalisedString.Load("PasswordManager_Global_", "ActiveDirectory");
                            break;
                        }
                    case SyncPointType.ImprovedFileShare_AD:
                        {
                            collapsiblePanel.TitleText = LocalisedString.Load("PasswordManager_Global_", "ImprovedFileShare_AD");
                            break;
                        }
                    case SyncPointType.ImprovedFileShare_NT:
                        {
                            collapsiblePanel.TitleText = LocalisedString.Load("PasswordManager_Global_", "ImprovedFileShare_NT");
                            break;
                        }
                    case SyncPointType.NovellNetwareFileShare:
                        {
                            collapsiblePanel.TitleText = LocalisedString.Load("PasswordManager_Global_", "NovellNetwareFileShare");
                            break;
                        }
                    default:
                        break;
                }
            }
        }

        #endregion
    }
}
