/*
 * A user control that shows one policy row and a list of application rows in two collapsible list
 * views. Callers pass data through the write-only Policy, IsPasswordSharing and Applications
 * properties, which only store it in fields. The Load handler reads those fields and builds the
 * rows, so the properties must be set before the control first loads; later changes are not shown.
 * The constructor fills a shared image list whose insertion order gives the icon indices that Load
 * uses.
 */
#region

using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.UI.CmoTypes.Application;
using Obrotro.PasswordManager.UI.CmoTypes.Policy;
using Obrotro.PasswordManager.UI.Localisation;

using WFControl = Obrotro.WinFormsControls;

#endregion

namespace Obrotro.PasswordManager.UI.Forms
{
    /// <summary>
    ///   Shows a policy and the applications of an application group.
    /// </summary>
    internal class ApplicationGroupContentView : CustomUserControlBase
    {
        #region Globals

        #region default code

        private ImageList imageList;
        private CustomListView listViewPolicy;
        private Panel panelSeperator;
        private WFControl.CmiStyleForms.Header3CollapsiblePanel panelPolicy;
        private WFControl.CmiStyleForms.Header3CollapsiblePanel panelApplications;
        private CustomListView listViewApplications;
        private ColumnHeader columnHeaderPolicyName;
        private ColumnHeader columnHeaderPolicyDescription;
        private ColumnHeader columnHeaderApplicationsName;
        private ColumnHeader columnHeaderApplicationsDescription;
        private ColumnHeader columnHeaderApplicationsInitialCredentialSetup;
        private ColumnHeader columnHeaderPasswordSharing;

        #endregion

        #region private

        /// <summary>
        ///   Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// When null, Load adds no row to the policy list.
        /// </summary>
        private PolicyCmo m_policy;
        /// <summary>
        /// Shown in the policy row's third column as the localised True or False string.
        /// </summary>
        private bool m_passwordSharing;
        /// <summary>
        /// Keys are ApplicationCmo objects and values are boxed bools, which Load casts back; a
        /// non-bool value would throw InvalidCastException there.
        /// </summary>
        private HybridDictionary m_applications;

        #endregion

        #endregion Globals

        #region Construction

        public ApplicationGroupContentView()
        {

            // Must run first, because it creates imageList and both list views that the following
            // lines use.
            InitializeComponent();

            //Setup the list view images
            imageList.Images.Add(IconLibrary.GetSmallIcon(IconLibrary.IconId.Logoff, false)); // Policy

            // 3 Images for different application types
            imageList.Images.Add(IconLibrary.GetSmallIcon(IconLibrary.IconId.Windows, false));
            // The order of these Adds fixes the indices that Load assigns: 0 is the policy icon,
            // then 1 Windows, 2 Web and 3 Terminal. Reordering them changes the icon each row
            // gets.
            imageList.Images.Add(IconLibrary.GetSmallIcon(IconLibrary.IconId.Web, false));
            imageList.Images.Add(IconLibrary.GetSmallIcon(IconLibrary.IconId.Terminal, false));

            // Set default sorting and event for the list view including icons
            listViewPolicy.Sorting = SortOrder.Ascending;
            // Both lists start sorted ascending by item text, and header clicks are handed to
            // CustomListView.ColumnClicked.
            listViewPolicy.ColumnClick += new ColumnClickEventHandler(this.listViewPolicy_ColumnClick);
            listViewApplications.Sorting = SortOrder.Ascending;
            listViewApplications.ColumnClick += new ColumnClickEventHandler(this.listViewApplications_ColumnClick);


        }

        private void listViewPolicy_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            listViewPolicy.ColumnClicked(e);
        }

