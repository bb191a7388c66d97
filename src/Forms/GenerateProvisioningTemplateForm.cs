using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.UI.Helpers;

namespace Obrotro.PasswordManager.UI.Forms
{
    /// <summary>
    /// Writes a provisioning template for a deployment, or for one of its application groups: a
    /// provisioning file (cpm-provision.xsd) with one placeholder user holding an add operation for
    /// each chosen application, with the fields that the application needs.
    /// </summary>
    internal class GenerateProvisioningTemplateForm : Form
    {
        private const string c_nsProvisionImport = "http://provision.example/Provision/Import";
        private const string c_placeholderUser = "CN=User Name,OU=Users,DC=example,DC=com";

        #region Fields
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.CheckedListBox checkedListBoxApplications;
        private System.Windows.Forms.Button buttonGenerate;
        private System.Windows.Forms.Button buttonCancel;
        private System.ComponentModel.Container components = null;
        private string m_outputFile;
        #endregion

        /// <summary>
        /// Lists the applications of the group named appGroupName, or of every group of the
        /// deployment when it is null.
        /// </summary>
        public GenerateProvisioningTemplateForm(IDeployment deployment, string outputFile, string appGroupName)
        {
            InitializeComponent();
            m_outputFile = outputFile;

            ApplicationGroupManager groupManager = new ApplicationGroupManager();
            ApplicationManager appManager = new ApplicationManager();
            Hashtable listed = new Hashtable();
            foreach (IApplicationGroup group in groupManager.ReadAllApplicationGroups(ValueData.StoreInfo, deployment, false))
            {
                if (appGroupName != null && group.Name != appGroupName)
                {
                    continue;
                }
                foreach (IAppGroupApplication member in group.Applications)
                {
                    if (!listed.Contains(member.ApplicationGuid))
                    {
                        listed[member.ApplicationGuid] = true;
                        checkedListBoxApplications.Items.Add(new ApplicationItem(appManager.ReadApplicationByGuid(ValueData.StoreInfo, member.ApplicationGuid, false)), true);
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenerateProvisioningTemplateForm));
            this.labelDescription = new System.Windows.Forms.Label();
            this.checkedListBoxApplications = new System.Windows.Forms.CheckedListBox();
            this.buttonGenerate = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // checkedListBoxApplications
            // 
            resources.ApplyResources(this.checkedListBoxApplications, "checkedListBoxApplications");
            this.checkedListBoxApplications.CheckOnClick = true;
            this.checkedListBoxApplications.Name = "checkedListBoxApplications";
            // 
            // buttonGenerate
            // 
            resources.ApplyResources(this.buttonGenerate, "buttonGenerate");
            this.buttonGenerate.Name = "buttonGenerate";
            this.buttonGenerate.Click += new System.EventHandler(this.buttonGenerate_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // GenerateProvisioningTemplateForm
            // 
            this.AcceptButton = this.buttonGenerate;
            this.CancelButton = this.buttonCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonGenerate);
            this.Controls.Add(this.checkedListBoxApplications);
            this.Controls.Add(this.labelDescription);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GenerateProvisioningTemplateForm";
            this.ResumeLayout(false);
        }
        #endregion

        private void buttonGenerate_Click(object sender, EventArgs e)
        {
            XmlTextWriter writer = new XmlTextWriter(m_outputFile, System.Text.Encoding.UTF8);
            try
            {
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument();
                writer.WriteStartElement("ctxs", "provision", c_nsProvisionImport);
                writer.WriteStartElement("user", c_nsProvisionImport);
                writer.WriteAttributeString("fqdn", c_placeholderUser);
                foreach (ApplicationItem item in checkedListBoxApplications.CheckedItems)
                {
                    WriteAdd(writer, item.Application);
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
            finally
            {
                writer.Close();
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// An add for the application, with an empty element for each field that it needs.
        /// </summary>
        private static void WriteAdd(XmlTextWriter writer, IApplication application)
        {
            writer.WriteStartElement("add", c_nsProvisionImport);
            writer.WriteStartElement("application", c_nsProvisionImport);
            writer.WriteAttributeString("name", application.Name);
            writer.WriteString(application.Guid);
            writer.WriteEndElement();
            if (Utility.IsFieldAvailable(application.Pages, FieldFunctionValues.UserId))
            {
                writer.WriteElementString("userID", c_nsProvisionImport, "");
            }
            if (Utility.IsFieldAvailable(application.Pages, FieldFunctionValues.Password))
            {
                writer.WriteElementString("password", c_nsProvisionImport, "");
            }
            WriteCustomField(writer, application, FieldFunctionValues.OtherField1, "1");
            WriteCustomField(writer, application, FieldFunctionValues.OtherField2, "2");
            writer.WriteEndElement();
        }

        private static void WriteCustomField(XmlTextWriter writer, IApplication application, FieldFunctionValues field, string index)
        {
            if (Utility.IsFieldAvailable(application.Pages, field))
            {
                writer.WriteStartElement("custom-field", c_nsProvisionImport);
                writer.WriteAttributeString("index", index);
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// An application in the list, shown by its name.
        /// </summary>
        private class ApplicationItem
        {
            private IApplication m_application;

            public ApplicationItem(IApplication application)
            {
                m_application = application;
            }

            public IApplication Application
            {
                get { return m_application; }
            }

            public override string ToString()
            {
                return m_application.Name;
            }
        }
    }
}
