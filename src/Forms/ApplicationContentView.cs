/*
 * A user control that shows a list of pages in two columns: each page's name and a description of
 * the window action worked out from its form type. The caller must set Pages before the control
 * loads, because the Load handler fills the list once from that value. Column clicks are passed on
 * to the list view's ColumnClicked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.Entities;

namespace Obrotro.PasswordManager.UI.Forms
{
	/// <summary>
	/// Lists the forms of an application together with their form types.
	/// </summary>
	internal class ApplicationContentView : Obrotro.PasswordManager.Admin.CommonUI.CustomUserControlBase
	{
		private System.Windows.Forms.ImageList imageList;
		private Obrotro.WinFormsControls.CmiStyleForms.Header3CollapsiblePanel panelForms;
		private Obrotro.PasswordManager.Admin.CommonControls.CustomListView listViewForms;
		private System.Windows.Forms.ColumnHeader columnHeaderName;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ColumnHeader columnHeaderFormType;
	
		/// <summary>
		/// Set through the write-only Pages property and read only when the control loads, so a
		/// value assigned after Load is never shown.
		/// </summary>
		private IPageList m_pages;

		public ApplicationContentView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		
			listViewForms.Sorting = SortOrder.Ascending;
			listViewForms.ColumnClick += new ColumnClickEventHandler(listViewForms_ColumnClick);
		}

		private void listViewForms_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			listViewForms.ColumnClicked(e);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are released only on explicit disposal, while base.Dispose runs in both
			// cases.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ApplicationContentView));
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.panelForms = new Obrotro.WinFormsControls.CmiStyleForms.Header3CollapsiblePanel();
			this.listViewForms = new Obrotro.PasswordManager.Admin.CommonControls.CustomListView();
			this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderFormType = new System.Windows.Forms.ColumnHeader();
			this.panelForms.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageList
			// 
			this.imageList.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageList.ImageSize")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// panelForms
			// 
			this.panelForms.AccessibleDescription = resources.GetString("panelForms.AccessibleDescription");
			this.panelForms.AccessibleName = resources.GetString("panelForms.AccessibleName");
			this.panelForms.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelForms.Anchor")));
			this.panelForms.AutoScroll = ((bool)(resources.GetObject("panelForms.AutoScroll")));
			this.panelForms.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelForms.AutoScrollMargin")));
			this.panelForms.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelForms.AutoScrollMinSize")));
			this.panelForms.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.panelForms.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelForms.BackgroundImage")));
			this.panelForms.CollapseExpandButtonVisible = true;
			this.panelForms.Controls.Add(this.listViewForms);
			this.panelForms.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelForms.Dock")));
			this.panelForms.Enabled = ((bool)(resources.GetObject("panelForms.Enabled")));
			this.panelForms.Font = ((System.Drawing.Font)(resources.GetObject("panelForms.Font")));
			this.panelForms.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelForms.ImeMode")));
			this.panelForms.LinkText = resources.GetString("panelForms.LinkText");
			this.panelForms.LinkToolTipText = resources.GetString("panelForms.LinkToolTipText");
			this.panelForms.LinkVisible = false;
			this.panelForms.Location = ((System.Drawing.Point)(resources.GetObject("panelForms.Location")));
			this.panelForms.Name = "panelForms";
			this.panelForms.PanelState = Salamander.Windows.Forms.PanelState.Open;
			this.panelForms.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelForms.RightToLeft")));
			this.panelForms.Size = ((System.Drawing.Size)(resources.GetObject("panelForms.Size")));
			this.panelForms.TabIndex = ((int)(resources.GetObject("panelForms.TabIndex")));
			this.panelForms.TitleText = resources.GetString("panelForms.TitleText");
			this.panelForms.ToolTip = null;
			this.panelForms.Visible = ((bool)(resources.GetObject("panelForms.Visible")));
			// 
			// listViewForms
			// 
			this.listViewForms.AccessibleDescription = resources.GetString("listViewForms.AccessibleDescription");
			this.listViewForms.AccessibleName = resources.GetString("listViewForms.AccessibleName");
			this.listViewForms.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("listViewForms.Alignment")));
			this.listViewForms.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listViewForms.Anchor")));
			this.listViewForms.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listViewForms.BackgroundImage")));
			this.listViewForms.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listViewForms.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							this.columnHeaderName,
																							this.columnHeaderFormType});
			this.listViewForms.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listViewForms.Dock")));
			this.listViewForms.Enabled = ((bool)(resources.GetObject("listViewForms.Enabled")));
			this.listViewForms.Font = ((System.Drawing.Font)(resources.GetObject("listViewForms.Font")));
			this.listViewForms.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listViewForms.ImeMode")));
			this.listViewForms.LabelWrap = ((bool)(resources.GetObject("listViewForms.LabelWrap")));
			this.listViewForms.Location = ((System.Drawing.Point)(resources.GetObject("listViewForms.Location")));
			this.listViewForms.Name = "listViewForms";
			this.listViewForms.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listViewForms.RightToLeft")));
			this.listViewForms.Size = ((System.Drawing.Size)(resources.GetObject("listViewForms.Size")));
			this.listViewForms.TabIndex = ((int)(resources.GetObject("listViewForms.TabIndex")));
			this.listViewForms.Text = resources.GetString("listViewForms.Text");
			this.listViewForms.View = System.Windows.Forms.View.Details;
			this.listViewForms.Visible = ((bool)(resources.GetObject("listViewForms.Visible")));
			// 
			// columnHeaderName
			// 
			this.columnHeaderName.Text = resources.GetString("columnHeaderName.Text");
			this.columnHeaderName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeaderName.TextAlign")));
			this.columnHeaderName.Width = ((int)(resources.GetObject("columnHeaderName.Width")));
			// 
			// columnHeaderFormType
			// 
			this.columnHeaderFormType.Text = resources.GetString("columnHeaderFormType.Text");
			this.columnHeaderFormType.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeaderFormType.TextAlign")));
			this.columnHeaderFormType.Width = ((int)(resources.GetObject("columnHeaderFormType.Width")));
			// 
			// ApplicationContentView
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.panelForms);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "ApplicationContentView";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.Load += new System.EventHandler(this.ViewContent_Load);
			this.panelForms.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void ViewContent_Load(object sender, System.EventArgs e)
		{
			// If Pages was never assigned, the list stays empty and no error is raised.
			if (m_pages != null)
			{
				foreach (IPage p in m_pages)
				{
					ListViewItem item = new ListViewItem(p.Name);
					Obrotro.PasswordManager.Admin.CommonUI.Utilities utility = new Obrotro.PasswordManager.Admin.CommonUI.Utilities();

					// The second column holds the enum description of the window action that
					// Utilities converts from the page.
					item.SubItems.Add(utility.GetEnumDescription(utility.ConvertFormTypeIntoWindowAction(p)));
					listViewForms.Items.Add(item);
				}
			}
		}
		#region Properties

		public IPageList Pages
		{
			set
			{
				m_pages = value;
			}
		}
		#endregion
	}
}
