/*
 * Lets the user pick a license edition for a DeploymentData object and writes the choice back when
 * the page is left. The combo box holds the editions in a fixed order, and their indices depend on
 * IsFromWizard: in wizard mode a designer resource item stays at index 0, and in edit mode it is
 * removed. GetSelectedLicenseEdition and SelectLicenseEditionInComboBox convert between those
 * indices and LicenseEdition values, so they must stay in step with the constructor's item order.
 * Selection changes and PageActivate toggle the host's Next button. PageValidate asks for
 * confirmation before edition or license model changes and returns false to keep the page when the
 * user declines.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.WinFormsControls.Forms;

namespace Obrotro.PasswordManager.UI.Forms.DeploymentWizard
{
    internal class LicenseEditionPage : PageBase
    {
        /// <summary>
        /// The shared deployment state. Its IsFromWizard flag picks the index layout, and
        /// PageValidate reads and writes its edition, license model and lease periods.
        /// </summary>
        private DeploymentData deployment;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox comboBoxProductEdition;
        private System.Windows.Forms.Label labelProductEdition;
        private Obrotro.PasswordManager.Admin.CommonControls.CPMAssistiveText assistiveText1;

        internal LicenseEditionPage(DeploymentData deployment)
        {
            InitializeComponent();
            this.deployment = deployment;

            // Prefix passed to Load together with each edition name to fetch the localized combo
            // box text.
            string key = "PasswordManager_LicenseEdition_";

            // InitializeComponent adds one resource item first. Edit mode removes it so the three
            // editions sit at indices 0 to 2. Wizard mode keeps it at index 0, which shifts the
            // editions to 1 to 3.
            if (!deployment.IsFromWizard)
            {
                this.comboBoxProductEdition.Items.Clear();
            }

            this.comboBoxProductEdition.Items.Add(Globals.LocalizedStrings.Load(key, "Platinum"));
            this.comboBoxProductEdition.Items.Add(Globals.LocalizedStrings.Load(key, "Enterprise"));
            this.comboBoxProductEdition.Items.Add(Globals.LocalizedStrings.Load(key, "Advanced"));

            // Setting SelectedIndex raises SelectedIndexChanged, but UpdateNextButton does nothing
            // while HostDialog is still null.
            SelectLicenseEditionInComboBox(deployment.LicenseEdition);
        }

        /// <summary>
        /// Next is enabled only when the selection maps to something other than Unlicensed. That
        /// excludes the wizard's index 0 and an empty selection (-1).
        /// </summary>
        private void UpdateNextButton()
        {
            if (null != this.HostDialog)
            {
                this.HostDialog.EnableButton(EditorButton.next, 
                    (this.GetSelectedLicenseEdition() != Obrotro.PasswordManager.Admin.Entities.LicenseEdition.Unlicensed));
            }
        }

        /// <summary>
        /// Index mapping, for example wizard index 2 gives EnterpriseWithCCU and edit index 2 gives
        /// Advanced. Any index outside the cases, including -1, falls through to Unlicensed.
        /// </summary>
        private Obrotro.PasswordManager.Admin.Entities.LicenseEdition GetSelectedLicenseEdition()
        {
            if (deployment.IsFromWizard)
            {
                switch (this.comboBoxProductEdition.SelectedIndex)
                {
                    case 0: return Obrotro.PasswordManager.Admin.Entities.LicenseEdition.Unlicensed;
                    case 1: return Obrotro.PasswordManager.Admin.Entities.LicenseEdition.AdvancedWithCCU;
                    case 2: return Obrotro.PasswordManager.Admin.Entities.LicenseEdition.EnterpriseWithCCU;
                    case 3: return Obrotro.PasswordManager.Admin.Entities.LicenseEdition.Advanced;
                }
            }
            else
            {
                switch (this.comboBoxProductEdition.SelectedIndex)
                {
                    case 0: return Obrotro.PasswordManager.Admin.Entities.LicenseEdition.AdvancedWithCCU;
                    case 1: return Obrotro.PasswordManager.Admin.Entities.LicenseEdition.EnterpriseWithCCU;
                    case 2: return Obrotro.PasswordManager.Admin.Entities.LicenseEdition.Advanced;
                }
            }

            return Obrotro.PasswordManager.Admin.Entities.LicenseEdition.Unlicensed;
        }

        /// <summary>
        /// Inverse of GetSelectedLicenseEdition. An edition not listed leaves the selection
        /// unchanged. Unlicensed in edit mode selects nothing, so Next stays disabled.
        /// </summary>
        private void SelectLicenseEditionInComboBox(Obrotro.PasswordManager.Admin.Entities.LicenseEdition edition)
        {
            switch (edition)
            {
                case Obrotro.PasswordManager.Admin.Entities.LicenseEdition.Unlicensed:
                    if (deployment.IsFromWizard)
                    {
                        comboBoxProductEdition.SelectedIndex = 0;
                    }
                    break;

                case Obrotro.PasswordManager.Admin.Entities.LicenseEdition.AdvancedWithCCU:
                    comboBoxProductEdition.SelectedIndex = deployment.IsFromWizard ? 1 : 0;
                    break;

                case Obrotro.PasswordManager.Admin.Entities.LicenseEdition.EnterpriseWithCCU:
                    comboBoxProductEdition.SelectedIndex = deployment.IsFromWizard ? 2 : 1;
                    break;

                case Obrotro.PasswordManager.Admin.Entities.LicenseEdition.Advanced:
                    comboBoxProductEdition.SelectedIndex = deployment.IsFromWizard ? 3 : 2;
                    break;
            }
        }

        /// <summary>
        /// Joins two localized texts with a newline. The first depends on whether the license model
        /// is Mixed, the second on wizard or edit mode. Cancel is the default button, so only an
        /// explicit OK lets the downgrade proceed.
        /// </summary>
        private CtxButton DisplayDowngradeToAdvancedMessage()
        {
            string upgradeMsgKey = (deployment.LicenseModel != Obrotro.PasswordManager.Admin.Entities.LicenseModel.Mixed) ? "_DowngradeEnterpriseToAdvancedEdition" : "_DowngradeEnterpriseToAdvancedEditionWithCCU";
            string upgradeMsg = Localisation.LocalisedString.Load("PasswordManager", upgradeMsgKey);
            string commonMsgKey = deployment.IsFromWizard ? "_DowngradeEnterpriseToAdvancedEdition_WizardModeMessage" : "_DowngradeEnterpriseToAdvancedEdition_EditModeMessage";
            string msg = upgradeMsg + Environment.NewLine + Localisation.LocalisedString.Load("PasswordManager", commonMsgKey);

            // Need to be confirmed, otherwise back to previous interface
            return Obrotro.PasswordManager.Admin.CommonUI.Helpers.Display.ShowMessageBox(msg,
                CtxButton.OK | CtxButton.Cancel, CtxButton.Cancel, MessageBoxIcon.Question);
        }

        public override void PageActivate(EditorNavigation navigation)
        {
            // Refreshes Next before the base activation, because HostDialog may not have been set
            // when the constructor selected the initial edition.
            UpdateNextButton();

            base.PageActivate(navigation);
        }

        public override bool PageValidate(EditorNavigation navigation)
        {
            // Checks run only when the wizard moves forward, or in edit mode for any navigation
            // except the initial one. Otherwise the deployment is left untouched.
            if((deployment.IsFromWizard && (navigation == EditorNavigation.next)) ||
                !deployment.IsFromWizard && (navigation != EditorNavigation.initial))
            {
                Obrotro.PasswordManager.Admin.Entities.LicenseEdition selectedEdition = this.GetSelectedLicenseEdition();

                // Moving from Advanced to EnterpriseWithCCU needs an OK. Any other answer returns
                // false and keeps the page.
                if (deployment.LicenseEdition == Obrotro.PasswordManager.Admin.Entities.LicenseEdition.Advanced
                    && selectedEdition == Obrotro.PasswordManager.Admin.Entities.LicenseEdition.EnterpriseWithCCU)
                {
                    if (Display.Question("UpgradeAdvancedToEnterprise", CtxButton.OK)
                        == CtxButton.OK)
                    {
                        deployment.LicenseEdition = Obrotro.PasswordManager.Admin.Entities.LicenseEdition.EnterpriseWithCCU;
                    }
                    else
                    {
                        return false;
                    }
                }

                // Here only an explicit Cancel on the upgrade question stops the change. Other
                // results continue to the license model check.
                if (Obrotro.PasswordManager.Admin.Entities.LicenseEdition.AdvancedWithCCU == selectedEdition)
                {
                    if ((deployment.LicenseEdition == Obrotro.PasswordManager.Admin.Entities.LicenseEdition.Advanced)
                        && (Display.Question("UpgradeAdvancedToPlatinum", CtxButton.OK) == CtxButton.Cancel))
                    {
                        return false;
                    }
                    

                    // Named user mode is not available in Platinum
                    if (deployment.LicenseModel == Obrotro.PasswordManager.Admin.Entities.LicenseModel.LeasedUser)
                    {
                        // On confirmation the leased-user model becomes CCU and the CCU lease period
                        // is reset from a new Deployment's defaults. Declining keeps the page.
                        if (Display.Question("NoNUInPlatinumEdition", CtxButton.Cancel)
                            == CtxButton.OK)
                        {
                            deployment.LicenseModel = Obrotro.PasswordManager.Admin.Entities.LicenseModel.CCU;
                            deployment.CCULeasePeriod = new LeaseTimePeriod
                                (new Obrotro.PasswordManager.Admin.Entities.Deployment().CCULeasePeriod);
                        }
                        else
                        {
                            return false;
                        }
                    }
             
                    deployment.LicenseEdition = Obrotro.PasswordManager.Admin.Entities.LicenseEdition.AdvancedWithCCU;
                }

                // The downgrade prompt is shown whenever Advanced is selected, even if the
                // deployment already has that edition.
                if (Obrotro.PasswordManager.Admin.Entities.LicenseEdition.Advanced == selectedEdition)
                {
                    if (this.DisplayDowngradeToAdvancedMessage() == CtxButton.OK)
                    {
                        // Declining this second question also keeps the page, even though the
                        // downgrade itself was accepted.
                        if (deployment.LicenseModel == Obrotro.PasswordManager.Admin.Entities.LicenseModel.CCU)
                        {
                            if (Display.Question("NoCCUInAdvancedEdition", CtxButton.Cancel)
                                == CtxButton.OK)
                            {
                                // The leased-user period is reset from a freshly constructed
                                // Deployment's default, and the CCU lease period is switched off.
                                deployment.LicenseModel = Obrotro.PasswordManager.Admin.Entities.LicenseModel.LeasedUser;
                                deployment.LeasedUserLeasePeriod = new LeaseTimePeriod
                                    (new Obrotro.PasswordManager.Admin.Entities.Deployment().LeasedUserLeasePeriod);
                                deployment.EnableCCULeasePeriod = false;
                            }
                            else
                            {
                                return false;
                            }
                        }

                        deployment.LicenseEdition = Obrotro.PasswordManager.Admin.Entities.LicenseEdition.Advanced;
                    }
                    else
                    {
                        return false;
                    }
                }

                if ((Obrotro.PasswordManager.Admin.Entities.LicenseEdition.AdvancedWithCCU == deployment.LicenseEdition)
                    && (Obrotro.PasswordManager.Admin.Entities.LicenseEdition.EnterpriseWithCCU == selectedEdition))
                {
                    deployment.LicenseEdition = Obrotro.PasswordManager.Admin.Entities.LicenseEdition.EnterpriseWithCCU;
                }

                // Every path that reaches this point stores the current selection, so later pages
                // see it even when no question was asked.
                deployment.LicenseEdition = selectedEdition;
            }

            // The base class makes the final decision only after all confirmations have passed.
            return base.PageValidate(navigation);
        }

        /// <summary>
        /// The assistive text's LinkToolTipText is used as the target handed to Process.Start.
        /// </summary>
        private void assistiveText1_HelpLinkClicked(object sender, Obrotro.WinFormsControls.Forms.AssistiveTextLinkClickedEventArgs e)
        {
            System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo(assistiveText1.LinkToolTipText);
            System.Diagnostics.Process.Start(psi);
        }

        /// <summary>
        /// Keeps Next in sync with each selection change, including those made from code.
        /// </summary>
        private void comboBoxProductEdition_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.UpdateNextButton();
        }

        /// <summary>
        /// Disposes the designer container if it was created, then lets the base class release the
        /// page.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The resource item added here becomes wizard index 0 unless the
        /// constructor clears it, and the page asks the host for the large editor size.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseEditionPage));
            this.comboBoxProductEdition = new System.Windows.Forms.ComboBox();
            this.labelProductEdition = new System.Windows.Forms.Label();
            this.assistiveText1 = new Obrotro.PasswordManager.Admin.CommonControls.CPMAssistiveText();
            this.SuspendLayout();
            // 
            // comboBoxProductEdition
            // 
            this.comboBoxProductEdition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxProductEdition.FormattingEnabled = true;
            this.comboBoxProductEdition.Items.AddRange(new object[] {
            resources.GetString("comboBoxProductEdition.Items")});
            resources.ApplyResources(this.comboBoxProductEdition, "comboBoxProductEdition");
            this.comboBoxProductEdition.Name = "comboBoxProductEdition";
            this.comboBoxProductEdition.SelectedIndexChanged += new System.EventHandler(this.comboBoxProductEdition_SelectedIndexChanged);
            // 
            // labelProductEdition
            // 
            resources.ApplyResources(this.labelProductEdition, "labelProductEdition");
            this.labelProductEdition.Name = "labelProductEdition";
            // 
            // assistiveText1
            // 
            resources.ApplyResources(this.assistiveText1, "assistiveText1");
            this.assistiveText1.Name = "assistiveText1";
            this.assistiveText1.HelpLinkClicked += new Obrotro.WinFormsControls.Forms.AssistiveTextLinkClickedHandler(this.assistiveText1_HelpLinkClicked);
            // 
            // LicenseEditionPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.assistiveText1);
            this.Controls.Add(this.comboBoxProductEdition);
            this.Controls.Add(this.labelProductEdition);
            this.Name = "LicenseEditionPage";
            this.ParentSize = EditorSize.large;
            this.ResumeLayout(false);
        }
    }
}
