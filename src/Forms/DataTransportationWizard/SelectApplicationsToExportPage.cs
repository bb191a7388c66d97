/*
 * Lists all stored applications as checkable rows so the user can choose which ones the export
 * wizard writes out. The constructor builds a four-icon image list and starts a BackgroundWorker
 * that reads every application. The worker's completion handler fills the list with each row
 * checked, and it enables Next and the Select All and Clear All buttons when rows exist.
 * PageActivate and the ItemChecked handler keep Next enabled only while at least one row is
 * checked. On Next, PageValidate copies the checked rows' applications into the host
 * ExportApplicationsWizard's AppList, which the running page later serializes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.CommonControls.Helpers;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.UI.CmoTypes.Application;
using Obrotro.PasswordManager.UI.Localisation;

namespace Obrotro.PasswordManager.UI.Forms.DataTransportationWizard
{
    /// <summary>
    /// Control allowing user to select applications to export
    /// </summary>
    internal class SelectApplicationsToExportPage : PageBase
    {
        private System.ComponentModel.IContainer components;
        private CustomListView customListViewApps;
        private Button buttonSelectAll;
        private Button buttonClearAll;
        private ColumnHeader columnHeader1;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private Label label1;
        /// <summary>
        /// Its image order is fixed by the constructor and must match the ImageIndex values 0 to 3
        /// set in the completion handler.
        /// </summary>
        private ImageList iconImages = new ImageList();

        /// <summary>
        /// Initialises a new instance of the <see cref="SelectApplicationsToExportPage"/> class.
        /// </summary>
        public SelectApplicationsToExportPage()
            : base()
        {
            InitializeComponent();
            ButtonHandler.CreateButtonGroup(new ButtonBase[] { this.buttonSelectAll, this.buttonClearAll });

            // Set images
            iconImages.Images.Add(IconLibrary.GetSmallImage(ApplicationCmo.AppType.GetIconId(AppType.AccountLogon), false));
            iconImages.Images.Add(IconLibrary.GetSmallImage(ApplicationCmo.AppType.GetIconId(AppType.AccountChangePassword), false));
            iconImages.Images.Add(IconLibrary.GetSmallImage(ApplicationCmo.AppType.GetIconId(AppType.AccountRecoveryQuestion), false));
            iconImages.Images.Add(IconLibrary.GetSmallImage(ApplicationCmo.AppType.GetIconId(AppType.BreachCallBack), false));
            customListViewApps.SmallImageList = iconImages;

            // Populate List View 
            InitializeBackgoundWorker();
        }

        // BackgroundWorker for Loading data
        private void InitializeBackgoundWorker()
        {
            backgroundWorker1.DoWork += new DoWorkEventHandler(backgroundWorker1_DoWork);
            backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker1_RunWorkerCompleted);
            // The wait cursor stays until the completion handler's finally block restores the
            // default, whether loading succeeded or failed.
            customListViewApps.Cursor = Cursors.WaitCursor;
            // Loading starts from the constructor, so it may finish before or after the page is
            // first activated.
            backgroundWorker1.RunWorkerAsync();
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            IApplicationManager appMgr = new ApplicationManager();
            // Runs on the worker thread and touches no controls; the loaded list travels to the
            // completion handler through e.Result.
            e.Result = appMgr.ReadAllApplications(ValueData.StoreInfo,false);
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // A failure in DoWork arrives here as e.Error; after the error display no rows are
                // added, and the finally block still restores the cursor.
                if (e.Error != null)
                {
                    Helper.ProcessGeneralException(e.Error);
                    return;
                }
                IApplicationList appList = (IApplicationList)e.Result;
                // A null result is tolerated: no rows are added, and the empty-list branch below
                // then sets the no-items text.
                if (appList != null)
                {
                    this.customListViewApps.BeginUpdate();
                    foreach (IApplication app in appList)
                    {
                        ListViewItem item = new ListViewItem(app.Name);
                        item.Tag = app;
                        // Every application starts checked, so by default the export covers the
                        // whole list.
                        item.Checked = true;
                        // Each index matches the image order set in the constructor; a type
                        // outside these four keeps the default index of -1 and shows no icon.
                        if (app.Type == AppType.AccountLogon) item.ImageIndex = 0;
                        if (app.Type == AppType.AccountChangePassword) item.ImageIndex = 1;
                        if (app.Type == AppType.AccountRecoveryQuestion) item.ImageIndex = 2;
                        if (app.Type == AppType.BreachCallBack) item.ImageIndex = 3;
                        this.customListViewApps.Items.Add(item);
                    }
                    this.customListViewApps.EndUpdate();
                }

                // With rows present, Next and both bulk buttons are enabled; with none, the list
                // shows the localised no-items text instead.
                if (this.customListViewApps.Items.Count > 0)
                {
                    // The page may not be hosted yet (the worker starts in the constructor);
                    // PageActivate enables Next then.
                    if (this.HostDialog != null)
                        this.HostDialog.EnableButton(EditorButton.Next, true);
                    this.buttonClearAll.Enabled = this.buttonSelectAll.Enabled = true;
                }
                else
                {
                    this.customListViewApps.NoItemText = LocalisedString.Load("PasswordManager", "_NoItems");
                }
            }
            finally
            {
                this.customListViewApps.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// handles the page activation for SelectApplicationsToExportPage
        /// </summary>
        /// <param name="navigation">The navigation</param>
        public override void PageActivate(EditorNavigation navigation)
        {
            // Next is enabled on activation only if rows exist, which covers a load that finished
            // before the page had a host.
            this.HostDialog.EnableButton(EditorButton.Next, this.customListViewApps.Items.Count > 0);
            // ItemChecked is wired only here, so checks set while rows are added before the first
            // activation don't reach the handler.
            this.customListViewApps.ItemChecked += new ItemCheckedEventHandler(customListViewApps_ItemChecked);
            base.PageActivate(navigation);
        }

        /// <summary>
        /// Handles the Page Validation for SelectApplicationsToExportPage
        /// </summary>
        /// <param name="navigation">The navigation</param>
        /// <returns>True on successful page validation</returns>
        public override bool PageValidate(EditorNavigation navigation)
        {
            // Only forward navigation rebuilds the selection; Back and other moves leave the
            // wizard's AppList as it was.
            if (navigation == EditorNavigation.Next)
            {
                ExportApplicationsWizard wizard = (ExportApplicationsWizard)this.HostDialog;
                // A new list on each pass stops a second Next, after going Back, from adding the
                // same application twice.
                wizard.AppList = new ApplicationList();
                foreach (ListViewItem item in this.customListViewApps.Items)
                {
                    // Tag holds the IApplication stored when the row was created; checked rows are
                    // added in list order.
                    if (item.Checked) wizard.AppList.Add((IApplication)item.Tag);
                }
            }
            return base.PageValidate(navigation);
        }

        /// <summary>
        /// Handle select all button click event
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void buttonSelectAll_Click(object sender, EventArgs e)
        {
            UpdateCheckBox(true);
        }

        /// <summary>
        /// Once the page is active, each changed check fires ItemChecked, so Next is recomputed for
        /// every row changed.
        /// </summary>
        private void UpdateCheckBox(bool isChecked)
        {
            foreach (ListViewItem item in this.customListViewApps.Items)
            {
                item.Checked = isChecked;
            }
        }

        /// <summary>
        /// Handle clear all button click event
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void buttonClearAll_Click(object sender, EventArgs e)
        {
            UpdateCheckBox(false);
        }

        ///<summary>
        /// Handles the item checked event
        ///</summary>
        ///<param name="sender">Source of the event.</param>
        ///<param name="e">The <see cref="ItemCheckedEventArgs"/> instance containing the event data.</param>
        private void customListViewApps_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // The scan stops at the first checked row; with three rows and only the last one
            // checked, it reaches the third row and Next stays enabled; after Clear All no row is
            // checked and Next is disabled.
            bool enableButtons = false;
            foreach (ListViewItem item in this.customListViewApps.Items)
            {
                if (item.Checked)
                {
                    enableButtons = true;
                    break;
                }
            }
            if (this.HostDialog != null)
            {
                this.HostDialog.EnableButton(EditorButton.Next, enableButtons);
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// InitializeComponent: Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectApplicationsToExportPage));
            this.buttonSelectAll = new System.Windows.Forms.Button();
            this.buttonClearAll = new System.Windows.Forms.Button();
            this.customListViewApps = new Obrotro.PasswordManager.Admin.CommonControls.CustomListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonSelectAll
            // 
            resources.ApplyResources(this.buttonSelectAll, "buttonSelectAll");
            this.buttonSelectAll.Name = "buttonSelectAll";
            this.buttonSelectAll.UseVisualStyleBackColor = true;
            this.buttonSelectAll.Click += new System.EventHandler(this.buttonSelectAll_Click);
            // 
            // buttonClearAll
            // 
            resources.ApplyResources(this.buttonClearAll, "buttonClearAll");
            this.buttonClearAll.Name = "buttonClearAll";
            this.buttonClearAll.UseVisualStyleBackColor = true;
            this.buttonClearAll.Click += new System.EventHandler(this.buttonClearAll_Click);
            // 
            // customListViewApps
            // 
            this.customListViewApps.CheckBoxes = true;
            this.customListViewApps.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.customListViewApps.FullRowSelect = true;
            resources.ApplyResources(this.customListViewApps, "customListViewApps");
            this.customListViewApps.Name = "customListViewApps";
            this.customListViewApps.ShowLinkLabel = false;
            this.customListViewApps.ShowSortingStatus = true;
            this.customListViewApps.UseCompatibleStateImageBehavior = false;
            this.customListViewApps.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            //
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // SelectApplicationsToExportPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonClearAll);
            this.Controls.Add(this.buttonSelectAll);
            this.Controls.Add(this.customListViewApps);
            this.Name = "SelectApplicationsToExportPage";
            this.ParentSize = Obrotro.CMI.CmiInterface.EditorSize.Wide;
            this.ResumeLayout(false);

        }
        #endregion
    }
}
