using System;
using System.IO;
using System.Windows.Forms;

using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.UI.Localisation;

using Display = Obrotro.PasswordManager.UI.Helpers.Display;

namespace Obrotro.PasswordManager.UI.Forms.Configure
{
    /// <summary>
    /// First configuration page: where the central store is. The user picks the kind of store
    /// (each SyncTypes member, by its shown name PasswordManager_SyncType_ + member) and the folder
    /// that holds it; the page proposes "Store" under the application's DataDirectory, which
    /// the console names, and writes the choice into Globals.DataContainer on
    /// UpdateOriginalDataContainer.
    /// </summary>
    internal class SyncTypeConfig : PageBase, IWizardPage
    {
        #region Fields

        private Label m_typeLabel;
        private ComboBox m_typeCombo;
        private Label m_folderLabel;
        private TextBox m_folderText;
        private Button m_browseButton;
        private PageBase m_nextPage;

        #endregion

        public SyncTypeConfig()
        {
            InitializeComponent();
            string current = CmiExtension.DataContainer.SynchronizationType.CentralStoreDetails;
            m_folderText.Text = String.IsNullOrEmpty(current) ? DefaultFolder : current;
            foreach (SyncTypes type in Enum.GetValues(typeof(SyncTypes)))
            {
                m_typeCombo.Items.Add(ShownName(type));
            }
            m_typeCombo.SelectedIndex = Array.IndexOf(Enum.GetValues(typeof(SyncTypes)), CmiExtension.DataContainer.SynchronizationType.Type);
        }

        /// <summary>
        /// The page that follows this one in the configuration wizard.
        /// </summary>
        public PageBase InternalNextPage
        {
            get { return m_nextPage; }
            set { m_nextPage = value; }
        }

        /// <summary>
        /// The store folder chosen on the page.
        /// </summary>
        public string StoreFolder
        {
            get { return m_folderText.Text.Trim(); }
            set { m_folderText.Text = value; }
        }

        /// <summary>
        /// The kind of store chosen on the page.
        /// </summary>
        public SyncTypes StoreType
        {
            get { return (SyncTypes)Enum.GetValues(typeof(SyncTypes)).GetValue(m_typeCombo.SelectedIndex); }
            set { m_typeCombo.SelectedIndex = Array.IndexOf(Enum.GetValues(typeof(SyncTypes)), value); }
        }

        /// <summary>
        /// The name shown for a kind of store.
        /// </summary>
        private static string ShownName(SyncTypes type)
        {
            return LocalisedString.Load("PasswordManager_SyncType_", type.ToString());
        }

        /// <summary>
        /// "Store" under the DataDirectory that the console names, else under the user's
        /// application-data folder.
        /// </summary>
        private static string DefaultFolder
        {
            get
            {
                string root = AppDomain.CurrentDomain.GetData("DataDirectory") as string;
                if (String.IsNullOrEmpty(root))
                {
                    root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                        Path.Combine("Obrotro", "PasswordManagerConsole"));
                }
                return Path.Combine(root, "Store");
            }
        }

        private void InitializeComponent()
        {
            m_typeLabel = new Label();
            m_typeCombo = new ComboBox();
            m_folderLabel = new Label();
            m_folderText = new TextBox();
            m_browseButton = new Button();
            SuspendLayout();
            m_typeLabel.AutoSize = true;
            m_typeLabel.Location = new System.Drawing.Point(12, 16);
            m_typeLabel.Text = LocalisedString.Load("PasswordManager_Wizard_", "Discovery_StoreType");
            m_typeCombo.Name = "comboBoxStoreType";
            m_typeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            m_typeCombo.Location = new System.Drawing.Point(12, 40);
            m_typeCombo.Size = new System.Drawing.Size(330, 21);
            m_folderLabel.AutoSize = true;
            m_folderLabel.Location = new System.Drawing.Point(12, 76);
            m_folderLabel.Text = LocalisedString.Load("PasswordManager_Wizard_", "Discovery_FilePath");
            m_folderText.Location = new System.Drawing.Point(12, 100);
            m_folderText.Size = new System.Drawing.Size(330, 20);
            m_browseButton.Location = new System.Drawing.Point(350, 98);
            m_browseButton.Size = new System.Drawing.Size(80, 24);
            m_browseButton.Text = LocalisedString.Load("PasswordManager_Caption_", "Browse");
            m_browseButton.Click += new EventHandler(OnBrowse);
            Controls.Add(m_typeLabel);
            Controls.Add(m_typeCombo);
            Controls.Add(m_folderLabel);
            Controls.Add(m_folderText);
            Controls.Add(m_browseButton);
            Size = new System.Drawing.Size(450, 200);
            WizardPageTitle = LocalisedString.Load("PasswordManager_Wizard_", "Discovery_SyncType");
            ResumeLayout(false);
            PerformLayout();
        }

        private void OnBrowse(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = StoreFolder;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    StoreFolder = dialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Going on needs a folder that exists or can be made.
        /// </summary>
        public override bool PageValidate(EditorNavigation navigation)
        {
            if (navigation == EditorNavigation.Back || navigation == EditorNavigation.Cancel)
            {
                return true;
            }
            try
            {
                Directory.CreateDirectory(StoreFolder);
                return true;
            }
            catch (Exception)
            {
                Display.Error("Discovery_InvalidSyncPointPath");
                return false;
            }
        }

        /// <summary>
        /// Writes the chosen store into the console configuration.
        /// </summary>
        public void UpdateOriginalDataContainer()
        {
            CmiExtension.DataContainer.SynchronizationType.Type = StoreType;
            CmiExtension.DataContainer.SynchronizationType.CentralStoreType = ShownName(StoreType);
            CmiExtension.DataContainer.SynchronizationType.CentralStoreDetails = StoreFolder;
        }
    }
}
