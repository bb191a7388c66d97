/*
 * Shows and edits a deployment's data protection settings: either a single method that takes its
 * key from a chosen source, or several protection methods, plus the blank-password option and
 * whether admin is regulated. The constructor fills the key-source combo with localized enum
 * names. ConfigurePage then loads the existing deployment values into the controls, but only in
 * the editor. The CheckedChanged handlers keep the enabled state of panels, checkboxes and combo
 * entries consistent. PageValidate writes the controls back into the shared DeploymentData, and on
 * OK in the editor it validates the whole deployment and can block the close.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.Security;
using Obrotro.PasswordManager.Admin.Utilities.Validations;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.WinFormsControls.Forms;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;

namespace Obrotro.PasswordManager.UI.Forms.DeploymentWizard
{
    /// <summary>
    /// Summary description for DataProtectionMethodsPage.
    /// </summary>
    internal class DataProtectionMethodsPage : PageBase
    {
        DeploymentData deployment;
        /// <summary>
        /// Localized name of SmartcardSource.DPAPIWithProfile. It is left out of the combo at
        /// construction and is later added or removed only by radioButtonYes_CheckedChanged.
        /// </summary>
        string DPAPIWithProfile;
        /// <summary>
        /// Localized name of SmartcardSource.Smartcard. It is the default selection, and the
        /// selection is forced back to it whenever the Yes radio becomes checked.
        /// </summary>
        string SmardCardDataProtect;


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Label labelSmartcardSourceForKey;
        private ComboBox comboSmartcardSourceForKey;
        private RadioButton radioButtonYes;
        private RadioButton radioButtonNo;
        private RadioButton radioButtonNewDataProtection;
        private RadioButton radioButtonLegacyDataProtection;
        private CheckBox checkBoxUserAuthData;
        private CheckBox checkBoxSmartCardPin;
        private CheckBox checkBoxMSDPAPI;
        private CheckBox checkBoxCertificate;
        private Panel panelSmartCard;
        private Panel panel1;
        private CheckBox checkBoxBlankPwd;
        private Panel panelAuthMethods;
        private LinkLabel linkLabelMore;
        private CPMAssistiveText assistiveTextRegulateAdmin;
        private Panel panelMore;
        private Panel panel2;

        public DataProtectionMethodsPage(DeploymentData data)
        {
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Store a reference to the Deployment description
            deployment = data;

            // Initialize the controlProtectionModel
            string localizedName;
            foreach (SmartcardSource source in Enum.GetValues(typeof(SmartcardSource)))
            {
                // The enum value is turned into its name and loaded with the
                // "PasswordManager_Enum_" prefix; for example, Smartcard loads the entry named
                // "Smartcard".
                localizedName = LocalisedString.Load("PasswordManager_Enum_", "" + source);
                // The combo starts without this entry because the designer checks Yes by default,
                // and in that state this source is not offered.
                if (source == SmartcardSource.DPAPIWithProfile)
                {
                    DPAPIWithProfile = localizedName;
                }
                else
                {
                    comboSmartcardSourceForKey.Items.Add(localizedName);
                    if (source == SmartcardSource.Smartcard)
                    {
                        SmardCardDataProtect = localizedName;
                        comboSmartcardSourceForKey.SelectedItem = localizedName;
                    }
                }
            }
            // init the GUI
            ConfigurePage();
        }

        /// <summary>
        /// Init the GUI
        /// </summary>
        private void ConfigurePage()
        {
            // In wizard mode the designer defaults stay as they are; only the editor loads values
            // that already exist.
            if (!deployment.IsFromWizard)
            {
                // All four method boxes are cleared first, so that only methods listed in
                // ProtectionMethods end up checked.
                checkBoxUserAuthData.Checked = checkBoxSmartCardPin.Checked = checkBoxMSDPAPI.Checked = checkBoxCertificate.Checked = false;
                // A model other than these two cases leaves the New/Legacy radios at their
                // designer default.
                switch (deployment.ProtectionModel)
                {
                    case DataProtectionModel.SingleMethod:
                        radioButtonLegacyDataProtection.Checked = true;
                        radioButtonNewDataProtection.Checked = false;
                        comboSmartcardSourceForKey.SelectedItem = deployment.SmartcardSourceForKey;
                        break;
                    case DataProtectionModel.MultipleMethods:
                        radioButtonNewDataProtection.Checked = true;
                        if (deployment.ProtectionMethods != null)
                        {
                            // Listing the same method twice just checks its box twice, and values
                            // not in the switch are ignored.
                            foreach (ProtectionMethods method in deployment.ProtectionMethods)
                            {
                                switch (method)
                                {
                                    case ProtectionMethods.UserAuthData:
                                        checkBoxUserAuthData.Checked = true;
                                        break;
                                    case ProtectionMethods.SmartcardPin:
                                        checkBoxSmartCardPin.Checked = true;
                                        break;
                                    case ProtectionMethods.MSDPAPI:
                                        checkBoxMSDPAPI.Checked = true;
                                        break;
                                    case ProtectionMethods.Certificate:
                                        checkBoxCertificate.Checked = true;
                                        break;
                                }
                            }
                        }
                        break;
                }

                checkBoxBlankPwd.Checked = deployment.AllowBlankPasswords;
                // Yes is already checked by the designer, so setting it again raises no
                // CheckedChanged event; MSDPAPI is therefore disabled and unchecked here directly.
                if (deployment.RegulateAdmin)
                {
                    radioButtonYes.Checked = true;
                    checkBoxMSDPAPI.Enabled = checkBoxMSDPAPI.Checked = false;
                }
                else
                {
                    // Checking No unchecks Yes, which raises radioButtonYes_CheckedChanged; that
                    // handler puts DPAPIWithProfile back into the combo and enables MSDPAPI.
                    radioButtonNo.Checked = true;
                    checkBoxMSDPAPI.Enabled = true;
                }
                // The saved source is assigned again after the radio handlers have run, because
                // they may have reset the selection to Smartcard or only just added
                // DPAPIWithProfile to the list.
                comboSmartcardSourceForKey.SelectedItem = deployment.SmartcardSourceForKey;
            } // if (!deployment.IsFromWizard)
        }

        /// <summary>
        /// PageValidate
        /// </summary>
        /// <param name="navigation"></param>
        /// <returns></returns>
        public override bool PageValidate(EditorNavigation navigation)
        {            
            // The wizard copies the controls into the deployment only on Next; the editor copies
            // them on every navigation except Cancel, such as switching pages or pressing OK.
            if ((deployment.IsFromWizard && navigation == EditorNavigation.Next)
                || (!deployment.IsFromWizard && navigation != EditorNavigation.Cancel))
            {
                // Retrieve Data Protection Model from the GUI
                if (radioButtonNewDataProtection.Checked)
                {
                    deployment.ProtectionModel = DataProtectionModel.MultipleMethods;
                    // Because the list is new, it ends up holding exactly the methods whose box is
                    // both enabled and checked, in the order UserAuthData, SmartcardPin, MSDPAPI,
                    // Certificate.
                    deployment.ProtectionMethods = new List<ProtectionMethods>();
                    // Enabled is tested as well because a disabled box can still be ticked.
                    // SmartcardPin is disabled when UserAuthData is unchecked, and MSDPAPI is
                    // disabled when admin is regulated.
                    if (checkBoxUserAuthData.Enabled && checkBoxUserAuthData.Checked)
                    {
                        deployment.ProtectionMethods.Add(ProtectionMethods.UserAuthData);
                    }
                    else
                    {
                        deployment.ProtectionMethods.Remove(ProtectionMethods.UserAuthData);
                    }
                    if (checkBoxSmartCardPin.Enabled && checkBoxSmartCardPin.Checked)
                    {
                        deployment.ProtectionMethods.Add(ProtectionMethods.SmartcardPin);
                    }
                    else
                    {
                        deployment.ProtectionMethods.Remove(ProtectionMethods.SmartcardPin);
                    }
                    if (checkBoxMSDPAPI.Enabled && checkBoxMSDPAPI.Checked)
                    {
                        deployment.ProtectionMethods.Add(ProtectionMethods.MSDPAPI);
                    }
                    else
                    {
                        deployment.ProtectionMethods.Remove(ProtectionMethods.MSDPAPI);
                    }
                    if (checkBoxCertificate.Enabled && checkBoxCertificate.Checked)
                    {
                        deployment.ProtectionMethods.Add(ProtectionMethods.Certificate);
                    }
                    else
                    {
                        deployment.ProtectionMethods.Remove(ProtectionMethods.Certificate);
                    }
                    // With no method selected the page is rejected and focus moves to the first
                    // method box.
                    if (deployment.ProtectionMethods.Count == 0)
                    {
                        Display.Error("NoDataProtectionMethod");
                        checkBoxUserAuthData.Focus();
                        return false;
                    }
                    // Blank passwords are refused only when the box is enabled and unchecked. For
                    // example, unchecking UserAuthData disables the box, so AllowBlankPasswords
                    // becomes true.
                    if (checkBoxBlankPwd.Enabled && !checkBoxBlankPwd.Checked)
                    {
                        deployment.AllowBlankPasswords = false;
                    }
                    else
                    {
                        deployment.AllowBlankPasswords = true;
                    }
                }
                else
                {
                    // The single-method model always turns blank passwords off and removes all
                    // four methods from any existing list; the list itself is kept, not set to
                    // null.
                    deployment.ProtectionModel = DataProtectionModel.SingleMethod;
                    deployment.AllowBlankPasswords = false;
                    if (deployment.ProtectionMethods != null)
                    {
                        deployment.ProtectionMethods.Remove(ProtectionMethods.UserAuthData);
                        deployment.ProtectionMethods.Remove(ProtectionMethods.SmartcardPin);
                        deployment.ProtectionMethods.Remove(ProtectionMethods.MSDPAPI);
                        deployment.ProtectionMethods.Remove(ProtectionMethods.Certificate);
                    }
                }
                // The localized display text is stored, which is the same form ConfigurePage later
                // assigns back to SelectedItem.
                deployment.SmartcardSourceForKey = comboSmartcardSourceForKey.SelectedItem.ToString();
                deployment.RegulateAdmin = radioButtonYes.Checked;
            }
            // When the user accepts the dialog box, check if an error occurred.
            if (!deployment.IsFromWizard && navigation == EditorNavigation.OK)
            {
                // Validate & save the configuration...
                IValidationIssueList issues = new ValidationIssueList();
                // Only the editor's OK runs full deployment validation. A failure keeps the dialog
                // open unless the single issue is the key recovery question below.
                if (!deployment.Deployment.Validate(issues))
                {
                    // A single issue is handled by its Target; several issues are shown together
                    // in one list.
                    if (issues.Count == 1)
                    {
                        IValidationIssue issue = issues[0]; // Display only the first error
                        switch (issue.Target)
                        {
                            case "Deployment.InvalidKeyRecoveryMethod":
                                // This issue is a question rather than a hard error: answering Yes
                                // lets the dialog close even though validation failed, and any
                                // other answer keeps it open.
                                if (Display.Question(issue.Target) != CtxButton.Yes)
                                {
                                    return false;
                                }
                                else
                                {
                                    // deployment invalidated, but we don't prevent the close window...
                                    return true;
                                }
                            default:
                                // The message key is Target followed directly by Code.
                                Display.Error(issue.Target + issue.Code);
                                break;
                        }
                    }
                    else
                    {
                        Display.ErrorList(issues);
                    }
                    return false;
                }
            }

            // Reached when nothing was rejected; the final decision is left to the base page.
            return base.PageValidate(navigation);;
        }


        private void radioButtonLegacyDataProtection_CheckedChanged(object sender, EventArgs e)
        {
            // The key-source combo is usable only in the single-method (legacy) model.
            panelSmartCard.Enabled = radioButtonLegacyDataProtection.Checked;
        }

        private void radioButtonYes_CheckedChanged(object sender, EventArgs e)
        {
            // When admin is regulated, DPAPIWithProfile is not offered as a key source and the
            // MSDPAPI method is disabled. The box keeps its check mark, but PageValidate ignores
            // it while it is disabled.
            if (radioButtonYes.Checked)
            {
                comboSmartcardSourceForKey.Items.Remove(DPAPIWithProfile);
                comboSmartcardSourceForKey.SelectedItem = SmardCardDataProtect;
                checkBoxMSDPAPI.Enabled = false;
            }
            else
            {
                // MSDPAPI is re-enabled only together with adding the entry back, that is, only
                // when the entry was missing.
                if (!comboSmartcardSourceForKey.Items.Contains(DPAPIWithProfile))
                {
                    comboSmartcardSourceForKey.Items.Add(DPAPIWithProfile);
                    checkBoxMSDPAPI.Enabled = true;
                }
            }
        }

        private void radioButtonNewDataProtection_CheckedChanged(object sender, EventArgs e)
        {
            // The method checkboxes and the "more" link are usable only in the multiple-methods
            // model.
            panelAuthMethods.Enabled = panelMore.Enabled = radioButtonNewDataProtection.Checked;
        }

        private void checkBoxUserAuthData_CheckedChanged(object sender, EventArgs e)
        {
            // The SmartcardPin and blank-password options depend on UserAuthData. Unchecking
            // UserAuthData disables both, so PageValidate drops SmartcardPin and sets
            // AllowBlankPasswords to true.
            checkBoxBlankPwd.Enabled = checkBoxSmartCardPin.Enabled = checkBoxUserAuthData.Checked;
        }

        private void assistiveTextRegulateAdmin_HelpLinkClicked(object sender, AssistiveTextLinkClickedEventArgs e)
        {
            ShowHelp();
        }

        private void linkLabelMore_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// Both help links open the same topic in Globals.HelpFile.
        /// </summary>
        private void ShowHelp()
        {
            Help.ShowHelp(this, Globals.HelpFile, HelpNavigator.Topic, "CPM_DataProtection.html");
        }

        #region Component Designer generated code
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

        /// <summary>
        /// Yes, New and UserAuthData are set to checked before their CheckedChanged handlers are
        /// attached, so none of the handlers fire during initialization.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataProtectionMethodsPage));
            this.labelSmartcardSourceForKey = new System.Windows.Forms.Label();
            this.comboSmartcardSourceForKey = new System.Windows.Forms.ComboBox();
            this.radioButtonYes = new System.Windows.Forms.RadioButton();
            this.radioButtonNo = new System.Windows.Forms.RadioButton();
            this.radioButtonNewDataProtection = new System.Windows.Forms.RadioButton();
            this.radioButtonLegacyDataProtection = new System.Windows.Forms.RadioButton();
            this.checkBoxUserAuthData = new System.Windows.Forms.CheckBox();
            this.checkBoxSmartCardPin = new System.Windows.Forms.CheckBox();
            this.checkBoxMSDPAPI = new System.Windows.Forms.CheckBox();
            this.checkBoxCertificate = new System.Windows.Forms.CheckBox();
            this.panelSmartCard = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.linkLabelMore = new System.Windows.Forms.LinkLabel();
            this.panelAuthMethods = new System.Windows.Forms.Panel();
            this.checkBoxBlankPwd = new System.Windows.Forms.CheckBox();
            this.assistiveTextRegulateAdmin = new CPMAssistiveText();
            this.panelMore = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panelSmartCard.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelAuthMethods.SuspendLayout();
            this.panelMore.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelSmartcardSourceForKey
            // 
            resources.ApplyResources(this.labelSmartcardSourceForKey, "labelSmartcardSourceForKey");
            this.labelSmartcardSourceForKey.Name = "labelSmartcardSourceForKey";
            // 
            // comboSmartcardSourceForKey
            // 
            resources.ApplyResources(this.comboSmartcardSourceForKey, "comboSmartcardSourceForKey");
            this.comboSmartcardSourceForKey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboSmartcardSourceForKey.Name = "comboSmartcardSourceForKey";
            // 
            // radioButtonYes
            // 
            resources.ApplyResources(this.radioButtonYes, "radioButtonYes");
            this.radioButtonYes.Checked = true;
            this.radioButtonYes.Name = "radioButtonYes";
            this.radioButtonYes.TabStop = true;
            this.radioButtonYes.UseVisualStyleBackColor = true;
            this.radioButtonYes.CheckedChanged += new System.EventHandler(this.radioButtonYes_CheckedChanged);
            // 
            // radioButtonNo
            // 
            resources.ApplyResources(this.radioButtonNo, "radioButtonNo");
            this.radioButtonNo.Name = "radioButtonNo";
            this.radioButtonNo.UseVisualStyleBackColor = true;
            // 
            // radioButtonNewDataProtection
            // 
            this.radioButtonNewDataProtection.Checked = true;
            resources.ApplyResources(this.radioButtonNewDataProtection, "radioButtonNewDataProtection");
            this.radioButtonNewDataProtection.Name = "radioButtonNewDataProtection";
            this.radioButtonNewDataProtection.TabStop = true;
            this.radioButtonNewDataProtection.UseVisualStyleBackColor = true;
            this.radioButtonNewDataProtection.CheckedChanged += new System.EventHandler(this.radioButtonNewDataProtection_CheckedChanged);
            // 
            // radioButtonLegacyDataProtection
            // 
            resources.ApplyResources(this.radioButtonLegacyDataProtection, "radioButtonLegacyDataProtection");
            this.radioButtonLegacyDataProtection.Name = "radioButtonLegacyDataProtection";
            this.radioButtonLegacyDataProtection.UseVisualStyleBackColor = true;
            this.radioButtonLegacyDataProtection.CheckedChanged += new System.EventHandler(this.radioButtonLegacyDataProtection_CheckedChanged);
            // 
            // checkBoxUserAuthData
            // 
            this.checkBoxUserAuthData.Checked = true;
            this.checkBoxUserAuthData.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBoxUserAuthData, "checkBoxUserAuthData");
            this.checkBoxUserAuthData.Name = "checkBoxUserAuthData";
            this.checkBoxUserAuthData.UseVisualStyleBackColor = true;
            this.checkBoxUserAuthData.CheckedChanged += new System.EventHandler(this.checkBoxUserAuthData_CheckedChanged);
            // 
            // checkBoxSmartCardPin
            // 
            resources.ApplyResources(this.checkBoxSmartCardPin, "checkBoxSmartCardPin");
            this.checkBoxSmartCardPin.Name = "checkBoxSmartCardPin";
            this.checkBoxSmartCardPin.UseVisualStyleBackColor = true;
            // 
            // checkBoxMSDPAPI
            // 
            resources.ApplyResources(this.checkBoxMSDPAPI, "checkBoxMSDPAPI");
            this.checkBoxMSDPAPI.Name = "checkBoxMSDPAPI";
            this.checkBoxMSDPAPI.UseVisualStyleBackColor = true;
            // 
            // checkBoxCertificate
            // 
            resources.ApplyResources(this.checkBoxCertificate, "checkBoxCertificate");
            this.checkBoxCertificate.Name = "checkBoxCertificate";
            this.checkBoxCertificate.UseVisualStyleBackColor = true;
            // 
            // panelSmartCard
            // 
            this.panelSmartCard.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.panelSmartCard.Controls.Add(this.labelSmartcardSourceForKey);
            this.panelSmartCard.Controls.Add(this.comboSmartcardSourceForKey);
            resources.ApplyResources(this.panelSmartCard, "panelSmartCard");
            this.panelSmartCard.Name = "panelSmartCard";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panelMore);
            this.panel1.Controls.Add(this.panelAuthMethods);
            this.panel1.Controls.Add(this.radioButtonNewDataProtection);
            this.panel1.Controls.Add(this.panelSmartCard);
            this.panel1.Controls.Add(this.radioButtonLegacyDataProtection);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // linkLabelMore
            // 
            resources.ApplyResources(this.linkLabelMore, "linkLabelMore");
            this.linkLabelMore.Name = "linkLabelMore";
            this.linkLabelMore.TabStop = true;
            this.linkLabelMore.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelMore_LinkClicked);
            // 
            // panelAuthMethods
            // 
            this.panelAuthMethods.BackColor = System.Drawing.SystemColors.Control;
            this.panelAuthMethods.Controls.Add(this.checkBoxSmartCardPin);
            this.panelAuthMethods.Controls.Add(this.checkBoxBlankPwd);
            this.panelAuthMethods.Controls.Add(this.checkBoxCertificate);
            this.panelAuthMethods.Controls.Add(this.checkBoxMSDPAPI);
            this.panelAuthMethods.Controls.Add(this.checkBoxUserAuthData);
            resources.ApplyResources(this.panelAuthMethods, "panelAuthMethods");
            this.panelAuthMethods.Name = "panelAuthMethods";
            // 
            // checkBoxBlankPwd
            // 
            resources.ApplyResources(this.checkBoxBlankPwd, "checkBoxBlankPwd");
            this.checkBoxBlankPwd.Name = "checkBoxBlankPwd";
            this.checkBoxBlankPwd.UseVisualStyleBackColor = true;
            // 
            // assistiveTextRegulateAdmin
            // 
            resources.ApplyResources(this.assistiveTextRegulateAdmin, "assistiveTextRegulateAdmin");
            this.assistiveTextRegulateAdmin.Name = "assistiveTextRegulateAdmin";
            this.assistiveTextRegulateAdmin.HelpLinkClicked += new Obrotro.WinFormsControls.Forms.AssistiveTextLinkClickedHandler(this.assistiveTextRegulateAdmin_HelpLinkClicked);
            // 
            // panelMore
            // 
            this.panelMore.Controls.Add(this.linkLabelMore);
            resources.ApplyResources(this.panelMore, "panelMore");
            this.panelMore.Name = "panelMore";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.radioButtonYes);
            this.panel2.Controls.Add(this.radioButtonNo);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // DataProtectionMethodsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.assistiveTextRegulateAdmin);
            this.Controls.Add(this.panel1);
            this.Name = "DataProtectionMethodsPage";
            this.ParentSize = Obrotro.CMI.CmiInterface.EditorSize.Large;
            this.panelSmartCard.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panelAuthMethods.ResumeLayout(false);
            this.panelMore.ResumeLayout(false);
            this.panelMore.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
