/*
 * Shows a deployment's application groups with their policy names and lets the user add, edit or
 * remove them through EditApplicationGroupForm. Each handler treats list row i and
 * AppGroupCollection item i as the same group and changes both at that index. namesInUse holds
 * upper-cased group names and is handed to the dialog so it can check for names already taken. The
 * application list comes from the wizard host on first use and is cached for later dialogs.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;

using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.UI.DataObject;

namespace Obrotro.PasswordManager.UI.Forms.DeploymentWizard
{
	internal class ApplicationsAndPoliciesPage : PageBase
	{
		#region Members
		private ColumnHeader columnHeader1;
		private Button buttonAdd;
		private Button buttonRemove;
		private Button buttonEdit;
		private ColumnHeader columnHeader2;
		private ListView listView;
		private System.ComponentModel.IContainer components;
		private Label labelInstructions;
		private DeploymentData deployment;
		private System.Windows.Forms.Panel panelButtons;
        private NameValueCollection allApplications;
        /// <summary>
        /// Loaded on first read only when the deployment comes from the wizard. Otherwise it
        /// returns null, and the load is tried again on the next read.
        /// </summary>
        public NameValueCollection AllApplications
        {
            get
            {
                if (allApplications == null && deployment !=  null && deployment.IsFromWizard)
                {
                    allApplications = ((NewDeploymentWizard)HostDialog).Extension.GetAllCachedApplications();
                }
                return allApplications;
            }
        }
        /// <summary>
        /// Names are stored upper-cased, so "Finance" and "FINANCE" count as the same entry. The
        /// same collection object is passed to each dialog.
        /// </summary>
        private StringCollection namesInUse = new StringCollection();
        #endregion

		#region Constructor and Destructor
		public ApplicationsAndPoliciesPage(DeploymentData data)
			: base()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			this.deployment =  data;
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationsAndPoliciesPage));
            this.listView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.buttonEdit = new System.Windows.Forms.Button();
            this.labelInstructions = new System.Windows.Forms.Label();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // listView
            // 
            resources.ApplyResources(this.listView, "listView");
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listView.FullRowSelect = true;
            this.listView.HideSelection = false;
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.DoubleClick += new System.EventHandler(this.buttonEdit_Click);
            this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonRemove
            // 
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // buttonEdit
            // 
            resources.ApplyResources(this.buttonEdit, "buttonEdit");
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
            // 
            // labelInstructions
            // 
            resources.ApplyResources(this.labelInstructions, "labelInstructions");
            this.labelInstructions.Name = "labelInstructions";
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonEdit);
            this.panelButtons.Controls.Add(this.buttonAdd);
            this.panelButtons.Controls.Add(this.buttonRemove);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // ApplicationsAndPoliciesPage
            // 
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.labelInstructions);
            this.Controls.Add(this.listView);
            this.Name = "ApplicationsAndPoliciesPage";
            this.ParentSize = Obrotro.CMI.CmiInterface.EditorSize.Medium;
            resources.ApplyResources(this, "$this");
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		#endregion

		#region Button handlers

		private void buttonEdit_Click(object sender, System.EventArgs e)
		{
			// Double-clicking the list also routes here, and nothing happens unless exactly one
			// row is selected.
			if (listView.SelectedItems.Count != 1)
				return;
			int index = listView.SelectedIndices[0];
			AppGroupData appGroupData = deployment.AppGroupCollection[index];
            string name = appGroupData.AppGroup.Name;
            // The group's own name is taken out before the dialog opens so it does not count as
            // taken; both branches below add a name back.
            namesInUse.Remove(name.ToUpper());
		    // Captured before the dialog so it can be compared with the dialog's selected policy
		    // afterwards.
		    string oldPolicyGuid = appGroupData.AppGroup.PolicyGuid;
            EditApplicationGroupForm groupForm = null;
            try
            {
                // The wait cursor covers building the dialog and its available-application list;
                // finally restores it even if construction throws.
                Cursor = Cursors.WaitCursor;
                groupForm = new EditApplicationGroupForm(null, appGroupData, deployment.Deployment);
                groupForm.AllApplications = AllApplications;
                groupForm.AllAvailableApplications = DeploymentData.GetAllAvailableApplications(deployment.AppGroupCollection, groupForm.AllApplications);
                groupForm.AppGroupNamesInUsed = namesInUse;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
			
			DialogResult result = groupForm.ShowDialog();
			if (result == DialogResult.OK)
			{
                // The row text is rewritten only when the group's name after the dialog differs
                // from the name read before it.
                if (name != appGroupData.Name)
                {
                    ListViewItem item = listView.Items[index];
                    item.Text = appGroupData.Name;
                }
                namesInUse.Add(appGroupData.Name.ToUpper());
				if (oldPolicyGuid != groupForm.SelectedPolicyGuid)
				{
				    ListViewItem item = listView.Items[index];
    				// Removes the policy column and appends the new name; with two sub-items, the
    				// new one ends up back at index 1.
    				item.SubItems.RemoveAt(1);
				    item.SubItems.Add(groupForm.PolicyName);
				}

				appGroupData = groupForm.AppGroupData;
				// The group the dialog returns replaces the old entry at the same index, so the
				// row and the collection still match.
				deployment.AppGroupCollection.RemoveAt(index);           // so I can generate change event
				deployment.AppGroupCollection.Insert(index, appGroupData);
			}
            else
            {
                // On cancel the original name is put back unchanged.
                namesInUse.Add(name.ToUpper());
            }
			UpdateButtons();
		}
		#endregion

		#region Button handlers

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
            EditApplicationGroupForm groupForm = null;
            try
            {
                Cursor = Cursors.WaitCursor;
                groupForm = new EditApplicationGroupForm(null, null, deployment.Deployment);
                groupForm.AllApplications = AllApplications;
                groupForm.AllAvailableApplications = DeploymentData.GetAllAvailableApplications(deployment.AppGroupCollection, groupForm.AllApplications);
                groupForm.AppGroupNamesInUsed = namesInUse;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
			
			DialogResult result = groupForm.ShowDialog();
			if (result == DialogResult.OK)
			{
				// The new row and the new collection entry are both appended, so they share the
				// same last index.
				ListViewItem item = new ListViewItem(groupForm.AppGroupData.Name);
				item.SubItems.Add(groupForm.PolicyName);
				listView.Items.Add(item);
	
				AppGroupData appGroupData = groupForm.AppGroupData;
				deployment.AppGroupCollection.Add(appGroupData);
                namesInUse.Add(appGroupData.Name.ToUpper());
				UpdateButtons();
			}
		}

		private void buttonRemove_Click(object sender, System.EventArgs e)
		{
			if (listView.SelectedItems.Count != 1)
				return;
			int index = listView.SelectedIndices[0];

			// Read before removal so its name can be taken out of namesInUse afterwards.
			AppGroupData appGroupData = deployment.AppGroupCollection[index];
            deployment.AppGroupCollection.RemoveAt(index);
			listView.Items.RemoveAt(index);
            namesInUse.Remove(appGroupData.Name.ToUpper());
			UpdateButtons();
		}
		#endregion

		#region PageBase
		/// <summary>
		/// Refreshes the button states each time the page becomes active.
		/// </summary>
		public override void PageActivate(Obrotro.CMI.CmiInterface.EditorNavigation navigation)
		{
			UpdateButtons();
		}

        private void UpdateButtons()
        {
			// Edit and Remove are turned on only when exactly one row is selected.
			buttonEdit.Enabled = false;
			buttonRemove.Enabled = false;
			if (listView.Items.Count > 0 && listView.SelectedItems.Count == 1)
			{
				buttonEdit.Enabled = true;
				buttonRemove.Enabled = true;
			}
        }
		
        #endregion
        #region PageValidate

        /// <summary>
        /// No extra checks here, since the button handlers already write their changes straight to
        /// the collection.
        /// </summary>
        public override bool PageValidate(Obrotro.CMI.CmiInterface.EditorNavigation navigation)
        {
            return base.PageValidate (navigation);
        }

        #endregion

        private void listView_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateButtons();
        }




	}
}
