/*
 * Edits the special-character rules of a password policy on one property-editor page: the
 * constructor loads PolicyData into three checkboxes, two numeric spinners and a text box, and
 * PageValidate writes them back. Before storing the character set, PageValidate checks it against
 * the active code page. It reports any ValidationException thrown by a policy setter and moves
 * focus to the control that caused it. ValidatePolicy runs the same checks against another
 * PolicyData by swapping the policy field and setting inValidatePolicy, then restores both. Enter
 * and Leave handlers show or clear quick help for the focused control, and the allow checkbox
 * enables or disables every dependent control.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Validations;

using Obrotro.CMI.CmiInterface;
using Obrotro.WinFormsControls.Forms;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;

namespace Obrotro.PasswordManager.UI.Forms.PolicyWizard
{
	internal class PasswordGenerationSpecialPage : Obrotro.CMI.CmiLib.CustomControls.PropertyEditor.PageBase
	{

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.CheckBox cbAllowSpecialChar;

    private System.Windows.Forms.CheckBox cbCanSpecialStartPwd;

    private System.Windows.Forms.CheckBox cbCanSpecialEndPwd;
    
    private System.Windows.Forms.Label lblMinSpecialCharRequired;
    private System.Windows.Forms.Label lblMaxSpecialCharAllowed;
	
    private System.Windows.Forms.TextBox tbSpecialChars;
    private System.Windows.Forms.Label lblSpecialChars;
  
	private PolicyData policy;
    
    private QuickHelp quickHelp;
    private NumberOnlyUpDown nudMinSpecialCharRequired;
    
	private NumberOnlyUpDown nudMaxSpecialCharAllowed;
    
	/// <summary>
	/// Chooses the navigation that ValidatePolicy passes to PageValidate: Next inside the wizard,
	/// Accept otherwise.
	/// </summary>
	private bool m_InWizard = false;


    /// <summary>
    /// True only while ValidatePolicy is running; it makes PageValidate return true after its own
    /// checks instead of calling base.PageValidate.
    /// </summary>
    bool inValidatePolicy = false;


		public PasswordGenerationSpecialPage(PolicyData data, bool IsFromWizard)
			: base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			ButtonHandler.CreateButtonGroup(new ButtonBase[]{cbAllowSpecialChar});
			ButtonHandler.CreateButtonGroup(new ButtonBase[]{cbCanSpecialStartPwd,cbCanSpecialEndPwd});

			policy = data;
			
			m_InWizard = IsFromWizard;

			string strQuickHelpAccessibleNameSuffix = LocalisedString.Load("PasswordManager_Caption_", "QuickHelpAccessibleSuffix");
			quickHelp.AccessibleNameSuffix = strQuickHelpAccessibleNameSuffix;
			quickHelp.BuildAccessibleName(this.cbAllowSpecialChar);
			quickHelp.BuildAccessibleName(this.cbCanSpecialStartPwd);
			quickHelp.BuildAccessibleName(this.cbCanSpecialEndPwd);
			quickHelp.BuildAccessibleName(this.tbSpecialChars);

			Utility.BuildAccessibleName(nudMinSpecialCharRequired, strQuickHelpAccessibleNameSuffix);
			Utility.BuildAccessibleName(nudMaxSpecialCharAllowed, strQuickHelpAccessibleNameSuffix);

			// The designer leaves this box checked, so CheckedChanged fires here only when the
			// policy disallows special characters, which disables the dependent controls at load.
			cbAllowSpecialChar.Checked      = policy.AllowSpecialChar;
            cbCanSpecialStartPwd.Checked    = policy.CanSpecialStartPwd;
			cbCanSpecialEndPwd.Checked      = policy.CanSpecialEndPwd;
			// The designer caps the min spinner at 128 and limits the max spinner to 1 through
			// 128, so the policy values loaded here are expected to fall in those ranges.
			nudMinSpecialCharRequired.Value = policy.MinSpecialCharRequired;
			nudMaxSpecialCharAllowed.Value  = policy.MaxSpecialCharAllowed;
			tbSpecialChars.Text             = policy.SpecialChars;
		}
		
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            ComponentResourceManager resources 
                = new ComponentResourceManager(typeof(PasswordGenerationSpecialPage));
            
			this.tbSpecialChars = new System.Windows.Forms.TextBox();
            this.lblSpecialChars = new System.Windows.Forms.Label();
            this.lblMinSpecialCharRequired = new System.Windows.Forms.Label();
            this.lblMaxSpecialCharAllowed = new System.Windows.Forms.Label();
            this.cbAllowSpecialChar = new System.Windows.Forms.CheckBox();
            this.cbCanSpecialStartPwd = new System.Windows.Forms.CheckBox();
            this.cbCanSpecialEndPwd = new System.Windows.Forms.CheckBox();
            this.quickHelp = new Obrotro.PasswordManager.Admin.CommonControls.QuickHelp();
            this.nudMinSpecialCharRequired = 
new Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown();
            this.nudMaxSpecialCharAllowed = 
new Obrotro.PasswordManager.Admin.CommonControls.NumberOnlyUpDown();
            ((System.ComponentModel.ISupportInitialize)
(this.nudMinSpecialCharRequired)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)
(this.nudMaxSpecialCharAllowed)).BeginInit();
            this.SuspendLayout();
			// 
			// tbSpecialChars
			// 
			resources.ApplyResources(this.tbSpecialChars, "tbSpecialChars");
			this.tbSpecialChars.Name = "tbSpecialChars";
			this.tbSpecialChars.Enter += new 
System.EventHandler(this.tbSpecialChars_Enter);
			this.tbSpecialChars.Leave += new 
System.EventHandler(this.tbSpecialChars_Leave);
			// 
			// lblSpecialChars
			// 
			resources.ApplyResources(this.lblSpecialChars, "lblSpecialChars");
			this.lblSpecialChars.Name = "lblSpecialChars";
			// 
			// lblMinSpecialCharRequired
			// 
			resources.ApplyResources(
this.lblMinSpecialCharRequired, "lblMinSpecialCharRequired");
			this.lblMinSpecialCharRequired.Name = "lblMinSpecialCharRequired";
			// 
			// lblMaxSpecialCharAllowed
			// 
			resources.ApplyResources(
this.lblMaxSpecialCharAllowed, "lblMaxSpecialCharAllowed");
			this.lblMaxSpecialCharAllowed.Name = "lblMaxSpecialCharAllowed";
			// 
			// cbAllowSpecialChar
			// 
			resources.ApplyResources(this.cbAllowSpecialChar, "cbAllowSpecialChar");
			this.cbAllowSpecialChar.Checked = true;
            this.cbAllowSpecialChar.CheckState = CheckState.Checked;
			this.cbAllowSpecialChar.Name = "cbAllowSpecialChar";
			this.cbAllowSpecialChar.Enter += new 
System.EventHandler(this.cbAllowSpecialChar_Enter);
			this.cbAllowSpecialChar.Leave += new 
System.EventHandler(this.cbAllowSpecialChar_Leave);
			this.cbAllowSpecialChar.CheckedChanged += new 
System.EventHandler(this.cbAllowSpecialChar_CheckedChanged);
			// 
			// cbCanSpecialStartPwd
			// 
			resources.ApplyResources(
this.cbCanSpecialStartPwd, "cbCanSpecialStartPwd");
			this.cbCanSpecialStartPwd.Checked = true;
            this.cbCanSpecialStartPwd.CheckState = CheckState.Checked;
			this.cbCanSpecialStartPwd.Name = "cbCanSpecialStartPwd";
			this.cbCanSpecialStartPwd.Enter += new 
System.EventHandler(this.cbCanSpecialStartPwd_Enter);
			this.cbCanSpecialStartPwd.Leave += new 
System.EventHandler(this.cbCanSpecialStartPwd_Leave);
			// 
			// cbCanSpecialEndPwd
			// 
			resources.ApplyResources(this.cbCanSpecialEndPwd, "cbCanSpecialEndPwd");
			this.cbCanSpecialEndPwd.Checked = true;
            this.cbCanSpecialEndPwd.CheckState = CheckState.Checked;
			this.cbCanSpecialEndPwd.Name = "cbCanSpecialEndPwd";
			this.cbCanSpecialEndPwd.Enter += new 
System.EventHandler(this.cbCanSpecialEndPwd_Enter);
			this.cbCanSpecialEndPwd.Leave += new 
System.EventHandler(this.cbCanSpecialEndPwd_Leave);
			// 
			// quickHelp
			// 
			this.quickHelp.AccessibleNameSuffix = "";
			resources.ApplyResources(this.quickHelp, "quickHelp");
			this.quickHelp.Name = "quickHelp";
			// 
			// nudMinSpecialCharRequired
			// 
			resources.ApplyResources(this.nudMinSpecialCharRequired, 
"nudMinSpecialCharRequired");
			this.nudMinSpecialCharRequired.Maximum = new System.Decimal(new int[] {
																					  128,
																					  0,
																					  0,
																					  0});
			this.nudMinSpecialCharRequired.Name = "nudMinSpecialCharRequired";
			this.nudMinSpecialCharRequired.Enter += new 
System.EventHandler(this.nudMinSpecialCharRequired_Enter);
			this.nudMinSpecialCharRequired.Leave += new 
System.EventHandler(this.nudMinSpecialCharRequired_Leave);
			// 
			// nudMaxSpecialCharAllowed
			// 
			resources.ApplyResources(this.nudMaxSpecialCharAllowed, 
"nudMaxSpecialCharAllowed");
			this.nudMaxSpecialCharAllowed.Maximum = 
new System.Decimal(new int[] {128, 0, 0, 0});
			this.nudMaxSpecialCharAllowed.Minimum = new System.Decimal(new int[] {
																					  1,
																					  0,
																					  0,
																					  0});
			this.nudMaxSpecialCharAllowed.Name = "nudMaxSpecialCharAllowed";
			this.nudMaxSpecialCharAllowed.Value = new System.Decimal(new int[] {
																				   1,
																				   0,
																				   0,
																				   0});
			this.nudMaxSpecialCharAllowed.Enter += new 
System.EventHandler(this.nudMaxSpecialCharAllowed_Enter);
			this.nudMaxSpecialCharAllowed.Leave += new 
System.EventHandler(this.nudMaxSpecialCharAllowed_Leave);
			// 
			// PasswordGenerationSpecialPage
			//
			Controls.Add(this.nudMaxSpecialCharAllowed);
			Controls.Add(this.nudMinSpecialCharRequired);
			Controls.Add(this.tbSpecialChars);
			Controls.Add(this.lblSpecialChars);
			Controls.Add(this.lblMinSpecialCharRequired);
			Controls.Add(this.lblMaxSpecialCharAllowed);
			Controls.Add(this.cbAllowSpecialChar);
			Controls.Add(this.cbCanSpecialStartPwd);
			Controls.Add(this.cbCanSpecialEndPwd);
			Controls.Add(this.quickHelp);
			Name = "PasswordGenerationSpecialPage";
			PagePriority = 300;
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)
(this.nudMinSpecialCharRequired)).EndInit();
			((System.ComponentModel.ISupportInitialize)
(this.nudMaxSpecialCharAllowed)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
            
		}
		public override bool PageValidate(EditorNavigation Navigation)
		{
			// On Cancel nothing is copied back and the policy keeps its earlier values.
			if (Navigation != EditorNavigation.Cancel)				
			{
				// Values are assigned to the policy one at a time, so a later check that returns
				// false leaves the earlier assignments in place.
				policy.AllowSpecialChar = cbAllowSpecialChar.Checked;
				if (policy.AllowSpecialChar)
				{
					policy.CanSpecialStartPwd = cbCanSpecialStartPwd.Checked;
					policy.CanSpecialEndPwd   = cbCanSpecialEndPwd.Checked;
					String additionalChars;
					String invalidChars;
					// Splits the text into characters that cannot be used, which block the page,
					// and characters that may not be available, which only need confirmation.
					Utility.ValidateStringForActiveCodePage(tbSpecialChars.Text,  out 
additionalChars, out invalidChars, true);
					if(invalidChars != "")
					{
						Display.Error("InvalidPasswordChars", invalidChars);
						return false;
					}
					else
					{
						if(additionalChars != "")
						{
							String warningTitle = Globals.LocalizedStrings.Load(
								"PasswordManager_WarningMessage_", "WarningTitle");
							String additionalCharsMessage = 
								Globals.LocalizedStrings.Load(
								"PasswordManager_WarningMessage_", "MightNotBeAvailableChars");
							additionalCharsMessage += additionalChars;
							// Any answer other than OK keeps the user on this page.
							if(CtxButton.OK != Display.GetConfirmCancel(
									warningTitle, additionalCharsMessage ))
							{
								return false;
							}
						}
					}
					try
					{
						// Min is stored before max so that the comparison below uses the new
						// minimum. The setter may throw, and the error key is built from the first
						// issue's Target followed by its Code.
						policy.MinSpecialCharRequired = (int)nudMinSpecialCharRequired.Value;
					}
					catch (ValidationException e)
					{
						IValidationIssue vi = e.FirstValidationIssue;
						Display.Error(vi.Target + vi.Code);
						nudMinSpecialCharRequired.Focus();
						return false;
					}
					try
					{
						policy.MaxSpecialCharAllowed  = (int)nudMaxSpecialCharAllowed.Value;
						// For example, min 3 and max 2 fail here, and focus moves to the max
						// spinner.
						if (policy.MaxSpecialCharAllowed < policy.MinSpecialCharRequired)
						{
							Display.Error("PolicyMaxSpecialCharAllowedLessThanMinSpecialCharRequired");
							nudMaxSpecialCharAllowed.Focus();
							return false;
						}
					}
					catch (ValidationException e)
					{
						IValidationIssue vi = e.FirstValidationIssue;
						Display.Error(vi.Target + vi.Code);
						nudMaxSpecialCharAllowed.Focus();
						return false;
					}
					try
					{
						policy.SpecialChars = tbSpecialChars.Text;
					}
					catch (ValidationException e)
					{
						IValidationIssue vi = e.FirstValidationIssue;
						Display.Error(vi.Target + vi.Code);
						tbSpecialChars.Focus();
						return false;
					}
				}
				else
				{
					// With special characters disallowed, the policy gets neutral values; a max of
					// 1 matches the max spinner's minimum.
					policy.CanSpecialStartPwd     = false;
					policy.CanSpecialEndPwd       = false;
					policy.MinSpecialCharRequired = 0;
					policy.MaxSpecialCharAllowed  = 1;
					policy.SpecialChars           = String.Empty;
				}
				}

			// The base check is skipped when this call comes from ValidatePolicy.
			if (inValidatePolicy==false)
				return base.PageValidate(Navigation);

			return true;
		}


        public bool ValidatePolicy(PolicyData policyToValidate)
        {
            // The page's own policy is saved so that PageValidate can run unchanged against the
            // policy passed in.
            PolicyData prevPolicy = this.policy;
            this.policy = policyToValidate;
            inValidatePolicy = true;
            
			try
			{
				// The initial Finish is always replaced by Next or Accept, depending on
				// m_InWizard.
				EditorNavigation Navigation = EditorNavigation.Finish;
				if (m_InWizard == true)
				{
					Navigation = EditorNavigation.Next;
				}
				else
				{
					Navigation = EditorNavigation.Accept;
				}
				return this.PageValidate(Navigation);

			}
			finally
			{
				// Runs even if PageValidate throws, so the page never keeps the foreign policy or
				// the flag.
				this.policy = prevPolicy;
				inValidatePolicy = false;
			}
        }


		/// <summary>
		/// Each Enter handler loads the control's help text into quickHelp, and the matching Leave
		/// handler blanks it again.
		/// </summary>
		private void cbAllowSpecialChar_Enter(object sender, System.EventArgs e)
		{
			quickHelp.Initialize(cbAllowSpecialChar, 
GetQuickHelpText("AllowSpecialCharDescription"));
		}

		private void cbAllowSpecialChar_Leave(object sender, 
System.EventArgs e)
		{
			quickHelp.Blank();
		}

		private void cbCanSpecialStartPwd_Enter(object sender, System.EventArgs e)
		{
			quickHelp.Initialize(cbCanSpecialStartPwd, 
GetQuickHelpText("CanSpecialStartPwdDescription"));
		}

		private void cbCanSpecialStartPwd_Leave(object sender, 
System.EventArgs e)
		{
			quickHelp.Blank();
		}

		private void cbCanSpecialEndPwd_Enter(object sender, System.EventArgs e)
		{
			quickHelp.Initialize(cbCanSpecialEndPwd, 
GetQuickHelpText("CanSpecialEndPwdDescription"));
		}

		private void cbCanSpecialEndPwd_Leave(object sender, 
System.EventArgs e)
		{
			quickHelp.Blank();
		}

		private void nudMinSpecialCharRequired_Enter(object sender, 
System.EventArgs e)
		{
			quickHelp.Initialize(nudMinSpecialCharRequired, 
GetQuickHelpText("MinSpecialCharRequiredDescription"));
		}

		private void nudMinSpecialCharRequired_Leave(object sender, 
System.EventArgs e)
		{
			quickHelp.Blank();
		}

		private void nudMaxSpecialCharAllowed_Enter(object sender, 
System.EventArgs e)
		{
			quickHelp.Initialize(nudMaxSpecialCharAllowed, 
GetQuickHelpText("MaxSpecialCharAllowedDescription"));
		}

		private void nudMaxSpecialCharAllowed_Leave(object sender, 
System.EventArgs e)
		{
			quickHelp.Blank();
		}

		private void tbSpecialChars_Enter(object sender, System.EventArgs e)
		{
			quickHelp.Initialize(tbSpecialChars, 
GetQuickHelpText("SpecialCharsDescription"));
		}

		private void tbSpecialChars_Leave(object sender, System.EventArgs e)
		{
			quickHelp.Blank();
		}
		/// <summary>
		/// Builds the resource key as "_PolicyData_" followed by the setting name, for example
		/// "_PolicyData_SpecialCharsDescription", and loads it from the PasswordManager strings.
		/// The initial empty value is always overwritten.
		/// </summary>
		private String GetQuickHelpText(String SettingName)
		{
			String quickHelpPrefix = "";
			
			quickHelpPrefix = LocalisedString.Load("PasswordManager", "_PolicyData_" + SettingName);
			return quickHelpPrefix;
		}

        /// <summary>
        /// Every dependent label, spinner, checkbox and the text box follow the allow checkbox's
        /// state, so disallowed settings cannot be edited.
        /// </summary>
        private void cbAllowSpecialChar_CheckedChanged(object sender, System.EventArgs e)
        {
		    nudMaxSpecialCharAllowed.Enabled        = cbAllowSpecialChar.Checked;
			nudMinSpecialCharRequired.Enabled       = cbAllowSpecialChar.Checked;
		    lblMaxSpecialCharAllowed.Enabled        = cbAllowSpecialChar.Checked;
		    lblMinSpecialCharRequired.Enabled       = cbAllowSpecialChar.Checked;
		    
		    cbCanSpecialStartPwd.Enabled            = cbAllowSpecialChar.Checked;
		    cbCanSpecialEndPwd.Enabled              = cbAllowSpecialChar.Checked;

		    lblSpecialChars.Enabled                 = cbAllowSpecialChar.Checked;
		    tbSpecialChars.Enabled                  = cbAllowSpecialChar.Checked;
        }
	}
}
