// Stand-in for the application definition tool's template dialogs (outside code, GUIDE point 7):
// application templates kept in the central store, saved from an application and turned into
// new applications.
using System;
using System.Drawing;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Application = Obrotro.PasswordManager.Admin.Entities.Application;

namespace Obrotro.PasswordManager.Admin.CommonUI
{
    /// <summary>
    /// The store's application templates: application definitions kept apart from the
    /// applications, with names unique among the templates.
    /// </summary>
    internal static class ApplicationTemplates
    {
        private const string Kind = "ApplicationTemplate";

        public static ApplicationList ReadAll(IStorageReference store)
        {
            return CentralStore.Read<ApplicationList>(store, Kind);
        }

        /// <summary>
        /// A new definition with the source's description, type and forms under the given name.
        /// </summary>
        public static Application CopyOf(IApplication source, string name)
        {
            Application copy = new Application();
            copy.Name = name;
            copy.Description = source.Description;
            copy.Type = source.Type;
            foreach (IPage page in source.Pages)
            {
                copy.AddPage(page);
            }
            return copy;
        }

        public static void Create(IStorageReference store, Application template)
        {
            Obrotro.PasswordManager.Admin.Utilities.Validations.BusinessValidator.ValidateName("ApplicationTemplate.Name", template.Name);
            ApplicationList templates = ReadAll(store);
            foreach (Application other in templates)
            {
                if (CentralStore.SameName(other.Name, template.Name))
                {
                    throw new EntityAlreadyExistsException(Kind, template.Name);
                }
            }
            templates.Add(template);
            CentralStore.Write(store, Kind, templates);
        }

        public static void Delete(IStorageReference store, string guid)
        {
            ApplicationList templates = ReadAll(store);
            int index = templates.FindIndex(delegate(Application a) { return CentralStore.SameGuid(a.Guid, guid); });
            if (index < 0)
            {
                throw new EntityNotFoundException(Kind, guid);
            }
            templates.RemoveAt(index);
            CentralStore.Write(store, Kind, templates);
        }
    }

    /// <summary>
    /// Saves an application of the store as a template under a name the user gives.
    /// </summary>
    public class SaveApplicationAsTemplateForm : Form
    {
        private IApplication m_application;
        private TextBox textBoxName;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// Reads the application; throws EntityNotFoundException when it is gone.
        /// </summary>
        public SaveApplicationAsTemplateForm(string appName)
        {
            m_application = new ApplicationManager().ReadApplicationByName(ValueData.StoreInfo, appName, false);

            Label labelName = new Label();
            labelName.Text = "&Template name:";
            labelName.Location = new Point(12, 15);
            labelName.Size = new Size(90, 20);
            textBoxName = new TextBox();
            textBoxName.Name = "textBoxName";
            textBoxName.Location = new Point(105, 12);
            textBoxName.Size = new Size(255, 20);
            textBoxName.Text = m_application.Name;
            btnOK = new Button();
            btnOK.Name = "btnOK";
            btnOK.Text = "OK";
            btnOK.Location = new Point(204, 50);
            btnOK.Size = new Size(75, 24);
            btnOK.Click += new EventHandler(OnOK);
            btnCancel = new Button();
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(285, 50);
            btnCancel.Size = new Size(75, 24);
            Controls.AddRange(new Control[] { labelName, textBoxName, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(374, 86);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Save " + m_application.Name + " as Template";
        }

        private void OnOK(object sender, EventArgs e)
        {
            try
            {
                ApplicationTemplates.Create(ValueData.StoreInfo, ApplicationTemplates.CopyOf(m_application, textBoxName.Text.Trim()));
                DialogResult = DialogResult.OK;
            }
            catch (AdminException ae)
            {
                Display.Error(ae.ExceptionId);
            }
            catch (Exception ex)
            {
                Helper.ProcessGeneralException(ex);
            }
        }
    }

    /// <summary>
    /// Lists the store's templates; creates an application from the selected one under a name the
    /// user gives, or deletes it.
    /// </summary>
    public class ManageTemplateForm : Form
    {
        private IStorageReference m_store;
        private bool m_applicationCreated;
        private ListBox listBoxTemplates;
        private TextBox textBoxName;
        private Button btnCreate;
        private Button btnDelete;
        private Button btnClose;

        public ManageTemplateForm(IStorageReference store)
        {
            m_store = store;

            Label labelTemplates = new Label();
            labelTemplates.Text = "&Templates:";
            labelTemplates.Location = new Point(12, 12);
            labelTemplates.Size = new Size(200, 18);
            listBoxTemplates = new ListBox();
            listBoxTemplates.Name = "listBoxTemplates";
            listBoxTemplates.DisplayMember = "Name";
            listBoxTemplates.Location = new Point(12, 32);
            listBoxTemplates.Size = new Size(260, 160);
            Label labelName = new Label();
            labelName.Text = "New &application name:";
            labelName.Location = new Point(12, 202);
            labelName.Size = new Size(200, 18);
            textBoxName = new TextBox();
            textBoxName.Name = "textBoxName";
            textBoxName.Location = new Point(12, 222);
            textBoxName.Size = new Size(260, 20);
            btnCreate = new Button();
            btnCreate.Name = "btnCreate";
            btnCreate.Text = "&Create";
            btnCreate.Location = new Point(285, 220);
            btnCreate.Size = new Size(85, 24);
            btnCreate.Click += new EventHandler(OnCreate);
            btnDelete = new Button();
            btnDelete.Name = "btnDelete";
            btnDelete.Text = "&Delete";
            btnDelete.Location = new Point(285, 32);
            btnDelete.Size = new Size(85, 24);
            btnDelete.Click += new EventHandler(OnDelete);
            btnClose = new Button();
            btnClose.Name = "btnClose";
            btnClose.Text = "Close";
            btnClose.DialogResult = DialogResult.OK;
            btnClose.Location = new Point(285, 260);
            btnClose.Size = new Size(85, 24);
            Controls.AddRange(new Control[] { labelTemplates, listBoxTemplates, labelName, textBoxName,
                btnCreate, btnDelete, btnClose });
            CancelButton = btnClose;
            ClientSize = new Size(382, 296);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Manage Application Templates";
            LoadTemplates();
        }

        /// <summary>
        /// True once an application was created from a template.
        /// </summary>
        public bool ApplicationCreatedFromTemplate
        {
            get { return m_applicationCreated; }
        }

        private void LoadTemplates()
        {
            listBoxTemplates.Items.Clear();
            foreach (Application template in ApplicationTemplates.ReadAll(m_store))
            {
                listBoxTemplates.Items.Add(template);
            }
        }

        private void OnCreate(object sender, EventArgs e)
        {
            Application template = listBoxTemplates.SelectedItem as Application;
            if (template == null)
            {
                return;
            }
            try
            {
                new ApplicationManager().CreateApplication(m_store, ApplicationTemplates.CopyOf(template, textBoxName.Text.Trim()));
                m_applicationCreated = true;
                textBoxName.Text = string.Empty;
            }
            catch (AdminException ae)
            {
                Display.Error(ae.ExceptionId);
            }
            catch (Exception ex)
            {
                Helper.ProcessGeneralException(ex);
            }
        }

        private void OnDelete(object sender, EventArgs e)
        {
            Application template = listBoxTemplates.SelectedItem as Application;
            if (template == null)
            {
                return;
            }
            try
            {
                ApplicationTemplates.Delete(m_store, template.Guid);
                LoadTemplates();
            }
            catch (Exception ex)
            {
                Helper.ProcessGeneralException(ex);
            }
        }
    }
}
