using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Obrotro.PasswordManager.UI.Forms
{
    /// <summary>
    /// Picks a location of the directory in a LocationTreeView. OK is enabled while a location is
    /// chosen; SyncPointLocation is then its path name. "Show users" (AllowUserShown) adds the user
    /// objects to the tree and reloads it.
    /// </summary>
    internal class BrowseLocationForm : Form
    {
        #region Fields
        private System.ComponentModel.IContainer components = null;
        private Label labelPrompt;
        private LocationTreeView locationTreeView;
        private CheckBox checkBoxShowUsers;
        private Label labelSeperator;
        private Button buttonOK;
        private Button buttonCancel;
        private string m_syncPointLocation = string.Empty;
        private bool m_loaded;
        #endregion

        #region Constructor
        public BrowseLocationForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrowseLocationForm));
            this.labelPrompt = new Label();
            this.locationTreeView = new LocationTreeView();
            this.checkBoxShowUsers = new CheckBox();
            this.labelSeperator = new Label();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            resources.ApplyResources(this.labelPrompt, "labelPrompt");
            this.labelPrompt.Name = "labelPrompt";
            resources.ApplyResources(this.locationTreeView, "locationTreeView");
            this.locationTreeView.Name = "locationTreeView";
            this.locationTreeView.SelectChanged += new EventHandler(this.locationTreeView_SelectChanged);
            resources.ApplyResources(this.checkBoxShowUsers, "checkBoxShowUsers");
            this.checkBoxShowUsers.Name = "checkBoxShowUsers";
            this.checkBoxShowUsers.CheckedChanged += new EventHandler(this.checkBoxShowUsers_CheckedChanged);
            this.labelSeperator.BorderStyle = BorderStyle.Fixed3D;
            resources.ApplyResources(this.labelSeperator, "labelSeperator");
            this.labelSeperator.Name = "labelSeperator";
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.labelPrompt);
            this.Controls.Add(this.locationTreeView);
            this.Controls.Add(this.checkBoxShowUsers);
            this.Controls.Add(this.labelSeperator);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BrowseLocationForm";
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.BrowseLocationForm_Load);
            this.ResumeLayout(false);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Whether the tree shows user objects too.
        /// </summary>
        public bool AllowUserShown
        {
            get { return checkBoxShowUsers.Checked; }
            set { checkBoxShowUsers.Checked = value; }
        }

        /// <summary>
        /// The path name of the location chosen with OK.
        /// </summary>
        public string SyncPointLocation
        {
            get { return m_syncPointLocation; }
        }
        #endregion

        #region Event handlers
        private void BrowseLocationForm_Load(object sender, EventArgs e)
        {
            m_loaded = true;
            LoadTree();
        }

        private void LoadTree()
        {
            locationTreeView.AllowUserShown = checkBoxShowUsers.Checked;
            locationTreeView.LoadTreeView(null);
            UpdateOKButton();
        }

        private void checkBoxShowUsers_CheckedChanged(object sender, EventArgs e)
        {
            if (m_loaded)
            {
                LoadTree();
            }
        }

        private void locationTreeView_SelectChanged(object sender, EventArgs e)
        {
            UpdateOKButton();
        }

        private void UpdateOKButton()
        {
            string path = null;
            try
            {
                path = locationTreeView.LocationPath;
            }
            catch (NullReferenceException)
            {
                // No location is chosen.
            }
            buttonOK.Enabled = !string.IsNullOrEmpty(path);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            m_syncPointLocation = locationTreeView.LocationPath;
            this.DialogResult = DialogResult.OK;
        }
        #endregion
    }
}
