/*
 * Edits the basic generation rules of a PolicyData: minimum and maximum length, character
 * repetition limit and adjacent duplicate limit. The constructor copies the policy's values into
 * the up-down controls, and PageValidate writes them back one at a time, checking each against the
 * others. ValidatePolicy runs the same checks against another PolicyData by swapping the policy
 * field for the length of the call. Enter and Leave handlers on each up-down show or clear its
 * localised help text in the quickHelp control.
 */
namespace Obrotro.PasswordManager.UI.Forms.PolicyWizard
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
        using Obrotro.Diagnostics.Tracing;
    using Obrotro.CMI.CmiInterface;
    using Obrotro.CMI.CmiLib;
    using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
    using Obrotro.PasswordManager.UI.DataObject;
    using Obrotro.PasswordManager.UI.Localisation;
    using Obrotro.PasswordManager.UI.Helpers;
    using Obrotro.PasswordManager.Admin.Utilities.Validations;
    using Obrotro.PasswordManager.Admin.Utilities.Exceptions;

    /// <summary>
    /// Allows an operator to configure the basic password generation rules. Exposed settings are Min Length, Max Length
    /// Character Repetition Limit and Adjacent Duplicate Character Limit.
    /// </summary>
    internal partial class PasswordGenerationBasicPage : PageBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PasswordGenerationBasicPage(PolicyData data, bool IsFromWizard)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // The policy reference is kept, not copied, so every assignment in PageValidate
            // changes the caller's object.
            policy = data;
            m_InWizard = IsFromWizard; // stores whether the Wizard is used to create Policy

            // Replacing the Accessible name string for qucik help
            string accessibleNameSuffix = LocalisedString.Load("PasswordManager_Caption_", "QuickHelpAccessibleSuffix");
            quickHelp.AccessibleNameSuffix = accessibleNameSuffix;

            // Set the Accessible name for the controls 
            Utility.BuildAccessibleName(nudMinLength, accessibleNameSuffix);
            Utility.BuildAccessibleName(nudMaxLength, accessibleNameSuffix);
            Utility.BuildAccessibleName(nudCharRepetitionLimit, accessibleNameSuffix);
            Utility.BuildAccessibleName(nudAdjDupCharLimit, accessibleNameSuffix);

            // InitializeComponent must run first, because it creates these controls; after this
            // the page reads values only from the controls.
            nudMinLength.Value = policy.MinLength;
            nudMaxLength.Value = policy.MaxLength;
            nudCharRepetitionLimit.Value = policy.CharRepetitionLimit;
            nudAdjDupCharLimit.Value = policy.AdjDupCharLimit;
            
        }

        // Inherited methods

        /// <summary>
        /// Set the page focus
        /// </summary>
        public override void PageActivate(EditorNavigation navigation)
        {
            base.PageActivate (navigation);
            SetPageFocus();
        }

        /// <summary>
        /// Set the page focus 
        /// </summary>
        public override void SetPageFocus()
        {
            base.SetPageFocus();
            // controlToFocus is set only when the minimum length fails validation, so that field
            // gets focus again when the page is next activated; the other checks focus their
            // control at once.
            if (controlToFocus != null)
            {
                controlToFocus.Focus();
            }
        }


        /// <summary>
        /// Validate Inputs
        /// </summary>
        public override bool PageValidate(EditorNavigation navigation)
        {
            // Validate only if this page is switching forward in the wizard, 
            // or from the CMI tree in CMC mode --- not if simply going back

            if ((m_InWizard && (navigation == EditorNavigation.Next))
                || ((!m_InWizard && (navigation != EditorNavigation.Previous))))
            {
                // Each value is written to the policy as soon as its checks pass, and the setter
                // may throw ValidationException. A failure stops the run, so earlier fields keep
                // their new values and later ones keep their old values.
                try
                {
                    policy.MinLength = (int)nudMinLength.Value;
                }
                catch (ValidationException ve)
                {
                    IValidationIssue v = ve.FirstValidationIssue;

                    // The message key is the issue's Target followed by its Code.
                    Admin.CommonUI.Helpers.Display.Error(v.Target + v.Code);
                    controlToFocus = nudMinLength;
                    return (false);
                }

                try
                {
                    policy.MaxLength = (int)nudMaxLength.Value;
                    // MaxLength is assigned before this check, so with minimum 8 and maximum 6 the
                    // policy already holds 6 when the error is shown.
                    if (policy.MaxLength < policy.MinLength)
                    {
                        Admin.CommonUI.Helpers.Display.Error("PolicyMaxLengthLessThanMinLength");
                        nudMaxLength.Focus();
                        return(false);
                    }
                }
                catch (ValidationException ve)
                {
                    IValidationIssue v = ve.FirstValidationIssue;

                    Admin.CommonUI.Helpers.Display.Error(v.Target + v.Code);
                    nudMaxLength.Focus();
                    return (false);
                }

                int val;
                try
                {
                    val = (int)nudCharRepetitionLimit.Value;
                    // The limit is checked before it is assigned: with a maximum of 10 and a limit
                    // of 12 the error is shown and CharRepetitionLimit is not changed.
                    if (policy.MaxLength < val)
                    {
                        Admin.CommonUI.Helpers.Display.Error("Policy.CharRepetitionLimitGreaterThanMaxPwdLength");
                        nudCharRepetitionLimit.Focus();
                        return (false);
                    }
                    policy.CharRepetitionLimit = val;
                }
                catch (ValidationException ve)
                {
                    IValidationIssue v = ve.FirstValidationIssue;

                    Admin.CommonUI.Helpers.Display.Error(v.Target + v.Code);
                    nudCharRepetitionLimit.Focus();
                    return (false);

                }

                try
                {
                    val = (int)nudAdjDupCharLimit.Value;
                    // This compares against the repetition control's value, not the policy's,
                    // which is the same value only because the step above has just stored it. With
                    // a repetition limit of 3 and an adjacent limit of 4 the check fails.
                    if (val > (int)nudCharRepetitionLimit.Value)
                    {
                        Admin.CommonUI.Helpers.Display.Error("Policy.AdjDupCharLimitGreaterThanCharLimit");
                        nudAdjDupCharLimit.Focus();
                        return (false);
                    }

                    policy.AdjDupCharLimit = val;
                }
                catch (ValidationException ve)
                {
                    IValidationIssue v = ve.FirstValidationIssue;


                    Admin.CommonUI.Helpers.Display.Error(v.Target + v.Code);
                    nudAdjDupCharLimit.Focus();
                    return (false);
                }


            }
            // Inside ValidatePolicy the base page check is skipped, so the result there comes only
            // from the checks above.
            return inValidatePolicy || base.PageValidate(navigation);
        }

        public bool ValidatePolicy(PolicyData policyToValidate)
        {
            // The page's own policy is swapped out so that PageValidate writes the control values
            // into policyToValidate instead. The finally block restores it even when a setter
            // throws.
            PolicyData backup = policy;
            policy = policyToValidate;
            inValidatePolicy = true;
            try
            {
                //revalidate
                EditorNavigation btnType = EditorNavigation.Okay;
                // Next in the wizard and Apply otherwise both pass the condition in PageValidate,
                // so the checks always run here.
                if (m_InWizard)
                {
                    btnType = EditorNavigation.Next;
                }
                else
                {
                    btnType = EditorNavigation.Apply;;
                }

                return PageValidate(btnType);
            }
            finally
            {
                policy = backup;
                inValidatePolicy = false;
            }
        }

        #region Helper methods

        // Event handlers

        private void nudMinLength_Enter(object sender, EventArgs e)
        {
            // The help text is bound to the focused control and cleared again by the matching
            // Leave handler.
            quickHelp.Initialize(nudMinLength, GetQuickHelpText("MinLengthDescription"));
        }

        private void nudMinLength_Leave(object sender, EventArgs e)
        {
            quickHelp.Blank();
        }

        private void nudMaxLength_Enter(object sender, EventArgs e)
        {
            quickHelp.Initialize(nudMaxLength, GetQuickHelpText("MaxLengthDescription"));
        }
        private void nudMaxLength_Leave(object sender, EventArgs e)
        {
            quickHelp.Blank();
        }

        private void nudCharRepetitionLimit_Enter(object sender, EventArgs e)
        {
            quickHelp.Initialize(nudCharRepetitionLimit, GetQuickHelpText("CharRepetitionLimitDescription"));
        }
        private void nudCharRepetitionLimit_Leave(object sender, EventArgs e)
        {
            quickHelp.Blank();
        }


        private void nudAdjDupCharLimit_Enter(object sender, EventArgs e)
        {
            quickHelp.Initialize(nudAdjDupCharLimit, GetQuickHelpText("AdjDupCharLimitDescription"));
        }

        private void nudAdjDupCharLimit_Leave(object sender, EventArgs e)
        {
            quickHelp.Blank();
        }

        /// <summary>
        /// Fetches the QuickHelp text for the controls
        /// </summary>
        /// <param name="SettingName"> Control Name like MinLengthDescription</param>
        /// <returns>QuickHelp text</returns>
        private string GetQuickHelpText(string SettingName)
        {
            string desc = "";

            // The key is the setting name with a prefix: "MinLengthDescription" loads
            // "_PolicyData_MinLengthDescription" from the "PasswordManager" strings.
            desc = Localisation.LocalisedString.Load("PasswordManager", "_PolicyData_" + SettingName);

            return desc;
        }

        #endregion

        #region Fields

        /// <summary>
        /// In the wizard only Next triggers validation; outside it every navigation except Previous
        /// does.
        /// </summary>
        bool m_InWizard;//store whether Wizard is used to create policy
        /// <summary>
        /// This is true only while ValidatePolicy runs, and PageValidate then skips the base page
        /// check.
        /// </summary>
        bool inValidatePolicy = false;
        /// <summary>
        /// Holds the control that SetPageFocus focuses. It stays null until the minimum length
        /// fails validation.
        /// </summary>
        Control controlToFocus;
        #endregion
    }
}
