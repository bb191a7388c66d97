/*
 * Wizard page that guides the user through getting a license file and, on Next in the wizard,
 * checks the license server before storing the license settings in the shared DeploymentData.
 * Server and port start from the deployment's "server:port" string, while edition, model and lease
 * periods arrive through LoadNewConfigurations; all of them sit in private fields until
 * SaveNewConfigurations copies them back. Validate runs the check through LicensingUtilities
 * unless the continue box is ticked. The two buttons build web addresses from the server name and
 * hand them to the shell to open.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.CommonControls.Helpers;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.WinFormsControls.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Entities;

namespace Obrotro.PasswordManager.UI.Forms.DeploymentWizard
{
    internal class AllocateLicensePage : PageBase
    {
        /// <summary>
        /// Base address for the licensing portal; the url-encoded server name is appended as its
        /// host name parameter.
        /// </summary>
        private const string MY_OBROTRO_URL = @"https://licensing-portal.example/launch/license.aspx?hostname=";
        private const string LMC_URL = @"/lmc/configuration/licenseFiles.jsp?lc=";

        private Obrotro.PasswordManager.Admin.CommonControls.QuickHelp quickHelp;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBoxStep1;
        private System.Windows.Forms.Label labelDownloadFromMyObrotro;
        private System.Windows.Forms.Button buttonOpenMycitrix;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label labelCopyLicToLMC;
        private System.Windows.Forms.Button buttonOpenLMC;
        private System.Windows.Forms.CheckBox checkBoxContinue;
        private System.ComponentModel.Container components = null;

        private Obrotro.PasswordManager.UI.DataObject.DeploymentData deployment;

        /// <summary>
        /// Pending values that mirror the deployment's license settings; they stay empty or default
        /// until LoadServerAndPort or LoadNewConfigurations fills them, and only
        /// SaveNewConfigurations writes them back.
        /// </summary>
        private string m_LicenseServer = "";
        private string m_LicensePort = "";
        private LicenseModel m_LicenseModel = LicenseModel.Total;
        private LicenseEdition m_LicenseEdition;
        private bool m_EnableCCULeasePeriod;
        private LeaseTimePeriod m_CCULeasePeriod;
        private LeaseTimePeriod m_NULeasePeriod;

        /// <summary>
        /// Win32 ShellExecute from Shell32; OpenURL uses it to pass a URL to the program the system
        /// has registered for it.
        /// </summary>
        [DllImport("Shell32.DLL", EntryPoint = "ShellExecute")]
        private static extern int ShellExecute(int hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowCmd);


        public AllocateLicensePage(Obrotro.PasswordManager.UI.DataObject.DeploymentData data)
        {
            InitializeComponent();
            deployment = data;

            // The continue box only applies in the wizard, the only case where PageValidate runs
            // the license check.
            if (deployment.IsFromWizard)
                checkBoxContinue.Visible = true;
            else
                checkBoxContinue.Visible = false;

            LoadServerAndPort();

            string quickHelpLabelNameSuffix = Localisation.LocalisedString.Load("PasswordManager_Caption_", "QuickHelpAccessibleSuffix");
            quickHelp.AccessibleNameSuffix = quickHelpLabelNameSuffix;
        }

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
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AllocateLicensePage));
            this.quickHelp = new Obrotro.PasswordManager.Admin.CommonControls.QuickHelp();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBoxStep1 = new System.Windows.Forms.GroupBox();
            this.buttonOpenMycitrix = new System.Windows.Forms.Button();
            this.labelDownloadFromMyObrotro = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonOpenLMC = new System.Windows.Forms.Button();
            this.labelCopyLicToLMC = new System.Windows.Forms.Label();
            this.checkBoxContinue = new System.Windows.Forms.CheckBox();
            this.groupBoxStep1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // quickHelp
            // 
            this.quickHelp.AccessibleNameSuffix = "";
            resources.ApplyResources(this.quickHelp, "quickHelp");
            this.quickHelp.Name = "quickHelp";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBoxStep1
            // 
            this.groupBoxStep1.Controls.Add(this.buttonOpenMycitrix);
            this.groupBoxStep1.Controls.Add(this.labelDownloadFromMyObrotro);
            resources.ApplyResources(this.groupBoxStep1, "groupBoxStep1");
            this.groupBoxStep1.Name = "groupBoxStep1";
            this.groupBoxStep1.TabStop = false;
            // 
            // buttonOpenMycitrix
            // 
            resources.ApplyResources(this.buttonOpenMycitrix, "buttonOpenMycitrix");
            this.buttonOpenMycitrix.Name = "buttonOpenMycitrix";
            this.buttonOpenMycitrix.Click += new System.EventHandler(this.buttonOpenMycitrix_Click);
            // 
            // labelDownloadFromMyObrotro
            // 
            resources.ApplyResources(this.labelDownloadFromMyObrotro, "labelDownloadFromMyObrotro");
            this.labelDownloadFromMyObrotro.Name = "labelDownloadFromMyObrotro";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.buttonOpenLMC);
            this.groupBox1.Controls.Add(this.labelCopyLicToLMC);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // buttonOpenLMC
            // 
            resources.ApplyResources(this.buttonOpenLMC, "buttonOpenLMC");
            this.buttonOpenLMC.Name = "buttonOpenLMC";
            this.buttonOpenLMC.Click += new System.EventHandler(this.buttonOpenLMC_Click);
            // 
            // labelCopyLicToLMC
            // 
            resources.ApplyResources(this.labelCopyLicToLMC, "labelCopyLicToLMC");
            this.labelCopyLicToLMC.Name = "labelCopyLicToLMC";
            // 
            // checkBoxContinue
            // 
            resources.ApplyResources(this.checkBoxContinue, "checkBoxContinue");
            this.checkBoxContinue.Name = "checkBoxContinue";
            // 
            // AllocateLicensePage
            // 
            this.Controls.Add(this.checkBoxContinue);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBoxStep1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.quickHelp);
            this.Name = "AllocateLicensePage";
            resources.ApplyResources(this, "$this");
            this.Enter += new System.EventHandler(this.AllocateLicensePage_Enter);
            this.groupBoxStep1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Replaces every pending license value at once, including the server and port set by
        /// LoadServerAndPort; nothing reaches the deployment until SaveNewConfigurations runs.
        /// </summary>
        public void LoadNewConfigurations(string LSName, string LSPort, LicenseEdition licenseEdition, LicenseModel model, bool enableCCUPeriod, LeaseTimePeriod CCULeasePeriod, LeaseTimePeriod NULeasePeriod)
        {
            this.m_LicenseServer = LSName;
            this.m_LicensePort = LSPort;
            this.m_LicenseModel = model;
            this.m_LicenseEdition = licenseEdition;
            this.m_EnableCCULeasePeriod = enableCCUPeriod;
            this.m_CCULeasePeriod = CCULeasePeriod;
            this.m_NULeasePeriod = NULeasePeriod;
        }

        /// <summary>
        /// Splits the deployment's "server:port" string and keeps only the first two parts, so
        /// "host:27000" gives server host and port 27000; a string with no colon leaves both fields
        /// empty.
        /// </summary>
        private void LoadServerAndPort()
        {
            string LSAndP = deployment.LicenseServerAndPort;
            if (LSAndP.IndexOf(':') >= 0)
            {
                string[] SplitString = LSAndP.Split(':');
                this.m_LicenseServer = SplitString[0];
                this.m_LicensePort = SplitString[1];
            }
        }



        /// <summary>
        /// Joins server and port with a colon and copies every pending value to the deployment. If
        /// a setter throws ValidationException, the assignments after it are skipped and the
        /// exception is swallowed, so earlier values stay stored.
        /// </summary>
        private void SaveNewConfigurations()
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(m_LicenseServer);
                sb.Append(":");
                sb.Append(m_LicensePort);
                deployment.LicenseServerAndPort = sb.ToString();
                deployment.LicenseModel = m_LicenseModel;
                deployment.LicenseEdition = m_LicenseEdition;
                deployment.EnableCCULeasePeriod = m_EnableCCULeasePeriod;
                deployment.CCULeasePeriod = m_CCULeasePeriod;
                deployment.LeasedUserLeasePeriod = m_NULeasePeriod;
            }
            catch (ValidationException)
            {
                //do nothing
            }
        }

        /// <summary>
        /// Back, and any use outside the wizard, go straight to the base check; wizard Next must
        /// also pass Validate, which runs first and skips the base call when it fails.
        /// </summary>
        public override bool PageValidate(EditorNavigation navigation)
        {
            //only do thing when in the wizard and <Next>
            if (deployment.IsFromWizard && navigation == EditorNavigation.Next)
            {
                return Validate(deployment.IsFromWizard) && base.PageValidate(navigation);
            }
            else
            {
                return base.PageValidate(navigation);
            }
        }

        private bool Validate(bool isFromWizard)
        {
            int WLeaseTimes = 0;
            int WNULeaseTimes = 0;
            // With the continue box ticked the license server is not contacted, but the pending
            // values are still saved.
            if (checkBoxContinue.Checked)
            {
                SaveNewConfigurations();
                return true;
            }

            bool itIsTrial = false;
            bool isExpired = false;
            // Lease periods are passed as total minutes; the by-ref flags and counts are filled in
            // by the check.
            ValidationState ret = LicensingUtilities.Validate(isFromWizard, true, m_LicenseServer, m_LicensePort, this.m_LicenseEdition, this.m_LicenseModel, m_EnableCCULeasePeriod, m_CCULeasePeriod.TotalMinutes, m_NULeasePeriod.TotalMinutes, ref itIsTrial, ref isExpired, ref WLeaseTimes, ref WNULeaseTimes);

            // Unknown error and missing license file show a warning and keep the page; both
            // rollback states keep the page without a message. Any other state counts as success
            // and saves the pending values.
            if (ret == ValidationState.UnknownError)
            {
                Display.Warning("Deployment_LicenseValidation_Unknown", CtxButton.IgnoreAndContinue);
                return false;
            }
            else if (ret == ValidationState.LicenseNotFound)
            {
                Display.Warning("Deployment_LicenseServerAndPort_CannotFindLicenseFile", CtxButton.IgnoreAndContinue, CtxButton.IgnoreAndContinue);
                return false;
            }
            else if (ret == ValidationState.RollBackServerValues)
            {
                return false;
            }
            else if (ret == ValidationState.RollBackOnly)
            {
                return false;
            }

            SaveNewConfigurations();
            return true;
        }

        /// <summary>
        /// Quick help for the whole page is set when the page gains focus.
        /// </summary>
        private void AllocateLicensePage_Enter(object sender, System.EventArgs e)
        {
            quickHelp.Initialize(this, GetQuickHelpText("AllocateLicenseDescription"));
        }

        private void buttonOpenMycitrix_Click(object sender, System.EventArgs e)
        {
            // The server name is fetched in the case the license server reports and url-encoded
            // before it is appended.
            string URL = MY_OBROTRO_URL + HttpUtility.UrlEncode(GetLSNameInProperCase());
            OpenURL(URL);
        }

        private void buttonOpenLMC_Click(object sender, System.EventArgs e)
        {
            string URL = @"http://" + m_LicenseServer + LMC_URL;
            CultureInfo cir = Thread.CurrentThread.CurrentUICulture;
            URL += HttpUtility.UrlEncode(cir.Name);

            OpenURL(URL);
        }

        private string GetLSNameInProperCase()
        {
            return LicensingUtilities.GetCaseSensitiveServerName( m_LicenseServer, m_LicensePort);
        }

        private string GetQuickHelpText(string SettingName)
        {
            string str = "";
            str = Obrotro.PasswordManager.UI.Localisation.LocalisedString.Load("PasswordManager", "_DeploymentData_" + SettingName);
            return str;
        }

        /// <summary>
        /// Passes no owner window and a show command of 1, which is SW_SHOWNORMAL; the open verb
        /// lets the shell choose the default handler for the URL.
        /// </summary>
        private void OpenURL(string URL)
        {
            //  Use the ShellExec function in Shell32 to get the URL
            //  to open up in the default broswer.
            ShellExecute(0, "open", URL, null, null, 1);
        }


    }
}
