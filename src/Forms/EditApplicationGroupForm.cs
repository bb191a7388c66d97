/*
 * Provides a modal dialog that creates or updates an application group: its name, description,
 * policy, password-sharing flag and member applications. Applications move between an available
 * list and a selected list, and a checkbox on each selected item carries its bulk-add flag. The
 * constructor picks Create or Update mode from whether group data is passed in. Whether a
 * deployment path is given decides what OK does: with a path the group is saved directly; without
 * one, the name is only checked against AppGroupNamesInUsed. Load reads AllAvailableApplications
 * and, in Update mode, AllApplications, so callers set these before showing the form. On OK, the
 * Closing handler writes the fields into AppGroupData and cancels the close on the first failure.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.ComponentModel;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.UI.Properties;
using Obrotro.PasswordManager.Admin.Utilities.Validations;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;

namespace Obrotro.PasswordManager.UI.Forms
{
    #region Definition

    /// <summary>
    /// Summary description for EditApplicationGroupForm.
    /// </summary>
    internal class EditApplicationGroupForm : Form
    {
        private CheckBox checkBoxIsPolicyShared;
        private Label labelPolicy;
        private TextBox textBoxDescription;
        private Label labelDescription;
        private TextBox textBoxName;
        private Label labelName;
        private ListView listViewAvailableApplications;
        private ColumnHeader columnHeader1;
        private ListView listViewSelectedApplications;
        private ColumnHeader columnHeader2;
        private Button buttonRemove;
        private Label labelSeperator;
        private Button buttonOK;
        private Button buttonCancel;
        private ComboBox comboBoxPolicy;
        private IContainer components;
        private Label labelChooseApplications;
        private Label labelEnableBulkAdd;
        private Button buttonUncheckAll;
        private Button buttonCheckAll;
        /// <summary>
        /// Maps policy display names, which become the combo box items, to policy guids. Load fills
        /// it from PolicyData.AllPolicyEntities.
        /// </summary>
        private NameValueCollection allPolicies;
        /// <summary>
        /// Maps display names to values for the left-hand list. Each value becomes an item's Tag
        /// and is later read back as that application's guid.
        /// </summary>
        private NameValueCollection allAvailableApplications;
        /// <summary>
        /// Maps display names to guids for every application. Load uses it only in Update mode, to
        /// turn the group's stored guids back into display names.
        /// </summary>
        private NameValueCollection allApplications;
        private IAppGroupApplicationList selectedApplications;
        /// <summary>
        /// Holds the chosen policy guid. Create mode starts it at the default policy guid, and
        /// Update mode replaces it with the group's own guid on Load. After that it follows the
        /// combo box.
        /// </summary>
        private string selectedPolicy;
        /// <summary>
        /// When this is non-null, OK saves the group through the data object. When it is null, OK
        /// runs only the duplicate-name check against AppGroupNamesInUsed.
        /// </summary>
        private string deploymentPath;
        private UI.DataObject.ApplicationGroupAction actionMode;
        private UI.DataObject.AppGroupData data;
        /// <summary>
        /// The OK check compares these entries against Name.ToUpper(), so they match only when
        /// stored in upper case. The collection starts empty, which lets every name pass.
        /// </summary>
        private System.Collections.Specialized.StringCollection namesInUsed = new StringCollection();
        private ImageList imageList1;
        private Button buttonAdd;
        /// <summary>
        /// Set only when existing data arrives without a deployment path. It keeps the name
        /// editable in Update mode and makes Closing validate the name as it does for Create.
        /// </summary>
        private bool editAppGrpInWizard;
        private ToolTip toolTip1;
        private Panel panelButtonGroup1;
        private Panel panel1;
        private Panel panel2;
        private IDeployment parentDeployment;

        #region Constructors

        public EditApplicationGroupForm(
            string deploymentPath, 
            UI.DataObject.AppGroupData appGroupData,
            IDeployment parentDeployment)
        {
            InitializeComponent();

            ButtonHandler.CreateButtonGroup(new ButtonBase[] {
                                            this.buttonAdd,
                                            this.buttonRemove});

            // Set the images for the 'Add'/'Remove' buttons
            this.imageList1.Images.Add(Resources.ARROW_RIGHT);
            // Index 0 is the right arrow and index 1 the left arrow. The ImageIndex values set
            // below for Add and Remove depend on this order.
            this.imageList1.Images.Add(Resources.ARROW_LEFT);

            this.buttonAdd.ImageList = this.imageList1;
            this.buttonAdd.ImageIndex = 0;

            this.buttonRemove.ImageList = this.imageList1;
            this.buttonRemove.ImageIndex = 1;

            // Resize the ListView type controls
            this.columnHeader1.Width = -2;
            // A width of -2 asks the ListView to size each column to its header text.
            // ResizeColumnHeaders later widens the columns to fit their items.
            this.columnHeader2.Width = -2;
            this.parentDeployment = parentDeployment;

            // With a deployment path, supplied data means Update. Without supplied data, fresh
            // AppGroupData tied to that path and deployment is created for Create mode.
            if (! (deploymentPath is null))
            {
                this.deploymentPath = deploymentPath;

                if (! (appGroupData is null))
                {
                    this.data = appGroupData;

                    // The ApplicationGroupMode setter also sets the title and the name field's
                    // read-only state, and in Create mode it sets the default policy.
                    this.ApplicationGroupMode = UI.DataObject.ApplicationGroupAction.Update;
                }
                else
                {
                    this.data = new UI.DataObject.AppGroupData(null, null, deploymentPath, parentDeployment);

                    this.ApplicationGroupMode = UI.DataObject.ApplicationGroupAction.Create;
                }
            }
            else  // for edit application group in wizard
            {
                if (!(appGroupData is null))
                {
                    this.data = appGroupData;
                    // This flag must be set before the mode below, because the Update setter reads
                    // it to decide whether the name stays editable.
                    this.editAppGrpInWizard = true;

                    this.ApplicationGroupMode = UI.DataObject.ApplicationGroupAction.Update;
                }
                else
                {
                    // deploymentPath is null on this branch, so the new data object receives a
                    // null path.
                    this.data = new UI.DataObject.AppGroupData(null, null, deploymentPath, parentDeployment);

                    this.ApplicationGroupMode = UI.DataObject.ApplicationGroupAction.Create;
                }
            }
        }
        #endregion

        #region Clean up

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditApplicationGroupForm));
            this.buttonRemove = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.listViewAvailableApplications = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.labelChooseApplications = new System.Windows.Forms.Label();
            this.checkBoxIsPolicyShared = new System.Windows.Forms.CheckBox();
            this.labelPolicy = new System.Windows.Forms.Label();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.labelDescription = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelName = new System.Windows.Forms.Label();
            this.listViewSelectedApplications = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.labelSeperator = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.comboBoxPolicy = new System.Windows.Forms.ComboBox();
            this.labelEnableBulkAdd = new System.Windows.Forms.Label();
            this.buttonUncheckAll = new System.Windows.Forms.Button();
            this.buttonCheckAll = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelButtonGroup1 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panelButtonGroup1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonRemove
            // 
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.BackColor = System.Drawing.SystemColors.ControlLight;
            this.buttonRemove.Name = "buttonRemove";
            this.toolTip1.SetToolTip(this.buttonRemove, resources.GetString("buttonRemove.ToolTip"));
            this.buttonRemove.UseVisualStyleBackColor = false;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageList1, "imageList1");
            this.imageList1.TransparentColor = System.Drawing.Color.White;
            // 
            // listViewAvailableApplications
            // 
            this.listViewAvailableApplications.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listViewAvailableApplications.HideSelection = false;
            resources.ApplyResources(this.listViewAvailableApplications, "listViewAvailableApplications");
            this.listViewAvailableApplications.Name = "listViewAvailableApplications";
            this.listViewAvailableApplications.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewAvailableApplications.UseCompatibleStateImageBehavior = false;
            this.listViewAvailableApplications.View = System.Windows.Forms.View.Details;
            this.listViewAvailableApplications.SelectedIndexChanged += new System.EventHandler(this.listViewAvailableApplications_SelectedIndexChanged);
            this.listViewAvailableApplications.DoubleClick += new System.EventHandler(this.listViewAvailableApplications_DoubleClick);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // labelChooseApplications
            // 
            resources.ApplyResources(this.labelChooseApplications, "labelChooseApplications");
            this.labelChooseApplications.Name = "labelChooseApplications";
            // 
            // checkBoxIsPolicyShared
            // 
            resources.ApplyResources(this.checkBoxIsPolicyShared, "checkBoxIsPolicyShared");
            this.checkBoxIsPolicyShared.Name = "checkBoxIsPolicyShared";
            // 
            // labelPolicy
            // 
            resources.ApplyResources(this.labelPolicy, "labelPolicy");
            this.labelPolicy.Name = "labelPolicy";
            // 
            // textBoxDescription
            // 
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.textBoxDescription.Name = "textBoxDescription";
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // listViewSelectedApplications
            // 
            this.listViewSelectedApplications.CheckBoxes = true;
            this.listViewSelectedApplications.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
            this.listViewSelectedApplications.HideSelection = false;
            resources.ApplyResources(this.listViewSelectedApplications, "listViewSelectedApplications");
            this.listViewSelectedApplications.Name = "listViewSelectedApplications";
            this.listViewSelectedApplications.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewSelectedApplications.UseCompatibleStateImageBehavior = false;
            this.listViewSelectedApplications.View = System.Windows.Forms.View.Details;
            this.listViewSelectedApplications.SelectedIndexChanged += new System.EventHandler(this.listViewSelectedApplications_SelectedIndexChanged);
            this.listViewSelectedApplications.DoubleClick += new System.EventHandler(this.listViewSelectedApplications_DoubleClick);
            this.listViewSelectedApplications.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listViewSelectedApplications_ItemCheck);
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // labelSeperator
            // 
            resources.ApplyResources(this.labelSeperator, "labelSeperator");
            this.labelSeperator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelSeperator.Name = "labelSeperator";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // comboBoxPolicy
            // 
            resources.ApplyResources(this.comboBoxPolicy, "comboBoxPolicy");
            this.comboBoxPolicy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPolicy.Name = "comboBoxPolicy";
            this.comboBoxPolicy.Sorted = true;
            this.comboBoxPolicy.SelectedIndexChanged += new System.EventHandler(this.comboBoxPolicy_SelectedIndexChanged);
            // 
            // labelEnableBulkAdd
            // 
            resources.ApplyResources(this.labelEnableBulkAdd, "labelEnableBulkAdd");
            this.labelEnableBulkAdd.Name = "labelEnableBulkAdd";
            // 
            // buttonUncheckAll
            // 
            resources.ApplyResources(this.buttonUncheckAll, "buttonUncheckAll");
            this.buttonUncheckAll.Name = "buttonUncheckAll";
            this.buttonUncheckAll.Click += new System.EventHandler(this.buttonUncheckAll_Click);
            // 
            // buttonCheckAll
            // 
            resources.ApplyResources(this.buttonCheckAll, "buttonCheckAll");
            this.buttonCheckAll.Name = "buttonCheckAll";
            this.buttonCheckAll.Click += new System.EventHandler(this.buttonCheckAll_Click);
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.BackColor = System.Drawing.SystemColors.ControlLight;
            this.buttonAdd.Name = "buttonAdd";
            this.toolTip1.SetToolTip(this.buttonAdd, resources.GetString("buttonAdd.ToolTip"));
            this.buttonAdd.UseVisualStyleBackColor = false;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // panelButtonGroup1
            // 
            this.panelButtonGroup1.Controls.Add(this.buttonUncheckAll);
            this.panelButtonGroup1.Controls.Add(this.buttonCheckAll);
            resources.ApplyResources(this.panelButtonGroup1, "panelButtonGroup1");
            this.panelButtonGroup1.Name = "panelButtonGroup1";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonOK);
            this.panel1.Controls.Add(this.buttonCancel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.checkBoxIsPolicyShared);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // EditApplicationGroupForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelButtonGroup1);
            this.Controls.Add(this.labelEnableBulkAdd);
            this.Controls.Add(this.labelSeperator);
            this.Controls.Add(this.listViewSelectedApplications);
            this.Controls.Add(this.listViewAvailableApplications);
            this.Controls.Add(this.labelChooseApplications);
            this.Controls.Add(this.comboBoxPolicy);
            this.Controls.Add(this.labelPolicy);
            this.Controls.Add(this.textBoxDescription);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.labelName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditApplicationGroupForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.EditApplicationGroupForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.EditApplicationGroupForm_Closing);
            this.panelButtonGroup1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Events

        private void EditApplicationGroupForm_Load(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            // The policy map is reread from PolicyData on each load, and its keys fill the combo
            // box below.
            allPolicies = UI.DataObject.PolicyData.AllPolicyEntities;

            // Initialise the dialog fields
            if (this.actionMode == UI.DataObject.ApplicationGroupAction.Update)
            {
                textBoxName.Text = this.data.Name;

                textBoxDescription.Text = this.data.AppGroup.Description;
                checkBoxIsPolicyShared.Checked = this.data.AppGroup.IsPasswordSharing;
                // Replaces the guid left by the mode setter, so the loop below looks for the
                // group's own policy in the combo box.
                selectedPolicy = this.data.AppGroup.PolicyGuid;
                selectedApplications = this.data.AppGroup.Applications;
            }

            comboBoxPolicy.BeginUpdate();
            string selectedKey = null;

            for (int i = 0; i < allPolicies.Keys.Count; i++)
            {
                string key = allPolicies.Keys[i];
                comboBoxPolicy.Items.Add(key);
                // Compares only the first guid stored under each name. If several names match, the
                // last one in key order wins.
                if (allPolicies.GetValues(key)[0] == this.SelectedPolicyGuid)
                {
                    selectedKey = key;
                }
            }
            // Setting a matching index raises SelectedIndexChanged, which rereads selectedPolicy
            // and may lock the sharing checkbox. With no match, selectedKey stays null, IndexOf
            // returns -1 and nothing is selected. Because the combo box is sorted, the index is
            // looked up after all items have been added.
            comboBoxPolicy.SelectedIndex = comboBoxPolicy.Items.IndexOf(selectedKey);
            comboBoxPolicy.EndUpdate();

            // Fill the available applications
            listViewAvailableApplications.BeginUpdate();
            foreach (string appDisplayName in this.AllAvailableApplications.Keys)
            {
                ListViewItem listItem = new ListViewItem(appDisplayName);
                // The Tag keeps the value stored under this name. SelectedApplicationGuids later
                // casts it to string as the application guid.
                listItem.Tag = AllAvailableApplications[appDisplayName];
                listViewAvailableApplications.Items.Add(listItem);
            }
            listViewAvailableApplications.EndUpdate();

            // Fill in the application grid
            if (this.actionMode == UI.DataObject.ApplicationGroupAction.Update)
            {
                listViewSelectedApplications.BeginUpdate();
                foreach (IAppGroupApplication selectedAppGroupApp in selectedApplications)
                {
                    // Enumerating a NameValueCollection yields its keys, so every application name
                    // is scanned for each member guid. A guid stored under two names adds two
                    // items, and a guid with no name adds none.
                    foreach (string appDisplayName in allApplications)
                    {
                        if (allApplications[appDisplayName] == selectedAppGroupApp.ApplicationGuid)
                        {
                            ListViewItem listItem = listViewSelectedApplications.Items.Add(appDisplayName);
                            listItem.Tag = selectedAppGroupApp.ApplicationGuid;
                            // The item's checkbox shows the stored EnableBulkAdd flag, and
                            // SelectedApplicationGuids reads it back from here.
                            listItem.Checked = selectedAppGroupApp.EnableBulkAdd;
                        }
                    }
                }
                listViewSelectedApplications.EndUpdate();
            }

            UpdateButtons();

            ResizeColumnHeaders();

            //if edit application group in wizard, make name editable
            if (editAppGrpInWizard)
            {
                this.textBoxName.ReadOnly = false;
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Widens each column to its longest item but never narrows it. A width of -1 makes the
        /// ListView size the column to its content, and the wider of that and the previous width is
        /// kept. For example, old 120 and content 150 gives 150, while old 120 and content 80 keeps
        /// 120. Empty lists are left alone.
        /// </summary>
        private void ResizeColumnHeaders()
        {
            int newWidth = 0;
            int oldWidth = 0;

            if (listViewAvailableApplications.Items.Count > 0)
            {
                oldWidth = columnHeader1.Width;
                columnHeader1.Width = -1;
                newWidth = columnHeader1.Width;
                columnHeader1.Width = (newWidth > oldWidth ? newWidth : oldWidth);
            }

            if (listViewSelectedApplications.Items.Count > 0)
            {
                oldWidth = columnHeader2.Width;
                columnHeader2.Width = -1;
                newWidth = columnHeader2.Width;
                columnHeader2.Width = (newWidth > oldWidth ? newWidth : oldWidth);
            }
        }

        /// <summary>
        /// Add application to list
        /// </summary>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            listViewAvailableApplications.BeginUpdate();
            listViewSelectedApplications.BeginUpdate();

            // Deselect in list
            listViewSelectedApplications.SelectedItems.Clear();

            foreach (ListViewItem listItem in listViewAvailableApplications.SelectedItems)
            {
                listViewAvailableApplications.Items.Remove(listItem);
                listViewSelectedApplications.Items.Add(listItem);
                // The target's selection was cleared above, so only the moved items end up
                // selected there. UpdateButtons then enables the arrow that moves them back.
                listItem.Selected = true;
                listItem.Focused = true;
            }
            
            listViewAvailableApplications.EndUpdate();
            listViewSelectedApplications.EndUpdate();

            UpdateButtons();

            ResizeColumnHeaders();

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Remove application from list
        /// </summary>
        private void buttonRemove_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            listViewAvailableApplications.BeginUpdate();
            listViewSelectedApplications.BeginUpdate();

            // Deselect in list
            listViewAvailableApplications.SelectedItems.Clear();

            foreach (ListViewItem listItem in listViewSelectedApplications.SelectedItems)
            {
                listViewSelectedApplications.Items.Remove(listItem);
                listViewAvailableApplications.Items.Add(listItem);
                // Mirrors buttonAdd_Click in the opposite direction, so moved items come back
                // selected in the available list.
                listItem.Selected = true;
                listItem.Focused = true;
            }
            
            listViewAvailableApplications.EndUpdate();
            listViewSelectedApplications.EndUpdate();

            UpdateButtons();

            ResizeColumnHeaders();

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Handle policy combo box item selection
        /// </summary>
        private void comboBoxPolicy_SelectedIndexChanged(object sender, EventArgs e)
        {
            string selectedKey = (string)comboBoxPolicy.Items[comboBoxPolicy.SelectedIndex];
            selectedPolicy = allPolicies[selectedKey];
            
            // Handle deployment security policy
            if (selectedKey == LocalisedString.Load("PasswordManager_Policy_", "Domain_Policy"))
            {
                checkBoxIsPolicyShared.Checked = true;
                checkBoxIsPolicyShared.Enabled = false;
            }
            else
            {
                checkBoxIsPolicyShared.Enabled = true;
            }
        }

        private void UpdateButtons()
        {
            // Each arrow is enabled only while its source list has at least one selected item.
            buttonAdd.Enabled = listViewAvailableApplications.SelectedItems.Count > 0;
            buttonRemove.Enabled = listViewSelectedApplications.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Check all 'BulkAdd' option.
        /// </summary>
        private void buttonCheckAll_Click(object sender, System.EventArgs e)
        {
            foreach(ListViewItem lstItem in listViewSelectedApplications.Items)
            {
                // Setting Checked raises ItemCheck for each item, which calls UpdateButtons once
                // per item.
                lstItem.Checked = true;
            }
        }

        /// <summary>
        /// Uncheck all 'BulkAdd' option.
        /// </summary>
        private void buttonUncheckAll_Click(object sender, System.EventArgs e)
        {
            foreach(ListViewItem lstItem in listViewSelectedApplications.Items)
            {
                lstItem.Checked = false;
            }
        }

        /// <summary>
        /// Add the double-clicked application to the list
        /// </summary>
        private void listViewAvailableApplications_DoubleClick(object sender, EventArgs e)
        {
            // Moves every selected item, not only the one clicked. With nothing selected, it only
            // refreshes the buttons and column widths.
            buttonAdd_Click(sender, e);
        }

        /// <summary>
        /// Remove the double-clicked application from the list
        /// </summary>
        private void listViewSelectedApplications_DoubleClick(object sender, EventArgs e)
        {
            if (listViewSelectedApplications.SelectedItems.Count > 0)
            {
                // Undo the check toggled by the double click
                bool isChecked = listViewSelectedApplications.SelectedItems[0].Checked;
                listViewSelectedApplications.SelectedItems[0].Checked = !isChecked;
                // Only the first selected item's check is restored, but Remove then moves every
                // selected item.
                buttonRemove_Click(sender, e);
            }
        }

        private void listViewAvailableApplications_SelectedIndexChanged(object sender, EventArgs e)
        {
            listViewAvailableApplications.Focus();
            UpdateButtons();
        }

        private void listViewSelectedApplications_SelectedIndexChanged(object sender, EventArgs e)
        {
            listViewSelectedApplications.Focus();
            UpdateButtons();
        }

        private void listViewSelectedApplications_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Checking an item does not change the selection, so this call only refreshes the
            // arrow enabled states.
            UpdateButtons();
        }
        #endregion

        #region Validation

        /// <summary>
        /// Runs validation only when the result is OK, so Cancel closes without writing anything.
        /// The name is handled first, then the description, then the rest. Each failure shows an
        /// error, focuses the field and returns with the close cancelled.
        /// </summary>
        private void EditApplicationGroupForm_Closing(object sender, CancelEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                // Validate the new application group entry
                if ((this.actionMode == UI.DataObject.ApplicationGroupAction.Create) || this.editAppGrpInWizard)
                {
                    try
                    {
                        // In an ordinary Update the name stays as loaded. The catches handle the
                        // reserved-name and validation exceptions that the AppGroup name setter
                        // can raise.
                        this.data.AppGroup.Name = textBoxName.Text.Trim();
                    }
                    catch (DomainNameReserved exception)
                    {
                        Display.Error(exception.ExceptionId);
                        textBoxName.Focus();
                        e.Cancel = true;
                        return;
                    }
                    catch (ValidationException exception)
                    {
                        IValidationIssue issue = exception.FirstValidationIssue;
                        // The message key is formed by joining the issue's Target and Code
                        // strings.
                        Display.Error(issue.Target + issue.Code);
                        textBoxName.Focus();
                        e.Cancel = true;
                        return;
                    }
                }


                try
                {
                    // The description is validated in every mode, unlike the name.
                    this.data.AppGroup.Description = textBoxDescription.Text.Trim();
                }
                catch (ValidationException exception)
                {
                    IValidationIssue issue = exception.FirstValidationIssue;
                    Display.Error(issue.Target + issue.Code);
                    textBoxDescription.Focus();
                    e.Cancel = true;
                    return;
                }
                Cursor.Current = Cursors.WaitCursor;
                
                // These values are written into the data object before any save is attempted. If
                // the save fails later, they stay there while the dialog remains open.
                this.data.AppGroup.IsPasswordSharing = checkBoxIsPolicyShared.Checked;
                this.data.AppGroup.PolicyGuid = this.selectedPolicy;
                // Builds a new list from the selected ListView's current items and checkboxes.
                this.data.AppGroup.Applications = this.SelectedApplicationGuids;

                bool deploymentChanged = false;
                // When the deployment lacks host mainframe support, each selected application is
                // read by name. The first one of type PasswordReplaceOnly triggers one question,
                // and the loop stops there whatever the answer. Yes turns support on for the
                // parent deployment and records the change.
                if (!parentDeployment.HostMainFrameSupport)
                {
                    if (listViewSelectedApplications.Items.Count > 0)
                    {
                        IApplicationManager appManager = new ApplicationManager();
                        foreach (ListViewItem appItem in listViewSelectedApplications.Items)
                        {
                            IApplication app = appManager.ReadApplicationByName(ValueData.StoreInfo, appItem.Text, true);
                            if (app.Type == AppType.PasswordReplaceOnly)
                            {
                                if (Display.Question("NoEmulatorSupport") == Obrotro.WinFormsControls.Forms.CtxButton.Yes)
                                {
                                    parentDeployment.HostMainFrameSupport = true;
                                    deploymentChanged = true;
                                }
                                Cursor.Current = Cursors.WaitCursor;
                                break;
                            }
                        }
                    }
                }

                // With a deployment path, the group is saved here. A recorded deployment change is
                // first written through a new DeploymentData with support on, and the result is
                // stored back on the data object.
                if (this.deploymentPath != null) 
                {
                    if (deploymentChanged)
                    {
                        DeploymentData deployData = new DeploymentData(this.data.ParentDeployment.Name, this.data.ParentDeployment.Guid);
                        deployData.HostMainFrameSupport = true;
                        deployData.Edit(null);
                        this.data.ParentDeployment = deployData.Deployment;
                    }

                    ValueData.TaskStatus status;

                    // The mode chosen in the constructor decides between creating a new group and
                    // editing the existing one.
                    if (this.actionMode == UI.DataObject.ApplicationGroupAction.Create)
                    {
                        status = this.data.CreateApplicationGroup();
                    }
                    else
                    {
                        status = this.data.Edit(null);
                    }

                    // Check if task was successful
                    if (status != ValueData.TaskStatus.Successful)
                    {
                        // Any status other than Successful keeps the dialog open. Only
                        // Validation_Failed shows messages, one error per issue with its
                        // additional info.
                        if (status == ValueData.TaskStatus.Validation_Failed)
                        {
                            // Get list of validation failures and display
                            foreach (ValidationIssue issue in this.data.ValidationIssues)
                            {
                                Display.Error(issue.Target + issue.Code, issue.AdditionalInfo.ToArray());
                            }
                        }

                        e.Cancel = true;
                    }
                }
                            //check for duplicate application name...relevant when app group is being edited from the wizard in which case deployment path will be null
                else if (this.AppGroupNamesInUsed.Contains(this.AppGroupData.Name.ToUpper()))
                {
                    // Without a deployment path nothing is saved here, and the edited values
                    // remain on AppGroupData.
                    Display.Error("ApplicationGroup.NameAlreadyUsed");
                    textBoxName.Focus();
                    e.Cancel = true;
                }
            }
            Cursor.Current = Cursors.Default;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Mode of this dialog (Create, Update or View)
        /// </summary>
        public UI.DataObject.ApplicationGroupAction ApplicationGroupMode
        {
            get
            {
                return actionMode;
            }
            set
            {
                // The setter has side effects on the title, the name field and the policy, so
                // assigning the mode is more than storing the value.
                actionMode = value;

                if (actionMode == UI.DataObject.ApplicationGroupAction.Create)
                {
                    this.Text = LocalisedString.Load("PasswordManager_AppGroup_", "New_AppGroup");
                    textBoxName.ReadOnly = false;
                    // Resets the policy to the default. Setting Create after a policy was chosen
                    // discards that choice.
                    selectedPolicy = UI.DataObject.PolicyData.DefaultPolicyGuid;
                }
                else if (actionMode == UI.DataObject.ApplicationGroupAction.Update)
                {
                    this.Text = LocalisedString.Load("PasswordManager_AppGroup_", "Update_AppGroup");
                    // Depends on editAppGrpInWizard having been set before the mode is assigned.
                    if (this.editAppGrpInWizard)
                    {
                        textBoxName.ReadOnly = false;
                    }
                    else
                    {
                        textBoxName.ReadOnly = true;
                    }
                }
            }
        }

        /// <summary>
        /// Get the application group data object.
        /// </summary>
        public UI.DataObject.AppGroupData AppGroupData
        {
            get
            {
                return data;
            }
        }

        /// <summary>
        /// Get the name of the selected policy
        /// </summary>
        public string PolicyName
        {
            get
            {
                // Requires a selected policy, because a SelectedIndex of -1 is not a valid index
                // into Items.
                return (string)comboBoxPolicy.Items[comboBoxPolicy.SelectedIndex];
            }
        }

        /// <summary>
        /// Get the guid of the selected policy
        /// </summary>
        public string SelectedPolicyGuid
        {
            get
            {
                return selectedPolicy;
            }
        }

        /// <summary>
        /// Get the application group application list
        /// </summary>
        public IAppGroupApplicationList SelectedApplicationGuids
        {
            get
            {
                // Builds a new list on every read, in the ListView's ascending sort order. The Tag
                // supplies the guid and the checkbox supplies the bulk-add flag.
                AppGroupApplicationList result = new AppGroupApplicationList();

                AppGroupApplication item;
                foreach (ListViewItem listItem in listViewSelectedApplications.Items)
                {
                    item = new AppGroupApplication();
                    item.ApplicationGuid = (string)listItem.Tag;
                    item.EnableBulkAdd = listItem.Checked;
                    result.Add(item);
                }

                return result;
            }
        }

        /// <summary>
        /// Load enumerates this in every mode, so it must be set before the form is shown.
        /// </summary>
        public NameValueCollection AllAvailableApplications
        {
            get
            {
                return allAvailableApplications;
            }
            set
            {
                allAvailableApplications = value;
            }
        }

        /// <summary>
        /// Needed before Load in Update mode to turn member guids into display names.
        /// </summary>
        public NameValueCollection AllApplications
        {
            get
            {
                return allApplications;
            }
            set
            {
                allApplications = value;
            }
        }

        /// <summary>
        /// Used only when there is no deployment path. Entries should be upper case to match the
        /// comparison in Closing.
        /// </summary>
        public StringCollection AppGroupNamesInUsed
        {
            get
            {
                return namesInUsed;
            }
            set
            {
                namesInUsed = value;
            }
        }

        public string AppGroupDescription
        {
            get
            {
                // Reads the text box directly each time, trimmed, independent of the value stored
                // in the data object.
                return textBoxDescription.Text.Trim();
            }
        }


        #endregion

    }
    #endregion
}
