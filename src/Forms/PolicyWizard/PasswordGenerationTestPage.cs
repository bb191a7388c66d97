/*
 * Lets the user test the policy being edited: check a typed password against it, generate a
 * password from it, or open a uniqueness test. Each button handler first runs ValidatePolicy on
 * the object returned by policy.GetShallowCopy. ValidatePolicy asks the six sibling pages and then
 * the policy's own Validate. If that passes, the handler builds a PasswordRuleEngine from the
 * policy through CreatePasswordRuleEngine and runs one operation on it. The sibling pages must be
 * assigned through the page properties before PageActivate or any button click, because both paths
 * call into them.
 */
namespace Obrotro.PasswordManager.UI.Forms.PolicyWizard
{
    using Obrotro.PasswordManager.Admin.CommonControls;
    using Obrotro.PasswordManager.Admin.CommonUI;
    using Obrotro.PasswordManager.Admin.CommonUI.Data;
    using Obrotro.PasswordManager.Admin.Entities;
    using Obrotro.PasswordManager.UI;
    using Obrotro.PasswordManager.UI.DataObject;
    using Obrotro.PasswordManager.UI.Helpers;
    using Obrotro.PasswordManager.UI.Localisation;
    using Obrotro.PasswordManager.UI.PRE;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Text;
    using System.Windows.Forms;
    using Obrotro.WinFormsControls.Forms;

    /// <summary>
    /// Overrides the PageValidate and PageActivate hooks of PageBase; its PagePriority is set in
    /// InitializeComponent.
    /// </summary>
    internal class PasswordGenerationTestPage : Obrotro.CMI.CmiLib.CustomControls.PropertyEditor.PageBase
    {
        /// <summary>
        /// Disposed in Dispose when non-null; InitializeComponent never assigns it, so the null
        /// check there is what keeps disposal from throwing.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// Policy being edited. The button handlers read it only through GetShallowCopy and never
        /// hand this field to the engine directly.
        /// </summary>
        private PolicyData policy;
        private QuickHelp quickHelp;
        private GroupBox gbValidate;
        private GroupBox gbGenerate;
        private GroupBox gbTestUniqueness;
        private Label lblPasswordValidate;
        private Label lblPasswordGenerate;
        private Label lblUserName;
        private Label lblUserNameDescription;
        private Button btnValidate;
        private Button btnGenerate;
        private Button btnTestUniqueness;
        private TextBox tbPasswordValidate;
        private TextBox tbPasswordGenerate;
        private TextBox tbUserName;
        private bool m_InWizard;
        /// <summary>
        /// Sibling editor pages, set from outside through the properties below. ValidatePolicy
        /// calls all six, and PageActivate reads the exclusion page, so all must be set before use.
        /// </summary>
        private PasswordGenerationBasicPage basicPage;
        private PasswordGenerationAlphabeticPage alphabeticPage;
        private PasswordGenerationNumericPage numericPage;
        private PasswordGenerationSpecialPage specialPage;
        private PasswordGenerationExclusionPage exclusionPage;
        private PasswordHistoryExpiryPage historyExpiryPage;

        /// <param name="data">Policy Data reference</param>
        public PasswordGenerationTestPage(PolicyData data, bool IsFromWizard)
        {
            // Must run first: the accessibility and quick help calls below use controls that are
            // only created here.
            InitializeComponent();

            //set text
            Utility.UpdateLabelForAccessibility(this, this.lblUserNameDescription);

            policy = data;

            // Is the dialog launched from a policy wizard or is it a preview page?
            m_InWizard = IsFromWizard;

            //Set a common quickhelp suffix for all controls
            string suffix = Localisation.LocalisedString.Load( "PasswordManager_Caption_", "QuickHelpAccessibleSuffix" );
            // Replaces the empty suffix that InitializeComponent gives quickHelp, so the loaded
            // suffix is the one in effect.
            quickHelp.AccessibleNameSuffix = suffix;

            //set accessible names
            Utility.BuildAccessibleName(tbPasswordValidate, suffix );
            Utility.BuildAccessibleName(tbPasswordGenerate, suffix );
            Utility.BuildAccessibleName(tbUserName, suffix );
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }

            base.Dispose( disposing );
        }

