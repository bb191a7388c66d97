/*
 * Property dialog that edits an existing policy through ten pages, all built over the same
 * PolicyData object, with the test page linked to the generation and history pages. Saving happens
 * only when the dialog closes with OK. The closing handler lists the deployments whose application
 * groups use this policy and asks for confirmation, then runs policy.Edit inside a progress form.
 * The result lands in m_taskStatus, and any status other than success cancels the close so the
 * pages can be corrected. PolicyDescription lets the caller read the description afterwards.
 */
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using TaskStatus = Obrotro.PasswordManager.Admin.CommonUI.Data.ValueData.TaskStatus;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using System.Diagnostics;
using Obrotro.PasswordManager.Admin.Utilities.Validations;
using Obrotro.WinFormsControls.Forms;
using System.Collections;
using System.Text;
using System;
namespace Obrotro.PasswordManager.UI.Forms.PolicyWizard
{
    internal class EditPolicyPropertyDialog : PropertyDialogBase
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private PolicyData policy;
        /// <summary>
        /// Starts as OperationFailed, so the close is still cancelled if the progress form returns
        /// without Process having stored a result; Process overwrites it on each attempt.
        /// </summary>
        private TaskStatus m_taskStatus = TaskStatus.OperationFailed;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data"></param>
        public EditPolicyPropertyDialog(PolicyData data)
        {

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // policy data
            this.policy = data;

            // Create pages
            BasicInfoPage basicPage = new BasicInfoPage(this.policy, false);
            // All pages share this one PolicyData instance, which the closing handler later passes
            // to policy.Edit.
            PasswordGenerationBasicPage basicGenerationPage = new PasswordGenerationBasicPage(this.policy, false);
            PasswordHistoryExpiryPage expiryPage = new PasswordHistoryExpiryPage(this.policy, false);
            PasswordGenerationAlphabeticPage alphabeticPage = new PasswordGenerationAlphabeticPage(this.policy, false);
            PasswordGenerationNumericPage numericPage = new PasswordGenerationNumericPage(this.policy, false);
            PasswordGenerationSpecialPage specialPage = new PasswordGenerationSpecialPage(this.policy, false);
            PasswordGenerationExclusionPage exclusionPage = new PasswordGenerationExclusionPage(this.policy, false);
            PasswordGenerationTestPage testingPage = new PasswordGenerationTestPage(this.policy, false);
            LogonBehaviorPage logonPage = new LogonBehaviorPage(this.policy, false);
            PasswordChangeWizardPage pwdWizardPage = new PasswordChangeWizardPage(this.policy, false);

            // add page
            this.AddPage(basicPage);
            // Pages are added in a different order from their creation: the history and expiry
            // page comes after the exclusion page.
            this.AddPage(basicGenerationPage);
            this.AddPage(alphabeticPage);
            this.AddPage(numericPage);
            this.AddPage(specialPage);
            this.AddPage(exclusionPage);
            this.AddPage(expiryPage);
            this.AddPage(testingPage);
            this.AddPage(logonPage);
            this.AddPage(pwdWizardPage);  

            // Associate the test page with other generation related pages
            // so that it can subscribe events from the other pages.
            testingPage.BasicPage = basicGenerationPage;
            testingPage.AlphabeticPage = alphabeticPage;
            testingPage.NumericPage = numericPage;
            testingPage.SpecialPage = specialPage;
            testingPage.ExclusionPage = exclusionPage;
            testingPage.HistoryExpiryPage = expiryPage;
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

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new
                System.Resources.ResourceManager(typeof(EditPolicyPropertyDialog));

            this.u_topPanel.SuspendLayout();
            this.u_navPanel.SuspendLayout();
            this.u_rightPanel.SuspendLayout();
            this.u_pageDescriptionPanel.SuspendLayout();
            this.SuspendLayout();

            this.u_bottomPanel.Location = ((System.Drawing.Point)(resources.GetObject("u_bottomPanel.Location")));
            this.u_bottomPanel.Name = "u_bottomPanel";
            this.u_bottomPanel.Size = ((System.Drawing.Size)(resources.GetObject("u_bottomPanel.Size")));

            this.u_topPanel.DockPadding.Bottom = 10;
            this.u_topPanel.DockPadding.Left = 4;
            this.u_topPanel.DockPadding.Right = 10;
            this.u_topPanel.DockPadding.Top = 4;
            this.u_topPanel.Name = "u_topPanel";
            this.u_topPanel.Size = ((System.Drawing.Size)(resources.GetObject("u_topPanel.Size")));

            this.u_navPanel.DockPadding.Left = 4;
            this.u_navPanel.DockPadding.Right = 8;
            this.u_navPanel.DockPadding.Top = 8;
            this.u_navPanel.Name = "u_navPanel";
            this.u_navPanel.Size = ((System.Drawing.Size)(resources.GetObject("u_navPanel.Size")));

            this.u_rightPanel.Name = "u_rightPanel";
            this.u_rightPanel.Size = ((System.Drawing.Size)(resources.GetObject("u_rightPanel.Size")));

            this.u_pageDescriptionPanel.DockPadding.Top = 8;
            this.u_pageDescriptionPanel.Name = "u_pageDescriptionPanel";
            this.u_pageDescriptionPanel.Size = ((System.Drawing.Size)(resources.GetObject("u_pageDescriptionPanel.Size")));

            this.u_pagePanel.Name = "u_pagePanel";
            this.u_pagePanel.Size = ((System.Drawing.Size)(resources.GetObject("u_pagePanel.Size")));

            this.u_treeView.Location = ((System.Drawing.Point)(resources.GetObject("u_treeView.Location")));
            this.u_treeView.Name = "u_treeView";
            this.u_treeView.ShowLines = false;
            this.u_treeView.ShowPlusMinus = false;
            this.u_treeView.ShowRootLines = false;
            this.u_treeView.Size = ((System.Drawing.Size)(resources.GetObject("u_treeView.Size")));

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
            this.EditorSize = EditorSize.Medium;
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "EditPolicyPropertyDialog";
            this.NavBarTitle = resources.GetString("$this.NavBarTitle");
            this.PrefixToCurrentPageTitle = resources.GetString("$this.PrefixToCurrentPageTitle");
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.ShowNavBarTitle = ((bool)(resources.GetObject("$this.ShowNavBarTitle")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.Title = resources.GetString("$this.Title");
            this.Closing += new System.ComponentModel.CancelEventHandler(EditPolicyPropertyDialog_Closing);

            this.u_topPanel.ResumeLayout(false);
            this.u_navPanel.ResumeLayout(false);
            this.u_rightPanel.ResumeLayout(false);
            this.u_pageDescriptionPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Only an OK close triggers saving. If the deployment warning is declined, the dialog
        /// stays open without saving.
        /// </summary>
        private void EditPolicyPropertyDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // An exception is passed to Helper.ProcessGeneralException and does not cancel the
            // close, because e.Cancel is set only after the steps that can throw.
            try
            {
                // If OK button on parent UI is clicked
                if (this.DialogResult == DialogResult.OK)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    if (AcceptChangeWarning())
                    {
                        // Cursor.Current lasts only until the next message-loop pass, so it is set
                        // again after the warning box has run its own loop.
                        Cursor.Current = Cursors.WaitCursor;
                        ShowProgressStatusForm processForm = new ShowProgressStatusForm(Process);
                        // Process, handed to the progress form, stores its result in m_taskStatus,
                        // which is read after ShowDialog returns.
                        processForm.ShowDialog();

                        switch (m_taskStatus)
                        {
                            // A plain failure shows nothing here, but it still cancels the close
                            // below.
                            case TaskStatus.OperationFailed:
                                break;
                            case TaskStatus.ValidationFailed:
                                ArrayList validationIssues = new ArrayList();
                                foreach (IValidationIssue issue in policy.ValidationIssues)
                                {
                                    // Each entry joins target and code with no separator.
                                    validationIssues.Add(issue.Target + issue.Code);
                                }
                                string[] errorList = (string[])validationIssues.ToArray(typeof(string));
                                Display.ErrorList(errorList);
                                break;
                        }

                        // Every non-success status keeps the dialog open, including
                        // ValidationFailed after its list is shown.
                        if (m_taskStatus != TaskStatus.OperationSuccessfully)
                        {
                            e.Cancel = true;
                        }
                    }
                    else
                    {
                        e.Cancel = true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Helper.ProcessGeneralException(ex);
            }
            // Runs on every path, since the catch does not rethrow.
            Cursor.Current = Cursors.Default;
        }

        private void Process(UpdateProgress updateProgress)
        {
            // Passes the progress form's update callback to policy.Edit and keeps the returned
            // status for the closing handler.
            m_taskStatus = policy.Edit(updateProgress);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Returns true without asking when no application group in any deployment uses this
        /// policy. Otherwise it lists each match and returns false unless OK is chosen. It reads
        /// every deployment and then every application group of each, with one manager per
        /// deployment.
        /// </summary>
        private bool AcceptChangeWarning()
        {
            StringBuilder deploymentList = new StringBuilder();
            Obrotro.PasswordManager.Admin.BusinessLayer.DeploymentManager dMan = new Obrotro.PasswordManager.Admin.BusinessLayer.DeploymentManager();
            Obrotro.PasswordManager.Admin.Entities.IDeploymentList dList = dMan.ReadAllDeployments(Obrotro.PasswordManager.Admin.CommonUI.Data.ValueData.StoreInfo, false);
            foreach (Obrotro.PasswordManager.Admin.Entities.IDeployment d in dList)
            {
                Obrotro.PasswordManager.Admin.BusinessLayer.ApplicationGroupManager aMan = new Obrotro.PasswordManager.Admin.BusinessLayer.ApplicationGroupManager();
                Obrotro.PasswordManager.Admin.Entities.IApplicationGroupList aList = aMan.ReadAllApplicationGroups(Obrotro.PasswordManager.Admin.CommonUI.Data.ValueData.StoreInfo, d, false);
                foreach (Obrotro.PasswordManager.Admin.Entities.IApplicationGroup a in aList)
                {
                    if (a.PolicyGuid == policy.Guid)
                    {
                        // Each match starts with a newline and four spaces, then the deployment
                        // name, " -- " and the group name.
                        deploymentList.Append(string.Format("{2}    {0} -- {1}", d.Name, a.Name, Environment.NewLine));
                    }
                }
            }

            if (deploymentList.Length > 0)
            {
                // OK is the default; Cancel makes the closing handler cancel the close without
                // saving.
                if (Display.Warning("EditPolicy_DeploymentChanged", CtxButton.OK | CtxButton.Cancel, CtxButton.OK, deploymentList.ToString()) != CtxButton.OK)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region Public properties
        public string PolicyDescription
        {
            get
            {
                // Reads from the same PolicyData the pages were built on and policy.Edit was
                // called with.
                return policy.Description;
            }
        }
        #endregion
    }
}
