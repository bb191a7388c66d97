/*
 * Modal dialog for editing a list of exclusion substrings, one per line of a multiline text box,
 * with toolbar buttons for cut, copy, paste, one-step undo and sorting. The caller fills the box
 * through MultiLines, may set SelectedSubstringIndex so that activation highlights that line, and
 * reads the edited lines back through Lines. The OK handler checks each line against length and
 * character rules whose limits come from PasswordGenerationExclusionPage. It selects the first
 * failing line, and sets DialogResult.OK only once the count and character warnings are passed or
 * accepted.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Obrotro.WinFormsControls.Forms;
using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.UI.Helpers;

namespace Obrotro.PasswordManager.UI.Forms.PolicyWizard
{
	public class EditExclusionListForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.TextBox tbExclusionList;
		private System.Windows.Forms.Label lblDirections;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList toolStripImageList;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton toolStripButtonCut;
		private System.Windows.Forms.ToolStripButton toolStripButtonCopy;
		private System.Windows.Forms.ToolStripButton toolStripButtonPaste;
		private System.Windows.Forms.ToolStripButton toolStripButtonUndo;
		private System.Windows.Forms.ToolStripButton toolStripButtonSortAsc;
		private System.Windows.Forms.ToolStripButton toolStripButtonSortDes;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		/// <summary>
		/// Zero-based index of the line to highlight when the form is activated; -1 means no line,
		/// and the caret then goes after the first line.
		/// </summary>
		private int selectedSubstringIndex = -1;

		public EditExclusionListForm()
		{
			InitializeComponent();

            ButtonHandler.CreateButtonGroup(new ButtonBase[] { buttonOK, buttonCancel });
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

		#region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditExclusionListForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.tbExclusionList = new System.Windows.Forms.TextBox();
            this.lblDirections = new System.Windows.Forms.Label();
            this.toolStripImageList = new System.Windows.Forms.ImageList(this.components);
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonCut = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCopy = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPaste = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonUndo = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSortAsc = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSortDes = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // tbExclusionList
            // 
            resources.ApplyResources(this.tbExclusionList, "tbExclusionList");
            this.tbExclusionList.Name = "tbExclusionList";
            // 
            // lblDirections
            // 
            resources.ApplyResources(this.lblDirections, "lblDirections");
            this.lblDirections.Name = "lblDirections";
            // 
            // toolStripImageList
            // 
            this.toolStripImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("toolStripImageList.ImageStream")));
            this.toolStripImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.toolStripImageList.Images.SetKeyName(0, "");
            this.toolStripImageList.Images.SetKeyName(1, "");
            this.toolStripImageList.Images.SetKeyName(2, "");
            this.toolStripImageList.Images.SetKeyName(3, "");
            this.toolStripImageList.Images.SetKeyName(4, "");
            this.toolStripImageList.Images.SetKeyName(5, "");
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageList = this.toolStripImageList;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonCut,
            this.toolStripButtonCopy,
            this.toolStripButtonPaste,
            this.toolStripSeparator1,
            this.toolStripButtonUndo,
            this.toolStripButtonSortAsc,
            this.toolStripButtonSortDes});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.TabStop = true;
            // 
            // toolStripButtonCut
            // 
            this.toolStripButtonCut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonCut, "toolStripButtonCut");
            this.toolStripButtonCut.Name = "toolStripButtonCut";
            this.toolStripButtonCut.Click += new System.EventHandler(this.toolStripButtonCut_Click);
            // 
            // toolStripButtonCopy
            // 
            this.toolStripButtonCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonCopy, "toolStripButtonCopy");
            this.toolStripButtonCopy.Name = "toolStripButtonCopy";
            this.toolStripButtonCopy.Click += new System.EventHandler(this.toolStripButtonCopy_Click);
            // 
            // toolStripButtonPaste
            // 
            this.toolStripButtonPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonPaste, "toolStripButtonPaste");
            this.toolStripButtonPaste.Name = "toolStripButtonPaste";
            this.toolStripButtonPaste.Click += new System.EventHandler(this.toolStripButtonPaste_Click);
            // 
            // toolStripButtonUndo
            // 
            this.toolStripButtonUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonUndo, "toolStripButtonUndo");
            this.toolStripButtonUndo.Name = "toolStripButtonUndo";
            this.toolStripButtonUndo.Click += new System.EventHandler(this.toolStripButtonUndo_Click);
            // 
            // toolStripButtonSortAsc
            // 
            this.toolStripButtonSortAsc.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonSortAsc, "toolStripButtonSortAsc");
            this.toolStripButtonSortAsc.Name = "toolStripButtonSortAsc";
            this.toolStripButtonSortAsc.Click += new System.EventHandler(this.toolStripButtonSortAsc_Click);
            // 
            // toolStripButtonSortDes
            // 
            this.toolStripButtonSortDes.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonSortDes, "toolStripButtonSortDes");
            this.toolStripButtonSortDes.Name = "toolStripButtonSortDes";
            this.toolStripButtonSortDes.Click += new System.EventHandler(this.toolStripButtonSortDes_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // EditExclusionListForm
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.lblDirections);
            this.Controls.Add(this.tbExclusionList);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "EditExclusionListForm";
            this.ShowInTaskbar = false;
            this.Activated += new System.EventHandler(this.EditExclusionListForm_Activated);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

		#region event handlers
		/// <summary>
		/// Checks the lines in one pass and stops at the first line that is too long or has
		/// characters reported by the per-line check. In those cases the dialog stays open, because
		/// buttonOK carries no DialogResult of its own.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			bool substringIsTooLong = false;
			bool substringHasInvalidChars = false;
			string badCharsInAllSubstrings = "";
			string badCharsInOneSubstring = "";
			// Collects only the first MaxNbOfSubstringsInExclList non-empty lines, joined without
			// separators, for the character warning at the end.
			StringBuilder nakedSubstrings = new StringBuilder(this.MaxCharInExclListSubstring * this.MaxNbOfSubstringsInExclList);
			string offendingString = "";
			int substringCount = 0;
			int selectionStart = 0;
			// Becomes true only when the line count is within the limit or the user agrees to go
			// past it; the length and character errors leave it false, so nothing closes the form.
			bool tooManyStringsDecisionMade = false;

			foreach (string substring in this.tbExclusionList.Lines)
			{
				// Empty lines are never counted or checked, but they still advance selectionStart
				// below.
				if (substring.Length > this.MaxCharInExclListSubstring)
				{
					substringIsTooLong = true;
					offendingString = substring;
					break;
				}
				else if (substring.Length > 0)
				{
					// only include non-empty substrings in exclusion list
					substringCount++;
					if (substringCount <= this.MaxNbOfSubstringsInExclList)
					{
						nakedSubstrings.Append(substring);
					}

					// this function does not really *remove* bad chars, it just tells what they are
					Utility.ValidateStringForActiveCodePage(substring, out badCharsInAllSubstrings, out badCharsInOneSubstring, true);
					// Only the per-line output blocks saving here; the combined output is
					// recomputed over the kept lines after the loop.
					if (badCharsInOneSubstring.Length > 0)
					{
						substringHasInvalidChars = true;
						offendingString = substring;
						break;
					}
				}

				// take into account each substring's length and a delimiter char for selecting the offending substring
				selectionStart += substring.Length;
				// Example: lines "ab" and "cdefghij" with a limit of 5 and a two-character
				// newline; the first line adds 2 + 2, so the second is selected from offset 4 for
				// 8 characters. Because break runs before these additions, selectionStart is the
				// offending line's own start.
				selectionStart += Environment.NewLine.Length;
			}

			if (substringIsTooLong)
			{
				StringBuilder errorMessage = new StringBuilder(256);
				errorMessage.AppendFormat(Obrotro.PasswordManager.Admin.CommonUI.Data.Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "SubstringTooLongErrorMsgBoxText"), offendingString, this.MaxCharInExclListSubstring);
				CtxMessageBox.Show(errorMessage.ToString(), Obrotro.PasswordManager.Admin.CommonUI.Data.Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "SubstringsExclusionListMsgBoxCaption"), CtxButton.OK, CtxButton.OK, MessageBoxIcon.Exclamation);
				this.tbExclusionList.Focus();
				this.tbExclusionList.Select(selectionStart, offendingString.Length);
				this.tbExclusionList.ScrollToCaret();
			}
			else if (substringHasInvalidChars)
			{
				StringBuilder errorMessage = new StringBuilder(256);
				errorMessage.AppendFormat(Obrotro.PasswordManager.Admin.CommonUI.Data.Globals.LocalizedStrings.Load("PasswordManager_ErrorMessage_", "InvalidPasswordChars"), badCharsInOneSubstring);
				CtxMessageBox.Show(errorMessage.ToString(), Obrotro.PasswordManager.Admin.CommonUI.Data.Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "SubstringsExclusionListMsgBoxCaption"), CtxButton.OK, CtxButton.OK, MessageBoxIcon.Exclamation);
				this.tbExclusionList.Focus();
				this.tbExclusionList.Select(selectionStart, offendingString.Length);
				this.tbExclusionList.ScrollToCaret();
			}
			else if (substringCount > this.MaxNbOfSubstringsInExclList)
			{
				StringBuilder errorMessage = new StringBuilder(256);
                // The same limit fills both format arguments of the localized text.
                errorMessage.AppendFormat(Obrotro.PasswordManager.Admin.CommonUI.Data.Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "TooManySubstringsErrorMsgBoxText"), this.MaxNbOfSubstringsInExclList, this.MaxNbOfSubstringsInExclList);
                CtxButton tooManyStringsChoice = CtxMessageBox.Show(errorMessage.ToString(),
                    Obrotro.PasswordManager.Admin.CommonUI.Data.Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "SubstringsExclusionListMsgBoxCaption"),
                    CtxButton.Yes | CtxButton.No, CtxButton.Yes,
                    MessageBoxIcon.Exclamation);
                // Yes is the default button. Lines past the limit stay in the box and in Lines;
                // only the final character check skips them. Answering No leaves the dialog open.
                if (tooManyStringsChoice == CtxButton.Yes)
                {
                    tooManyStringsDecisionMade = true;
                }
			}
            else
            {
                tooManyStringsDecisionMade = true;
            }

            if (tooManyStringsDecisionMade)
			{
				// Rechecks the kept lines as one string. A non-empty combined result only warns,
				// and the dialog closes with OK only if the user picks Yes, which is not the
				// default.
				Utility.ValidateStringForActiveCodePage(nakedSubstrings.ToString(), out badCharsInAllSubstrings, out badCharsInOneSubstring, true);
				if (badCharsInAllSubstrings.Length > 0)
				{
					StringBuilder warningMessage = new StringBuilder(256);
					warningMessage.Append(Obrotro.PasswordManager.Admin.CommonUI.Data.Globals.LocalizedStrings.Load("PasswordManager_WarningMessage_", "MightNotBeAvailableChars"));
					warningMessage.Append(badCharsInAllSubstrings);
                    CtxButton badCharsChoice = CtxMessageBox.Show(warningMessage.ToString(),
                        Obrotro.PasswordManager.Admin.CommonUI.Data.Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "SubstringsExclusionListMsgBoxCaption"),
                        CtxButton.Yes | CtxButton.No, CtxButton.No,
                        MessageBoxIcon.Exclamation);
					if (badCharsChoice == CtxButton.Yes)
					{
						this.DialogResult = DialogResult.OK;
					}
				}
				else
				{
					this.DialogResult = DialogResult.OK;
				}
			}
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Runs on every activation, not only the first. It finds the line at
		/// SelectedSubstringIndex by summing the lengths of the earlier lines plus one newline
		/// each. With index 2 and lines "a", "bc", "d", the start is 1+2 + 2+2 = 7, and one
		/// character is selected.
		/// </summary>
		private void EditExclusionListForm_Activated(object sender, System.EventArgs e)
		{
			string substring = "";
			int i = 0, selectionStart = 0;

			if (this.selectedSubstringIndex != -1)
			{
				foreach (string element in this.tbExclusionList.Lines)
				{
					substring = element;

					if (i == this.selectedSubstringIndex)
					{
						break;
					}
					i++;

					// take into account each substring's length and a delimiter char for selecting the offending substring
					selectionStart += element.Length;
					selectionStart += Environment.NewLine.Length;
				}
			}
			else if (this.tbExclusionList.Lines.Length > 0)
			{
				// With no index set, substring stays empty, so this only places the caret at the
				// end of the first line.
				selectionStart = this.tbExclusionList.Lines[0].Length;
			}

			this.tbExclusionList.Focus();
			this.tbExclusionList.Select(selectionStart, substring.Length);
			this.tbExclusionList.ScrollToCaret();
		}

		private void toolStripButtonCut_Click(object sender, System.EventArgs e)
		{
			if (this.tbExclusionList.SelectedText != "")
			{
				this.tbExclusionList.Cut();
			}
		}

		private void toolStripButtonCopy_Click(object sender, System.EventArgs e)
		{
			if (this.tbExclusionList.SelectionLength > 0)
			{
				this.tbExclusionList.Copy();
			}
		}

		private void toolStripButtonPaste_Click(object sender, System.EventArgs e)
		{
			// Pastes only when the clipboard holds text, so other clipboard formats are ignored.
			if (Clipboard.GetDataObject().GetDataPresent(DataFormats.Text))
			{
				this.tbExclusionList.Paste();
			}
		}

		private void toolStripButtonUndo_Click(object sender, System.EventArgs e)
		{
			if (this.tbExclusionList.CanUndo)
			{
				this.tbExclusionList.Undo();
				// Clearing the buffer right after undoing stops a second click from undoing the
				// undo, so the button reverts only the latest edit.
				this.tbExclusionList.ClearUndo();
			}
		}

		/// <summary>
		/// Sorts with the default string comparer, then drops empty lines; duplicates are kept.
		/// </summary>
		private void toolStripButtonSortAsc_Click(object sender, System.EventArgs e)
		{
			string[] substrings = this.tbExclusionList.Lines;
			Array.Sort(substrings);
			ArrayList substringList = new ArrayList(substrings.Length);
			foreach (string element in substrings)
			{
				if (element.Length > 0)
				{
					// remove empty lines
					substringList.Add(element);
				}
			}
			this.tbExclusionList.Lines = (string[])substringList.ToArray(typeof(string));
		}

		/// <summary>
		/// Same as the ascending sort, then reverses the filtered list, so empty lines are removed
		/// here too.
		/// </summary>
		private void toolStripButtonSortDes_Click(object sender, System.EventArgs e)
		{
			string[] substrings = this.tbExclusionList.Lines;
			Array.Sort(substrings);
			ArrayList substringList = new ArrayList(substrings.Length);
			foreach (string element in substrings)
			{
				if (element.Length > 0)
				{
					// remove empty lines
					substringList.Add(element);
				}
			}
			substringList.Reverse();
			this.tbExclusionList.Lines = (string[])substringList.ToArray(typeof(string));
		}
		#endregion

		#region properties
		/// <summary>
		/// Returns the box's lines as they stand, including empty and over-limit lines, whether or
		/// not OK was pressed.
		/// </summary>
		public string[] Lines
		{
			get
			{
				return this.tbExclusionList.Lines;
			}
		}

		/// <summary>
		/// Write-only; replaces the whole text, so separate entries must already be separated by
		/// newlines.
		/// </summary>
		public string MultiLines
		{
			set
			{
				this.tbExclusionList.Text = value;
			}
		}

		public int SelectedSubstringIndex
		{
			get
			{
				return this.selectedSubstringIndex;
			}

			set
			{
				this.selectedSubstringIndex = value;
			}
		}

		/// <summary>
		/// The limits are read from PasswordGenerationExclusionPage on each access, so this form
		/// and that page share one set of bounds.
		/// </summary>
		public int MinCharInExclListSubstring
		{
			get
			{
				return Obrotro.PasswordManager.UI.Forms.PolicyWizard.PasswordGenerationExclusionPage.MinCharInExclListSubstring;
			}
		}

		public int MaxCharInExclListSubstring
		{
			get
			{
				return Obrotro.PasswordManager.UI.Forms.PolicyWizard.PasswordGenerationExclusionPage.MaxCharInExclListSubstring;
			}
		}

		public int MaxNbOfSubstringsInExclList
		{
			get
			{
				return Obrotro.PasswordManager.UI.Forms.PolicyWizard.PasswordGenerationExclusionPage.MaxNbOfSubstringsInExclList;
			}
		}

		#endregion
	}
}
