/*
 * Dialog that moves a deployment's users to a different sync point: Active Directory, an improved
 * file share path or a Novell NetWare file share path. The three radio buttons share one
 * CheckedChanged handler, which enables only the panel matching the checked button. The caller
 * must set DataObject before the user can press OK, because the Closing handler reads m_ValueData.
 * On OK, the Closing handler checks the choice against the current sync point from
 * ValueData.StoreInfo, builds a new SyncPointReference and runs RedirectUsers. Any failed check or
 * unsuccessful redirect cancels the close, so the user can correct the input.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.Utilities;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.DataIntegrity;
using Obrotro.PasswordManager.Admin.Entities;

using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.SyncPoint;

namespace Obrotro.PasswordManager.UI.Forms
{
    internal class RedirectUsersForm : System.Windows.Forms.Form
    {
        #region members


        /// <summary>
        /// Passed as the location string of the new Active Directory sync point reference, since no
        /// path is entered for that choice.
        /// </summary>
        protected const string ADServerDisplayName = "AD Server";
        /// <summary>
        /// Set only through the write-only DataObject property; the Closing handler dereferences it
        /// when OK is pressed, so it must be assigned before then.
        /// </summary>
        protected DeploymentData m_ValueData = null;
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Panel panelNFSPath;
        private System.Windows.Forms.TextBox tbNFSFileName;
        private System.Windows.Forms.Label labelNFS;
        private System.Windows.Forms.RadioButton rbnNFS;
        private System.Windows.Forms.Panel panelIFSPath;
        private System.Windows.Forms.TextBox tbIFSFileName;
        private System.Windows.Forms.Label labelIFS;
        private System.Windows.Forms.RadioButton rbnAD;
        private System.Windows.Forms.RadioButton rbnIFS;
        private System.Windows.Forms.Panel panelADServer;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        protected System.Windows.Forms.Label lblSeperator;

        #endregion

        #region Constructors

        public RedirectUsersForm()
        {
            // Initialize form data
            InitializeComponent();
            // Applies the initial radio state (rbnAD is checked in InitializeComponent), so only
            // the AD panel starts enabled.
            UpdatePanelDisplay();
        }
        #endregion Constructors

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RedirectUsersForm));
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelNFSPath = new System.Windows.Forms.Panel();
            this.tbNFSFileName = new System.Windows.Forms.TextBox();
            this.labelNFS = new System.Windows.Forms.Label();
            this.rbnNFS = new System.Windows.Forms.RadioButton();
            this.panelIFSPath = new System.Windows.Forms.Panel();
            this.tbIFSFileName = new System.Windows.Forms.TextBox();
            this.labelIFS = new System.Windows.Forms.Label();
            this.rbnAD = new System.Windows.Forms.RadioButton();
            this.rbnIFS = new System.Windows.Forms.RadioButton();
            this.panelADServer = new System.Windows.Forms.Panel();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblSeperator = new System.Windows.Forms.Label();
            this.panelMain.SuspendLayout();
            this.panelNFSPath.SuspendLayout();
            this.panelIFSPath.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.panelNFSPath);
            this.panelMain.Controls.Add(this.rbnNFS);
            this.panelMain.Controls.Add(this.panelIFSPath);
            this.panelMain.Controls.Add(this.rbnAD);
            this.panelMain.Controls.Add(this.rbnIFS);
            this.panelMain.Controls.Add(this.panelADServer);
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Name = "panelMain";
            // 
            // panelNFSPath
            // 
            this.panelNFSPath.Controls.Add(this.tbNFSFileName);
            this.panelNFSPath.Controls.Add(this.labelNFS);
            resources.ApplyResources(this.panelNFSPath, "panelNFSPath");
            this.panelNFSPath.Name = "panelNFSPath";
            // 
            // tbNFSFileName
            // 
            resources.ApplyResources(this.tbNFSFileName, "tbNFSFileName");
            this.tbNFSFileName.Name = "tbNFSFileName";
            // 
            // labelNFS
            // 
            resources.ApplyResources(this.labelNFS, "labelNFS");
            this.labelNFS.Name = "labelNFS";
            // 
            // rbnNFS
            // 
            resources.ApplyResources(this.rbnNFS, "rbnNFS");
            this.rbnNFS.Name = "rbnNFS";
            this.rbnNFS.CheckedChanged += new System.EventHandler(this.DisplayFilePathPanel);
            // 
            // panelIFSPath
            // 
            this.panelIFSPath.Controls.Add(this.tbIFSFileName);
            this.panelIFSPath.Controls.Add(this.labelIFS);
            resources.ApplyResources(this.panelIFSPath, "panelIFSPath");
            this.panelIFSPath.Name = "panelIFSPath";
            // 
            // tbIFSFileName
            // 
            resources.ApplyResources(this.tbIFSFileName, "tbIFSFileName");
            this.tbIFSFileName.Name = "tbIFSFileName";
            // 
            // labelIFS
            // 
            resources.ApplyResources(this.labelIFS, "labelIFS");
            this.labelIFS.Name = "labelIFS";
            // 
            // rbnAD
            // 
            this.rbnAD.Checked = true;
            resources.ApplyResources(this.rbnAD, "rbnAD");
            this.rbnAD.Name = "rbnAD";
            this.rbnAD.TabStop = true;
            this.rbnAD.CheckedChanged += new System.EventHandler(this.DisplayFilePathPanel);
            // 
            // rbnIFS
            // 
            resources.ApplyResources(this.rbnIFS, "rbnIFS");
            this.rbnIFS.Name = "rbnIFS";
            this.rbnIFS.CheckedChanged += new System.EventHandler(this.DisplayFilePathPanel);
            // 
            // panelADServer
            // 
            resources.ApplyResources(this.panelADServer, "panelADServer");
            this.panelADServer.Name = "panelADServer";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // lblSeperator
            // 
            resources.ApplyResources(this.lblSeperator, "lblSeperator");
            this.lblSeperator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSeperator.Name = "lblSeperator";
            // 
            // RedirectUsersForm
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.lblSeperator);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.panelMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RedirectUsersForm";
            this.ShowInTaskbar = false;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.RedirectUsersForm_Closing);
            this.panelMain.ResumeLayout(false);
            this.panelNFSPath.ResumeLayout(false);
            this.panelNFSPath.PerformLayout();
            this.panelIFSPath.ResumeLayout(false);
            this.panelIFSPath.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion Windows Form Designer generated code

        #region Properties
        /// <summary>
        /// Write-only input for the redirect; the form never hands this data back out.
        /// </summary>
        public DeploymentData DataObject
        {
            set { m_ValueData = value; }
        }
        #endregion


        #region Event Handlers

        /// <summary>
        /// Progress callback given to RedirectUsers; the notifications it receives are not shown by
        /// this form.
        /// </summary>
        private void ShowCurrentProgress(Obrotro.PasswordManager.Admin.BusinessLayer.IProgressNotification notification)
        {
        }
        #endregion Event Handlers

        #region privates

        /// <summary>
        /// Shared CheckedChanged handler for all three radio buttons. It fires for both the button
        /// losing the check and the button gaining it, and recomputing every panel each time keeps
        /// exactly one enabled.
        /// </summary>
        private void DisplayFilePathPanel(object sender, EventArgs e)
        {
            UpdatePanelDisplay();
        }

        private void UpdatePanelDisplay()
        {
            panelADServer.Enabled = rbnAD.Checked;
            panelIFSPath.Enabled = rbnIFS.Checked;
            panelNFSPath.Enabled = rbnNFS.Checked;
        }

        private string ADDefaultServer
        {
            get
            {
                return LocalisedString.Load("PasswordManager_Wizard_",
                                            "Discovery_ActiveDirectory_DefaultServer");
            }
        }

        /// <summary>
        /// Returns true when both strings are identical. Otherwise it converts any path that is not
        /// already UNC with GetUNCPath and compares the results ignoring case. For example,
        /// \\srv\Share and \\SRV\share differ as raw strings, but both are valid UNC and the
        /// case-insensitive compare returns 0, so the result is true.
        /// </summary>
        private bool IsPathSame(string currentPath, string specifiedPath)
        {
            // default to be the same
            bool isPathSame = true;

            // compare the path as a case insensitive string first
            if (currentPath != specifiedPath)
            {
                // if the current path is not a valid UNC path, translate it to UNC
                if (!Obrotro.PasswordManager.Admin.CommonUI.Utilities.IsValidUNCPath(currentPath))
                {
                    currentPath = Obrotro.PasswordManager.Admin.CommonUI.Utilities.GetUNCPath(currentPath);
                }

                // if the specified pasth is not a valid UNC path, translate it to UNC
                if (!Obrotro.PasswordManager.Admin.CommonUI.Utilities.IsValidUNCPath(specifiedPath))
                {
                    specifiedPath = Obrotro.PasswordManager.Admin.CommonUI.Utilities.GetUNCPath(specifiedPath);
                }

                // if paths are not the same after conversion to UNC, return false
                if (0 != String.Compare(currentPath, specifiedPath, true))
                {
                    isPathSame = false;
                }
            }

            // return result
            return isPathSame;
        }

        /// <summary>
        /// Runs on every close attempt but does work only when the close came from OK, because
        /// btnOk sets DialogResult.OK; Cancel closes without any checks.
        /// </summary>
        private void RedirectUsersForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Proceed to start the redirect operation only after the OK button is presses
            if (DialogResult == DialogResult.OK)
            {
                try
                {
                    // The redirect runs within this handler, so the wait cursor stays until the
                    // finally block restores it, even if a check or RedirectUsers throws.
                    Cursor = Cursors.WaitCursor;

                    // Set the deployment from the datasource
                    Deployment currentDeployment = (Deployment)m_ValueData.Deployment;

                    SyncPointReference newSyncPoint = null;
                    // Source of the type and path compared against below; the new reference is
                    // built from the dialog's input only.
                    ISyncPointReference currentSyncPoint = ValueData.StoreInfo.SyncPointReference;

                    // Whitespace-only text counts as empty: with rbnIFS checked and "   " entered,
                    // this test and the NFS test both fail, AD is not checked, and the last branch
                    // reports Discovery_PathNotSpecified.
                    if (rbnIFS.Checked == true && tbIFSFileName.Text.Trim().Length != 0)
                    {
                        string syncPointPath = tbIFSFileName.Text.Trim();

                        // Do not allow redirection to the same path if the current
                        // synchronisation point uses ImprovedFileShare_AD or ImprovedFileShare_NT assistance port.
                        if ((currentSyncPoint.SyncPointType == SyncPointType.ImprovedFileShare_AD ||
                            currentSyncPoint.SyncPointType == SyncPointType.ImprovedFileShare_NT)
                            && IsPathSame(currentSyncPoint.AdditionalInfo, syncPointPath))
                        {
                            // The same-target check covers both improved file share types, and
                            // paths that are equal after UNC conversion and ignoring case count as
                            // the same.
                            Display.Error("SameRedirectPath");
                            e.Cancel = true;
                        }
                        else if (!System.IO.Directory.Exists(syncPointPath))
                        {
                            Display.Error("Discovery_InvalidSyncPoint");
                            e.Cancel = true;
                        }
                        else
                        {
                            // Always creates the ImprovedFileShare_NT type, even when the current
                            // sync point is ImprovedFileShare_AD, with data integrity disabled.
                            newSyncPoint = new SyncPointReference(SyncPointType.ImprovedFileShare_NT,
                                    tbIFSFileName.Text.Trim(),
                                    new DataIntegrityConfig(DataIntegrityStatus.Disabled), null, null);
                        }
                    }
                    else if (rbnNFS.Checked == true && tbNFSFileName.Text.Trim().Length != 0)
                    {
                        string syncPointPath = tbNFSFileName.Text.Trim();

                        // Only a current NetWare sync point can clash here; an improved file share
                        // at the same path is not refused by this branch.
                        if (currentSyncPoint.SyncPointType == SyncPointType.NovellNetwareFileShare
                            && IsPathSame(currentSyncPoint.AdditionalInfo, syncPointPath))
                        {
                            Display.Error("SameRedirectPath");
                            e.Cancel = true;
                        }
                        else if (!System.IO.Directory.Exists(syncPointPath))
                        {
                            Display.Error("Discovery_InvalidSyncPoint");
                            e.Cancel = true;
                        }
                        else
                        {
                            newSyncPoint = new SyncPointReference(SyncPointType.NovellNetwareFileShare,
                                    tbNFSFileName.Text.Trim(),
                                    new DataIntegrityConfig(DataIntegrityStatus.Disabled), null, null);
                        }
                    }
                    else if (rbnAD.Checked == true)
                    {
                        // Active Directory has no path, so any current AD sync point counts as the
                        // same target.
                        if (currentSyncPoint.SyncPointType == SyncPointType.ActiveDirectory)
                        {
                            Display.Error("SameRedirectPath");
                            e.Cancel = true;
                        }
                        else
                        {
                            newSyncPoint = new SyncPointReference(SyncPointType.ActiveDirectory, ADServerDisplayName, new DataIntegrityConfig(DataIntegrityStatus.Disabled), null, null);
                        }
                    }
                    else
                    {
                        Display.Error("Discovery_PathNotSpecified");
                        e.Cancel = true;
                    }

                    // This is null exactly when a check failed and e.Cancel was set. The redirect
                    // runs synchronously on the UI thread before the dialog closes; a redirect
                    // that did not succeed (its error already shown) keeps the dialog open.
                    if (newSyncPoint != null)
                    {
                        UpdateProgress progress = ShowCurrentProgress;
                        // A status other than Successful sets Cancel and keeps the dialog open;
                        // Successful lets it close with DialogResult.OK.
                        e.Cancel = (m_ValueData.RedirectUsers(newSyncPoint, progress) != ValueData.TaskStatus.Successful);
                    }
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
        }  

        #endregion privates
    }

}
