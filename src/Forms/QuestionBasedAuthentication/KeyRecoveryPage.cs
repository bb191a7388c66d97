using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.ComponentModel;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib.CustomControls;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.WinFormsControls;
using Obrotro.WinFormsControls.CmiStyleForms;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.UI.Helpers;

namespace Obrotro.PasswordManager.UI.Forms.QuestionBasedAuthentication
{
	/// <summary>
	/// KeyRecoveryPage<br />
	/// Provides administrators two-way questions based authentication with a user-specific key 
	/// that is used for key recovery reasons.
	/// </summary>
	internal class KeyRecoveryPage : PageBase
	{
		private ComboBox cbLanguage;
		private Label lblInstruction;
		private Label lblLanguage;
		private ListView lvSecurityQuestions;
		private ColumnHeader chQuestion;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Label label1;
		/// <summary>
		/// private question based authentication configuration
		/// </summary>
		private Obrotro.PasswordManager.Admin.Entities.IQBA2Configuration _qba2Config;

		/// <summary>
		/// Designer controls must exist before anything else uses the page. The configuration is
		/// only stored here; PageActivate fills the list later.
		/// </summary>
		public KeyRecoveryPage(Obrotro.PasswordManager.Admin.Entities.IQBA2Configuration qba2Config)
		{
			InitializeComponent();

			QBA2Config = qba2Config;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Initialization
		// DESIGNER GENERATED CODE
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KeyRecoveryPage));
			this.lblInstruction = new System.Windows.Forms.Label();
			this.lvSecurityQuestions = new System.Windows.Forms.ListView();
			this.chQuestion = new System.Windows.Forms.ColumnHeader();
			this.cbLanguage = new System.Windows.Forms.ComboBox();
			this.lblLanguage = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblInstruction
			// 
			resources.ApplyResources(this.lblInstruction, "lblInstruction");
			this.lblInstruction.Name = "lblInstruction";
			// 
			// lvSecurityQuestions
			// 
			resources.ApplyResources(this.lvSecurityQuestions, "lvSecurityQuestions");
			this.lvSecurityQuestions.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.lvSecurityQuestions.CheckBoxes = true;
			this.lvSecurityQuestions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chQuestion});
			this.lvSecurityQuestions.FullRowSelect = true;
			this.lvSecurityQuestions.GridLines = true;
			this.lvSecurityQuestions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvSecurityQuestions.Name = "lvSecurityQuestions";
			this.lvSecurityQuestions.UseCompatibleStateImageBehavior = false;
			this.lvSecurityQuestions.View = System.Windows.Forms.View.Details;
			// 
			// chQuestion
			// 
			resources.ApplyResources(this.chQuestion, "chQuestion");
			// 
			// cbLanguage
			// 
			this.cbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cbLanguage, "cbLanguage");
			this.cbLanguage.Name = "cbLanguage";
			this.cbLanguage.SelectedIndexChanged += new System.EventHandler(this.cbLanguage_SelectedIndexChanged);
			// 
			// lblLanguage
			// 
			resources.ApplyResources(this.lblLanguage, "lblLanguage");
			this.lblLanguage.Name = "lblLanguage";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// KeyRecoveryPage
			// 
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lvSecurityQuestions);
			this.Controls.Add(this.lblLanguage);
			this.Controls.Add(this.cbLanguage);
			this.Controls.Add(this.lblInstruction);
			this.Name = "KeyRecoveryPage";
			this.ParentSize = Obrotro.CMI.CmiInterface.EditorSize.Retail;
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.KeyRecoveryPage_Load);
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// Relabels the existing rows instead of rebuilding them, so ticks not yet written back
		/// keep their state. Only question rows change; group rows keep their name. This also fires
		/// from PopulateLanguageComboBox during Load, when the list may still be empty.
		/// </summary>
		private void cbLanguage_SelectedIndexChanged(object sender, EventArgs e)
		{
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
			lvSecurityQuestions.BeginUpdate();

			foreach (ListViewItem item in lvSecurityQuestions.Items)
			{
				if (item.Tag is Obrotro.PasswordManager.Admin.Entities.IQBA2Question)
				{
					Obrotro.PasswordManager.Admin.Entities.IQBA2Question question = item.Tag as Obrotro.PasswordManager.Admin.Entities.IQBA2Question;
					string displayText;
					bool isMultilingual = false;

					string selectedLanguage = this.SelectedLanguageId;
					// Lookups use the four-digit code, while the fallback prefix shows the display
					// string.
					string defaultLanguage = Obrotro.PasswordManager.UI.Helpers.MSAuthLangHelper.DispStringToFourDigitCode(Obrotro.PasswordManager.UI.Helpers.MSAuthLangHelper.DefaultLanguage);

					// If question is in selected language, use it
					if (question.ContainsLanguage(selectedLanguage))
					{
						displayText = question[selectedLanguage];
						isMultilingual = true;
					}
						// Otherwise, if question is in default language, use it to represent the question
					else if (question.ContainsLanguage(defaultLanguage))
					{
						// Example: with French selected and a question held only in the default
						// language, the row reads "<default language display name> question text".
						displayText = string.Format("<{0}> {1}", Obrotro.PasswordManager.UI.Helpers.MSAuthLangHelper.DefaultLanguage, question[defaultLanguage]);
					}
						// Otherwise use the first available language in the question
					else
					{
						// Assumes every question holds at least one language; with an empty id
						// list, GetValue(0) throws.
						string languageId = question.GetLanguageIds().GetValue(0).ToString();
						displayText = string.Format("<{0}> {1}", Obrotro.PasswordManager.UI.Helpers.MSAuthLangHelper.FourDigitCodeToDispString(languageId), question[languageId]);
					}
					item.Text = displayText;


					// Rows are reused across language changes, so the colour is set both ways.
					// Otherwise a gray fallback row would stay gray after the selected language
					// gains text.
					if (isMultilingual == false)
					{
						item.ForeColor = Color.Gray;
					}
						// Otherwise, set the color of the item to black
					else
					{
						item.ForeColor = Color.Black;
					}
				}
			}

			lvSecurityQuestions.EndUpdate();
			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}

		#region PageActivate
		/// <summary>
		/// Called when the page is being displayed.  Refreshes the content.
		/// </summary>
		/// <param name="nav"></param>
		public override void PageActivate(EditorNavigation nav)
		{
			// Unhighlight the selection.
			this.lvSecurityQuestions.SelectedItems.Clear();

			// Populate the question list
			PopulateSecurityQuestions(this.SelectedLanguage);

			// Activate the base class
			base.PageActivate(nav);
		}
		#endregion

		#region PageValidate
		/// <summary>
		/// Validate the controls on the page
		/// </summary>
		/// <param name="navigation">The navigation trigger that caused the page deactivate</param>
		/// <returns>True if the page was validated</returns>
		public override bool PageValidate(EditorNavigation navigation)
		{
			// Do not validate if user cancels, otherwise the version won't get updated if
			// user cancels the edit with no change; this will prevent the UI from reloading
			// the objects.
			if (navigation != EditorNavigation.Cancel)
			{
				// IsChanged is set only when at least one tick differs from the model, so
				// confirming an untouched page does not mark the configuration changed.
				bool changed = false;

				foreach (ListViewItem item in this.lvSecurityQuestions.Items)
				{
					// Question rows and group rows both carry an IQBA2SimpleQuestionGroup in Tag,
					// so this handles both kinds.
					Obrotro.PasswordManager.Admin.Entities.IQBA2SimpleQuestionGroup question = item.Tag as Obrotro.PasswordManager.Admin.Entities.IQBA2SimpleQuestionGroup;

					if (question != null)
					{
						if (question.UseForKeyRecovery != item.Checked)
							changed = true;

						question.UseForKeyRecovery = item.Checked;
					}
				}

				if (changed)
					QBA2Config.IsChanged = true;
			}

			return base.PageValidate(navigation);
		}
		#endregion

		/// <summary>
		/// Handler for loading of the page
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void KeyRecoveryPage_Load(object sender, EventArgs e)
		{
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			PopulateLanguageComboBox(Obrotro.PasswordManager.UI.Helpers.MSAuthLangHelper.DefaultLanguage);

			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Populates the language combo box with available languages
		/// </summary>
		private void PopulateLanguageComboBox(string language)
		{
			System.Collections.Specialized.StringCollection allLanguages = Obrotro.PasswordManager.UI.Helpers.MSAuthLangHelper.AvailableLanguages;
			string[] languages = new string[allLanguages.Count];
			allLanguages.CopyTo(languages, 0);

			cbLanguage.Items.Clear();
			cbLanguage.Items.AddRange(languages);

			// Select the given language
			for (int i = 0; i < cbLanguage.Items.Count; i++)
			{
				// The comparison is exact and case-sensitive. With no match nothing is selected,
				// and SelectedLanguage then throws.
				if ((String)cbLanguage.Items[i] == language)
				{
					// Setting SelectedIndex raises SelectedIndexChanged, which relabels the
					// current rows.
					cbLanguage.SelectedIndex = i;
					return;
				}
			}
		}

		/// <summary>
		/// Private implementation to populate the identity question list
		/// </summary>
		private void PopulateSecurityQuestions(string language)
		{
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
			lvSecurityQuestions.BeginUpdate();
			// Retrieve the currently selected index
			int selectedIndex = -1;
			if (lvSecurityQuestions.SelectedItems.Count > 0)
			{
				// The selection is restored by position, not by entity. PageActivate clears the
				// selection before calling, so from there this stays -1.
				selectedIndex = lvSecurityQuestions.SelectedIndices[0];
			}

			// Clear the list prior to filling it up
			this.lvSecurityQuestions.Items.Clear();

			// Iterate through the Security Question List
			foreach (Obrotro.PasswordManager.Admin.Entities.IQBA2SimpleQuestionGroup seq in this.QBA2Config.Questionnaire)
			{
				// Entries that are neither a question nor a group get no row.
				if (seq is Obrotro.PasswordManager.Admin.Entities.IQBA2Question)
				{
					Obrotro.PasswordManager.Admin.Entities.IQBA2Question securityQuestion = seq as Obrotro.PasswordManager.Admin.Entities.IQBA2Question;
					string displayText;
					bool isMultilingual = false;

					string selectedLanguageId = Obrotro.PasswordManager.UI.Helpers.MSAuthLangHelper.DispStringToFourDigitCode(language);
					string defaultLanguageId = Obrotro.PasswordManager.UI.Helpers.MSAuthLangHelper.DispStringToFourDigitCode(Obrotro.PasswordManager.UI.Helpers.MSAuthLangHelper.DefaultLanguage);

					// If question is in selected language, use it
					if (securityQuestion.ContainsLanguage(selectedLanguageId))
					{
						displayText = securityQuestion[selectedLanguageId];
						isMultilingual = true;
					}

						// Otherwise, if question is in default language, use it to represent the question
					else if (securityQuestion.ContainsLanguage(defaultLanguageId))
					{
						displayText = string.Format("<{0}> {1}", Obrotro.PasswordManager.UI.Helpers.MSAuthLangHelper.DefaultLanguage, securityQuestion[defaultLanguageId]);
					}
						// Otherwise use the first available language in the question
					else
					{
						string languageId = securityQuestion.GetLanguageIds().GetValue(0).ToString();
						displayText = string.Format("<{0}> {1}", Obrotro.PasswordManager.UI.Helpers.MSAuthLangHelper.FourDigitCodeToDispString(languageId), securityQuestion[languageId]);
					}

					// Create the listview item for the question
					ListViewItem item = new ListViewItem(displayText);

					if (isMultilingual == false)
					{
						item.ForeColor = Color.Gray;
					}

					// Ticks are reloaded from the model, replacing any that PageValidate has not
					// yet written back.
					item.Checked = securityQuestion.UseForKeyRecovery;
					// PageValidate and the language handler reach the entity only through Tag.
					item.Tag = seq;
					lvSecurityQuestions.Items.Add(item);
				}
				else if (seq is Obrotro.PasswordManager.Admin.Entities.IQBA2QuestionGroup)
				{
					// Create the basequestion listview item for the question group
					Obrotro.PasswordManager.Admin.Entities.IQBA2QuestionGroup securityQuestionGroup = seq as Obrotro.PasswordManager.Admin.Entities.IQBA2QuestionGroup;
					// Group rows show the group name in every language and are never grayed.
					ListViewItem item = new ListViewItem(securityQuestionGroup.Name);
					item.Checked = securityQuestionGroup.UseForKeyRecovery;
					item.Tag = seq;
					lvSecurityQuestions.Items.Add(item);
				}
			}

			// Reselect the previously selected item
			if (selectedIndex >= 0)
			{
				// Valid only while the list still has at least selectedIndex + 1 rows.
				lvSecurityQuestions.Items[selectedIndex].Selected = true;
			}

			// Release lock and resume painting
			lvSecurityQuestions.EndUpdate();

			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}


		/// <summary>
		/// Gets the selected language
		/// </summary>
		public string SelectedLanguage
		{
			get
			{
				// SelectedItem is null until a language is selected, for example when
				// DefaultLanguage is not in AvailableLanguages. ToString then throws, which breaks
				// PageActivate.
				return cbLanguage.SelectedItem.ToString();
			}
		}

		/// <summary>
		/// Gets the ID for the selected language
		/// </summary>
		public string SelectedLanguageId
		{
			get
			{
				return Obrotro.PasswordManager.UI.Helpers.MSAuthLangHelper.DispStringToFourDigitCode(this.SelectedLanguage);
			}
		}

		/// <summary>
		/// Gets the question based authentication configuration
		/// </summary>
		public IQBA2Configuration QBA2Config
		{
			get { return _qba2Config; }
			set { _qba2Config = value; }
		}
	}
}
