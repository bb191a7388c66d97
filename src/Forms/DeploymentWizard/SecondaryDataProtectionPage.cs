/*
 * Wizard and property page for choosing how keys are recovered: either prompting users (with the
 * previous password, or with questions plus an optional extra checkbox) or automatic key recovery.
 * The two outer radio buttons sit directly on the page and the two inner ones sit in panel1, so
 * WinForms treats them as separate groups and one of each can be checked at the same time. Event
 * handlers keep the enabled states in step: the inner options are usable only under prompt users,
 * and previous password only when the protection model or methods allow it. PageValidate maps the
 * checked buttons to a KeyRecoveryMethodValue and checks the QBA2 questionnaire when questions are
 * involved. Outside the wizard, on Close, it also validates the whole deployment.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.Admin.Utilities.Validations;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;

namespace Obrotro.PasswordManager.UI.Forms.DeploymentWizard
{
    internal class SecondaryDataProtectionPage : PageBase
    {
        private DeploymentData deployment;
        private System.ComponentModel.IContainer components;
        private Label labelInstruction;
        private CheckBox checkBoxUseIVQ;
        private RadioButton radioButtonAKR;
        private RadioButton radioButtonPromptUsers;
        private Label labelRequireKeyModule;
        private Label labelCaution;
        private RadioButton radioButtonPreviousPassword;
        private RadioButton rbPPQBA;
        private Panel panel1;

        public SecondaryDataProtectionPage(DeploymentData data)
            : base()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Assigned before the switch because setting the radio buttons below fires handlers
            // that call SetPreviousPasswordRadioButton, which reads deployment.
            deployment = data;
            // Only a deployment from outside the wizard is loaded into the controls. Inside the
            // wizard the designer defaults stand: prompt users with previous password.
            if (deployment != null && !deployment.IsFromWizard)
            {
                switch (deployment.KeyRecovery)
                {
                    // None leaves the designer defaults unchanged.
                    case KeyRecoveryMethodValue.None:
                        break;
                    case KeyRecoveryMethodValue.PreviousPassword:
                        this.radioButtonPromptUsers.Checked = true;
                        this.radioButtonPreviousPassword.Checked = true;
                        this.rbPPQBA.Checked = false;
                        // Chained assignment both disables and clears the extra checkbox, which
                        // only applies to the question option.
                        checkBoxUseIVQ.Enabled = checkBoxUseIVQ.Checked = false;
                        break;
                    case KeyRecoveryMethodValue.PreviousPasswordAndQBA2:
                        this.radioButtonPromptUsers.Checked = true;
                        rbPPQBA.Checked = true;
                        // The extra checkbox is both enabled and ticked, which PageValidate maps
                        // back to PreviousPasswordAndQBA2.
                        checkBoxUseIVQ.Enabled = checkBoxUseIVQ.Checked = true;
                        break;
                    case KeyRecoveryMethodValue.QBA2:
                        this.radioButtonPromptUsers.Checked = true;
                        // Selects the question option with the extra checkbox enabled but cleared,
                        // which PageValidate maps back to QBA2.
                        rbPPQBA.Checked = checkBoxUseIVQ.Enabled = true;
                        checkBoxUseIVQ.Checked = false;
                        break;
                    case KeyRecoveryMethodValue.KeyRecovery:
                        {
                            // Checking this clears prompt users, since both buttons sit directly
                            // on the page. That change runs radioButtonPromptUsers_CheckedChanged,
                            // which disables rbPPQBA and previous password.
                            this.radioButtonAKR.Checked = true;
                            // Clears the inner selection so that no prompt-user option is left
                            // checked.
                            radioButtonPreviousPassword.Checked = rbPPQBA.Enabled= false;
                            break;
                        }
                }
            }
        }

        public override void PageActivate(EditorNavigation navigation)
        {
            // The page is adjusted only when it is reached by Next or Gotro; other navigation
            // keeps its current state.
            if (navigation == EditorNavigation.Next || navigation == EditorNavigation.Gotro)
            {
                // With RegulateAdmin set, automatic key recovery is disabled and unchecked, and
                // prompt users is forced on.
                if (deployment.RegulateAdmin)
                {
                    labelRequireKeyModule.Enabled = radioButtonAKR.Enabled = radioButtonAKR.Checked = false;
                    radioButtonPromptUsers.Checked = true;
                }
                else
                {
                    labelRequireKeyModule.Enabled = radioButtonAKR.Enabled = true;
                }

                // Set the check state of Previous Password radio button depending on current protection
                // mechanism. All protection mechanisms, including QA, can be used when XenApp is protected
                // otherwise only 100% QA is allowed as per the Protection Levels table.
                SetPreviousPasswordRadioButton();

                // Always check a valid radiobutton and not end up having none checked.
                if (radioButtonPromptUsers.Checked && !rbPPQBA.Checked)
                {
                    // Example: a model other than XenApp without QuestionAndAnswerStrong disables
                    // previous password, so the question option is chosen; otherwise previous
                    // password is selected.
                    if (!radioButtonPreviousPassword.Enabled)
                    {
                        // select default to QBA2 if not checked
                        rbPPQBA.Checked = true;
                    }
                    else
                    {
                        // select default to previous password
                        radioButtonPreviousPassword.Checked = true;
                    }
                }
            }
            // Base activation runs only after the controls are settled.
            base.PageActivate(navigation);
        }

        /// <summary>
        /// Previous password is usable only while prompt users is checked. Even then it needs the
        /// XenApp model, or a ProtectionMethods that contains QuestionAndAnswerStrong; a null
        /// ProtectionMethods counts as not containing it. Changing Enabled fires
        /// radioButtonPreviousPassword_EnabledChanged, which updates the caution label.
        /// </summary>
        private void SetPreviousPasswordRadioButton()
        {
            if (radioButtonPromptUsers.Checked)
            {
                if (deployment.ProtectionModel == Admin.Security.DataProtectionModel.XenApp)
                {
                    radioButtonPreviousPassword.Enabled = true;
                }
                else
                {
                    radioButtonPreviousPassword.Enabled =
                        (deployment.ProtectionMethods != null) &&
                        deployment.ProtectionMethods.Contains(Admin.Security.ProtectionMethods.QuestionAndAnswerStrong);
                }
            }
            else
            {
                radioButtonPreviousPassword.Enabled = false;
            }
        }

        /// <summary>
        /// we need to override this method to store our page data
        /// </summary>
        public override bool PageValidate(EditorNavigation navigation)
        {
            // Stores only on Next inside the wizard, or on any navigation but Defaults outside it;
            // every other case goes straight to the base with no checks.
            if (!(deployment.IsFromWizard && navigation == EditorNavigation.Next) &&
                !(!deployment.IsFromWizard && navigation != EditorNavigation.Defaults))
            {
                return base.PageValidate(navigation);
            }

            // Verify there's a selection made
            if (radioButtonPromptUsers.Checked)
            {
                // A previous password button that is checked but disabled does not count and falls
                // through to the question option.
                if (radioButtonPreviousPassword.Enabled && radioButtonPreviousPassword.Checked)
                {
                    deployment.KeyRecovery = KeyRecoveryMethodValue.PreviousPassword;
                }
                else if (rbPPQBA.Checked)
                {
                    // Example: the question option with the extra checkbox ticked gives
                    // PreviousPasswordAndQBA2; with it unticked it gives QBA2.
                    deployment.KeyRecovery = checkBoxUseIVQ.Checked
                                                 ? KeyRecoveryMethodValue.PreviousPasswordAndQBA2
                                                 : KeyRecoveryMethodValue.QBA2;
                }
                else
                {
                    // Reached when prompt users is on but neither inner option qualifies;
                    // KeyRecovery is left unchanged.
                    Display.Error("Deployment.NoKeyRecoveryMethod");
                    return false;
                }
            }
            else if (radioButtonAKR.Checked)
            {
                deployment.KeyRecovery = KeyRecoveryMethodValue.KeyRecovery;
            }
            else
            {
                Display.Error("Deployment.NoKeyRecoveryMethod");
                return false;
            }

            // Check the validity of QBA2 when it is required
            if (deployment.KeyRecovery == KeyRecoveryMethodValue.PreviousPasswordAndQBA2 ||
                deployment.KeyRecovery == KeyRecoveryMethodValue.QBA2)
            {
                // Null means no QBA2 configuration was found, and this method then returns false
                // without showing a message of its own.
                QBA2ConfigVerificationResult isValidQBA2 = IsQBA2ConfigValid();
                // It should never be null, but putting a defensive programming statement.
                if (isValidQBA2 == null)
                    return false;

                // Both question-based methods need at least one questionnaire group marked for key
                // recovery.
                if (!isValidQBA2.HasKeyRecoveryGroup)
                {
                    Display.Warning("Deployment.NoQBAQuestionnaire");
                    return false;
                }

                // If PreviousPasswordAndQBA2 is selected and the configured Questionnaire
                // is not backward compatible (for changed/deleted/renamed questions) then deny moving forward.
                if (deployment.KeyRecovery == KeyRecoveryMethodValue.PreviousPasswordAndQBA2 &&
                    !isValidQBA2.IsBackwardCompatible)
                {
                    Display.Warning("Deployment.PPIVQRequiresBackwardCompatibleQuestionnaire");
                    return false;
                }

            }

            // Outside the wizard, Close also validates the whole deployment object, and any
            // failure there returns false even when this page's own choice is valid.
            if (!deployment.IsFromWizard && navigation == Obrotro.CMI.CmiInterface.EditorNavigation.Close)
            {
                IValidationIssueList list = new ValidationIssueList();
                if (!deployment.Deployment.Validate(list))
                {
                    // A single issue is shown as an error keyed by Target followed by Code. The
                    // exception is an InvalidKeyRecoveryMethod target, which returns false with no
                    // message. Several issues are shown together as a list.
                    if (list.Count == 1)
                    {
                        IValidationIssue issue = list[0];
                        if (issue.Target == "Deployment.InvalidKeyRecoveryMethod")
                        {
                            // skip warning
                            return false;
                        }
                        else
                        {
                            Display.Error(issue.Target + issue.Code);
                        }
                    }
                    else
                    {
                        Display.ErrorList(list);
                    }
                    return false;
                }
            }

            return base.PageValidate(navigation);
        }

        /// <summary>
        /// Scans the questionnaire groups and stops at the first one with UseForKeyRecovery set.
        /// Returns null when MSAuthLangHelper gives no configuration; otherwise it returns that
        /// flag together with the questionnaire's IsBackwardCompatible value.
        /// </summary>
        private QBA2ConfigVerificationResult IsQBA2ConfigValid()
        {
            // Flag for tracking key recovery group membership result.
            bool hasKeyRecoveryGroup = false;
            IQBA2Configuration configuration = MSAuthLangHelper.GetQBA2Configuration();
            if (configuration != null)
            {
                foreach (IQBA2SimpleQuestionGroup group in configuration.Questionnaire)
                {
                    if (group.UseForKeyRecovery)
                    {
                        hasKeyRecoveryGroup = true;
                        break;
                    }
                }

                return new QBA2ConfigVerificationResult(hasKeyRecoveryGroup, configuration.Questionnaire.IsBackwardCompatible);
            }

            return null;
        }

        private void rbPPQBA_CheckedChanged(object sender, EventArgs e)
        {
            // The extra checkbox is usable only while the question option is selected.
            checkBoxUseIVQ.Enabled = rbPPQBA.Checked;
        }

        private void radioButtonPromptUsers_CheckedChanged(object sender, EventArgs e)
        {
            // The inner options follow prompt users: unchecking it, by choosing automatic
            // recovery, disables the question option here, and SetPreviousPasswordRadioButton
            // disables previous password as well.
            rbPPQBA.Enabled = radioButtonPromptUsers.Checked;

            // Verify the check state of Previous Password radio button
            SetPreviousPasswordRadioButton();

            // Always check a valid radiobutton and not end up having none checked.
            if (radioButtonPromptUsers.Checked && !rbPPQBA.Checked && !radioButtonPreviousPassword.Checked)
            {
                // Prefers previous password, then the question option; if both are disabled,
                // nothing is checked.
                if (radioButtonPreviousPassword.Enabled)
                {
                    // select Previous password as default
                    radioButtonPreviousPassword.Checked = true;
                }
                else if (rbPPQBA.Enabled)
                {
                    // select default to QBA2 if not checked
                    rbPPQBA.Checked = true;
                }
            }
        }

        private void rbPPQBA_EnabledChanged(object sender, EventArgs e)
        {
            // Disabling the question option always disables the checkbox. Enabling it turns the
            // checkbox back on only when the option is also checked; otherwise the checkbox keeps
            // its current state.
            if (!rbPPQBA.Enabled)
            {
                checkBoxUseIVQ.Enabled = false;
            }
            else if (rbPPQBA.Checked)
            {
                checkBoxUseIVQ.Enabled = true;
            }
        }

        private void radioButtonPreviousPassword_CheckedChanged(object sender, EventArgs e)
        {
            // The caution label is enabled only while previous password is selected.
            labelCaution.Enabled = radioButtonPreviousPassword.Checked;
        }

        private void radioButtonAKR_CheckedChanged(object sender, EventArgs e)
        {
            // The key module note is enabled only while automatic key recovery is selected;
            // PageActivate also disables it under RegulateAdmin.
            labelRequireKeyModule.Enabled = radioButtonAKR.Checked;
        }

        private void radioButtonPreviousPassword_EnabledChanged(object sender, EventArgs e)
        {
            // Together with the CheckedChanged handler, this keeps the caution dimmed when
            // previous password is checked but disabled.
            labelCaution.Enabled = radioButtonPreviousPassword.Enabled && radioButtonPreviousPassword.Checked;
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
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SecondaryDataProtectionPage));
            this.labelInstruction = new System.Windows.Forms.Label();
            this.checkBoxUseIVQ = new System.Windows.Forms.CheckBox();
            this.radioButtonAKR = new System.Windows.Forms.RadioButton();
            this.radioButtonPromptUsers = new System.Windows.Forms.RadioButton();
            this.labelRequireKeyModule = new System.Windows.Forms.Label();
            this.labelCaution = new System.Windows.Forms.Label();
            this.radioButtonPreviousPassword = new System.Windows.Forms.RadioButton();
            this.rbPPQBA = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelInstruction
            // 
            resources.ApplyResources(this.labelInstruction, "labelInstruction");
            this.labelInstruction.Name = "labelInstruction";
            // 
            // checkBoxUseIVQ
            // 
            resources.ApplyResources(this.checkBoxUseIVQ, "checkBoxUseIVQ");
            this.checkBoxUseIVQ.Name = "checkBoxUseIVQ";
            this.checkBoxUseIVQ.UseVisualStyleBackColor = true;
            // 
            // radioButtonAKR
            // 
            resources.ApplyResources(this.radioButtonAKR, "radioButtonAKR");
            this.radioButtonAKR.Name = "radioButtonAKR";
            this.radioButtonAKR.UseVisualStyleBackColor = true;
            this.radioButtonAKR.CheckedChanged += new System.EventHandler(this.radioButtonAKR_CheckedChanged);
            // 
            // radioButtonPromptUsers
            // 
            this.radioButtonPromptUsers.Checked = true;
            resources.ApplyResources(this.radioButtonPromptUsers, "radioButtonPromptUsers");
            this.radioButtonPromptUsers.Name = "radioButtonPromptUsers";
            this.radioButtonPromptUsers.TabStop = true;
            this.radioButtonPromptUsers.UseVisualStyleBackColor = true;
            this.radioButtonPromptUsers.CheckedChanged += new System.EventHandler(this.radioButtonPromptUsers_CheckedChanged);
            // 
            // labelRequireKeyModule
            // 
            resources.ApplyResources(this.labelRequireKeyModule, "labelRequireKeyModule");
            this.labelRequireKeyModule.Name = "labelRequireKeyModule";
            // 
            // labelCaution
            // 
            resources.ApplyResources(this.labelCaution, "labelCaution");
            this.labelCaution.Name = "labelCaution";
            // 
            // radioButtonPreviousPassword
            // 
            this.radioButtonPreviousPassword.Checked = true;
            resources.ApplyResources(this.radioButtonPreviousPassword, "radioButtonPreviousPassword");
            this.radioButtonPreviousPassword.Name = "radioButtonPreviousPassword";
            this.radioButtonPreviousPassword.TabStop = true;
            this.radioButtonPreviousPassword.UseVisualStyleBackColor = true;
            this.radioButtonPreviousPassword.CheckedChanged += new System.EventHandler(this.radioButtonPreviousPassword_CheckedChanged);
            this.radioButtonPreviousPassword.EnabledChanged += new System.EventHandler(this.radioButtonPreviousPassword_EnabledChanged);
            // 
            // rbPPQBA
            // 
            resources.ApplyResources(this.rbPPQBA, "rbPPQBA");
            this.rbPPQBA.Name = "rbPPQBA";
            this.rbPPQBA.CheckedChanged += new System.EventHandler(this.rbPPQBA_CheckedChanged);
            this.rbPPQBA.EnabledChanged += new System.EventHandler(this.rbPPQBA_EnabledChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.radioButtonPreviousPassword);
            this.panel1.Controls.Add(this.labelCaution);
            this.panel1.Controls.Add(this.rbPPQBA);
            this.panel1.Controls.Add(this.checkBoxUseIVQ);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            this.panel1.TabStop = true;
            // 
            // SecondaryDataProtectionPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.radioButtonPromptUsers);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.radioButtonAKR);
            this.Controls.Add(this.labelRequireKeyModule);
            this.Controls.Add(this.labelInstruction);
            this.Name = "SecondaryDataProtectionPage";
            this.ParentSize = Obrotro.CMI.CmiInterface.EditorSize.Large;
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        //
        // Helper class to handle round trip information
        // regarding the QBA2
        //
        private class QBA2ConfigVerificationResult
        {
            // Flag for tracking key recovery group membership result.
            private bool _hasKeyRecoveryGroup;
            // Flag indicating if the Questionnaire is backward compatible (i.e. no questions removed/renamed/replaced).
            private bool _isBackwardCompatible;

            /// <summary>
            /// Result built only by IsQBA2ConfigValid; both values are fixed here and exposed
            /// read-only.
            /// </summary>
            public QBA2ConfigVerificationResult(bool hasKeyRecoveryGroup, bool isBackwardCompatible)
            {
                _hasKeyRecoveryGroup = hasKeyRecoveryGroup;
                _isBackwardCompatible = isBackwardCompatible;
            }

            public bool HasKeyRecoveryGroup
            {
                get { return _hasKeyRecoveryGroup; }
            }

            public bool IsBackwardCompatible
            {
                get { return _isBackwardCompatible; }
            }
        }
    }
}
