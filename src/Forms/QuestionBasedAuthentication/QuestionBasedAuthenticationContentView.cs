/*
 * Shows the configured questions and question groups in a read-only list view that sits under a
 * collapsible panel. When the panel loads, it fetches the configuration through MSAuthLangHelper
 * and adds rows: questions first, then groups. Each question gets one row per language it carries.
 * Each group gets one row with its name and an empty language cell. Whenever the panel is resized,
 * the list view is resized to match the panel, less its header.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Obrotro.WinFormsControls;
using Obrotro.WinFormsControls.CmiStyleForms;

namespace Obrotro.PasswordManager.UI.Forms.QuestionBasedAuthentication
{
	/// <summary>
	/// QuestionBasedAuthenticationContentView - Displays the QBA configuration
	/// </summary>
	internal class QuestionBasedAuthenticationContentView : CustomUserControlBase
	{
		private System.Windows.Forms.ColumnHeader columnHeaderItem;
		private System.Windows.Forms.ColumnHeader columnHeaderLanguage;
		private System.Windows.Forms.ColumnHeader columnHeaderQuestion;
		private System.Windows.Forms.ListView listViewQuestions;
		private Header3CollapsiblePanel panelSecurityQuestions;
		private System.Windows.Forms.ColumnHeader columnHeaderQuestionInUse;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		#region Constructor
		public QuestionBasedAuthenticationContentView()
			: base()
		{
			InitializeComponent();
		}
		#endregion

		#region Dispose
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
		#endregion

		#region Windows Form Designer generated code
		// DESIGNER GENERATED CODE
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(QuestionBasedAuthenticationContentView));
			this.panelSecurityQuestions = new Obrotro.WinFormsControls.CmiStyleForms.Header3CollapsiblePanel();
			this.listViewQuestions = new System.Windows.Forms.ListView();
			this.columnHeaderItem = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderQuestion = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderLanguage = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderQuestionInUse = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// panelSecurityQuestions
			// 
			this.panelSecurityQuestions.AccessibleDescription = resources.GetString("panelSecurityQuestions.AccessibleDescription");
			this.panelSecurityQuestions.AccessibleName = resources.GetString("panelSecurityQuestions.AccessibleName");
			this.panelSecurityQuestions.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelSecurityQuestions.Anchor")));
			this.panelSecurityQuestions.AutoScroll = ((bool)(resources.GetObject("panelSecurityQuestions.AutoScroll")));
			this.panelSecurityQuestions.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelSecurityQuestions.AutoScrollMargin")));
			this.panelSecurityQuestions.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelSecurityQuestions.AutoScrollMinSize")));
			this.panelSecurityQuestions.BackColor = System.Drawing.SystemColors.Window;
			this.panelSecurityQuestions.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelSecurityQuestions.BackgroundImage")));
			this.panelSecurityQuestions.CollapseExpandButtonVisible = false;
			this.panelSecurityQuestions.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelSecurityQuestions.Dock")));
			this.panelSecurityQuestions.Enabled = ((bool)(resources.GetObject("panelSecurityQuestions.Enabled")));
			this.panelSecurityQuestions.Font = ((System.Drawing.Font)(resources.GetObject("panelSecurityQuestions.Font")));
			this.panelSecurityQuestions.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelSecurityQuestions.ImeMode")));
			this.panelSecurityQuestions.LinkText = resources.GetString("panelSecurityQuestions.LinkText");
			this.panelSecurityQuestions.LinkToolTipText = resources.GetString("panelSecurityQuestions.LinkToolTipText");
			this.panelSecurityQuestions.LinkVisible = false;
			this.panelSecurityQuestions.Location = ((System.Drawing.Point)(resources.GetObject("panelSecurityQuestions.Location")));
			this.panelSecurityQuestions.Name = "panelSecurityQuestions";
			this.panelSecurityQuestions.PanelState = Salamander.Windows.Forms.PanelState.Expanded;
			this.panelSecurityQuestions.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelSecurityQuestions.RightToLeft")));
			this.panelSecurityQuestions.Size = ((System.Drawing.Size)(resources.GetObject("panelSecurityQuestions.Size")));
			this.panelSecurityQuestions.TabIndex = ((int)(resources.GetObject("panelSecurityQuestions.TabIndex")));
			this.panelSecurityQuestions.TitleText = resources.GetString("panelSecurityQuestions.TitleText");
			this.panelSecurityQuestions.ToolTip = null;
			this.panelSecurityQuestions.Visible = ((bool)(resources.GetObject("panelSecurityQuestions.Visible")));
			this.panelSecurityQuestions.Resize += new System.EventHandler(this.panelIdentityQuestions_Resize);
			this.panelSecurityQuestions.Load += new System.EventHandler(this.panelIdentityQuestions_Load);
			// 
			// listViewQuestions
			// 
			this.listViewQuestions.AccessibleDescription = resources.GetString("listViewQuestions.AccessibleDescription");
			this.listViewQuestions.AccessibleName = resources.GetString("listViewQuestions.AccessibleName");
			this.listViewQuestions.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("listViewQuestions.Alignment")));
			this.listViewQuestions.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listViewQuestions.Anchor")));
			this.listViewQuestions.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listViewQuestions.BackgroundImage")));
			this.listViewQuestions.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listViewQuestions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							 this.columnHeaderItem,
																							 this.columnHeaderQuestion,
																							 this.columnHeaderLanguage,
																							 this.columnHeaderQuestionInUse});
			this.listViewQuestions.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listViewQuestions.Dock")));
			this.listViewQuestions.Enabled = ((bool)(resources.GetObject("listViewQuestions.Enabled")));
			this.listViewQuestions.Font = ((System.Drawing.Font)(resources.GetObject("listViewQuestions.Font")));
			this.listViewQuestions.FullRowSelect = true;
			this.listViewQuestions.GridLines = true;
			this.listViewQuestions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listViewQuestions.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listViewQuestions.ImeMode")));
			this.listViewQuestions.LabelWrap = ((bool)(resources.GetObject("listViewQuestions.LabelWrap")));
			this.listViewQuestions.Location = ((System.Drawing.Point)(resources.GetObject("listViewQuestions.Location")));
			this.listViewQuestions.Name = "listViewQuestions";
			this.listViewQuestions.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listViewQuestions.RightToLeft")));
			this.listViewQuestions.Size = ((System.Drawing.Size)(resources.GetObject("listViewQuestions.Size")));
			this.listViewQuestions.TabIndex = ((int)(resources.GetObject("listViewQuestions.TabIndex")));
			this.listViewQuestions.Text = resources.GetString("listViewQuestions.Text");
			this.listViewQuestions.View = System.Windows.Forms.View.Details;
			this.listViewQuestions.Visible = ((bool)(resources.GetObject("listViewQuestions.Visible")));
			// 
			// columnHeaderItem
			// 
			this.columnHeaderItem.Text = resources.GetString("columnHeaderItem.Text");
			this.columnHeaderItem.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeaderItem.TextAlign")));
			this.columnHeaderItem.Width = ((int)(resources.GetObject("columnHeaderItem.Width")));
			// 
			// columnHeaderQuestion
			// 
			this.columnHeaderQuestion.Text = resources.GetString("columnHeaderQuestion.Text");
			this.columnHeaderQuestion.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeaderQuestion.TextAlign")));
			this.columnHeaderQuestion.Width = ((int)(resources.GetObject("columnHeaderQuestion.Width")));
			// 
			// columnHeaderLanguage
			// 
			this.columnHeaderLanguage.Text = resources.GetString("columnHeaderLanguage.Text");
			this.columnHeaderLanguage.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeaderLanguage.TextAlign")));
			this.columnHeaderLanguage.Width = ((int)(resources.GetObject("columnHeaderLanguage.Width")));
			// 
			// columnHeaderQuestionInUse
			// 
			this.columnHeaderQuestionInUse.Text = resources.GetString("columnHeaderQuestionInUse.Text");
			this.columnHeaderQuestionInUse.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeaderQuestionInUse.TextAlign")));
			this.columnHeaderQuestionInUse.Width = ((int)(resources.GetObject("columnHeaderQuestionInUse.Width")));
			// 
			// QuestionBasedAuthenticationContentView
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.listViewQuestions);
			this.Controls.Add(this.panelSecurityQuestions);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "QuestionBasedAuthenticationContentView";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Private implementation to populate the identity question list
		/// </summary>
		private void panelIdentityQuestions_Load(object sender, EventArgs e)
		{
			Obrotro.PasswordManager.Admin.Entities.IQBA2Configuration qba2Config = Obrotro.PasswordManager.UI.Helpers.MSAuthLangHelper.GetQBA2Configuration();

			// If no configuration is returned, the list stays empty and no update lock is taken.
			if (qba2Config != null)
			{
				// itemNo counts entities, not rows. A question in two languages gives two rows,
				// both numbered 1, and the next question is numbered 2. Group numbering carries on
				// from the last question.
				int itemNo = 1;
				string[] itemList = null;
				listViewQuestions.BeginUpdate();

				foreach (Obrotro.PasswordManager.Admin.Entities.IQBA2Question question in qba2Config.Questions)
				{
					foreach (String languageId in question.GetLanguageIds())
					{
						itemList = new string[4];
						itemList[(int)Column.Item] = itemNo.ToString();
						itemList[(int)Column.Question] = question[languageId];
						itemList[(int)Column.Language] = Helpers.MSAuthLangHelper.FourDigitCodeToDispString(languageId);
						// Whether the questionnaire contains the question becomes "True" or
						// "False", and that text is the key passed with the global prefix to the
						// localised string lookup.
						itemList[(int)Column.InUse] = UI.Localisation.LocalisedString.Load("PasswordManager_Global_", qba2Config.Questionnaire.ContainsQuestionEntity(question).ToString());

						// Add listview item
						listViewQuestions.Items.Add(new ListViewItem(itemList));
					}
					itemNo++;
				}
				foreach (Obrotro.PasswordManager.Admin.Entities.IQBA2QuestionGroup questionGroup in qba2Config.QuestionGroups)
				{
					itemList = new string[4];
					itemList[(int)Column.Item] = itemNo.ToString();
					itemList[(int)Column.Question] = questionGroup.Name;
					itemList[(int)Column.Language] = string.Empty;
					itemList[(int)Column.InUse] = UI.Localisation.LocalisedString.Load("PasswordManager_Global_", qba2Config.Questionnaire.ContainsQuestionEntity(questionGroup).ToString());

					// Add listview item
					listViewQuestions.Items.Add(new ListViewItem(itemList));
					itemNo++;
				}
				listViewQuestions.EndUpdate();
			}
		}

		/// <summary>
		/// These values index the four-element row arrays, so they must keep the order of the
		/// headers added in InitializeComponent. MaxColumns equals that length and is never used as
		/// an index.
		/// </summary>
		private enum Column
		{
			Item = 0,
			Question = 1,
			Language = 2,
			InUse = 3,
			MaxColumns = 4,
		}

		private void panelIdentityQuestions_Resize(object sender, System.EventArgs e)
		{
			// Size is a struct, so changing this copy does not change the panel itself.
			System.Drawing.Size panelSize = this.panelSecurityQuestions.Size;
			// account for 'title' bar (a little extra for whitespace)
			panelSize.Height -= (this.panelSecurityQuestions.HeaderHeight + 2);
			this.listViewQuestions.Size = panelSize;
		}
	}
}
