/*
 * Edits license settings in a wizard page or on its own: a license model chosen by two radio
 * buttons, a lease period for each model, and a license server address and port. DoInitialize must
 * be called first; it stores the DeploymentData, fills the controls from it and enables choices by
 * license edition. On navigation DoValidation, or buttonValidate when used on its own, copies the
 * controls into the m_ fields through LoadNewConfigurations, checks them with
 * LicensingUtilities.Validate in ValidateLicense, and writes them back to the same DeploymentData
 * in SaveNewConfigurations. Inside a wizard, a LicenseNotFound result inserts an
 * AllocateLicensePage, which later paths remove again through RemoveAllocationPage.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;

using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.WinFormsControls.Forms;

using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Validations;
using Obrotro.PasswordManager.Admin.Utilities;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.UI.Localisation;

using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.CommonControls;

namespace Obrotro.PasswordManager.UI.Forms.DeploymentWizard
{
    public class LicensingControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Sets the license model and the server and port strings before the controls exist, so the
        /// m_ strings start empty.
        /// </summary>
        public LicensingControl()
        {
            this.m_LicenseModel = LicenseModel.NamedUser;
            // Built from the CCULeasePeriod of a freshly constructed Deployment and kept for the
            // control's lifetime as the fallback and reset value for the concurrent lease control.
            this.DefaultCCULeasedTime = new LeaseTimePeriod(new Deployment().CCULeasePeriod);
            m_LicenseServer = "";
            m_LicensePort = "";
            InitializeComponent();
        }

        #region Initialization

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

        #region Designer Generated
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicensingControl));
            this.groupBoxLicenseModel = new System.Windows.Forms.GroupBox();
            this.panelNU = new System.Windows.Forms.Panel();
            this.leasePeriodNamedUser = new LeasePeriodDayAndTime();
            this.labelNUPeriod = new System.Windows.Forms.Label();
            this.radioButtonCCU = new System.Windows.Forms.RadioButton();
            this.radioButtonNU = new System.Windows.Forms.RadioButton();
            this.panelCCU = new System.Windows.Forms.Panel();
            this.leasePeriodConcurrentUser = new LeasePeriodDayAndTime();
            this.checkBoxEnableCCULeasePeriod = new System.Windows.Forms.CheckBox();
            this.labelCCUperiod = new System.Windows.Forms.Label();
            this.labelLicenseModel = new System.Windows.Forms.Label();
            this.groupBoxLicenseServerAddress = new System.Windows.Forms.GroupBox();
            this.labelLicenseServerName = new System.Windows.Forms.Label();
            this.textBoxLicenseServer = new System.Windows.Forms.TextBox();
            this.textBoxLicenseServerPortNumber = new System.Windows.Forms.TextBox();
            this.labelLicenseServerPortNumber = new System.Windows.Forms.Label();
            this.checkBoxUseDefault = new System.Windows.Forms.CheckBox();
            this.checkBoxContinue = new System.Windows.Forms.CheckBox();
            this.buttonValidate = new System.Windows.Forms.Button();
            this.groupBoxLicenseModel.SuspendLayout();
            this.panelNU.SuspendLayout();
            this.panelCCU.SuspendLayout();
            this.groupBoxLicenseServerAddress.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxLicenseModel
            // 
            this.groupBoxLicenseModel.Controls.Add(this.panelNU);
            this.groupBoxLicenseModel.Controls.Add(this.radioButtonCCU);
            this.groupBoxLicenseModel.Controls.Add(this.radioButtonNU);
            this.groupBoxLicenseModel.Controls.Add(this.panelCCU);
            resources.ApplyResources(this.groupBoxLicenseModel, "groupBoxLicenseModel");
            this.groupBoxLicenseModel.Name = "groupBoxLicenseModel";
            this.groupBoxLicenseModel.TabStop = false;
            // 
            // panelNU
            // 
            this.panelNU.Controls.Add(this.leasePeriodNamedUser);
            this.panelNU.Controls.Add(this.labelNUPeriod);
            resources.ApplyResources(this.panelNU, "panelNU");
            this.panelNU.Name = "panelNU";
            // 
            // leasePeriodNamedUser
            // 
            resources.ApplyResources(this.leasePeriodNamedUser, "leasePeriodNamedUser");
            this.leasePeriodNamedUser.MaxDays = 999;
            this.leasePeriodNamedUser.Name = "leasePeriodNamedUser";
            this.leasePeriodNamedUser.Enter += new System.EventHandler(this.leasePeriodLeasedUser_Enter);
            // 
            // labelNUPeriod
            // 
            resources.ApplyResources(this.labelNUPeriod, "labelNUPeriod");
            this.labelNUPeriod.Name = "labelNUPeriod";
            // 
            // radioButtonCCU
            // 
            resources.ApplyResources(this.radioButtonCCU, "radioButtonCCU");
            this.radioButtonCCU.Name = "radioButtonCCU";
            this.radioButtonCCU.Enter += new System.EventHandler(this.radioButtonCCU_Enter);
            this.radioButtonCCU.CheckedChanged += new System.EventHandler(this.radioButtons_CheckedChanged);
            // 
            // radioButtonNU
            // 
            resources.ApplyResources(this.radioButtonNU, "radioButtonNU");
            this.radioButtonNU.Name = "radioButtonNU";
            this.radioButtonNU.Enter += new System.EventHandler(this.radioButtonNU_Enter);
            this.radioButtonNU.CheckedChanged += new System.EventHandler(this.radioButtons_CheckedChanged);
            // 
            // panelCCU
            // 
            this.panelCCU.Controls.Add(this.leasePeriodConcurrentUser);
            this.panelCCU.Controls.Add(this.checkBoxEnableCCULeasePeriod);
            this.panelCCU.Controls.Add(this.labelCCUperiod);
            resources.ApplyResources(this.panelCCU, "panelCCU");
            this.panelCCU.Name = "panelCCU";
            // 
            // leasePeriodConcurrentUser
            // 
            resources.ApplyResources(this.leasePeriodConcurrentUser, "leasePeriodConcurrentUser");
            this.leasePeriodConcurrentUser.MaxDays = 999;
            this.leasePeriodConcurrentUser.Name = "leasePeriodConcurrentUser";
            this.leasePeriodConcurrentUser.Enter += new System.EventHandler(this.leasePeriodConcurrentUser_Enter);
            // 
            // checkBoxEnableCCULeasePeriod
            // 
            resources.ApplyResources(this.checkBoxEnableCCULeasePeriod, "checkBoxEnableCCULeasePeriod");
            this.checkBoxEnableCCULeasePeriod.Name = "checkBoxEnableCCULeasePeriod";
            this.checkBoxEnableCCULeasePeriod.Enter += new System.EventHandler(this.checkBoxEnableCCULeasePeriod_Enter);
            this.checkBoxEnableCCULeasePeriod.CheckedChanged += new System.EventHandler(this.checkBoxEnableCCULeasePeriod_CheckedChanged);
            // 
            // labelCCUperiod
            // 
            resources.ApplyResources(this.labelCCUperiod, "labelCCUperiod");
            this.labelCCUperiod.Name = "labelCCUperiod";
            // 
            // labelLicenseModel
            // 
            resources.ApplyResources(this.labelLicenseModel, "labelLicenseModel");
            this.labelLicenseModel.Name = "labelLicenseModel";
            // 
            // groupBoxLicenseServerAddress
            // 
            this.groupBoxLicenseServerAddress.Controls.Add(this.labelLicenseServerName);
            this.groupBoxLicenseServerAddress.Controls.Add(this.textBoxLicenseServer);
            this.groupBoxLicenseServerAddress.Controls.Add(this.textBoxLicenseServerPortNumber);
            this.groupBoxLicenseServerAddress.Controls.Add(this.labelLicenseServerPortNumber);
            this.groupBoxLicenseServerAddress.Controls.Add(this.checkBoxUseDefault);
            resources.ApplyResources(this.groupBoxLicenseServerAddress, "groupBoxLicenseServerAddress");
            this.groupBoxLicenseServerAddress.Name = "groupBoxLicenseServerAddress";
            this.groupBoxLicenseServerAddress.TabStop = false;
            // 
            // labelLicenseServerName
            // 
            resources.ApplyResources(this.labelLicenseServerName, "labelLicenseServerName");
            this.labelLicenseServerName.Name = "labelLicenseServerName";
            // 
            // textBoxLicenseServer
            // 
            resources.ApplyResources(this.textBoxLicenseServer, "textBoxLicenseServer");
            this.textBoxLicenseServer.Name = "textBoxLicenseServer";
            this.textBoxLicenseServer.Enter += new System.EventHandler(this.textBoxLicenseServer_Enter);
            // 
            // textBoxLicenseServerPortNumber
            // 
            resources.ApplyResources(this.textBoxLicenseServerPortNumber, "textBoxLicenseServerPortNumber");
            this.textBoxLicenseServerPortNumber.Name = "textBoxLicenseServerPortNumber";
            this.textBoxLicenseServerPortNumber.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxLicenseServerPortNumber_KeyPress);
            this.textBoxLicenseServerPortNumber.Enter += new System.EventHandler(this.textBoxLicenseServerPortNumber_Enter);
            this.textBoxLicenseServerPortNumber.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxLicenseServerPortNumber_Validating);
            // 
            // labelLicenseServerPortNumber
            // 
            resources.ApplyResources(this.labelLicenseServerPortNumber, "labelLicenseServerPortNumber");
            this.labelLicenseServerPortNumber.Name = "labelLicenseServerPortNumber";
            // 
            // checkBoxUseDefault
            // 
            this.checkBoxUseDefault.Checked = true;
            this.checkBoxUseDefault.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBoxUseDefault, "checkBoxUseDefault");
            this.checkBoxUseDefault.Name = "checkBoxUseDefault";
            this.checkBoxUseDefault.Enter += new System.EventHandler(this.checkBoxUseDefault_Enter);
            this.checkBoxUseDefault.CheckedChanged += new System.EventHandler(this.checkBoxUseDefault_CheckedChanged);
            // 
            // checkBoxContinue
            // 
            resources.ApplyResources(this.checkBoxContinue, "checkBoxContinue");
            this.checkBoxContinue.Name = "checkBoxContinue";
            // 
            // buttonValidate
            // 
            resources.ApplyResources(this.buttonValidate, "buttonValidate");
            this.buttonValidate.Name = "buttonValidate";
            this.buttonValidate.Click += new System.EventHandler(this.buttonValidate_Click);
            // 
            // LicensingControl
            // 
            this.Controls.Add(this.groupBoxLicenseModel);
            this.Controls.Add(this.labelLicenseModel);
            this.Controls.Add(this.groupBoxLicenseServerAddress);
            this.Controls.Add(this.buttonValidate);
            this.Controls.Add(this.checkBoxContinue);
            this.Name = "LicensingControl";
            resources.ApplyResources(this, "$this");
            this.groupBoxLicenseModel.ResumeLayout(false);
            this.panelNU.ResumeLayout(false);
            this.panelCCU.ResumeLayout(false);
            this.groupBoxLicenseServerAddress.ResumeLayout(false);
            this.groupBoxLicenseServerAddress.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

        #region Page Events

        /// <summary>
        /// Initialize Control when first loaded.
        /// </summary>
        /// <param name="userConfigInfo">Deployment params referenced by user control</param>
        /// <param name="parentPage">Reference to the page containing the control</param>
        /// <param name="parentWizard">Reference to the wizard (dialog) containing the page</param>
        /// <param name="qkHlp">Quick help attached to the control</param>
        internal void DoInitialize(DeploymentData userConfigInfo,
            LicensingPage parentPage, WizardDialog parentWizard, QuickHelp qkHlp)
        {
            // Later methods read and write this same DeploymentData instance, so DoValidation,
            // ValidateLicense and SaveNewConfigurations depend on this call having run first.
            deployment = userConfigInfo;

            m_parentWizDlg = parentWizard;
            m_parentLicPage = parentPage;
            quickHelp = qkHlp;

            // All three arguments null means use outside a wizard page: the Validate button and
            // the Continue box are shown and Continue starts cleared. Otherwise only Continue is
            // shown.
            if (parentPage == null && parentWizard == null && qkHlp == null)
            {
                buttonValidate.Enabled = true;
                buttonValidate.Visible = true;
                checkBoxContinue.Enabled = true;
                checkBoxContinue.Visible = true;
                checkBoxContinue.Checked = false;
            }
            else
            {
                checkBoxContinue.Visible = true;
                buttonValidate.Visible = false;
            }

            //Load server address and port
            LoadServerAndPort(deployment.LicenseServerAndPort);

            //load license information
            checkBoxEnableCCULeasePeriod.Checked = deployment.EnableCCULeasePeriod;
            // If the stored flag differs from the check box, the assignment above has already
            // raised checkBoxEnableCCULeasePeriod_CheckedChanged, which resets the concurrent
            // period; the SetLeasePeriodControlValue call below then overwrites it with the stored
            // value.
            leasePeriodConcurrentUser.Enabled = deployment.EnableCCULeasePeriod;
            labelCCUperiod.Enabled = deployment.EnableCCULeasePeriod;

            // If previous license was not migrated, this field has its default value 24 hour,
            // therefor we do not need to change the feild.
            SetLeasePeriodControlValue(leasePeriodNamedUser,
                deployment.LeasedUserLeasePeriod, new LeaseTimePeriod(new Deployment().LeasedUserLeasePeriod));
            // When assigning the stored period throws ArgumentOutOfRangeException,
            // SetLeasePeriodControlValue shows an error and uses the given default instead.
            SetLeasePeriodControlValue(leasePeriodConcurrentUser,
                deployment.CCULeasePeriod, DefaultCCULeasedTime);

            // Setting Checked raises radioButtons_CheckedChanged, which enables the matching panel
            // and disables the other one.
            if (deployment.LicenseModel == LicenseModel.NamedUser)
            {
                radioButtonNU.Checked = true;
            }
            else
            {
                radioButtonCCU.Checked = true;
            }
            // The edition then overrides the model chosen above: None forces the NU side and
            // disables CCU, Enterprise enables both buttons, and CardEditionStandard forces CCU
            // and disables NU. Any other edition keeps the earlier choice.
            if (deployment.LicenseEdition == LicenseEdition.None)
            {
                panelCCU.Enabled = radioButtonCCU.Enabled = false;
                panelNU.Enabled = radioButtonNU.Enabled = radioButtonNU.Checked = true;
            }
            else
            {
                if (deployment.LicenseEdition == LicenseEdition.Enterprise)
                {
                    radioButtonNU.Enabled = radioButtonCCU.Enabled = true;
                    if (!radioButtonNU.Checked)
                    {
                        radioButtonCCU.Checked = panelCCU.Enabled = true;
                    }
                }
                else if (deployment.LicenseEdition == LicenseEdition.CardEditionStandard)
                {
                    this.panelCCU.Enabled = this.radioButtonCCU.Enabled = this.radioButtonCCU.Checked = true;
                    this.panelNU.Enabled = this.radioButtonNU.Enabled = this.radioButtonNU.Checked = false;
                }
            }

            // Initialize default focus setting
            if (textBoxLicenseServer.Text.Trim().Length == 0)
            {
                // Focus goes to the server box only when it is empty or whitespace.
                textBoxLicenseServer.Focus();
            }

            // QuickHelp
            if (quickHelp != null)
            {
                // QuickHelp Initialization
                string quickHelpSuffix = LocalisedString.Load("PasswordManager_Caption_",
                    "QuickHelpAccessibleSuffix");
                // QuickHelp is optional; without it no accessible names are built here and every
                // Enter handler below does nothing.
                quickHelp.AccessibleNameSuffix = quickHelpSuffix;

                // Button QuickHelp Generation
                quickHelp.BuildAccessibleName(textBoxLicenseServer);
                quickHelp.BuildAccessibleName(textBoxLicenseServerPortNumber);
                quickHelp.BuildAccessibleName(checkBoxUseDefault);
                quickHelp.BuildAccessibleName(checkBoxEnableCCULeasePeriod);
                quickHelp.BuildAccessibleName(leasePeriodNamedUser);
                quickHelp.BuildAccessibleName(leasePeriodConcurrentUser);
                quickHelp.BuildAccessibleName(radioButtonCCU);
                quickHelp.BuildAccessibleName(radioButtonNU);
            }
        }

        // If CCULeasePeriod stored in DB (the registry) is invalid (e.g set CCULeasePeriod to 0 in the registry before first time of using PMC), PMC does not start
        void NormalizeDMP()
        {
            // Re-assigns each control's own current period through SetLeasePeriodControlValue, so
            // a value the control rejects is replaced by its default with an error shown. It runs
            // before SaveNewConfigurations reads the controls and before the success message in
            // buttonValidate_Click.
            SetLeasePeriodControlValue(leasePeriodNamedUser,
                leasePeriodNamedUser.LeasePeriod, new LeaseTimePeriod(new Deployment().LeasedUserLeasePeriod));
            SetLeasePeriodControlValue(leasePeriodConcurrentUser,
                leasePeriodConcurrentUser.LeasePeriod, DefaultCCULeasedTime);
        }

        /// <summary>
        /// Assigns suppliedValue. If that throws ArgumentOutOfRangeException, the error shown
        /// depends on which of the two controls was passed, and defaultValue is assigned instead.
        /// Any other exception reaches the caller.
        /// </summary>
        void SetLeasePeriodControlValue(LeasePeriodDayAndTime leasePeriodControl,
            LeaseTimePeriod suppliedValue, LeaseTimePeriod defaultValue)
        {
            try
            {
                leasePeriodControl.LeasePeriod = suppliedValue;
            }
            catch (ArgumentOutOfRangeException)
            {
                if (leasePeriodControl == leasePeriodNamedUser)
                {
                    Display.Error("NULicenseLeasePeriod_Invalid_RevertToDefault");
                }
                else
                {
                    Display.Error("CCULicenseLeasePeriod_Invalid_RevertToDefault");
                }
                leasePeriodControl.LeasePeriod = defaultValue;
            }
        }

        /// <summary>
        /// Validate and persist data when control close
        /// </summary>
        /// <param name="navigation">Is user trying to move forward or backward?</param>
        /// <returns>Is it OK to shift focus to another page?</returns>
        public bool DoValidation(EditorNavigation navigation)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Validation runs in only two cases: inside the wizard when navigating Next, and
                // outside the wizard on every navigation but Apply. Every other navigation returns
                // true without reading or saving the page.
                if (!((deployment.IsFromWizard && navigation == EditorNavigation.Next) ||
                    (!deployment.IsFromWizard && navigation != EditorNavigation.Apply)))
                {
                    // No need to validate the form
                    return true;
                }

                // Copies the controls into the m_ fields. The emptiness, Continue and validation
                // checks below read those fields.
                LoadNewConfigurations();

                // Server/port/edition chec
                if (m_LicenseServer.Length == 0 || m_LicensePort.Length == 0)
                {
                    // A port made only of spaces also counts as empty, because
                    // LoadNewConfigurations trims both values.
                    Display.Warning("Deployment_LicenseServerAndPort_CannotBeEmpty", CtxButton.Ok);
                    textBoxLicenseServer.Focus();
                    return false;
                }

                // With Continue checked the license is not validated at all: any inserted
                // allocation page is removed, and the entered values are normalized and saved as
                // they are.
                if (checkBoxContinue.Checked)
                {
                    RemoveAllocationPage();
                    NormalizeDMP();
                    SaveNewConfigurations();
                    return true;
                }

                // Outside the wizard, unchanged values are accepted without validation. Inside the
                // wizard validation always runs.
                if (!deployment.IsFromWizard && !IsParameterUpdated())
                {
                    // No need to validate the license
                    return true;
                }

                bool isLicenseServerUp = false;
                // ValidateLicense may already save on ValidSave; saving again after NormalizeDMP
                // stores any lease period it corrected. Inside the wizard, LicenseNotFound also
                // returns true, after the allocation page has been inserted.
                bool validateOK = ValidateLicense(true, ref isLicenseServerUp);
                if (validateOK)  // Data saved
                {
                    NormalizeDMP();
                    SaveNewConfigurations();
                    return true;
                }
                return false;
            }

            catch (ValidationException vex)
            {
                // Only the first issue is reported; its Target and Code are joined into the
                // message key given to Display.Error.
                IValidationIssue issue = vex.FirstValidationIssue;
                Display.Error(issue.Target + issue.Code);
                return false;
            }
            finally
            {
                // Runs on every return path, including the early returns, so the wait cursor is
                // always reset.
                Cursor.Current = Cursors.Default;
            }
        }


        /// <summary>
        /// Passes the m_ fields to LicensingUtilities.Validate, with the lease periods as total
        /// minutes, and receives licContent, isLicenseServerUp, wsAvailNum and leaseTimeInMin by
        /// ref. It returns false for UnknownError, RollBackOnly, RollBackServerValues, and
        /// LicenseNotFound outside the wizard. It returns true for ValidSave, for LicenseNotFound
        /// inside the wizard, and for any state not handled here.
        /// </summary>
        bool ValidateLicense(bool inPageValidate, ref bool isLicenseServerUp)
        {
            bool success = true;
            bool licContent = false;
            isLicenseServerUp = false;
            int wsAvailNum = 0;
            int leaseTimeInMin = 0;

            ValidationState state = LicensingUtilities.Validate(deployment.IsFromWizard, inPageValidate,
                m_LicenseServer, m_LicensePort, m_LicenseEdition, m_LicenseModel,
                m_EnableCCULeasePeriod, m_CCULeasePeriod.TotalMinutes, m_NULeasePeriod.TotalMinutes,
                ref licContent, ref isLicenseServerUp, ref wsAvailNum, ref leaseTimeInMin);

            // rollback allocure license page
            if (licContent && this.deployment.IsFromWizard && state != ValidationState.UnknownError)
            {
                // When license content was found in the wizard and the state is not UnknownError,
                // any allocation page inserted earlier is dropped.
                RemoveAllocationPage();
            }

            if (state == ValidationState.UnknownError)
            {
                Display.Warning("Deployment_LicenseValidation_Unknown",
                    CtxButton.Ok);
                success = false;
            }
            else if (state == ValidationState.ValidSave)
            {
                SaveNewConfigurations();
            }
            else if (state == ValidationState.RollBackOnly)
            {
                // RollBackOnly writes a period built from wsAvailNum into the lease control of the
                // active model. For CCU this happens only when its lease period is enabled. The
                // result is then reported as a failure.
                LeaseTimePeriod ltpUpdated = new LeaseTimePeriod(wsAvailNum);
                if (this.radioButtonCCU.Checked && this.checkBoxEnableCCULeasePeriod.Checked)
                {
                    this.leasePeriodConcurrentUser.LeasePeriod = ltpUpdated;
                }
                else if (this.radioButtonNU.Checked)
                {
                    this.leasePeriodNamedUser.LeasePeriod = ltpUpdated;
                }

                success = false;
            }
            else if (state == ValidationState.RollBackServerValues)
            {
                // Restores both boxes from the stored DeploymentData value, discarding what the
                // user entered.
                LoadServerAndPort(deployment.LicenseServerAndPort);
                this.textBoxLicenseServer.Focus();
                success = false;
            }
            else if (state == ValidationState.LicenseNotFound)
            {
                if (this.deployment.IsFromWizard)
                {
                    // The allocation page is created once and reused. It is added only if the
                    // wizard does not already hold it, placed through InsertPage relative to the
                    // page NextPage returns after m_parentLicPage, and then given the current m_
                    // values.
                    if (m_allocateLicPage == null)
                    {
                        m_allocateLicPage = new AllocateLicensePage(deployment);
                        m_allocateLicPage.PageStepIndent = 1;
                    }

                    if (!m_parentWizDlg.ContainsPage(m_allocateLicPage))
                    {
                        IWizardPage nextPage = m_parentWizDlg.NextPage(m_parentLicPage, true);
                        m_parentWizDlg.InsertPage(nextPage, m_allocateLicPage);
                    }

                    m_allocateLicPage.LoadNewConfigurations(m_LicenseServer, m_LicensePort,
                        m_LicenseEdition, m_LicenseModel, m_EnableCCULeasePeriod, m_CCULeasePeriod, m_NULeasePeriod);
                }
                else
                {
                    Display.Warning("Deployment_LicenseServerAndPort_CannotFindLicenseFile");
                    success = false;
                }
            }

            return success;
        }


        /// <summary>
        /// Does nothing without a wizard or an allocation page. The field is cleared only when the
        /// wizard actually contained the page, so a page that was never inserted is kept for reuse.
        /// </summary>
        void RemoveAllocationPage()
        {
            if (m_allocateLicPage != null && m_parentWizDlg != null)
            {
                if (m_parentWizDlg.ContainsPage(m_allocateLicPage))
                {
                    m_parentWizDlg.RemovePage(m_allocateLicPage);
                    m_allocateLicPage = null;
                }
            }
        }


        // Save user input data to DM struct
        void SaveNewConfigurations()
        {
            // Writes the server and port in the "server:port" form that LoadServerAndPort splits;
            // for example server "host" and port "27000" give "host:27000". Lease periods are read
            // from the controls, not from the m_ period fields.
            StringBuilder temp = new StringBuilder();

            // Save server address/port
            temp.Append(m_LicenseServer);
            temp.Append(":");
            temp.Append(m_LicensePort);
            deployment.LicenseServerAndPort = temp.ToString();

            deployment.LicenseModel = m_LicenseModel;
            deployment.LicenseEdition = m_LicenseEdition;
            deployment.LeasedUserLeasePeriod = leasePeriodNamedUser.LeasePeriod;

            deployment.EnableCCULeasePeriod = m_EnableCCULeasePeriod;
            deployment.CCULeasePeriod = leasePeriodConcurrentUser.LeasePeriod;

            // A None edition with the Deprecated_Instance model is stored as NamedUser, with the
            // named-user period of a fresh Deployment, replacing the values just written.
            if (deployment.LicenseEdition == LicenseEdition.None &&
                deployment.LicenseModel == LicenseModel.Deprecated_Instance)
            {
                deployment.LicenseModel = LicenseModel.NamedUser;
                deployment.LeasedUserLeasePeriod = new LeaseTimePeriod(new Deployment().LeasedUserLeasePeriod);
            }
        }

        // Load user input license/server addr/port data from GUI
        void LoadNewConfigurations()
        {
            m_LicenseServer = textBoxLicenseServer.Text.Trim();
            m_LicensePort = textBoxLicenseServerPortNumber.Text.Trim();
            // True only when the CCU radio button is selected and its lease check box is checked.
            // Otherwise m_CCULeasePeriod keeps DefaultCCULeasedTime.
            m_EnableCCULeasePeriod = radioButtonCCU.Checked && checkBoxEnableCCULeasePeriod.Checked;
            m_NULeasePeriod = this.leasePeriodNamedUser.LeasePeriod;
            m_CCULeasePeriod = DefaultCCULeasedTime;

            if (radioButtonNU.Checked)
            {
              m_LicenseModel = LicenseModel.NamedUser;
              m_NULeasePeriod = this.leasePeriodNamedUser.LeasePeriod;
            }
            else
            {
              // The CCU radio button maps to LicenseModel.Deprecated_Instance.
              m_LicenseModel = LicenseModel.Deprecated_Instance;
              if (m_EnableCCULeasePeriod)
              {
                m_CCULeasePeriod = leasePeriodConcurrentUser.LeasePeriod;
              }
            }

            // The edition is not edited on this page; it is copied unchanged from the
            // DeploymentData.
            m_LicenseEdition = deployment.LicenseEdition;
        }

        bool IsParameterUpdated()
        {
            // Compares the entered values with the stored DeploymentData and compares only the
            // active model's lease settings. Example: stored "host:27000" and an entered port of
            // 27001 give "host:27001", which differs, so it returns true at once.
            string orgLicenseServerAndPort = m_LicenseServer + ":" + m_LicensePort;
            if (!deployment.LicenseServerAndPort.Equals(orgLicenseServerAndPort))
            {
                return true;
            }
            if (m_LicenseModel != deployment.LicenseModel)
            {
                return true;
            }
            if (m_LicenseModel == LicenseModel.Deprecated_Instance)
            {
                if (m_EnableCCULeasePeriod != deployment.EnableCCULeasePeriod ||
                    leasePeriodConcurrentUser.LeasePeriod != deployment.CCULeasePeriod)
                {
                    return true;
                }
            }
            else
            {
                if (leasePeriodNamedUser.LeasePeriod != deployment.LeasedUserLeasePeriod)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Controls Event Handlers

        private void checkBoxEnableCCULeasePeriod_CheckedChanged(object sender, System.EventArgs e)
        {
            // Checking sets the concurrent control to the LeasedUserLeasePeriod of a fresh
            // Deployment. Clearing restores DefaultCCULeasedTime. The label and the control follow
            // the check state.
            if (checkBoxEnableCCULeasePeriod.Checked)
            {
                labelCCUperiod.Enabled = true;
                leasePeriodConcurrentUser.SetEnabled(true);
                leasePeriodConcurrentUser.LeasePeriod = new LeaseTimePeriod(new Deployment().LeasedUserLeasePeriod);
            }
            else
            {
                labelCCUperiod.Enabled = false;
                leasePeriodConcurrentUser.SetEnabled(false);
                leasePeriodConcurrentUser.LeasePeriod = DefaultCCULeasedTime;
            }
        }

        /// <summary>
        /// Both radio buttons raise this handler, so one switch can run it twice; the branch
        /// depends only on radioButtonCCU.Checked. Choosing NU also resets the concurrent period to
        /// DefaultCCULeasedTime, while choosing CCU leaves both periods unchanged.
        /// </summary>
        private void radioButtons_CheckedChanged(object sender, System.EventArgs e)
        {
            if (radioButtonCCU.Checked)
            {
                panelCCU.Enabled = true;
                panelNU.Enabled = false;
            }
            else
            {
                panelCCU.Enabled = false;
                panelNU.Enabled = true;
                leasePeriodConcurrentUser.LeasePeriod = DefaultCCULeasedTime;
            }
        }

        private string GetQuickHelpText(String SettingName)
        {
            string description = "";
            // The key is "_DeploymentData_" followed by the setting name; for example
            // "LicenseModelDescription" loads "_DeploymentData_LicenseModelDescription" from the
            // "PasswordManager" set.
            description = LocalisedString.Load("PasswordManager", "_DeploymentData_" + SettingName);
            return description;
        }

        // Quick help related events
        private void textBoxLicenseServer_Enter(object sender, System.EventArgs e)
        {
            // Each Enter handler shows the localized description for the focused control. The
            // three server and port controls share one text, and both radio buttons share another.
            if (quickHelp != null)
            {
                quickHelp.Initialize(textBoxLicenseServer,GetQuickHelpText("LicenseServerAndPortDescription"));
            }
        }

        private void textBoxLicenseServerPortNumber_Enter(object sender, System.EventArgs e)
        {
            if (quickHelp != null)
            {
                quickHelp.Initialize(textBoxLicenseServerPortNumber, GetQuickHelpText("LicenseServerAndPortDescription"));
            }
        }

        private void checkBoxUseDefault_Enter(object sender, System.EventArgs e)
        {
            if (quickHelp != null)
            {
                quickHelp.Initialize(checkBoxUseDefault, GetQuickHelpText("LicenseServerAndPortDescription"));
            }
        }

        private void checkBoxEnableCCULeasePeriod_Enter(object sender, System.EventArgs e)
        {
            if (quickHelp != null)
            {
                quickHelp.Initialize(checkBoxEnableCCULeasePeriod, GetQuickHelpText("EnableCCULeasePeriodDescription"));
            }
        }

        private void leasePeriodLeasedUser_Enter(object sender, System.EventArgs e)
        {
            if (quickHelp != null)
            {
                quickHelp.Initialize(leasePeriodNamedUser, GetQuickHelpText("LeasedUserLeasePeriodDescription"));
            }
        }

        private void leasePeriodConcurrentUser_Enter(object sender, System.EventArgs e)
        {
            if (quickHelp != null)
            {
                quickHelp.Initialize(leasePeriodConcurrentUser, GetQuickHelpText("CCULeasePeriodDescription"));
            }
        }

        private void radioButtonNU_Enter(object sender, System.EventArgs e)
        {
            if (quickHelp != null)
            {
                quickHelp.Initialize(radioButtonNU, GetQuickHelpText("LicenseModelDescription"));
            }
        }

        private void radioButtonCCU_Enter(object sender, System.EventArgs e)
        {
            if (quickHelp != null)
            {
                quickHelp.Initialize(radioButtonCCU, GetQuickHelpText("LicenseModelDescription"));
            }
        }

        private void LoadServerAndPort(string ServerAndPort)
        {
            // Without a ':' both boxes keep their text. Otherwise the text before the first ':'
            // becomes the server and the next piece becomes the port; any further pieces are
            // ignored. Example: "srv:1234" fills "srv" and "1234", and since that port is not
            // DefaultPortNumber, the port box is enabled and Use Default is cleared.
            if (ServerAndPort.IndexOf(':') >= 0)
            {
                // Split the string
                string[] splitString = ServerAndPort.Split(':');
                textBoxLicenseServer.Text = splitString[0];
                textBoxLicenseServerPortNumber.Text = splitString[1];

                if (DefaultPortNumber == textBoxLicenseServerPortNumber.Text)
                {
                    this.textBoxLicenseServerPortNumber.Enabled = false;
                    this.checkBoxUseDefault.Checked = true;
                }
                else
                {
                    this.textBoxLicenseServerPortNumber.Enabled = true;
                    this.checkBoxUseDefault.Checked = false;
                }
            }
        }

        private void checkBoxUseDefault_CheckedChanged(object sender, System.EventArgs e)
        {
            // The port box and its label can be used only while Use Default is cleared. Checking
            // it overwrites the port with DefaultPortNumber, while clearing it keeps the current
            // text.
            this.textBoxLicenseServerPortNumber.Enabled = this.labelLicenseServerPortNumber.Enabled = !this.checkBoxUseDefault.Checked;
            if (!this.textBoxLicenseServerPortNumber.Enabled)
            {
                this.textBoxLicenseServerPortNumber.Text = DefaultPortNumber;
            }
        }

        private void buttonValidate_Click(object sender, System.EventArgs e)
        {
            // Checks the raw box text, because the m_ fields are loaded only after this check
            // passes.
            if ((textBoxLicenseServer.Text.Trim().Length == 0) || (textBoxLicenseServerPortNumber.Text.Trim().Length == 0))
            {
                Display.Warning("Deployment_LicenseServerAndPort_CannotBeEmpty", CtxButton.Ok);
                return;
            }

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                LoadNewConfigurations();
                bool isLicenseServerUp = false;
                // Validates with inPageValidate false. The success message appears only when
                // validation passed and the server was reported up; saving here happens only
                // inside ValidateLicense on ValidSave.
                bool validateOK = ValidateLicense(false, ref isLicenseServerUp);
                if (validateOK)  // Data saved
                {
                    if (isLicenseServerUp)
                    {
                        NormalizeDMP();
                        Display.Information("Deployment_LicenseValidation_Success");
                    }
                }
            }

            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void textBoxLicenseServerPortNumber_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Lets digits and backspace (character 8) through; any other typed key is swallowed by
            // setting Handled.
            if (e.KeyChar != (char)8)
            {
                if (!Char.IsDigit(e.KeyChar))
                {
                    e.Handled = true;
                }
            }

        }

        private void textBoxLicenseServerPortNumber_Validating(object sender, CancelEventArgs e)
        {
            // Runs when focus leaves the port box. Setting Cancel keeps the focus in the box after
            // IsPortNumberValid has reset its text.
            m_LicensePort = this.textBoxLicenseServerPortNumber.Text.Trim();

            if (!IsPortNumberValid())
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Checks m_LicensePort, not the box text, with Helper.IsPortNumberValid. On failure the
        /// box shows DefaultPortNumber, while m_LicensePort keeps the rejected value until the next
        /// load.
        /// </summary>
        bool IsPortNumberValid()
        {
            if (!Helper.IsPortNumberValid(m_LicensePort))
            {
                this.textBoxLicenseServerPortNumber.Text = DefaultPortNumber;
                return false;
            }

            return true;
        }
        #endregion

        #region Private data

        /// <summary>
        /// Port text used while Use Default is checked. LoadServerAndPort compares stored ports
        /// with it as a string, so "027000" does not match.
        /// </summary>
        private const string DefaultPortNumber = "27000";

        // Db physical state record data
        private DeploymentData deployment;

        // License related
        private LicenseModel m_LicenseModel;
        /// <summary>
        /// These m_ fields hold the values last read by LoadNewConfigurations; validation,
        /// comparison and saving use them rather than the controls.
        /// </summary>
        private LicenseEdition m_LicenseEdition;
        private LeaseTimePeriod m_CCULeasePeriod;
        private LeaseTimePeriod m_NULeasePeriod;
        LeaseTimePeriod DefaultCCULeasedTime;

        // Wizard support variables
        private AllocateLicensePage m_allocateLicPage;
        /// <summary>
        /// m_parentLicPage and m_parentWizDlg are set by DoInitialize and stay null when it was
        /// given no wizard.
        /// </summary>
        private LicensingPage m_parentLicPage;
        private WizardDialog m_parentWizDlg;

        // Server Address/Port
        private bool m_EnableCCULeasePeriod;
        /// <summary>
        /// Trimmed text of the server box, refreshed by LoadNewConfigurations. m_LicensePort is
        /// also refreshed by the port box's Validating handler.
        /// </summary>
        private string m_LicenseServer;
        private string m_LicensePort;
        #endregion

        #region Controls
        private System.Windows.Forms.GroupBox groupBoxLicenseModel;
        private System.Windows.Forms.Panel panelNU;
        private System.Windows.Forms.Label labelNUPeriod;
        private System.Windows.Forms.RadioButton radioButtonCCU;
        private System.Windows.Forms.RadioButton radioButtonNU;
        private System.Windows.Forms.Panel panelCCU;
        private System.Windows.Forms.CheckBox checkBoxEnableCCULeasePeriod;
        private System.Windows.Forms.Label labelCCUperiod;
        private System.Windows.Forms.Label labelLicenseModel;
        private System.Windows.Forms.GroupBox groupBoxLicenseServerAddress;
        private System.Windows.Forms.CheckBox checkBoxUseDefault;
        private System.Windows.Forms.Label labelLicenseServerName;
        private System.Windows.Forms.TextBox textBoxLicenseServer;
        private System.Windows.Forms.TextBox textBoxLicenseServerPortNumber;
        private System.Windows.Forms.Label labelLicenseServerPortNumber;
        private LeasePeriodDayAndTime leasePeriodNamedUser;
        private LeasePeriodDayAndTime leasePeriodConcurrentUser;

        // Accessibility
        private QuickHelp quickHelp;
        /// <summary>
        /// Shown in both modes. When checked, DoValidation saves the entered values without license
        /// validation.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxContinue;
        /// <summary>
        /// Visible only in standalone use, where it validates without leaving the page.
        /// </summary>
        private System.Windows.Forms.Button buttonValidate;
        private System.ComponentModel.Container components = null;

        #endregion
    }
}
