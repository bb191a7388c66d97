/*
 * Lets the policy pick what happens when an application asks for its password to be changed,
 * through a combo box of localised CPWBehavior names. The constructor fills m_behaviors and the
 * combo box in step, so item i of the list always stands for m_behaviors[i]. PageValidate uses
 * that match to turn the selected index back into a CPWBehavior and store it in the shared
 * PolicyData. Quick help shows the setting's description while the combo box has the focus.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.UI.Localisation;

namespace Obrotro.PasswordManager.UI.Forms.PolicyWizard
{
    /// <summary>
    /// Policy page for the password change wizard: what happens when an application asks for its
    /// password to be changed (PolicyData.ChangePasswordBehavior). The list shows every
    /// CPWBehavior value by its localised name.
    /// </summary>
    internal class PasswordChangeWizardPage : PageBase
    {
        #region Form Controls Definition
        private IContainer components = null;
        private QuickHelp quickHelp;
        private Label lblChangePassword;
        private ComboBox cbxChangePassword;
        #endregion

        #region Private Fields
        private PolicyData policy;
        private bool m_InWizard;
        /// <summary>
        /// The CPWBehavior values in the order of the list's items.
        /// </summary>
        private ArrayList m_behaviors = new ArrayList();
        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public PasswordChangeWizardPage(PolicyData data, bool IsFromWizard)
        {
            InitializeComponent();
            policy = data;
            m_InWizard = IsFromWizard;

            string suffix = LocalisedString.Load("PasswordManager_Caption_", "QuickHelpAccessibleSuffix");
            quickHelp.AccessibleNameSuffix = suffix;
            quickHelp.BuildAccessibleName(cbxChangePassword);

            // Enum.GetValues gives one entry per name, so two names with one value would give that
            // value twice; the Contains check adds it once, keeping list and combo indices
            // aligned.
            foreach (CPWBehavior behavior in Enum.GetValues(typeof(CPWBehavior)))
            {
                if (!m_behaviors.Contains(behavior))
                {
                    m_behaviors.Add(behavior);
                    // Concatenating the enum value uses its name, so a value named X loads the
                    // text with id "CPWBehavior_X".
                    cbxChangePassword.Items.Add(LocalisedString.Load("PasswordManager_Enum_", "CPWBehavior_" + behavior));
                }
            }
            // A behaviour missing from the list gives IndexOf -1, which leaves nothing selected;
            // PageValidate then writes nothing back.
            cbxChangePassword.SelectedIndex = m_behaviors.IndexOf(policy.ChangePasswordBehavior);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PasswordChangeWizardPage));
            this.quickHelp = new QuickHelp();
            this.lblChangePassword = new Label();
            this.cbxChangePassword = new ComboBox();
            this.SuspendLayout();
            this.quickHelp.AccessibleNameSuffix = "";
            resources.ApplyResources(this.quickHelp, "quickHelp");
            this.quickHelp.Name = "quickHelp";
            resources.ApplyResources(this.lblChangePassword, "lblChangePassword");
            this.lblChangePassword.Name = "lblChangePassword";
            resources.ApplyResources(this.cbxChangePassword, "cbxChangePassword");
            this.cbxChangePassword.Name = "cbxChangePassword";
            this.cbxChangePassword.Enter += new EventHandler(this.cbxChangePassword_Enter);
            this.cbxChangePassword.Leave += new EventHandler(this.cbxChangePassword_Leave);
            this.Controls.Add(this.lblChangePassword);
            this.Controls.Add(this.cbxChangePassword);
            this.Controls.Add(this.quickHelp);
            this.Name = "PasswordChangeWizardPage";
            this.ParentSize = EditorSize.ShellPage;
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }
        #endregion

        #region Page methods

        /// <summary>
        /// Writes the chosen behaviour into the policy: in the wizard on Next, in the property
        /// dialog on anything but Cancel.
        /// </summary>
        public override bool PageValidate(EditorNavigation navigation)
        {
            // In the wizard only Next stores the choice, so going Back leaves the policy
            // unchanged; in the property dialog every navigation except Cancel stores it. A
            // negative index (no selection) never writes.
            if (((m_InWizard && navigation == EditorNavigation.Next) ||
                (!m_InWizard && navigation != EditorNavigation.Cancel)) &&
                cbxChangePassword.SelectedIndex >= 0)
            {
                policy.ChangePasswordBehavior = (CPWBehavior)m_behaviors[cbxChangePassword.SelectedIndex];
            }
            return base.PageValidate(navigation);
        }

        #endregion

        #region Event handlers

        private void cbxChangePassword_Enter(object sender, EventArgs e)
        {
            // The description is shown only while the combo box has the focus; Leave blanks it
            // again.
            quickHelp.Initialize(cbxChangePassword, LocalisedString.Load("PasswordManager", "_PolicyData_ChangePasswordDescription"));
        }

        private void cbxChangePassword_Leave(object sender, EventArgs e)
        {
            quickHelp.Blank();
        }

        #endregion
    }
}
