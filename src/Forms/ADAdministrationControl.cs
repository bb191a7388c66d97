/*
 * Lets the user tie a deployment's administration either to a list of Active Directory groups or
 * to a single location in the hierarchy, chosen by two radio buttons that enable one panel and
 * disable the other. Initialize must run first: it stores the deployment and, for an existing
 * deployment, locks the mode and fills the group list or location box from it. Groups come from
 * the directory object picker, are checked against the store, and are kept in the list view with
 * their SID in each item's Tag. ValidateAndProcess later writes the chosen form back into the
 * deployment, and the four events tell the host when the entries change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

using Obrotro.CMI.CmiInterface;

using Obrotro.PasswordManager.Admin.AdminUtilities;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.CommonControls.Helpers;
using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.CommonUI.MsObjectPicker;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.SyncPoint;
using Obrotro.PasswordManager.SyncPointClient.Exceptions;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI.Properties;
using Obrotro.WinFormsControls.Forms;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;
using Helper = Obrotro.PasswordManager.UI.Helpers.Helper;

namespace Obrotro.PasswordManager.UI.Forms
{
    internal class ADAdministrationControl : UserControl
    {
        /// <summary>
        /// Set by Initialize and read by ValidateAndProcess; both processing paths dereference it,
        /// so Initialize has to be called before validation.
        /// </summary>
        private DeploymentData deployment;
        /// <summary>
        /// The list view's designer back colour, kept so it can be restored after the list has been
        /// greyed out with SystemColors.Control.
        /// </summary>
        private Color listViewBackColor;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBoxUserAssociation;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panelADLocationAdministration;
        private System.Windows.Forms.Panel panelADGroupAdministration;
        private System.Windows.Forms.Button buttonADGroupsRemove;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Button buttonAddGroups;
        private System.Windows.Forms.ImageList imageList1;
        internal System.Windows.Forms.TextBox textBoxADLocation;
        internal System.Windows.Forms.RadioButton radioButtonADGroup;
        internal System.Windows.Forms.RadioButton radioButtonADHierarchy;
        internal CustomListView listViewGroups;
        internal System.Windows.Forms.Button buttonADBrowse;

        [Description("Occurs after Active Direcotory groups are added.")]
        public event EventHandler ADGroupAdded;

        [Description("Occurs after Active Direcotory groups are removed.")]
        public event EventHandler ADGroupRemoved;

        [Description("Occurs after Active Direcotory location is added.")]
        public event EventHandler ADLocationAdded;

        [Description("Occurs after Active Direcotory location is removed.")]
        public event EventHandler ADLocationRemoved;

        /// <summary>
        /// The two images are added in this order so that ImageIndex 0 marks a group found in the
        /// store and ImageIndex 1 marks one that could not be found.
        /// </summary>
        internal ADAdministrationControl()
        {
            InitializeComponent();

            ButtonHandler.CreateButtonGroup(new ButtonBase[] { this.buttonAddGroups, this.buttonADGroupsRemove });
            WindowsControlHelper.UpdateLabelForAccessibility(this.groupBoxUserAssociation, this.label1);
            listViewBackColor = listViewGroups.BackColor;
            imageList1.Images.Add(Resources.ADGROUP);
            imageList1.Images.Add(Resources.ADGROUP_INVALID);
        }

        internal CustomListView ListViewADGroups
        {
            get
            {
                return listViewGroups;
            }
        }

        /// <summary>
        /// Refreshes the remove button before notifying listeners, because newly added items are
        /// selected and so change the selection.
        /// </summary>
        protected virtual void OnADGroupAdded(object sender, EventArgs e)
        {
            SetRemoveButton();

            if (ADGroupAdded != null)
            {
                ADGroupAdded(this, e);
            }
        }

        /// <summary>
        /// Refreshes the remove button first, since removal changes the selection.
        /// </summary>
        protected virtual void OnADGroupRemoved(object sender, EventArgs e)
        {
            SetRemoveButton();

            if (ADGroupRemoved != null)
            {
                ADGroupRemoved(this, e);
            }
        }

        protected virtual void OnADLocationAdded(object sender, EventArgs e)
        {
            if (ADLocationAdded != null)
            {
                ADLocationAdded(this, e);
            }
        }

        protected virtual void OnADLocationRemoved(object sender, EventArgs e)
        {
            if (ADLocationRemoved != null)
            {
                ADLocationRemoved(this, e);
            }
        }

        /// <summary>
        /// Opens the multi-select object picker with the filter values given below and adds each
        /// returned group that is not already listed.
        /// </summary>
        private void buttonAddGroups_Click(object sender, EventArgs e)
        {
            MsObjectPicker.CollectionOfIIdentity identitys = new MSObjectPicker()
            {
                MultiSelect = true,
                DSOP_UPLEVEL_FILTER_FLAGS_NATIVE = 0x2A4,
                DSOP_UPLEVEL_FILTER_FLAGS_MIXED = 0xA4
            }.InvokeDialog(this.Handle);
            // A cancelled picker yields null or an empty collection; nothing is added then, but
            // the added event below is still raised.
            if (null != identitys && identitys.Count > 0)
            {
                // The try wraps the whole loop, so an exception stops processing at the failing
                // identity while items added before it stay in the list.
                try
                {
                    foreach (IIdentity identity in identitys)
                    {
                        ILocation location = new LocationManager().ReadLocationByPathName(ValueData.StoreInfo, identity.Path, true);
                        // Keeps the text after the first backslash, e.g. "DOMAIN\Sales" gives
                        // "Sales"; with no backslash IndexOf returns -1 and the whole name is
                        // kept.
                        string groupName = identity.Name.Substring(identity.Name.IndexOf("\\") + 1);
                        // If the store's location for this path carries a different name, the user
                        // is asked whether to keep it, and answering No skips this identity.
                        if ((location.Name != groupName) &&
                            (Display.Question("GroupSIDMapToAnotherGroup", location.Name, groupName) == CtxButton.No))
                        {
                            continue;
                        }

                        if (!IsGroupAlreadyAdded(identity.Name))
                        {
                            ListViewItem listViewItem = new ListViewItem(identity.Name);
                            listViewItem.ImageIndex = 0;
                            // Selected items keep the remove button enabled through
                            // SetRemoveButton.
                            listViewItem.Selected = true;
                            // The picker's ID is stored as the SID;
                            // ProcessADGroupBasedAdministration reads it back as a string.
                            listViewItem.Tag = identity.ID;
                            listViewGroups.Items.Add(listViewItem);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Helper.ProcessGeneralException(ex);
                }
            }

            // Raised even when nothing was picked, which also refreshes the remove button state.
            OnADGroupAdded(this, EventArgs.Empty);

            this.listViewGroups.Focus();
        }

        /// <summary>
        /// Compares lower-cased text, so "DOMAIN\Sales" and "domain\sales" count as the same group;
        /// the scan is linear over all items.
        /// </summary>
        private bool IsGroupAlreadyAdded(string groupName)
        {
            groupName = groupName.ToLower();

            foreach (ListViewItem item in listViewGroups.Items)
            {
                if (item.Text.ToLower() == groupName)
                {
                    return true;
                }
            }

            return false;
        }

        private void buttonRemoveGroups_Click(object sender, EventArgs e)
        {
            // The shared helper removes the items; the event afterwards refreshes the remove
            // button and notifies listeners.
            Utilities.DoListViewRemove(listViewGroups);

            OnADGroupRemoved(this, EventArgs.Empty);
        }

        /// <summary>
        /// Enables the group panel and restores its colour when this button is checked, greys it
        /// out otherwise, and keeps the location panel in the opposite state.
        /// </summary>
        private void radioButtonADGroup_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonADGroup.Checked)
            {
                panelADGroupAdministration.Enabled = true;
                listViewGroups.BackColor = listViewBackColor;
            }
            else
            {
                panelADGroupAdministration.Enabled = false;
                listViewGroups.BackColor = SystemColors.Control;
            }

            panelADLocationAdministration.Enabled = !(panelADGroupAdministration.Enabled);

            // A non-empty list raises ADLocationAdded rather than ADGroupAdded; an empty list
            // raises ADGroupRemoved.
            if (listViewGroups.Items.Count > 0)
            {
                OnADLocationAdded(this, EventArgs.Empty);
            }
            else
            {
                OnADGroupRemoved(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Mirrors the group handler but keys the event on the location text, where whitespace-only
        /// text counts as empty and raises ADGroupRemoved.
        /// </summary>
        private void radioButtonADHierarchy_CheckedChanged(object sender, EventArgs e)
        {
            panelADLocationAdministration.Enabled = radioButtonADHierarchy.Checked;
            panelADGroupAdministration.Enabled = !(panelADLocationAdministration.Enabled);

            if (textBoxADLocation.Text.Trim().Length != 0)
            {
                OnADLocationAdded(this, EventArgs.Empty);
            }
            else
            {
                OnADGroupRemoved(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// For a deployment coming from the wizard only the reference is stored; otherwise both
        /// radio buttons are disabled so the mode cannot change, and the controls are filled from
        /// the existing deployment.
        /// </summary>
        internal void Initialize(DeploymentData deploymentData)
        {
            try
            {
                // The finally block restores the default cursor even if loading throws.
                this.Cursor = Cursors.WaitCursor;

                this.deployment = deploymentData;
                if (!deployment.IsFromWizard)
                {
                    panelADLocationAdministration.Enabled = false;
                    radioButtonADGroup.Enabled = radioButtonADHierarchy.Enabled = false;

                    LocationManager locationManager = new LocationManager();

                    if (deployment.IsGroupDeployment)
                    {
                        // Checking the radio button runs the CheckedChanged handlers, which set
                        // the panel states; the group panel is then enabled explicitly.
                        radioButtonADGroup.Checked = true;
                        panelADGroupAdministration.Enabled = true;

                        foreach (IGroup group in deployment.Deployment.GroupList)
                        {
                            // Duplicate names in the deployment, compared case-insensitively,
                            // appear only once.
                            if (!IsGroupAlreadyAdded(group.Name))
                            {
                                System.Windows.Forms.ListViewItem listViewItem = new System.Windows.Forms.ListViewItem(group.Name);

                                // A group counts as invalid when the store returns null for its
                                // name or throws SPLocationNotFoundException; any other exception
                                // propagates out of Initialize.
                                bool groupValid = true;
                                try
                                {
                                    if (locationManager.ReadLocationByName(ValueData.StoreInfo, group.Name, true) == null)
                                    {
                                        groupValid = false;
                                    }
                                }
                                catch (SPLocationNotFoundException)
                                {
                                    groupValid = false;
                                }

                                // Invalid groups get the second image so they stand out in the
                                // list.
                                listViewItem.ImageIndex = groupValid ? 0 : 1;
                                listViewItem.Tag = group.Sid;
                                listViewGroups.Items.Add(listViewItem);
                            }
                        }
                    }
                    else
                    {
                        radioButtonADHierarchy.Checked = true;

                        Utility.PopulateLocationBasedAdministration(textBoxADLocation, deployment.SyncPointLocation);
                    }
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns true when neither radio button is checked; otherwise returns the result of the
        /// branch for the checked mode.
        /// </summary>
        public bool ValidateAndProcess(EditorNavigation navigation)
        {
            if (radioButtonADGroup.Checked)
            {
                if (!ProcessADGroupBasedAdministration(navigation))
                {
                    return false;
                }
            }
            else if (radioButtonADHierarchy.Checked)
            {
                if (!Utility.ProcessLocationBasedAdministration(textBoxADLocation, deployment))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Rebuilds deployment.Deployment.GroupList from the list view, resolving each entry's
        /// unique id and SID, and returns false if the list is empty or the user declines to
        /// continue with unresolved groups.
        /// </summary>
        private bool ProcessADGroupBasedAdministration(EditorNavigation navigation)
        {
            if(this.listViewGroups.Items.Count == 0)
            {
                Display.Error("NoADGroups");
                buttonAddGroups.Focus();
                return false;
            }

            // A fresh list is assigned on each call, so repeated validations do not accumulate
            // groups; it is replaced before the question below, so a false result still leaves the
            // rebuilt list in place.
            deployment.Deployment.GroupList = new List<IGroup>();

            LocationManager lm = new LocationManager();

            StringCollection groupnames = new StringCollection();
            foreach (ListViewItem item in listViewGroups.Items)
            {
                string adLocationName = string.Empty;
                try
                {
                    adLocationName = lm.ReadLocationByName(ValueData.StoreInfo, item.Text, false).UniqueId;
                    // Keeps only the second backslash-separated segment, e.g. "DOMAIN\abc" becomes
                    // "abc".
                    if (adLocationName.Contains("\\"))
                    {
                        adLocationName = adLocationName.Split('\\')[1];
                    }
                }
                catch (SPLocationNotFoundException)
                {
                    // Unresolved names are collected for the question below, and their unique id
                    // stays empty.
                    groupnames.Add(item.Text);
                }

                // An empty unique id forces an empty SID, so an unresolved group is stored with
                // both ids empty.
                string groupSID = adLocationName != string.Empty ? (string)item.Tag : string.Empty;
                if (string.IsNullOrEmpty(groupSID) && adLocationName != string.Empty)
                {
                    //if the user not added through picker, item tag may not have GroupSid, so call api to get SID.
                    Account account = new Account();
                    // Treats the item text as "domain\name": the first part becomes the domain,
                    // the second the account name.
                    string[] temp = item.Text.Split(new char[] { '\\' });
                    account.Domain = temp[0];
                    account.UserName = temp[1];
                    groupSID = account.LookupAccountName().Value;
                }

                // Every listed item produces a group, whether it was resolved or not.
                IGroup group = new Group(item.Text, adLocationName, groupSID);
                deployment.Deployment.GroupList.Add(group);
            }

            if (groupnames.Count > 0)
            {
                string[] strArr = new string[groupnames.Count];
                groupnames.CopyTo(strArr, 0);
                // Unresolved names are shown one per line; No is the default button, and answering
                // No makes the method return false.
                string message = String.Join(Environment.NewLine, strArr);

                if (Display.Question("ErrorGettingADGroupUniqueId", CtxButton.No, message) == CtxButton.No)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// On OK copies the chosen location and the dialog's user-visibility setting back; Cancel
        /// changes nothing.
        /// </summary>
        private void buttonADBrowse_Click(object sender, EventArgs e)
        {
            BrowseLocationForm browseLocationForm = new BrowseLocationForm();
            browseLocationForm.AllowUserShown = CmiExtension.AllowUserShown;
            DialogResult result = browseLocationForm.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                // Setting Text raises TextChanged when the value differs, which may already raise
                // ADLocationAdded; the call below raises it once more.
                this.textBoxADLocation.Text = browseLocationForm.SyncPointLocation;
                CmiExtension.AllowUserShown = browseLocationForm.AllowUserShown;
                OnADLocationAdded(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Whitespace-only text is treated as empty and reported through ADGroupRemoved.
        /// </summary>
        private void textBoxADLocation_TextChanged(object sender, EventArgs e)
        {
            if (textBoxADLocation.Text.Trim().Length != 0)
            {
                OnADLocationAdded(this, EventArgs.Empty);
            }
            else
            {
                OnADGroupRemoved(this, EventArgs.Empty);
            }
        }

        private void listViewGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetRemoveButton();
        }

        /// <summary>
        /// Enabled only while at least one list item is selected.
        /// </summary>
        private void SetRemoveButton()
        {
            buttonADGroupsRemove.Enabled = listViewGroups.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the image list created in InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ADAdministrationControl));
            this.groupBoxUserAssociation = new System.Windows.Forms.GroupBox();
            this.radioButtonADHierarchy = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.panelADLocationAdministration = new System.Windows.Forms.Panel();
            this.textBoxADLocation = new System.Windows.Forms.TextBox();
            this.buttonADBrowse = new System.Windows.Forms.Button();
            this.radioButtonADGroup = new System.Windows.Forms.RadioButton();
            this.panelADGroupAdministration = new System.Windows.Forms.Panel();
            this.buttonADGroupsRemove = new System.Windows.Forms.Button();
            this.listViewGroups = new CustomListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.buttonAddGroups = new System.Windows.Forms.Button();
            this.groupBoxUserAssociation.SuspendLayout();
            this.panelADLocationAdministration.SuspendLayout();
            this.panelADGroupAdministration.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxUserAssociation
            // 
            this.groupBoxUserAssociation.Controls.Add(this.radioButtonADHierarchy);
            this.groupBoxUserAssociation.Controls.Add(this.label1);
            this.groupBoxUserAssociation.Controls.Add(this.panelADLocationAdministration);
            this.groupBoxUserAssociation.Controls.Add(this.radioButtonADGroup);
            this.groupBoxUserAssociation.Controls.Add(this.panelADGroupAdministration);
            resources.ApplyResources(this.groupBoxUserAssociation, "groupBoxUserAssociation");
            this.groupBoxUserAssociation.Name = "groupBoxUserAssociation";
            this.groupBoxUserAssociation.TabStop = false;
            // 
            // radioButtonADHierarchy
            // 
            this.radioButtonADHierarchy.Checked = true;
            resources.ApplyResources(this.radioButtonADHierarchy, "radioButtonADHierarchy");
            this.radioButtonADHierarchy.Name = "radioButtonADHierarchy";
            this.radioButtonADHierarchy.TabStop = true;
            this.radioButtonADHierarchy.CheckedChanged += new System.EventHandler(this.radioButtonADHierarchy_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panelADLocationAdministration
            // 
            this.panelADLocationAdministration.Controls.Add(this.textBoxADLocation);
            this.panelADLocationAdministration.Controls.Add(this.buttonADBrowse);
            resources.ApplyResources(this.panelADLocationAdministration, "panelADLocationAdministration");
            this.panelADLocationAdministration.Name = "panelADLocationAdministration";
            // 
            // textBoxADLocation
            // 
            resources.ApplyResources(this.textBoxADLocation, "textBoxADLocation");
            this.textBoxADLocation.Name = "textBoxADLocation";
            this.textBoxADLocation.TextChanged += new System.EventHandler(this.textBoxADLocation_TextChanged);
            // 
            // buttonADBrowse
            // 
            resources.ApplyResources(this.buttonADBrowse, "buttonADBrowse");
            this.buttonADBrowse.Name = "buttonADBrowse";
            this.buttonADBrowse.Click += new System.EventHandler(this.buttonADBrowse_Click);
            // 
            // radioButtonADGroup
            // 
            resources.ApplyResources(this.radioButtonADGroup, "radioButtonADGroup");
            this.radioButtonADGroup.Name = "radioButtonADGroup";
            this.radioButtonADGroup.CheckedChanged += new System.EventHandler(this.radioButtonADGroup_CheckedChanged);
            // 
            // panelADGroupAdministration
            // 
            this.panelADGroupAdministration.Controls.Add(this.buttonADGroupsRemove);
            this.panelADGroupAdministration.Controls.Add(this.listViewGroups);
            this.panelADGroupAdministration.Controls.Add(this.buttonAddGroups);
            resources.ApplyResources(this.panelADGroupAdministration, "panelADGroupAdministration");
            this.panelADGroupAdministration.Name = "panelADGroupAdministration";
            // 
            // buttonADGroupsRemove
            // 
            resources.ApplyResources(this.buttonADGroupsRemove, "buttonADGroupsRemove");
            this.buttonADGroupsRemove.Name = "buttonADGroupsRemove";
            this.buttonADGroupsRemove.UseVisualStyleBackColor = true;
            this.buttonADGroupsRemove.Click += new System.EventHandler(this.buttonRemoveGroups_Click);
            // 
            // listViewGroups
            // 
            resources.ApplyResources(this.listViewGroups, "listViewGroups");
            this.listViewGroups.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listViewGroups.FullRowSelect = true;
            this.listViewGroups.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewGroups.HideSelection = false;
            this.listViewGroups.Name = "listViewGroups";
            this.listViewGroups.ShowLinkLabel = false;
            this.listViewGroups.ShowSortingStatus = true;
            this.listViewGroups.SmallImageList = this.imageList1;
            this.listViewGroups.UseCompatibleStateImageBehavior = false;
            this.listViewGroups.View = System.Windows.Forms.View.Details;
            this.listViewGroups.SelectedIndexChanged += new System.EventHandler(this.listViewGroups_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageList1, "imageList1");
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // buttonAddGroups
            // 
            resources.ApplyResources(this.buttonAddGroups, "buttonAddGroups");
            this.buttonAddGroups.Name = "buttonAddGroups";
            this.buttonAddGroups.Click += new System.EventHandler(this.buttonAddGroups_Click);
            // 
            // ADAdministrationControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.groupBoxUserAssociation);
            this.Name = "ADAdministrationControl";
            resources.ApplyResources(this, "$this");
            this.groupBoxUserAssociation.ResumeLayout(false);
            this.panelADLocationAdministration.ResumeLayout(false);
            this.panelADLocationAdministration.PerformLayout();
            this.panelADGroupAdministration.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
