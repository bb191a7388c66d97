/*
 * Edits a policy's password generation exclusions: a list of excluded substrings and, for the
 * application user name and the Windows logon user name, whether the name and its substrings are
 * excluded. The constructor parses the policy's quoted, escaped exclusion string into the list box
 * and maps each stored user name size onto two check boxes and a number box. PageValidate writes
 * the controls back, encoding each size as 0 when off, 1 when on without substrings, or the chosen
 * length from 3 to 128. The edit button round-trips the list through a one-item-per-line dialog.
 * ValidatePolicy points the policy field at another PolicyData, runs PageValidate on it and then
 * restores the field.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;


using Obrotro.CMI.CmiLib;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.CMI.CmiInterface;

using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;

namespace Obrotro.PasswordManager.UI.Forms.PolicyWizard
{
    /// <summary>
    /// Summary description for PasswordGenerationExclusionPage.
    /// </summary>
    internal class PasswordGenerationExclusionPage : PageBase
    {
        #region Public Constants
        /// Minimum and maximum number of character in a substring item of the Exclusion list
        public static readonly int MinCharInExclListSubstring = 1;
        public static readonly int MaxCharInExclListSubstring = 32;
        /// Maximum number of substring items in the Exclusion list
        public static readonly int MaxNbOfSubstringsInExclList = 256;
        /// Default minimum size of username for a password exclusion
        public static readonly int MinCharUserNameExcludeSize = 1;
        /// Default minimum size of username substring for a pwd exclusion
        public static readonly int MinCharUserNameSubstrExcludeSize = 3;
        #endregion

        #region Components
        /// <summary>
        /// Disposed in Dispose only when it is not null.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Read by the constructor and written by PageValidate; ValidatePolicy replaces it for the
        /// length of one call and then puts the original back.
        /// </summary>
        private Obrotro.PasswordManager.UI.DataObject.PolicyData policy;
        private Obrotro.PasswordManager.Admin.CommonControls.QuickHelp quickHelp;
        private System.Windows.Forms.Label lblExclList;
        private System.Windows.Forms.ListBox lbxExclList;
        private System.Windows.Forms.Button btnEditExclList;
        private System.Windows.Forms.CheckBox cbAppUserNameExcludeEnable;
        private System.Windows.Forms.CheckBox cbAppUserNameSubstrExcludeEnable;
        private Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown nudAppUserNameSubstrNbOfChars;
        private System.Windows.Forms.Label lblAppUserNameSubstrNbOfChars;
        private System.Windows.Forms.CheckBox cbWinUserNameExcludeEnable;
        private System.Windows.Forms.CheckBox cbWinUserNameSubstrExcludeEnable;
        private Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown nudWinUserNameSubstrNbOfChars;
        private System.Windows.Forms.Label lblWinUserNameSubstrNbOfChars;
        /// <summary>
        /// Decides which navigation commits in PageValidate and which one ValidatePolicy passes in.
        /// </summary>
        private bool m_InWizard;

        #endregion

        #region ctor & dtor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data"></param>
        /// <param name="IsFromWizard"></param>
        public PasswordGenerationExclusionPage(PolicyData data, bool IsFromWizard)
            : base()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //
            // Group buttons together
            //
            ButtonHandler.CreateButtonGroup(new ButtonBase[] { this.cbAppUserNameExcludeEnable, this.cbWinUserNameExcludeEnable });
            ButtonHandler.CreateButtonGroup(new ButtonBase[] { this.cbAppUserNameSubstrExcludeEnable });
            ButtonHandler.CreateButtonGroup(new ButtonBase[] { this.cbWinUserNameSubstrExcludeEnable });

            policy = data;
            m_InWizard = IsFromWizard;

            // Accessibility
            string suffix = Obrotro.PasswordManager.UI.Localisation.LocalisedString.Load("PasswordManager_Caption_", "QuickHelpAccessibleSuffix");
            this.quickHelp.AccessibleNameSuffix = suffix;
            this.quickHelp.BuildAccessibleName(lbxExclList);
            this.quickHelp.BuildAccessibleName(cbAppUserNameExcludeEnable);
            this.quickHelp.BuildAccessibleName(cbAppUserNameSubstrExcludeEnable);
            this.quickHelp.BuildAccessibleName(cbWinUserNameExcludeEnable);
            this.quickHelp.BuildAccessibleName(cbWinUserNameSubstrExcludeEnable);
            Utility.BuildAccessibleName(this.nudAppUserNameSubstrNbOfChars, suffix);
            Utility.BuildAccessibleName(this.nudWinUserNameSubstrNbOfChars, suffix);

            // Emptied before parsing so the list holds only items taken from the policy string.
            lbxExclList.Items.Clear();
            string s = policy.ExclusionList;
            // The items are split at the commas between quoted items only, so an item may hold a
            // comma; an escape (\" or \\) keeps the character after it.
            StringBuilder item = new StringBuilder();
            // True between an opening and a closing quote; any text outside quotes, such as the
            // separating commas or spaces, is dropped. For example "ab", "c\"d" gives the two
            // items ab and c"d.
            bool inItem = false;
            for (int i = 0; i < s.Length; i++)
            {
                // A backslash escapes only inside an item and only when a character follows it; a
                // lone backslash as the very last character is appended as itself.
                if (inItem && s[i] == '\\' && i + 1 < s.Length)
                {
                    item.Append(s[++i]);
                }
                else if (s[i] == '"')
                {
                    // filter "" as it is a quote and nothing
                    if (inItem && item.Length > 0)
                    {
                        lbxExclList.Items.Add(item.ToString());
                    }
                    // Reset on both opening and closing quotes, so an item whose closing quote
                    // never comes is not added.
                    item.Length = 0;
                    inItem = !inItem;
                }
                else if (inItem)
                {
                    item.Append(s[i]);
                }
            }

            // Stored size 0 leaves both boxes unchecked, 1 or 2 checks only the exclude box, and 3
            // or more checks both. Size 5 gives two checked boxes and a number box showing 5. Each
            // Checked assignment raises CheckedChanged, which resets the Enabled state of the
            // dependent controls, only when the value differs from the current one.
            cbAppUserNameExcludeEnable.Checked = (policy.ApplicationUserNameSubstringSize >= MinCharUserNameExcludeSize ? true : false);
            cbAppUserNameSubstrExcludeEnable.Checked = (policy.ApplicationUserNameSubstringSize >= MinCharUserNameSubstrExcludeSize ? true : false);
            // The number box falls back to 3 when substrings are off, so turning them on later
            // starts from the smallest accepted length.
            if (policy.ApplicationUserNameSubstringSize >= MinCharUserNameSubstrExcludeSize)
            {
                nudAppUserNameSubstrNbOfChars.Value = policy.ApplicationUserNameSubstringSize;
            }
            else
            {
                nudAppUserNameSubstrNbOfChars.Value = MinCharUserNameSubstrExcludeSize;
            }

            // Same mapping for the Windows logon user name.
            cbWinUserNameExcludeEnable.Checked = (policy.WindowsLogonUserNameSubstringSize >= MinCharUserNameExcludeSize ? true : false);
            cbWinUserNameSubstrExcludeEnable.Checked = (policy.WindowsLogonUserNameSubstringSize >= MinCharUserNameSubstrExcludeSize ? true : false);
            if (policy.WindowsLogonUserNameSubstringSize >= MinCharUserNameSubstrExcludeSize)
            {
                nudWinUserNameSubstrNbOfChars.Value = policy.WindowsLogonUserNameSubstringSize;
            }
            else
            {
                nudWinUserNameSubstrNbOfChars.Value = MinCharUserNameSubstrExcludeSize;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit Dispose, not during finalization.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        #region InitializeComponent

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PasswordGenerationExclusionPage));
            this.lblExclList = new System.Windows.Forms.Label();
            this.quickHelp = new Obrotro.PasswordManager.Admin.CommonControls.QuickHelp();
            this.lbxExclList = new System.Windows.Forms.ListBox();
            this.btnEditExclList = new System.Windows.Forms.Button();
            this.cbAppUserNameExcludeEnable = new System.Windows.Forms.CheckBox();
            this.nudAppUserNameSubstrNbOfChars = new Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown();
            this.lblAppUserNameSubstrNbOfChars = new System.Windows.Forms.Label();
            this.cbWinUserNameExcludeEnable = new System.Windows.Forms.CheckBox();
            this.nudWinUserNameSubstrNbOfChars = new Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown();
            this.lblWinUserNameSubstrNbOfChars = new System.Windows.Forms.Label();
            this.cbAppUserNameSubstrExcludeEnable = new System.Windows.Forms.CheckBox();
            this.cbWinUserNameSubstrExcludeEnable = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudAppUserNameSubstrNbOfChars)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWinUserNameSubstrNbOfChars)).BeginInit();
            this.SuspendLayout();
            // 
            // lblExclList
            // 
            resources.ApplyResources(this.lblExclList, "lblExclList");
            this.lblExclList.Name = "lblExclList";
            // 
            // quickHelp
            // 
            this.quickHelp.AccessibleNameSuffix = "";
            resources.ApplyResources(this.quickHelp, "quickHelp");
            this.quickHelp.Name = "quickHelp";
            // 
            // lbxExclList
            // 
            resources.ApplyResources(this.lbxExclList, "lbxExclList");
            this.lbxExclList.Name = "lbxExclList";
            this.lbxExclList.Enter += new System.EventHandler(this.lbxExclList_Enter);
            this.lbxExclList.Leave += new System.EventHandler(this.lbxExclList_Leave);
            // 
            // btnEditExclList
            // 
            resources.ApplyResources(this.btnEditExclList, "btnEditExclList");
            this.btnEditExclList.Name = "btnEditExclList";
            this.btnEditExclList.Click += new System.EventHandler(this.btnEditExclList_Click);
            // 
            // cbAppUserNameExcludeEnable
            // 
            resources.ApplyResources(this.cbAppUserNameExcludeEnable, "cbAppUserNameExcludeEnable");
            this.cbAppUserNameExcludeEnable.Checked = true;
            this.cbAppUserNameExcludeEnable.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbAppUserNameExcludeEnable.Name = "cbAppUserNameExcludeEnable";
            this.cbAppUserNameExcludeEnable.Enter += new System.EventHandler(this.cbAppUserNameExcludeEnable_Enter);
            this.cbAppUserNameExcludeEnable.Leave += new System.EventHandler(this.cbAppUserNameExcludeEnable_Leave);
            this.cbAppUserNameExcludeEnable.CheckedChanged += new System.EventHandler(this.cbAppUserNameExcludeEnable_CheckedChanged);
            // 
            // nudAppUserNameSubstrNbOfChars
            // 
            resources.ApplyResources(this.nudAppUserNameSubstrNbOfChars, "nudAppUserNameSubstrNbOfChars");
            this.nudAppUserNameSubstrNbOfChars.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.nudAppUserNameSubstrNbOfChars.Name = "nudAppUserNameSubstrNbOfChars";
            this.nudAppUserNameSubstrNbOfChars.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.nudAppUserNameSubstrNbOfChars.Enter += new System.EventHandler(this.nudAppUserNameSubstrNbOfChars_Enter);
            this.nudAppUserNameSubstrNbOfChars.Leave += new System.EventHandler(this.nudAppUserNameSubstrNbOfChars_Leave);
            // 
            // lblAppUserNameSubstrNbOfChars
            // 
            resources.ApplyResources(this.lblAppUserNameSubstrNbOfChars, "lblAppUserNameSubstrNbOfChars");
            this.lblAppUserNameSubstrNbOfChars.Name = "lblAppUserNameSubstrNbOfChars";
            // 
            // cbWinUserNameExcludeEnable
            // 
            resources.ApplyResources(this.cbWinUserNameExcludeEnable, "cbWinUserNameExcludeEnable");
            this.cbWinUserNameExcludeEnable.Checked = true;
            this.cbWinUserNameExcludeEnable.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbWinUserNameExcludeEnable.Name = "cbWinUserNameExcludeEnable";
            this.cbWinUserNameExcludeEnable.Enter += new System.EventHandler(this.cbWinUserNameExcludeEnable_Enter);
            this.cbWinUserNameExcludeEnable.Leave += new System.EventHandler(this.cbWinUserNameExcludeEnable_Leave);
            this.cbWinUserNameExcludeEnable.CheckedChanged += new System.EventHandler(this.cbWinUserNameExcludeEnable_CheckedChanged);
            // 
            // nudWinUserNameSubstrNbOfChars
            // 
            resources.ApplyResources(this.nudWinUserNameSubstrNbOfChars, "nudWinUserNameSubstrNbOfChars");
            this.nudWinUserNameSubstrNbOfChars.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.nudWinUserNameSubstrNbOfChars.Name = "nudWinUserNameSubstrNbOfChars";
            this.nudWinUserNameSubstrNbOfChars.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.nudWinUserNameSubstrNbOfChars.Enter += new System.EventHandler(this.nudWinUserNameSubstrNbOfChars_Enter);
            this.nudWinUserNameSubstrNbOfChars.Leave += new System.EventHandler(this.nudWinUserNameSubstrNbOfChars_Leave);
            // 
            // lblWinUserNameSubstrNbOfChars
            // 
            resources.ApplyResources(this.lblWinUserNameSubstrNbOfChars, "lblWinUserNameSubstrNbOfChars");
            this.lblWinUserNameSubstrNbOfChars.Name = "lblWinUserNameSubstrNbOfChars";
            // 
            // cbAppUserNameSubstrExcludeEnable
            // 
            resources.ApplyResources(this.cbAppUserNameSubstrExcludeEnable, "cbAppUserNameSubstrExcludeEnable");
            this.cbAppUserNameSubstrExcludeEnable.Name = "cbAppUserNameSubstrExcludeEnable";
            this.cbAppUserNameSubstrExcludeEnable.Enter += new System.EventHandler(this.cbAppUserNameSubstrExcludeEnable_Enter);
            this.cbAppUserNameSubstrExcludeEnable.Leave += new System.EventHandler(this.cbAppUserNameSubstrExcludeEnable_Leave);
            this.cbAppUserNameSubstrExcludeEnable.CheckedChanged += new System.EventHandler(this.cbAppUserNameSubstrExcludeEnable_CheckedChanged);
            // 
            // cbWinUserNameSubstrExcludeEnable
            // 
            resources.ApplyResources(this.cbWinUserNameSubstrExcludeEnable, "cbWinUserNameSubstrExcludeEnable");
            this.cbWinUserNameSubstrExcludeEnable.Name = "cbWinUserNameSubstrExcludeEnable";
            this.cbWinUserNameSubstrExcludeEnable.Enter += new System.EventHandler(this.cbWinUserNameSubstrExcludeEnable_Enter);
            this.cbWinUserNameSubstrExcludeEnable.Leave += new System.EventHandler(this.cbWinUserNameSubstrExcludeEnable_Leave);
            this.cbWinUserNameSubstrExcludeEnable.CheckedChanged += new System.EventHandler(this.cbWinUserNameSubstrExcludeEnable_CheckedChanged);
            // 
            // PasswordGenerationExclusionPage
            // 
            this.Controls.Add(this.cbWinUserNameSubstrExcludeEnable);
            this.Controls.Add(this.cbAppUserNameSubstrExcludeEnable);
            this.Controls.Add(this.cbWinUserNameExcludeEnable);
            this.Controls.Add(this.nudWinUserNameSubstrNbOfChars);
            this.Controls.Add(this.lblWinUserNameSubstrNbOfChars);
            this.Controls.Add(this.cbAppUserNameExcludeEnable);
            this.Controls.Add(this.nudAppUserNameSubstrNbOfChars);
            this.Controls.Add(this.lblAppUserNameSubstrNbOfChars);
            this.Controls.Add(this.lbxExclList);
            this.Controls.Add(this.quickHelp);
            this.Controls.Add(this.lblExclList);
            this.Controls.Add(this.btnEditExclList);
            this.Name = "PasswordGenerationExclusionPage";
            this.PagePriority = 100;
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.nudAppUserNameSubstrNbOfChars)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWinUserNameSubstrNbOfChars)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

        #region Property Editor Overloads

        /// <summary>
        /// Commits the page's controls into the policy. Inside the wizard this happens on Next,
        /// as on the other pages. Outside it, every navigation except Back commits. Any other navigation writes
        /// nothing and falls through to the final return.
        /// </summary>
        public override bool PageValidate(EditorNavigation navigation)
        {
            if ((m_InWizard && navigation == EditorNavigation.Next) ||
                (!m_InWizard && navigation != EditorNavigation.Back))
            {
                // Exclusion list
                StringBuilder sb = new StringBuilder();
                // Each item is wrapped in quotes after escaping, and items are joined with commas,
                // the form the constructor parses. Items ab and c"d give "ab","c\"d"; an empty
                // list gives an empty string.
                for (int i = 0; i < lbxExclList.Items.Count; i++)
                {
                    string ss = (string)lbxExclList.Items[i];
                    sb.Append("\"");
                    sb.Append(SubstringAddEscapeSequences(ss));
                    sb.Append("\"");
                    if (i + 1 < lbxExclList.Items.Count) sb.Append(",");
                }
                // Written before the user name checks, so the list stays committed even when a
                // later check returns false.
                policy.ExclusionList = sb.ToString();

                // Application username
                if (cbAppUserNameExcludeEnable.Checked)
                {
                    try
                    {
                        // Substrings on: the number box value is cast to int, which drops any
                        // fraction, and must lie between 3 and 128. For example 2 or 200 shows the
                        // error, moves focus to the box and blocks navigation.
                        if (cbAppUserNameSubstrExcludeEnable.Checked)
                        {
                            int x = (int)nudAppUserNameSubstrNbOfChars.Value;
                            if (x < MinCharUserNameSubstrExcludeSize || x > 128)
                            {
                                Admin.CommonUI.Helpers.Display.Error("Policy.ApplicationUserNameSubstringSizeValueOutOfRange");
                                nudAppUserNameSubstrNbOfChars.Focus();
                                return false;
                            }
                            policy.ApplicationUserNameSubstringSize = x;
                        }
                        else
                        {
                            // Substrings off but exclusion on is stored as 1; the constructor
                            // reads 1 or 2 back as exactly that state.
                            policy.ApplicationUserNameSubstringSize = MinCharUserNameExcludeSize;
                        }
                    }
                    catch (Admin.Utilities.Exceptions.ValidationException ve)
                    {
                        // The message key is the issue's Target followed by its Code, and only the
                        // first issue is reported.
                        Admin.Utilities.Validations.IValidationIssue issue = ve.FirstValidationIssue;
                        Admin.CommonUI.Helpers.Display.Error(issue.Target + issue.Code);
                        nudAppUserNameSubstrNbOfChars.Focus();
                        return false;
                    }
                }
                else
                {
                    // 0 means user name exclusion is off, which the constructor shows as both
                    // boxes unchecked.
                    policy.ApplicationUserNameSubstringSize = 0;
                }

                // Windows username
                if (cbWinUserNameExcludeEnable.Checked)
                {
                    try
                    {
                        // Same checks and encoding as for the application user name, with their
                        // own error key and focus target.
                        if (cbWinUserNameSubstrExcludeEnable.Checked)
                        {
                            int x = (int)nudWinUserNameSubstrNbOfChars.Value;
                            if (x < MinCharUserNameSubstrExcludeSize || x > 128)
                            {
                                Admin.CommonUI.Helpers.Display.Error("Policy.WindowsUserNameSubstringSizeValueOutOfRange");
                                nudWinUserNameSubstrNbOfChars.Focus();
                                return false;
                            }
                            policy.WindowsLogonUserNameSubstringSize = x;
                        }
                        else
                        {
                            policy.WindowsLogonUserNameSubstringSize = MinCharUserNameExcludeSize;
                        }
                    }
                    catch (Admin.Utilities.Exceptions.ValidationException ve)
                    {
                        Admin.Utilities.Validations.IValidationIssue issue = ve.FirstValidationIssue;
                        Admin.CommonUI.Helpers.Display.Error(issue.Target + issue.Code);
                        nudWinUserNameSubstrNbOfChars.Focus();
                        return false;
                    }
                }
                else
                {
                    policy.WindowsLogonUserNameSubstringSize = 0;
                }
            }

            // During ValidatePolicy the base check is skipped and a commit that passed the checks
            // counts as success.
            return (inValidatePolicy ? true : base.PageValidate(navigation));
        }

        /// <summary>
        /// Set only for the length of a ValidatePolicy call.
        /// </summary>
        private bool inValidatePolicy = false;
        public bool ValidatePolicy(PolicyData policyToValidate)
        {
            // Kept so the page's own policy is restored afterwards; validation errors still show
            // messages and move focus on this page.
            PolicyData oldPolicy = policy;
            policy = policyToValidate;
            inValidatePolicy = true;
            try
            {
                // The navigation is chosen so the commit branch in PageValidate is always taken:
                // Next inside the wizard, OK outside it.
                EditorNavigation editorNavigation = EditorNavigation.Next;
                if(m_InWizard)
                {
                    editorNavigation = EditorNavigation.Next;
                }
                else
                {
                    editorNavigation = EditorNavigation.OK;
                }

                return PageValidate(editorNavigation);
            }
            finally
            {
                // Runs even if PageValidate throws, so the page never stays pointed at the other
                // policy or stuck in validation mode.
                policy = oldPolicy;
                inValidatePolicy = false;
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Reflects the check box as it is now, which may differ from what the policy holds until
        /// PageValidate commits.
        /// </summary>
        public bool IsAppUserNameExcludeEnabled
        {
            get { return this.cbAppUserNameExcludeEnable.Checked; }
        }

        public bool IsWinUserNameExcludeEnabled
        {
            get { return this.cbWinUserNameExcludeEnable.Checked; }
        }
        #endregion

        #region Event Handlers
        private void btnEditExclList_Click(object sender, System.EventArgs e)
        {
            EditExclusionListForm form = new EditExclusionListForm();
            // Each item is followed by a line break, the last one included, so the dialog gets one
            // item per line.
            StringBuilder sb = new StringBuilder();
            foreach (string part in this.lbxExclList.Items)
            {
                sb.Append(part);
                sb.Append(Environment.NewLine);
            }
            form.MultiLines = sb.ToString();
            // Lets the dialog open on the item selected in the list; -1 when nothing is selected.
            form.SelectedSubstringIndex = this.lbxExclList.SelectedIndex;
            // Only OK changes the list; any other result leaves it as it was.
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                int cp = 0;
                this.lbxExclList.Items.Clear();
                foreach (string line in form.Lines)
                {
                    // Empty lines are skipped and at most 256 items are kept; with 300 non-empty
                    // lines the first 256 survive.
                    if (line.Length > 0)
                    {
                        this.lbxExclList.Items.Add(line);
                        ++cp;
                        if (cp >= MaxNbOfSubstringsInExclList)
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Each control's Enter shows its own help text and its Leave blanks the panel, so the
        /// panel shows help only for the control that has focus.
        /// </summary>
        private void lbxExclList_Enter(object sender, EventArgs e)
        {
            // Quick Help
            quickHelp.Initialize(lbxExclList, GetQuickHelpText("ExclusionListDisplayDescription"));
        }

        private void lbxExclList_Leave(object sender, EventArgs e)
        {
            // Quick Help
            quickHelp.Blank();
        }

        private void cbAppUserNameExcludeEnable_Enter(object sender, EventArgs e)
        {
            // Quick Help
            quickHelp.Initialize(cbAppUserNameExcludeEnable, GetQuickHelpText("ApplicationUserNameExcludeEnableDescription"));
        }

        private void cbAppUserNameExcludeEnable_Leave(object sender, EventArgs e)
        {
            // Quick Help
            quickHelp.Blank();
        }

        private void cbAppUserNameSubstrExcludeEnable_Enter(object sender, EventArgs e)
        {
            // Quick Help
            quickHelp.Initialize(cbAppUserNameSubstrExcludeEnable, GetQuickHelpText("ApplicationUserNameSubstringExcludeEnableDescription"));
        }

        private void cbAppUserNameSubstrExcludeEnable_Leave(object sender, EventArgs e)
        {
            // Quick Help
            quickHelp.Blank();
        }

        private void nudAppUserNameSubstrNbOfChars_Enter(object sender, EventArgs e)
        {
            // Quick Help
            quickHelp.Initialize(nudAppUserNameSubstrNbOfChars, GetQuickHelpText("ApplicationUserNameExcludeSubstringSizeDescription"));
        }

        private void nudAppUserNameSubstrNbOfChars_Leave(object sender, EventArgs e)
        {
            // Quick Help
            quickHelp.Blank();
        }

        private void cbWinUserNameExcludeEnable_Enter(object sender, EventArgs e)
        {
            // Quick Help
            quickHelp.Initialize(cbWinUserNameExcludeEnable, GetQuickHelpText("WindowsLogonUserNameExcludeEnableDescription"));
        }

        private void cbWinUserNameExcludeEnable_Leave(object sender, EventArgs e)
        {
            // Quick Help
            quickHelp.Blank();
        }

        private void cbWinUserNameSubstrExcludeEnable_Enter(object sender, EventArgs e)
        {
            // Quick Help
            quickHelp.Initialize(cbWinUserNameSubstrExcludeEnable, GetQuickHelpText("WindowsLogonUserNameSubstringExcludeEnableDescription"));
        }

        private void cbWinUserNameSubstrExcludeEnable_Leave(object sender, EventArgs e)
        {
            // Quick Help
            quickHelp.Blank();
        }

        private void nudWinUserNameSubstrNbOfChars_Enter(object sender, EventArgs e)
        {
            // Quick Help
            quickHelp.Initialize(nudWinUserNameSubstrNbOfChars, GetQuickHelpText("WindowsLogonUserNameExcludeSubstringSizeDescription"));
        }

        private void nudWinUserNameSubstrNbOfChars_Leave(object sender, EventArgs e)
        {
            // Quick Help
            quickHelp.Blank();
        }

        #endregion

        #region misc.
        private string GetQuickHelpText(string SettingName)
        {
            string Title = "";
            // The key is the setting name after a fixed prefix, for example
            // ExclusionListDisplayDescription becomes _PolicyData_ExclusionListDisplayDescription
            // in the PasswordManager table.
            Title = LocalisedString.Load("PasswordManager", "_PolicyData_" + SettingName);
            return (Title);
        }
        #endregion

        /// <summary>
        /// The number box and its label are enabled only when both the exclude box and the
        /// substring box are checked; the substring box itself follows the exclude box.
        /// </summary>
        private void cbAppUserNameExcludeEnable_CheckedChanged(object sender, EventArgs e)
        {
            this.cbAppUserNameSubstrExcludeEnable.Enabled = cbAppUserNameExcludeEnable.Checked;
            this.nudAppUserNameSubstrNbOfChars.Enabled = cbAppUserNameExcludeEnable.Checked && cbAppUserNameSubstrExcludeEnable.Checked;
            this.lblAppUserNameSubstrNbOfChars.Enabled = cbAppUserNameExcludeEnable.Checked && cbAppUserNameSubstrExcludeEnable.Checked;
        }

        private void cbWinUserNameExcludeEnable_CheckedChanged(object sender, EventArgs e)
        {
            this.cbWinUserNameSubstrExcludeEnable.Enabled = cbWinUserNameExcludeEnable.Checked;
            this.nudWinUserNameSubstrNbOfChars.Enabled = cbWinUserNameExcludeEnable.Checked && cbWinUserNameSubstrExcludeEnable.Checked;
            this.lblWinUserNameSubstrNbOfChars.Enabled = cbWinUserNameExcludeEnable.Checked && cbWinUserNameSubstrExcludeEnable.Checked;
        }

        /// <summary>
        /// Enables the number box and label from the substring box alone; while the exclude box is
        /// unchecked, the substring box is disabled and so cannot be changed by the user.
        /// </summary>
        private void cbAppUserNameSubstrExcludeEnable_CheckedChanged(object sender, EventArgs e)
        {
            this.nudAppUserNameSubstrNbOfChars.Enabled = cbAppUserNameSubstrExcludeEnable.Checked;
            this.lblAppUserNameSubstrNbOfChars.Enabled = cbAppUserNameSubstrExcludeEnable.Checked;
        }

        /// <summary>
        /// Same as the application handler, for the Windows logon controls.
        /// </summary>
        private void cbWinUserNameSubstrExcludeEnable_CheckedChanged(object sender, EventArgs e)
        {
            this.nudWinUserNameSubstrNbOfChars.Enabled = cbWinUserNameSubstrExcludeEnable.Checked;
            this.lblWinUserNameSubstrNbOfChars.Enabled = cbWinUserNameSubstrExcludeEnable.Checked;
        }
        #region Substrings Utilities

        private string SubstringAddEscapeSequences(string substring)
        {
            // Twice the input length is the most the result can need, since every quote or
            // backslash becomes two characters.
            StringBuilder ms = new StringBuilder(substring.Length * 2);
            foreach (char c in substring)
            {
                // Only quotes and backslashes get a leading backslash, the two characters the
                // constructor's parser treats specially. For example a\b" becomes a\\b\".
                switch(c)
                {
                    case '"':
                        ms.Append("\\\"");
                        break;

                    case '\\':
                        ms.Append("\\\\");
                        break;

                    default:
                        ms.Append(c);
                        break;
                }
            }
            return (ms.ToString());
        }

        #endregion

    }
}