        /// <summary>
        /// Designer layout. Text, sizes and positions come from the resource file through
        /// ApplyResources, and layout is suspended while controls are added. The Enter and Leave
        /// handlers wired here show and blank the quick help panel for each text box.
        /// </summary>
        private void InitializeComponent()
        {
           ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PasswordGenerationTestPage));
           this.quickHelp = new QuickHelp();
           this.gbGenerate = new System.Windows.Forms.GroupBox();
           this.lblPasswordGenerate = new System.Windows.Forms.Label();
           this.btnGenerate = new System.Windows.Forms.Button();
           this.tbPasswordGenerate = new System.Windows.Forms.TextBox();
           this.gbTestUniqueness = new System.Windows.Forms.GroupBox();
           this.btnTestUniqueness = new System.Windows.Forms.Button();
           this.gbValidate = new System.Windows.Forms.GroupBox();
           this.lblPasswordValidate = new System.Windows.Forms.Label();
           this.tbPasswordValidate = new System.Windows.Forms.TextBox();
           this.btnValidate = new System.Windows.Forms.Button();
           this.tbUserName = new System.Windows.Forms.TextBox();
           this.lblUserName = new System.Windows.Forms.Label();
           this.lblUserNameDescription = new System.Windows.Forms.Label();
           this.gbGenerate.SuspendLayout();
           this.gbTestUniqueness.SuspendLayout();
           this.gbValidate.SuspendLayout();
           this.SuspendLayout();
           // 
           // quickHelp
           // 
           this.quickHelp.AccessibleNameSuffix = "";
           resources.ApplyResources(this.quickHelp, "quickHelp");
           this.quickHelp.Name = "quickHelp";
           // 
           // gbGenerate
           // 
           this.gbGenerate.Controls.Add(this.lblPasswordGenerate);
           this.gbGenerate.Controls.Add(this.btnGenerate);
           this.gbGenerate.Controls.Add(this.tbPasswordGenerate);
           resources.ApplyResources(this.gbGenerate, "gbGenerate");
           this.gbGenerate.Name = "gbGenerate";
           this.gbGenerate.TabStop = false;
           // 
           // lblPasswordGenerate
           // 
           resources.ApplyResources(this.lblPasswordGenerate, "lblPasswordGenerate");
           this.lblPasswordGenerate.Name = "lblPasswordGenerate";
           // 
           // btnGenerate
           // 
           resources.ApplyResources(this.btnGenerate, "btnGenerate");
           this.btnGenerate.Name = "btnGenerate";
           this.btnGenerate.Click += new System.EventHandler(this.btnGenerate_Click);
           // 
           // tbPasswordGenerate
           // 
           resources.ApplyResources(this.tbPasswordGenerate, "tbPasswordGenerate");
           this.tbPasswordGenerate.Name = "tbPasswordGenerate";
           this.tbPasswordGenerate.ReadOnly = true;
           this.tbPasswordGenerate.Leave += new System.EventHandler(this.tbPasswordGenerate_Leave);
           this.tbPasswordGenerate.Enter += new System.EventHandler(this.tbPasswordGenerate_Enter);
           // 
           // gbTestUniqueness
           // 
           this.gbTestUniqueness.Controls.Add(this.btnTestUniqueness);
           resources.ApplyResources(this.gbTestUniqueness, "gbTestUniqueness");
           this.gbTestUniqueness.Name = "gbTestUniqueness";
           this.gbTestUniqueness.TabStop = false;
           // 
           // btnTestUniqueness
           // 
           resources.ApplyResources(this.btnTestUniqueness, "btnTestUniqueness");
           this.btnTestUniqueness.Name = "btnTestUniqueness";
           this.btnTestUniqueness.Click += new System.EventHandler(this.btnTestUniqueness_Click);
           // 
           // gbValidate
           // 
           this.gbValidate.Controls.Add(this.lblPasswordValidate);
           this.gbValidate.Controls.Add(this.tbPasswordValidate);
           this.gbValidate.Controls.Add(this.btnValidate);
           resources.ApplyResources(this.gbValidate, "gbValidate");
           this.gbValidate.Name = "gbValidate";
           this.gbValidate.TabStop = false;
           // 
           // lblPasswordValidate
           // 
           resources.ApplyResources(this.lblPasswordValidate, "lblPasswordValidate");
           this.lblPasswordValidate.Name = "lblPasswordValidate";
           // 
           // tbPasswordValidate
           // 
           resources.ApplyResources(this.tbPasswordValidate, "tbPasswordValidate");
           this.tbPasswordValidate.Name = "tbPasswordValidate";
           this.tbPasswordValidate.Leave += new System.EventHandler(this.tbPasswordValidate_Leave);
           this.tbPasswordValidate.Enter += new System.EventHandler(this.tbPasswordValidate_Enter);
           // 
           // btnValidate
           // 
           resources.ApplyResources(this.btnValidate, "btnValidate");
           this.btnValidate.Name = "btnValidate";
           this.btnValidate.Click += new System.EventHandler(this.btnValidate_Click);
           // 
           // tbUserName
           // 
           resources.ApplyResources(this.tbUserName, "tbUserName");
           this.tbUserName.Name = "tbUserName";
           this.tbUserName.Leave += new System.EventHandler(this.tbUserName_Leave);
           this.tbUserName.Enter += new System.EventHandler(this.tbUserName_Enter);
           // 
           // lblUserName
           // 
           resources.ApplyResources(this.lblUserName, "lblUserName");
           this.lblUserName.Name = "lblUserName";
           // 
           // lblUserNameDescription
           // 
           resources.ApplyResources(this.lblUserNameDescription, "lblUserNameDescription");
           this.lblUserNameDescription.Name = "lblUserNameDescription";
           // 
           // PasswordGenerationTestPage
           // 
           this.Controls.Add(this.lblUserNameDescription);
           this.Controls.Add(this.gbValidate);
           this.Controls.Add(this.gbTestUniqueness);
           this.Controls.Add(this.gbGenerate);
           this.Controls.Add(this.quickHelp);
           this.Controls.Add(this.tbUserName);
           this.Controls.Add(this.lblUserName);
           this.Name = "PasswordGenerationTestPage";
           this.PagePriority = 100;
           resources.ApplyResources(this, "$this");
           this.gbGenerate.ResumeLayout(false);
           this.gbGenerate.PerformLayout();
           this.gbTestUniqueness.ResumeLayout(false);
           this.gbValidate.ResumeLayout(false);
           this.gbValidate.PerformLayout();
           this.ResumeLayout(false);
           this.PerformLayout();
        }

        /// <summary>
        /// Adds no checks of its own; policy errors only show up when a test button runs
        /// ValidatePolicy.
        /// </summary>
        public override bool PageValidate(Obrotro.CMI.CmiInterface.EditorNavigation navigation)
        {
            return base.PageValidate(navigation);
        }

        public override void PageActivate(Obrotro.CMI.CmiInterface.EditorNavigation navigation)
        {
            // The user name box matters only if the exclusion page allows excluding either the
            // application or the Windows user name, so the three user name controls are shown or
            // hidden together.
            bool isUserNameExcludeEnabled = ExclusionPage.IsAppUserNameExcludeEnabled || ExclusionPage.IsWinUserNameExcludeEnabled;

            tbUserName.Visible = isUserNameExcludeEnabled;
            lblUserName.Visible = isUserNameExcludeEnabled;
            // Looked up by Name in the page's own Controls collection, which works because
            // InitializeComponent adds the label directly to the page rather than to a group box.
            this.Controls[ lblUserNameDescription.Name ].Visible = isUserNameExcludeEnabled;

            base.PageActivate( navigation );
        }

        public PasswordGenerationBasicPage BasicPage
        {
            get { return basicPage; }
            set { basicPage = value; }
        }

        public PasswordGenerationAlphabeticPage AlphabeticPage
        {
            get { return alphabeticPage; }
            set { alphabeticPage = value; }
        }

        public PasswordGenerationNumericPage NumericPage
        {
            get { return numericPage; }
            set { numericPage = value; }
        }

        public PasswordGenerationSpecialPage SpecialPage
        {
            get { return specialPage; }
            set { specialPage = value; }
        }

        public PasswordGenerationExclusionPage ExclusionPage
        {
            get { return exclusionPage; }
            set	{ exclusionPage = value; }
        }

        public PasswordHistoryExpiryPage HistoryExpiryPage
        {
            get { return historyExpiryPage; }
            set { historyExpiryPage = value; }
        }

        /// <summary>
        /// Stops at the first page that rejects the policy, so later pages and policy.Validate are
        /// not called. For example, if NumericPage returns false, SpecialPage, ExclusionPage,
        /// HistoryExpiryPage and Validate are all skipped. Only when every check passes does the
        /// method return true.
        /// </summary>
        protected bool ValidatePolicy(PolicyData policyToValidate)
        {
            bool retVal = true;

            retVal = basicPage.ValidatePolicy(policyToValidate);
            if(retVal == false)
            {
                return false;
            }

            retVal = AlphabeticPage.ValidatePolicy(policyToValidate);
            if(retVal == false)
            {
                return false;
            }

            retVal = NumericPage.ValidatePolicy(policyToValidate);
            if(retVal == false)
            {
                return false;
            }

            retVal = SpecialPage.ValidatePolicy(policyToValidate);
            if(retVal == false)
            {
                return false;
            }

            retVal = ExclusionPage.ValidatePolicy(policyToValidate);
            if(retVal == false)
            {
                return false;
            }

            retVal = HistoryExpiryPage.ValidatePolicy(policyToValidate);
            if(retVal == false)
            {
                return false;
            }

            retVal = policyToValidate.Validate();
            if(retVal == false)
            {
                return false;
            }
            
            return true;
        }
  
        /// <summary>
        /// The parameter shadows the policy field, so every rule is built from the argument, while
        /// the user name comes from tbUserName on this page. Any exception is reported in a message
        /// box and not rethrown. Because the engine is assigned before any rule is added, a failure
        /// after construction still returns the engine as far as it was built. Null comes back only
        /// if the constructor throws.
        /// </summary>
        protected PasswordRuleEngine CreatePasswordRuleEngine(PolicyData policy)
        {
            PasswordRuleEngine retVal = null;

            try
            {
                // Create
                retVal = new PasswordRuleEngine();

                // Initialize error strings to use for localized exceptions resulting from errors returned by the PRE
                InitializeLocalizedErrors(retVal);

                // Get char sets for use in password character set rules and exclusion lists

                string specialCharSet = policy.SpecialChars;

                // Create/load password rules

                // Password length
                retVal.AddRuleMinMax((uint)policy.MinLength, (uint)policy.MaxLength);

                // Char repetition limit
                retVal.AddRuleRepetitionLimit((uint) policy.CharRepetitionLimit);

                // Adjacent duplicate limit
                retVal.AddRuleAdjacentDuplicateLimit((uint) (policy.AdjDupCharLimit - 1) );

                // Lowercase character set 
                // Set up lowercase character set (local char excluded)
                string charSetLower = Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "LowercaseCharacterSet");
                // Any character also listed in the policy's special characters is dropped from the
                // lowercase set, leaving it only in the special set passed to the engine below.
                charSetLower = this.RemoveCharSetFromCharSet(charSetLower, specialCharSet);
                // Capacity two because at most the begin and end positions can be excluded for a
                // set.
                ArrayList excludedCharPosList = new ArrayList(2);
                if(policy.CanLowercaseStartPwd == false)
                {
                    excludedCharPosList.Add(PasswordRuleEngine.IndexBegin);
                }

                if(policy.CanLowercaseEndPwd == false)
                {
                    excludedCharPosList.Add(PasswordRuleEngine.IndexEnd);
                }

                bool requireMinLowercaseCharacters;
                // Lowercase letters are required only for LowercaseOnly or LowerAndUpperCase. With
                // UppercaseOnly, for example, the flag is false and MinLowercaseCharRequired is
                // still passed but not required.
                if(policy.UsageEnum == AlphaUsageValues.LowercaseOnly || policy.UsageEnum == AlphaUsageValues.LowerAndUpperCase)
                {
                    requireMinLowercaseCharacters = true;
                }
                else
                {
                    requireMinLowercaseCharacters = false;
                }
                // ArrayList.ToArray(typeof(uint)) throws InvalidCastException unless IndexBegin
                // and IndexEnd are uint values. An empty list becomes an empty array, meaning no
                // position is excluded.
                retVal.AddRuleCharacterSet(5, charSetLower, requireMinLowercaseCharacters, (uint)policy.MinLowercaseCharRequired, 128u, (uint[]) excludedCharPosList.ToArray(typeof(uint)), new uint[0] {});

                // Uppercase character set
                // Set up uppercase character set (local char excluded)
                string charSetUpper = Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "UppercaseCharacterSet");
                // Same removal as for lowercase, so a special character never stays in the
                // uppercase set.
                charSetUpper = this.RemoveCharSetFromCharSet(charSetUpper, specialCharSet);
                excludedCharPosList = new ArrayList(2);
                if(policy.CanUppercaseStartPwd == false)
                {
                    excludedCharPosList.Add(PasswordRuleEngine.IndexBegin);
                }

                if(policy.CanUppercaseEndPwd == false)
                {
                    excludedCharPosList.Add(PasswordRuleEngine.IndexEnd);
                }
                bool requireMinUpperCaseCharacters;
                // Uppercase letters are required only for UppercaseOnly or LowerAndUpperCase,
                // mirroring the lowercase rule above.
                if(policy.UsageEnum == AlphaUsageValues.UppercaseOnly || policy.UsageEnum == AlphaUsageValues.LowerAndUpperCase)
                {
                    requireMinUpperCaseCharacters = true;
                }
                else
                {
                    requireMinUpperCaseCharacters = false;
                }
                retVal.AddRuleCharacterSet(6, charSetUpper, requireMinUpperCaseCharacters, (uint)policy.MinUppercaseCharRequired, 128u, (uint[]) excludedCharPosList.ToArray(typeof(uint)), new uint[0] {});

                // Numeric character set
                // Set up numeric character set (local char excluded)
                string charSetNumeric = Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "NumericCharacterSet");
                charSetNumeric = this.RemoveCharSetFromCharSet(charSetNumeric, specialCharSet);
                excludedCharPosList = new ArrayList(2);
                if(policy.CanNumericStartPwd == false)
                {
                    excludedCharPosList.Add(PasswordRuleEngine.IndexBegin);
                }

                if(policy.CanNumericEndPwd == false)
                {
                    excludedCharPosList.Add(PasswordRuleEngine.IndexEnd);
                }
                
                // Unlike the letter sets, the numeric set takes its required flag straight from
                // AllowNumericChar and uses the policy's own maximum instead of a fixed bound.
                bool requireNumericChars = policy.AllowNumericChar;
                retVal.AddRuleCharacterSet(2, charSetNumeric, requireNumericChars,
                    (uint) policy.MinNumericCharRequired, (uint) policy.MaxNumericCharAllowed, (uint[]) excludedCharPosList.ToArray(typeof(uint)), new uint[0] {});
                
                // Special character set
                excludedCharPosList = new ArrayList(2);
                if(policy.CanSpecialStartPwd == false)
                {
                    excludedCharPosList.Add(PasswordRuleEngine.IndexBegin);
                }

                if(policy.CanSpecialEndPwd == false)
                {
                    excludedCharPosList.Add(PasswordRuleEngine.IndexEnd);
                }
               
                bool requireSpecialChars = policy.AllowSpecialChar;
                // The special set is passed unchanged; it is the set that was subtracted from the
                // letter and digit sets above.
                retVal.AddRuleCharacterSet(3, specialCharSet, requireSpecialChars, (uint)policy.MinSpecialCharRequired, (uint)policy.MaxSpecialCharAllowed, (uint[]) excludedCharPosList.ToArray(typeof(uint)), new uint[0] {});

                // Exclusion list
                string[] exclusionPatterns = this.ParseExclusionList(policy.ExclusionList);
                // A list with no quoted entries parses to an empty array, and then no exclusion
                // rule is added at all.
                if(exclusionPatterns.Length > 0)
                {
                    retVal.AddRuleExclusionList(exclusionPatterns, false);
                }

                // User name substring exclusion
                uint channelSubstringSize = (uint)policy.ApplicationUserNameSubstringSize;
                // A user name rule is added only when a user name has been typed and the
                // configured size is either at least the substring minimum or exactly the
                // whole-name marker from the exclusion page.
                if (((channelSubstringSize >= PasswordGenerationExclusionPage.MinCharUserNameSubstrExcludeSize) ||
                    (channelSubstringSize == PasswordGenerationExclusionPage.MinCharUserNameExcludeSize)) &&
                    (tbUserName.Text.Length > 0))
                {
                    if (channelSubstringSize == PasswordGenerationExclusionPage.MinCharUserNameExcludeSize)
                    {
                        // The whole-name marker is turned into uint.MaxValue before it reaches the
                        // engine.
                        channelSubstringSize = uint.MaxValue;
                    }
                    retVal.AddRuleSubstringExclusion(tbUserName.Text, channelSubstringSize, false);
                }

                // Same handling for the Windows logon size, checked against the same typed user
                // name, so both substring rules can be added for one name.
                uint systemLogonSubstringSize = (uint)policy.WindowsLogonUserNameSubstringSize;
                if (((systemLogonSubstringSize >= PasswordGenerationExclusionPage.MinCharUserNameSubstrExcludeSize) ||
                    (systemLogonSubstringSize == PasswordGenerationExclusionPage.MinCharUserNameExcludeSize)) &&
                    (tbUserName.Text.Length > 0))
                {
                    if (systemLogonSubstringSize == PasswordGenerationExclusionPage.MinCharUserNameExcludeSize)
                    {
                        systemLogonSubstringSize = uint.MaxValue;
                    }
                    retVal.AddRuleSubstringExclusion(tbUserName.Text, systemLogonSubstringSize, false);
                }
            }
            catch(PasswordRuleEngineFatalErrorException ex)
            {
                // Fatal engine errors show only their numeric code, formatted as "[E" plus the
                // code and "].", after the localized text.
                CtxMessageBox.Show(Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "PolicyFatalErrorMsgBoxText") + "\n\n[E" + ex.ErrorCode + "].",
                    Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "ProcessPolicyMsgBoxCaption"), CtxButton.OK, CtxButton.OK, MessageBoxIcon.Error);
            }
            catch(PasswordRuleEngineLocalizedException ex)
            {
                // Localized engine exceptions already carry readable text, so their Message is
                // shown in brackets.
                CtxMessageBox.Show(Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "ProcessPolicyErrorMsgBoxText") + "\n\n[" + ex.Message + "]",
                    Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "ProcessPolicyMsgBoxCaption"), CtxButton.OK, CtxButton.OK, MessageBoxIcon.Error);
            }
            catch(Exception ex)
            {
                CtxMessageBox.Show(Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "PolicyFatalErrorMsgBoxText") + "\n\n[" + ex.Message + "]",
                    Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "ProcessPolicyMsgBoxCaption"), CtxButton.OK, CtxButton.OK, MessageBoxIcon.Error);
            }
          
            // Callers stop on null, but a non-null result does not by itself mean every rule was
            // added.
            return retVal;
        }

        /// <summary>
        /// Registers a general text through AddUnspecifiedErrorText and then one localized text per
        /// numeric engine error code. Code 1028 reuses the same ErrUnspecified resource as the
        /// general text. Must run before rules are added so that exceptions raised while building
        /// the rules can carry these texts.
        /// </summary>
        protected void InitializeLocalizedErrors(PasswordRuleEngine passwordRuleEngine)
        {
            passwordRuleEngine.AddUnspecifiedErrorText(Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrUnspecified"));

            passwordRuleEngine.AddErrorText(1001, Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrGenerator"));
            passwordRuleEngine.AddErrorText(1002, Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrInvalidLength"));
            passwordRuleEngine.AddErrorText(1003, Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrConsecutiveChars"));
            passwordRuleEngine.AddErrorText(1004, Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrMaximumRpt"));
            passwordRuleEngine.AddErrorText(1005, Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrNumericNotAllowed"));
            passwordRuleEngine.AddErrorText(1006, Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrNumericInvalidCount"));
            passwordRuleEngine.AddErrorText(1007, Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrScharsInvalidCount"));
            passwordRuleEngine.AddErrorText(1008, Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrSCharsNoBegin"));
            passwordRuleEngine.AddErrorText(1009, Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrScharsNoEnd"));
            passwordRuleEngine.AddErrorText(1010, Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrNumericNoBegin"));
            passwordRuleEngine.AddErrorText(1011, Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrNumericNoEnd"));
            passwordRuleEngine.AddErrorText(1012, Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrAlphaNotAllowed"));
            passwordRuleEngine.AddErrorText(1013, Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrAlphaUpperNotAllowed"));
            passwordRuleEngine.AddErrorText(1014, Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrAlphaLowerNotAllowed"));
            passwordRuleEngine.AddErrorText(1016, Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrAlphaOnly"));
            passwordRuleEngine.AddErrorText(1017, Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrNumericOnly"));
            passwordRuleEngine.AddErrorText(1018, Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrAlphaNumericOnly"));
            passwordRuleEngine.AddErrorText(1015, Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrInvalidChar"));
            passwordRuleEngine.AddErrorText(1019, Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrCharNotAllowed"));
            passwordRuleEngine.AddErrorText(1020, Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrExclusionList"));
            passwordRuleEngine.AddErrorText(1021, Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrSubstringExclusion"));
            passwordRuleEngine.AddErrorText(1022, Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrAlphaUpperInvalidCount"));
            passwordRuleEngine.AddErrorText(1023, Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrAlphaUpperNoBegin"));
            passwordRuleEngine.AddErrorText(1024, Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrAlphaUpperNoEnd"));
            passwordRuleEngine.AddErrorText(1025, Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrAlphaLowerInvalidCount"));
            passwordRuleEngine.AddErrorText(1026, Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrAlphaLowerNoBegin"));
            passwordRuleEngine.AddErrorText(1027, Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrAlphaLowerNoEnd"));
            passwordRuleEngine.AddErrorText(1028, Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrUnspecified"));
            passwordRuleEngine.AddErrorText(1029, Globals.LocalizedStrings.Load("PasswordManager_PolicyPRE_", "ErrConsecutiveCharsNotAllowed"));
        }
	
        /// <summary>
        /// Keeps the order and any repeats of charSet, dropping each character that appears
        /// anywhere in charSetToRemove. Example: charSet "abc1" with "b1" removed gives "ac". If
        /// either string is empty, charSet is returned as it is.
        /// </summary>
        protected string RemoveCharSetFromCharSet(string charSet, string charSetToRemove)
        {
            // Test for quick return
            if(charSet.Length == 0 || charSetToRemove.Length == 0)
            {
                return charSet;
            }

            // Add removal char set chars to hashtable
            Hashtable charSetToRemoveHashtable = new Hashtable(charSetToRemove.Length);
            foreach(char charToRemove in charSetToRemove)
            {
                charSetToRemoveHashtable[charToRemove] = charToRemove;
            }

            // Remove char set chars 
            StringBuilder charSetBuilder = new StringBuilder(charSet.Length);
            foreach(char currChar in charSet)
            {
                if(charSetToRemoveHashtable.Contains(currChar) == false)
                {
                    // Add to builder
                    charSetBuilder.Append(currChar);
                }
            }

            return charSetBuilder.ToString();
        }
		
        /// <summary>
        /// Returns the text of each double-quoted entry, in order, and ignores everything outside
        /// quotes. Inside quotes, a backslash before a quote adds a literal quote, and two
        /// backslashes add one backslash. A single backslash before any other character is dropped.
        /// Example: "abc" "d\"e" yields abc and d"e. An empty pair of quotes yields an empty entry.
        /// Text after an unclosed quote is discarded.
        /// </summary>
        protected string[] ParseExclusionList(string exclusionListIn)
        {
            ArrayList exclusionList = new ArrayList(256);

            char prevChar = '\0';
            StringBuilder sb = new StringBuilder(32);
            bool inLiteral = false;
            foreach(char currChar in exclusionListIn)
            {
                switch(currChar)
                {
                    // A quote opens an entry when outside one. Inside an entry it either closes
                    // the entry or, after a pending backslash, is kept as a literal quote.
                    case '"':
                    {
                        // prevChar starts as '\0', so the first character can never be treated as
                        // escaped.
                        if(inLiteral == true)
                        {
                            // Check if escape char (preceding char is backslash). 
                            // Note that left of first char of every string is empty.
                            if(prevChar == '\\')
                            {
                                // The backslash itself was never appended, so only the quote lands
                                // in the entry.
                                sb.Append('"');
                            }
                            else
                            {
                                // The builder is cleared so that the next entry starts empty.
                                exclusionList.Add(sb.ToString());
                                sb.Remove(0, sb.Length);
                                inLiteral = false;
                            }
                        }
                        else
                        {
                            inLiteral = true;
                        }
                        break;
                    }

                    // A lone backslash appends nothing and only becomes prevChar, acting as a
                    // pending escape for the next character.
                    case '\\':
                    {
                        if(inLiteral == true && prevChar == '\\')
                        {
                            sb.Append('\\');
                            // The escape is used up: a quote after it closes the entry.
                            prevChar = '\0';
                            // Skips the prevChar update below, so prevChar stays '\0' and the next
                            // character does not see this backslash as an escape.
                            continue;
                        }
                        break;
                    }

                    default:
                    {
                        // Characters outside quotes, such as separators, are skipped.
                        if(inLiteral == true)
                        {
                            sb.Append(currChar);
                        }
                        break;
                    }
                }

                // Records the character so the next quote or backslash can tell whether it is
                // escaped.
                prevChar = currChar;
            }

            // An input with no quotes returns an empty array.
            return (string[])exclusionList.ToArray(typeof(string));
        }

        /// <summary>
        /// Each Enter handler fills the quick help panel with a text box's description, and the
        /// matching Leave handler blanks it again.
        /// </summary>
        private void tbPasswordValidate_Enter(object sender, System.EventArgs e)
        {
            quickHelp.Initialize(this.tbPasswordValidate, GetQuickHelpText("TestPolicyPasswordValidateTextBoxDescription"));
        }

        private void tbPasswordValidate_Leave(object sender, System.EventArgs e)
        {   
            quickHelp.Blank();
        }

        private void tbPasswordGenerate_Enter(object sender, System.EventArgs e)
        {
            quickHelp.Initialize(this.tbPasswordValidate, GetQuickHelpText("TestPolicyPasswordGenerateTextBoxDescription"));
        }

        private void tbPasswordGenerate_Leave(object sender, System.EventArgs e)
        {   
            quickHelp.Blank();
        }

        private void tbUserName_Enter(object sender, System.EventArgs e)
        {
            quickHelp.Initialize(this.tbUserName, GetQuickHelpText("TestPolicyUserNameTextBoxDescription"));
        }

        private void tbUserName_Leave(object sender, System.EventArgs e)
        {   
            quickHelp.Blank();
        }
		
        /// <summary>
        /// Builds the resource key by prefixing the setting name with "_PolicyData_". For example,
        /// "TestPolicyUserNameTextBoxDescription" is loaded as
        /// "_PolicyData_TestPolicyUserNameTextBoxDescription" under the "PasswordManager" prefix.
        /// </summary>
        private string GetQuickHelpText(string SettingName)
        {
            string retVal = "";
            retVal = LocalisedString.Load("PasswordManager", "_PolicyData_" + SettingName);
            return retVal;
        }
    
        /// <summary>
        /// Validation, engine creation and the password check run in that order. Each step shows
        /// its own message, and the click stops at the first one that fails.
        /// </summary>
        private void btnValidate_Click(object sender, System.EventArgs e)
        {
            // ValidatePolicy and CreatePasswordRuleEngine work on the object returned by
            // GetShallowCopy, not on the policy field itself.
            PolicyData tempPolicy = policy.GetShallowCopy();
            bool retVal = ValidatePolicy(tempPolicy);
            if(retVal == true)
            {
                PasswordRuleEngine passwordRuleEngine = CreatePasswordRuleEngine(tempPolicy);
                if(passwordRuleEngine == null)
                {
                    // A null engine means CreatePasswordRuleEngine has already shown its error
                    // box, so nothing more is reported here.
                    return;
                }                
                try 
                {
                    // ValidatePassword reports a rejected password by throwing, so the success box
                    // below is shown only if it returns normally.
                    passwordRuleEngine.ValidatePassword(tbPasswordValidate.Text);
                    CtxMessageBox.Show(Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "ValidatePasswordSuccessMsgBoxText"), 
                        Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "ValidatePasswordMsgBoxCaption"), CtxButton.OK, CtxButton.OK, MessageBoxIcon.Information);
                } 
                catch(PasswordRuleEngineFatalErrorException ex)
                {
                    CtxMessageBox.Show(Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "PolicyFatalErrorMsgBoxText") + "\n\n[E" + ex.ErrorCode + "].", 
                        Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "ValidatePasswordMsgBoxCaption"),
                        CtxButton.OK, CtxButton.OK, MessageBoxIcon.Error);
                }
                catch(PasswordRuleEngineLocalizedException ex)
                {
                    // A password that breaks a rule gets a warning with the engine's localized
                    // reason. Fatal and unexpected errors use the error icon instead.
                    CtxMessageBox.Show(Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "ValidatePasswordErrorMsgBoxText") + "\n\n[" + ex.Message + "]",
                        Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "ValidatePasswordMsgBoxCaption"),
                        CtxButton.OK, CtxButton.OK, MessageBoxIcon.Warning);
                }
                catch(Exception ex)
                {
                    CtxMessageBox.Show(Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "PolicyFatalErrorMsgBoxText") + "\n\n[" + ex.Message + "]", 
                        Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "ValidatePasswordMsgBoxCaption"),
                        CtxButton.OK, CtxButton.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void btnGenerate_Click(object sender, System.EventArgs e)
        {
            PolicyData tempPolicy = policy.GetShallowCopy();
            bool retVal = ValidatePolicy(tempPolicy);
            if(retVal == true)
            {
                // Engine setup and error reporting follow the same path as btnValidate_Click.
                PasswordRuleEngine passwordRuleEngine = CreatePasswordRuleEngine(tempPolicy);
                if(passwordRuleEngine == null)
                {
                    return;
                }
                try 
                {
                    // The result is written to a read-only text box, so the user sees the password
                    // without being able to edit it.
                    tbPasswordGenerate.Text = passwordRuleEngine.GeneratePassword();
                }
                catch(PasswordRuleEngineFatalErrorException ex) 
                {
                    CtxMessageBox.Show(Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "PolicyFatalErrorMsgBoxText") + "\n\n[E" + ex.ErrorCode + "].", 
                        Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "GeneratePasswordMsgBoxCaption"),
                        CtxButton.OK, CtxButton.OK, MessageBoxIcon.Error);
                }
                catch(PasswordRuleEngineLocalizedException ex)
                {
                    CtxMessageBox.Show(Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "GeneratePasswordErrorMsgBoxText") + "\n\n[" + ex.Message + "]", 
                        Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "GeneratePasswordMsgBoxCaption"),
                        CtxButton.OK, CtxButton.OK, MessageBoxIcon.Warning);
                }
                catch(Exception ex)
                {
                    CtxMessageBox.Show(Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "PolicyFatalErrorMsgBoxText")+ "\n\n[" + ex.Message + "]",
                        Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "GeneratePasswordMsgBoxCaption"),
                        CtxButton.OK, CtxButton.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Shares the validate and build steps of the other buttons, then hands the finished engine
        /// to a modal TestUniquenessForm.
        /// </summary>
        private void btnTestUniqueness_Click(object sender, System.EventArgs e)
        {
            PolicyData tempPolicy = policy.GetShallowCopy();
            bool retVal = ValidatePolicy(tempPolicy);
            if(retVal == true)
            {
                PasswordRuleEngine passwordRuleEngine = CreatePasswordRuleEngine(tempPolicy);
                if(passwordRuleEngine == null)
                {
                    return;
                }
                TestUniquenessForm form = new TestUniquenessForm(passwordRuleEngine);
                // Shown with this page as owner and blocks until the form is closed.
                form.ShowDialog(this);
            }
        }
    }
}
