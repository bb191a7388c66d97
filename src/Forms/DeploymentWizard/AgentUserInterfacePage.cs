/*
 * Wizard page that edits how the agent presents itself: whether the computer name and tray icon
 * are shown, an optional auto logon delay, and which Logon Manager columns appear and in what
 * order. The constructor copies values from the shared DeploymentData into the controls, and
 * PageValidate writes them back when the user moves forward, after checking the delay. Column
 * choice uses two list views: SetLogonManagerColumns splits the known captions between them, the
 * add, remove, up and down handlers move items between or within them, and StoreSelectedColumns
 * reads the selected list back in order. UpdateButtons is rerun after every selection change or
 * move so the four arrow buttons match the current focus and selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.CommonControls.Helpers;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI.Properties;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Validations;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;

namespace Obrotro.PasswordManager.UI.Forms.DeploymentWizard
{
    internal class AgentUserInterfacePage : PageBase
    {
        /// <summary>
        /// Container that owns imageList1, so disposing it in Dispose also releases the arrow
        /// images.
        /// </summary>
        private IContainer components;

        private Obrotro.PasswordManager.Admin.CommonControls.CheckBoxWithNumericUpDown checkUpDownAutoLogonDelay;
        private System.Windows.Forms.Button buttonDown;
        private System.Windows.Forms.Button buttonUp;
        private System.Windows.Forms.ListView listViewSelectedColumns;
        private System.Windows.Forms.ColumnHeader columnHeaderSelectedColumns;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.ListView listViewAvailableColumns;
        private System.Windows.Forms.ColumnHeader columnHeaderAvailableColumns;
        private System.Windows.Forms.Label labelLogonManagerColumns;
        private System.Windows.Forms.CheckBox checkShowTrayIcon;
        private System.Windows.Forms.CheckBox checkDisplayComputerName;
        private Obrotro.PasswordManager.Admin.CommonControls.QuickHelp quickHelp;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;

        /// <summary>
        /// Shared deployment settings: read once in the constructor to fill the controls and
        /// written back in PageValidate on forward navigation.
        /// </summary>
        private Obrotro.PasswordManager.UI.DataObject.DeploymentData deployment;

        public AgentUserInterfacePage(Obrotro.PasswordManager.UI.DataObject.DeploymentData data)
        {
            InitializeComponent();

            Obrotro.PasswordManager.Admin.CommonControls.Helpers.WindowsControlHelper.UpdateLabelForAccessibility(this, labelLogonManagerColumns);

            ButtonHandler.CreateButtonGroup(new Control[] { checkDisplayComputerName, checkShowTrayIcon, checkUpDownAutoLogonDelay });
            ButtonHandler.CreateButtonGroup(new ButtonBase[] { buttonAdd, buttonRemove });
            ButtonHandler.CreateButtonGroup(new ButtonBase[] { buttonUp, buttonDown });

            // The add order fixes the image indices used below: 0 down, 1 left, 2 right, 3 up;
            // changing one order needs the other changed too.
            imageList1.Images.Add(Obrotro.PasswordManager.UI.Properties.Resources.ARROW_DOWN);
            imageList1.Images.Add(Obrotro.PasswordManager.UI.Properties.Resources.ARROW_LEFT);
            imageList1.Images.Add(Obrotro.PasswordManager.UI.Properties.Resources.ARROW_RIGHT);
            imageList1.Images.Add(Obrotro.PasswordManager.UI.Properties.Resources.ARROW_UP);

            buttonDown.ImageList = imageList1;
            buttonDown.ImageIndex = 0;
            buttonRemove.ImageList = imageList1;
            buttonRemove.ImageIndex = 1;
            buttonAdd.ImageList = imageList1;
            buttonAdd.ImageIndex = 2;
            buttonUp.ImageList = imageList1;
            buttonUp.ImageIndex = 3;

            deployment = data;

            // Each list has one header-less column, sized just inside its list view so the
            // captions fill the width.
            columnHeaderSelectedColumns.Width = listViewSelectedColumns.Width - 4;
            columnHeaderAvailableColumns.Width = listViewAvailableColumns.Width - 4;

            checkDisplayComputerName.Checked = deployment.DisplayComputerName;
            checkShowTrayIcon.Checked = deployment.ShowTrayIcon;
            checkUpDownAutoLogonDelay.Value = deployment.AutoLogonDelay.Time;
            // The lists must be filled before UpdateButtons, which reads their selection and
            // focus; with no list focused yet, all four arrow buttons start disabled.
            SetLogonManagerColumns(deployment.LogonManagerColumns);
            UpdateButtons();

            // The same localized suffix goes to the quick help control and to the delay control,
            // so every accessible name built below ends the same way.
            string quickHelpLabelNameSuffix = Localisation.LocalisedString.Load("PasswordManager_Caption_", "QuickHelpAccessibleSuffix");
            quickHelp.AccessibleNameSuffix = quickHelpLabelNameSuffix;

            quickHelp.BuildAccessibleName(checkDisplayComputerName);
            quickHelp.BuildAccessibleName(checkShowTrayIcon);
            quickHelp.BuildAccessibleName(listViewAvailableColumns);
            quickHelp.BuildAccessibleName(buttonAdd);
            quickHelp.BuildAccessibleName(buttonRemove);
            quickHelp.BuildAccessibleName(listViewSelectedColumns);
            quickHelp.BuildAccessibleName(buttonUp);
            quickHelp.BuildAccessibleName(buttonDown);
            // The delay control sets up its own quick help here, unlike the other controls, whose
            // help text is set in their Enter handlers.
            checkUpDownAutoLogonDelay.InitializeQuickHelp(quickHelp, GetQuickHelpText("AutoLogonDelayDescription"), quickHelpLabelNameSuffix);
        }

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
        /// Designer-built layout; it also wires the Click, Enter and SelectedIndexChanged handlers
        /// defined below.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AgentUserInterfacePage));
            this.quickHelp = new Obrotro.PasswordManager.Admin.CommonControls.QuickHelp();
            this.checkUpDownAutoLogonDelay = new Obrotro.PasswordManager.Admin.CommonControls.CheckBoxWithNumericUpDown();
            this.buttonDown = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.buttonUp = new System.Windows.Forms.Button();
            this.listViewSelectedColumns = new System.Windows.Forms.ListView();
            this.columnHeaderSelectedColumns = new System.Windows.Forms.ColumnHeader();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.listViewAvailableColumns = new System.Windows.Forms.ListView();
            this.columnHeaderAvailableColumns = new System.Windows.Forms.ColumnHeader();
            this.labelLogonManagerColumns = new System.Windows.Forms.Label();
            this.checkShowTrayIcon = new System.Windows.Forms.CheckBox();
            this.checkDisplayComputerName = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // quickHelp
            // 
            this.quickHelp.AccessibleNameSuffix = "";
            resources.ApplyResources(this.quickHelp, "quickHelp");
            this.quickHelp.Name = "quickHelp";
            // 
            // checkUpDownAutoLogonDelay
            // 
            resources.ApplyResources(this.checkUpDownAutoLogonDelay, "checkUpDownAutoLogonDelay");
            this.checkUpDownAutoLogonDelay.Checked = false;
            this.checkUpDownAutoLogonDelay.DefaultValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.checkUpDownAutoLogonDelay.Maximum = new decimal(new int[] {
            2147483,
            0,
            0,
            0});
            this.checkUpDownAutoLogonDelay.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.checkUpDownAutoLogonDelay.Name = "checkUpDownAutoLogonDelay";
            this.checkUpDownAutoLogonDelay.UseDefaultOnDisabled = false;
            this.checkUpDownAutoLogonDelay.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // buttonDown
            // 
            resources.ApplyResources(this.buttonDown, "buttonDown");
            this.buttonDown.BackColor = System.Drawing.SystemColors.ControlLight;
            this.buttonDown.Name = "buttonDown";
            this.buttonDown.UseVisualStyleBackColor = false;
            this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
            this.buttonDown.Enter += new System.EventHandler(this.buttonDown_Enter);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageList1, "imageList1");
            this.imageList1.TransparentColor = System.Drawing.Color.White;
            // 
            // buttonUp
            // 
            resources.ApplyResources(this.buttonUp, "buttonUp");
            this.buttonUp.BackColor = System.Drawing.SystemColors.ControlLight;
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.UseVisualStyleBackColor = false;
            this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
            this.buttonUp.Enter += new System.EventHandler(this.buttonUp_Enter);
            // 
            // listViewSelectedColumns
            // 
            resources.ApplyResources(this.listViewSelectedColumns, "listViewSelectedColumns");
            this.listViewSelectedColumns.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderSelectedColumns});
            this.listViewSelectedColumns.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewSelectedColumns.HideSelection = false;
            this.listViewSelectedColumns.Name = "listViewSelectedColumns";
            this.listViewSelectedColumns.UseCompatibleStateImageBehavior = false;
            this.listViewSelectedColumns.View = System.Windows.Forms.View.Details;
            this.listViewSelectedColumns.SelectedIndexChanged += new System.EventHandler(this.listViewSelectedColumns_SelectedIndexChanged);
            this.listViewSelectedColumns.Enter += new System.EventHandler(this.listViewSelectedColumns_Enter);
            // 
            // columnHeaderSelectedColumns
            // 
            resources.ApplyResources(this.columnHeaderSelectedColumns, "columnHeaderSelectedColumns");
            // 
            // buttonRemove
            // 
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.BackColor = System.Drawing.SystemColors.ControlLight;
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.UseVisualStyleBackColor = false;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            this.buttonRemove.Enter += new System.EventHandler(this.buttonRemove_Enter);
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.BackColor = System.Drawing.SystemColors.ControlLight;
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.UseVisualStyleBackColor = false;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            this.buttonAdd.Enter += new System.EventHandler(this.buttonAdd_Enter);
            // 
            // listViewAvailableColumns
            // 
            resources.ApplyResources(this.listViewAvailableColumns, "listViewAvailableColumns");
            this.listViewAvailableColumns.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderAvailableColumns});
            this.listViewAvailableColumns.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewAvailableColumns.HideSelection = false;
            this.listViewAvailableColumns.Name = "listViewAvailableColumns";
            this.listViewAvailableColumns.UseCompatibleStateImageBehavior = false;
            this.listViewAvailableColumns.View = System.Windows.Forms.View.Details;
            this.listViewAvailableColumns.SelectedIndexChanged += new System.EventHandler(this.listViewAvailableColumns_SelectedIndexChanged);
            this.listViewAvailableColumns.Enter += new System.EventHandler(this.listViewAvailableColumns_Enter);
            // 
            // columnHeaderAvailableColumns
            // 
            resources.ApplyResources(this.columnHeaderAvailableColumns, "columnHeaderAvailableColumns");
            // 
            // labelLogonManagerColumns
            // 
            resources.ApplyResources(this.labelLogonManagerColumns, "labelLogonManagerColumns");
            this.labelLogonManagerColumns.Name = "labelLogonManagerColumns";
            // 
            // checkShowTrayIcon
            // 
            resources.ApplyResources(this.checkShowTrayIcon, "checkShowTrayIcon");
            this.checkShowTrayIcon.Checked = true;
            this.checkShowTrayIcon.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkShowTrayIcon.Name = "checkShowTrayIcon";
            this.checkShowTrayIcon.Enter += new System.EventHandler(this.checkShowTrayIcon_Enter);
            // 
            // checkDisplayComputerName
            // 
            resources.ApplyResources(this.checkDisplayComputerName, "checkDisplayComputerName");
            this.checkDisplayComputerName.Name = "checkDisplayComputerName";
            this.checkDisplayComputerName.Enter += new System.EventHandler(this.checkDisplayComputerName_Enter);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // AgentUserInterfacePage
            // 
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkUpDownAutoLogonDelay);
            this.Controls.Add(this.buttonDown);
            this.Controls.Add(this.buttonUp);
            this.Controls.Add(this.listViewSelectedColumns);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.listViewAvailableColumns);
            this.Controls.Add(this.labelLogonManagerColumns);
            this.Controls.Add(this.checkShowTrayIcon);
            this.Controls.Add(this.checkDisplayComputerName);
            this.Controls.Add(this.quickHelp);
            this.Name = "AgentUserInterfacePage";
            this.PagePriority = ((int)(200));
            this.ParentSize = Obrotro.CMI.CmiInterface.EditorSize.Large;
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Moving Back skips both the check and the save, so edits stay in the controls but are not
        /// written to the deployment. Moving any other way rejects a checked delay of zero or less,
        /// then stores the check boxes, the delay and the column list; returning false keeps the
        /// wizard on this page.
        /// </summary>
        public override bool PageValidate(EditorNavigation navigation)
        {
            if(navigation != EditorNavigation.Back)
            {
                // Validate Auto logon delay
                if (checkUpDownAutoLogonDelay.Checked && checkUpDownAutoLogonDelay.Value <= 0)
                {
                    Display.Error("InvalidAutoLogonDelays");
                    checkUpDownAutoLogonDelay.Focus();
                    return false;
                }

                // Store the computer name display
                // and tray icon options:
                deployment.DisplayComputerName = checkDisplayComputerName.Checked;
                // These two values are stored before the delay is converted, so they stay saved
                // even when the conversion below fails.
                deployment.ShowTrayIcon = checkShowTrayIcon.Checked;

                try
                {
                    // Convert the auto logon time to seconds:
                    DataTimeUnit logonDelayTimeUnit = new DataTimeUnit(DataTimeUnitType.Second, checkUpDownAutoLogonDelay.Value);
                    deployment.AutoLogonDelay = logonDelayTimeUnit;
                }
                catch (ValidationException ex)
                {
                    // Only the first issue is shown; its Target and Code are joined to form the
                    // message key passed to Display.Error.
                    IValidationIssue validationIssue = ex.FirstValidationIssue;
                    Display.Error(validationIssue.Target + validationIssue.Code);
                    checkUpDownAutoLogonDelay.Focus();
                    return false;
                }

                // Logon Manager Columns
                deployment.LogonManagerColumns = StoreSelectedColumns();
            }

            return base.PageValidate(navigation);
        }

        /// <summary>
        /// Returns the captions of the selected list in display order, e.g. items A, B, C give a
        /// collection A, B, C; an empty list gives an empty collection. The stored values are the
        /// localized captions, not enum names, which is what SetLogonManagerColumns expects back.
        /// </summary>
        private StringCollection StoreSelectedColumns()
        {
            // Save selected columns for Logon Manager
            StringCollection columns = new StringCollection();
            foreach (ListViewItem item in listViewSelectedColumns.Items)
            {
                columns.Add(item.Text);
            }

            return columns;
        }

        /// <summary>
        /// Fills both lists from a saved column set. Every LogonManagerColumn name is localized and
        /// used as a key; each saved caption goes into the selected list in saved order and its key
        /// is dropped, and the keys left over go into the available list. A saved caption that
        /// matches no key still appears as selected, and two enum names with the same caption share
        /// one key.
        /// </summary>
        private void SetLogonManagerColumns(StringCollection columns)
        {
            // Map each localised column caption to its enum name.
            NameValueCollection columnNames = new System.Collections.Specialized.NameValueCollection();
            foreach (string name in Enum.GetNames(typeof(LogonManagerColumn)))
            {
                string val = Localisation.LocalisedString.Load("PasswordManager_Enum_", name);
                columnNames.Add(val, name);
            }

            listViewSelectedColumns.Items.Clear();
            foreach (string column in columns)
            {
                listViewSelectedColumns.Items.Add(new ListViewItem(column));
                columnNames.Remove(column);
            }

            listViewAvailableColumns.Items.Clear();
            foreach (string key in columnNames.AllKeys)
            {
                listViewAvailableColumns.Items.Add(new ListViewItem(key));
            }
        }

        /// <summary>
        /// Each button is enabled only while its source list has focus and a usable selection; Up
        /// and Down also ask VerifyListViewSelectedIndex whether the selection can move that way.
        /// The click handlers rely on this to avoid indexing past either end of the list.
        /// </summary>
        private void UpdateButtons()
        {
            buttonAdd.Enabled = listViewAvailableColumns.Focused && listViewAvailableColumns.SelectedItems.Count != 0;
            buttonRemove.Enabled = listViewSelectedColumns.Focused && listViewSelectedColumns.SelectedItems.Count != 0;
            buttonUp.Enabled = listViewSelectedColumns.Focused && Utility.VerifyListViewSelectedIndex(listViewSelectedColumns, Direction.Up);
            buttonDown.Enabled = listViewSelectedColumns.Focused && Utility.VerifyListViewSelectedIndex(listViewSelectedColumns, Direction.Down);
        }

        #region buttons for edit Logoen Manager Columns

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in listViewAvailableColumns.SelectedItems)
            {
                // A ListViewItem can belong to only one list view, so it must leave the available
                // list before it is added to the selected one.
                listViewAvailableColumns.Items.Remove(item);
                listViewSelectedColumns.Items.Add(item);
                item.Focused = true;
            }

            // Focus goes to the destination list so that UpdateButtons, which checks Focused,
            // enables the buttons for that list.
            listViewSelectedColumns.Focus();

            UpdateButtons();
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in listViewSelectedColumns.SelectedItems)
            {
                listViewSelectedColumns.Items.Remove(item);
                listViewAvailableColumns.Items.Add(item);
                item.Focused = true;
            }

            // Same as adding, in reverse: focus moves to the available list before the buttons are
            // refreshed.
            listViewAvailableColumns.Focus();

            UpdateButtons();
        }

        /// <summary>
        /// Moves the selected block up one row by lifting the item just above the first selected
        /// row and reinserting it after the last selected row. With the first row selected, index
        /// would be -1, so this relies on the button being enabled only when
        /// VerifyListViewSelectedIndex allows an upward move.
        /// </summary>
        private void buttonUp_Click(object sender, EventArgs e)
        {
			System.Windows.Forms.ListView.SelectedIndexCollection selectedIndex = listViewSelectedColumns.SelectedIndices;
            int index = selectedIndex[0] - 1;
            ListViewItem selectedItem = listViewSelectedColumns.Items[index];
            listViewSelectedColumns.Items.RemoveAt(index);
            listViewSelectedColumns.Items.Insert(selectedIndex[selectedIndex.Count - 1] + 1, selectedItem);
            listViewSelectedColumns.Focus();
            UpdateButtons();
        }

        /// <summary>
        /// Moves the selected block down one row by lifting the item just below the last selected
        /// row and inserting it at the first selected index. For example, with rows 2 and 3
        /// selected, row 4 is removed and reinserted at 2, leaving the selection at rows 3 and 4.
        /// </summary>
        private void buttonDown_Click(object sender, EventArgs e)
        {
			System.Windows.Forms.ListView.SelectedIndexCollection selectedIndex = listViewSelectedColumns.SelectedIndices;
            int index = selectedIndex[selectedIndex.Count - 1] + 1;
            ListViewItem selectedItem = listViewSelectedColumns.Items[index];
            listViewSelectedColumns.Items.RemoveAt(index);
            listViewSelectedColumns.Items.Insert(selectedIndex[0], selectedItem);
            listViewSelectedColumns.Focus();
            UpdateButtons();
        }

        /// <summary>
        /// Both lists rerun UpdateButtons on every selection change so the arrows follow the
        /// current selection.
        /// </summary>
        private void listViewAvailableColumns_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void listViewSelectedColumns_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        #endregion buttons for edit Logoen Manager Columns

        #region Quickhelp code

        /// <summary>
        /// Each Enter handler shows the quick help text for the control that just got focus; the
        /// two list views and all four arrow buttons share one text.
        /// </summary>
        private void checkDisplayComputerName_Enter(object sender, EventArgs e)
        {
            quickHelp.Initialize(checkDisplayComputerName, GetQuickHelpText("DisplayComputerNameDescription"));
        }

        private void checkShowTrayIcon_Enter(object sender, EventArgs e)
        {
            quickHelp.Initialize(checkShowTrayIcon, GetQuickHelpText("ShowTrayIconDescription"));
        }

        private void listViewAvailableColumns_Enter(object sender, EventArgs e)
        {
            quickHelp.Initialize(listViewAvailableColumns, GetQuickHelpText("LogonManagerColumnsDescription"));
        }

        private void buttonAdd_Enter(object sender, EventArgs e)
        {
            quickHelp.Initialize(buttonAdd, GetQuickHelpText("LogonManagerColumnsDescription"));
        }

        private void buttonRemove_Enter(object sender, EventArgs e)
        {
            quickHelp.Initialize(buttonRemove, GetQuickHelpText("LogonManagerColumnsDescription"));
        }

        private void listViewSelectedColumns_Enter(object sender, EventArgs e)
        {
            quickHelp.Initialize(listViewSelectedColumns, GetQuickHelpText("LogonManagerColumnsDescription"));
        }

        private void buttonUp_Enter(object sender, EventArgs e)
        {
            quickHelp.Initialize(buttonUp, GetQuickHelpText("LogonManagerColumnsDescription"));
        }

        private void buttonDown_Enter(object sender, EventArgs e)
        {
            quickHelp.Initialize(buttonDown, GetQuickHelpText("LogonManagerColumnsDescription"));
        }

        /// <summary>
        /// Builds the resource key by prefixing the setting name with _DeploymentData_ and loads it
        /// from the PasswordManager group; the constructor and every Enter handler go through here.
        /// </summary>
        private string GetQuickHelpText(string SettingName)
        {
            return Obrotro.PasswordManager.UI.Localisation.LocalisedString.Load("PasswordManager", "_DeploymentData_" + SettingName);
        }

        #endregion Quickhelp code
    }
}