        private void listViewApplications_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            listViewApplications.ColumnClicked(e);
        }

        #endregion

        #region dispose

        /// <summary>
        ///   Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is null only if InitializeComponent never ran; the check avoids a
            // NullReferenceException in that case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion dispose

        #region Designer generated code

        /// <summary>
        ///   Required method for Designer support - do not modify
        ///   the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.
              ResourceManager(typeof(ApplicationGroupContentView));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.panelPolicy = new WFControl.CmiStyleForms.Header3CollapsiblePanel();
            this.listViewPolicy = new Obrotro.PasswordManager.Admin.CommonControls.CustomListView();
            this.columnHeaderPolicyName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderPolicyDescription = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderPasswordSharing = new System.Windows.Forms.ColumnHeader();
            this.panelSeperator = new System.Windows.Forms.Panel();
            this.panelApplications = new WFControl.CmiStyleForms.Header3CollapsiblePanel();
            this.listViewApplications = new Obrotro.PasswordManager.Admin.CommonControls.CustomListView();
            this.columnHeaderApplicationsName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderApplicationsDescription = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderApplicationsInitialCredentialSetup = new System.Windows.Forms.ColumnHeader();
            this.panelPolicy.SuspendLayout();
            this.panelApplications.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageList.ImageSize")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // panelPolicy
            // 
            this.panelPolicy.AccessibleDescription = resources.GetString("panelPolicy.AccessibleDescription");
            this.panelPolicy.AccessibleName = resources.GetString("panelPolicy.AccessibleName");
            this.panelPolicy.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelPolicy.Anchor")));
            this.panelPolicy.AutoScroll = ((bool)(resources.GetObject("panelPolicy.AutoScroll")));
            this.panelPolicy.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelPolicy.AutoScrollMargin")));
            this.panelPolicy.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelPolicy.AutoScrollMinSize")));
            this.panelPolicy.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.panelPolicy.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelPolicy.BackgroundImage")));
            this.panelPolicy.CollapseExpandButtonVisible = true;
            this.panelPolicy.Controls.Add(this.listViewPolicy);
            this.panelPolicy.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelPolicy.Dock")));
            this.panelPolicy.Enabled = ((bool)(resources.GetObject("panelPolicy.Enabled")));
            this.panelPolicy.Font = ((System.Drawing.Font)(resources.GetObject("panelPolicy.Font")));
            this.panelPolicy.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelPolicy.ImeMode")));
            this.panelPolicy.LinkText = resources.GetString("panelPolicy.LinkText");
            this.panelPolicy.LinkToolTipText = resources.GetString("panelPolicy.LinkToolTipText");
            this.panelPolicy.LinkVisible = false;
            this.panelPolicy.Location = ((System.Drawing.Point)(resources.GetObject("panelPolicy.Location")));
            this.panelPolicy.Name = "panelPolicy";
            this.panelPolicy.PanelState = Salamander.Windows.Forms.PanelState.Expanded;
            this.panelPolicy.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelPolicy.RightToLeft")));
            this.panelPolicy.Size = ((System.Drawing.Size)(resources.GetObject("panelPolicy.Size")));
            this.panelPolicy.TabIndex = ((int)(resources.GetObject("panelPolicy.TabIndex")));
            this.panelPolicy.TitleText = resources.GetString("panelPolicy.TitleText");
            this.panelPolicy.ToolTip = null;
            this.panelPolicy.Visible = ((bool)(resources.GetObject("panelPolicy.Visible")));
            // 
            // listViewPolicy
            // 
            this.listViewPolicy.AccessibleDescription = resources.GetString("listViewPolicy.AccessibleDescription");
            this.listViewPolicy.AccessibleName = resources.GetString("listViewPolicy.AccessibleName");
            this.listViewPolicy.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("listViewPolicy.Alignment")));
            this.listViewPolicy.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listViewPolicy.Anchor")));
            this.listViewPolicy.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listViewPolicy.BackgroundImage")));
            this.listViewPolicy.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listViewPolicy.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderPolicyName,
            this.columnHeaderPolicyDescription,
            this.columnHeaderPasswordSharing});
            this.listViewPolicy.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listViewPolicy.Dock")));
            this.listViewPolicy.Enabled = ((bool)(resources.GetObject("listViewPolicy.Enabled")));
            this.listViewPolicy.Font = ((System.Drawing.Font)(resources.GetObject("listViewPolicy.Font")));
            this.listViewPolicy.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listViewPolicy.ImeMode")));
            this.listViewPolicy.LabelWrap = ((bool)(resources.GetObject("listViewPolicy.LabelWrap")));
            this.listViewPolicy.Location = ((System.Drawing.Point)(resources.GetObject("listViewPolicy.Location")));
            this.listViewPolicy.Name = "listViewPolicy";
            this.listViewPolicy.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listViewPolicy.RightToLeft")));
            this.listViewPolicy.Size = ((System.Drawing.Size)(resources.GetObject("listViewPolicy.Size")));
            this.listViewPolicy.SmallImageList = this.imageList;
            this.listViewPolicy.TabIndex = ((int)(resources.GetObject("listViewPolicy.TabIndex")));
            this.listViewPolicy.Text = resources.GetString("listViewPolicy.Text");
            this.listViewPolicy.View = System.Windows.Forms.View.Details;
            this.listViewPolicy.Visible = ((bool)(resources.GetObject("listViewPolicy.Visible")));
            // 
            // columnHeaderPolicyName
            // 
            this.columnHeaderPolicyName.Text = resources.GetString("columnHeaderPolicyName.Text");
            this.columnHeaderPolicyName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeaderPolicyName.TextAlign")));
            this.columnHeaderPolicyName.Width = ((int)(resources.GetObject("columnHeaderPolicyName.Width")));
            // 
            // columnHeaderPolicyDescription
            // 
            this.columnHeaderPolicyDescription.Text = resources.GetString("columnHeaderPolicyDescription.Text");
            this.columnHeaderPolicyDescription.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeaderPolicyDescription.TextAlign")));
            this.columnHeaderPolicyDescription.Width = ((int)(resources.GetObject("columnHeaderPolicyDescription.Width")));
            // 
            // columnHeaderPasswordSharing
            // 
            this.columnHeaderPasswordSharing.Text = resources.GetString("columnHeaderPasswordSharing.Text");
            this.columnHeaderPasswordSharing.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeaderPasswordSharing.TextAlign")));
            this.columnHeaderPasswordSharing.Width = ((int)(resources.GetObject("columnHeaderPasswordSharing.Width")));
            // 
            // panelSeperator
            // 
            this.panelSeperator.AccessibleDescription = resources.GetString("panelSeperator.AccessibleDescription");
            this.panelSeperator.AccessibleName = resources.GetString("panelSeperator.AccessibleName");
            this.panelSeperator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelSeperator.Anchor")));
            this.panelSeperator.AutoScroll = ((bool)(resources.GetObject("panelSeperator.AutoScroll")));
            this.panelSeperator.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelSeperator.AutoScrollMargin")));
            this.panelSeperator.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelSeperator.AutoScrollMinSize")));
            this.panelSeperator.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.panelSeperator.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelSeperator.BackgroundImage")));
            this.panelSeperator.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelSeperator.Dock")));
            this.panelSeperator.Enabled = ((bool)(resources.GetObject("panelSeperator.Enabled")));
            this.panelSeperator.Font = ((System.Drawing.Font)(resources.GetObject("panelSeperator.Font")));
            this.panelSeperator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelSeperator.ImeMode")));
            this.panelSeperator.Location = ((System.Drawing.Point)(resources.GetObject("panelSeperator.Location")));
            this.panelSeperator.Name = "panelSeperator";
            this.panelSeperator.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelSeperator.RightToLeft")));
            this.panelSeperator.Size = ((System.Drawing.Size)(resources.GetObject("panelSeperator.Size")));
            this.panelSeperator.TabIndex = ((int)(resources.GetObject("panelSeperator.TabIndex")));
            this.panelSeperator.Text = resources.GetString("panelSeperator.Text");
            this.panelSeperator.Visible = ((bool)(resources.GetObject("panelSeperator.Visible")));
            // 
            // panelApplications
            // 
            this.panelApplications.AccessibleDescription = resources.GetString("panelApplications.AccessibleDescription");
            this.panelApplications.AccessibleName = resources.GetString("panelApplications.AccessibleName");
            this.panelApplications.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelApplications.Anchor")));
            this.panelApplications.AutoScroll = ((bool)(resources.GetObject("panelApplications.AutoScroll")));
            this.panelApplications.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelApplications.AutoScrollMargin")));
            this.panelApplications.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelApplications.AutoScrollMinSize")));
            this.panelApplications.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.panelApplications.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelApplications.BackgroundImage")));
            this.panelApplications.CollapseExpandButtonVisible = true;
            this.panelApplications.Controls.Add(this.listViewApplications);
            this.panelApplications.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelApplications.Dock")));
            this.panelApplications.Enabled = ((bool)(resources.GetObject("panelApplications.Enabled")));
            this.panelApplications.Font = ((System.Drawing.Font)(resources.GetObject("panelApplications.Font")));
            this.panelApplications.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelApplications.ImeMode")));
            this.panelApplications.LinkText = resources.GetString("panelApplications.LinkText");
            this.panelApplications.LinkToolTipText = resources.GetString("panelApplications.LinkToolTipText");
            this.panelApplications.LinkVisible = false;
            this.panelApplications.Location = ((System.Drawing.Point)(resources.GetObject("panelApplications.Location")));
            this.panelApplications.Name = "panelApplications";
            this.panelApplications.PanelState = Salamander.Windows.Forms.PanelState.Expanded;
            this.panelApplications.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelApplications.RightToLeft")));
            this.panelApplications.Size = ((System.Drawing.Size)(resources.GetObject("panelApplications.Size")));
            this.panelApplications.TabIndex = ((int)(resources.GetObject("panelApplications.TabIndex")));
            this.panelApplications.TitleText = resources.GetString("panelApplications.TitleText");
            this.panelApplications.ToolTip = null;
            this.panelApplications.Visible = ((bool)(resources.GetObject("panelApplications.Visible")));
            // 
            // listViewApplications
            // 
            this.listViewApplications.AccessibleDescription = resources.GetString("listViewApplications.AccessibleDescription");
            this.listViewApplications.AccessibleName = resources.GetString("listViewApplications.AccessibleName");
            this.listViewApplications.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("listViewApplications.Alignment")));
            this.listViewApplications.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listViewApplications.Anchor")));
            this.listViewApplications.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listViewApplications.BackgroundImage")));
            this.listViewApplications.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listViewApplications.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderApplicationsName,
            this.columnHeaderApplicationsDescription,
            this.columnHeaderApplicationsInitialCredentialSetup});
            this.listViewApplications.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listViewApplications.Dock")));
            this.listViewApplications.Enabled = ((bool)(resources.GetObject("listViewApplications.Enabled")));
            this.listViewApplications.Font = ((System.Drawing.Font)(resources.GetObject("listViewApplications.Font")));
            this.listViewApplications.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listViewApplications.ImeMode")));
            this.listViewApplications.LabelWrap = ((bool)(resources.GetObject("listViewApplications.LabelWrap")));
            this.listViewApplications.Location = ((System.Drawing.Point)(resources.GetObject("listViewApplications.Location")));
            this.listViewApplications.Name = "listViewApplications";
            this.listViewApplications.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listViewApplications.RightToLeft")));
            this.listViewApplications.Size = ((System.Drawing.Size)(resources.GetObject("listViewApplications.Size")));
            this.listViewApplications.SmallImageList = this.imageList;
            this.listViewApplications.TabIndex = ((int)(resources.GetObject("listViewApplications.TabIndex")));
            this.listViewApplications.Text = resources.GetString("listViewApplications.Text");
            this.listViewApplications.View = System.Windows.Forms.View.Details;
            this.listViewApplications.Visible = ((bool)(resources.GetObject("listViewApplications.Visible")));
            // 
            // columnHeaderApplicationsName
            // 
            this.columnHeaderApplicationsName.Text = resources.GetString("columnHeaderApplicationsName.Text");
            this.columnHeaderApplicationsName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeaderApplicationsName.TextAlign")));
            this.columnHeaderApplicationsName.Width = ((int)(resources.GetObject("columnHeaderApplicationsName.Width")));
            // 
            // columnHeaderApplicationsDescription
            // 
            this.columnHeaderApplicationsDescription.Text = resources.GetString("columnHeaderApplicationsDescription.Text");
            this.columnHeaderApplicationsDescription.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeaderApplicationsDescription.TextAlign")));
            this.columnHeaderApplicationsDescription.Width = ((int)(resources.GetObject("columnHeaderApplicationsDescription.Width")));
            // 
            // columnHeaderApplicationsInitialCredentialSetup
            // 
            this.columnHeaderApplicationsInitialCredentialSetup.Text = resources.GetString("columnHeaderApplicationsInitialCredentialSetup.Text");
            this.columnHeaderApplicationsInitialCredentialSetup.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeaderApplicationsInitialCredentialSetup.TextAlign")));
            this.columnHeaderApplicationsInitialCredentialSetup.Width = ((int)(resources.GetObject("columnHeaderApplicationsInitialCredentialSetup.Width")));
            // 
            // ApplicationGroupContentView
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.panelApplications);
            this.Controls.Add(this.panelSeperator);
            this.Controls.Add(this.panelPolicy);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "ApplicationGroupContentView";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.Load += new System.EventHandler(this.ApplicationGroupContentView_Load);
            this.panelPolicy.ResumeLayout(false);
            this.panelApplications.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion Designer generated code

        #region Listener

        /// <summary>
        /// Runs when the control first loads and builds rows from whatever the setters stored
        /// before then. Each list gets at most one pass, so there is no clearing of earlier items.
        /// </summary>
        private void ApplicationGroupContentView_Load(object sender, EventArgs e)
        {
            if (m_policy != null)
            {
                ListViewItem item = new ListViewItem(m_policy.Name);
                // Index 0 is the policy icon added first in the constructor.
                item.ImageIndex = 0;
                item.SubItems.Add(m_policy.LocalisedDescription);
                // Three columns in order: name, description, then the sharing flag as localised
                // True or False.
                if (m_passwordSharing)
                {
                    item.SubItems.Add(LocalisedString.Load("PasswordManager_Global_", "True"));
                }
                else
                {
                    item.SubItems.Add(LocalisedString.Load("PasswordManager_Global_", "False"));
                }
                listViewPolicy.Items.Add(item);
            }

            if (m_applications != null)
            {
                // HybridDictionary enumeration order is not kept, but the list's ascending sort
                // orders rows by name anyway.
                foreach (ApplicationCmo app in m_applications.Keys)
                {
                    ListViewItem item = new ListViewItem(app.Name);
                    // An IconId other than these three leaves ImageIndex at its default of -1, so
                    // that row has no icon.
                    if (app.IconId == IconLibrary.IconId.Windows)
                    {
                        item.ImageIndex = 1;
                    }
                    else if (app.IconId == IconLibrary.IconId.Web)
                    {
                        item.ImageIndex = 2;
                    }
                    else if (app.IconId == IconLibrary.IconId.Terminal)
                    {
                        item.ImageIndex = 3;
                    }
                    item.SubItems.Add(app.LocalisedDescription);
                    // Unboxes the value stored for this application; a null value throws here.
                    if ((bool)(m_applications[app]))
                    {
                        item.SubItems.Add(LocalisedString.Load("PasswordManager_Global_", "True"));
                    }
                    else
                    {
                        item.SubItems.Add(LocalisedString.Load("PasswordManager_Global_", "False"));
                    }
                    listViewApplications.Items.Add(item);
                }
            } 
        }

        #endregion

        #region Get Sets

        /// <summary>
        /// Write-only setters like this one only store the value; set it before the control loads.
        /// </summary>
        public PolicyCmo Policy
        {
            set
            {
                m_policy = value;
            }
        }

        public bool IsPasswordSharing
        {
            set
            {
                m_passwordSharing = value;
            }
        }

        public HybridDictionary Applications
        {
            set
            {
                m_applications = value;
            }
        }

        #endregion
    }
}
