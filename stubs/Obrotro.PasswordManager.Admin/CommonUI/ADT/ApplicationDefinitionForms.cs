// Stand-in for the application definition tool's dialogs (outside code, GUIDE point 7): plain
// dialogs that name an application, describe it and pick its type, saving through the
// application manager.
using System;
using System.Drawing;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Application = Obrotro.PasswordManager.Admin.Entities.Application;

namespace Obrotro.PasswordManager.Admin.CommonUI
{
    /// <summary>
    /// The common layout: name, description and type of an application, OK and Cancel. OK calls
    /// Save; the dialog closes with OK only when Save succeeds.
    /// </summary>
    public abstract class ApplicationDefinitionForm : Form
    {
        #region Fields

        /// <summary>
        /// The kinds of application offered, in list order.
        /// </summary>
        private static readonly AppType[] s_types = new AppType[] { AppType.AP_WINDOWS, AppType.AP_WEB, AppType.AP_MAINFRAME };
        private static readonly string[] s_typeNames = new string[] { "Windows", "Web", "Mainframe" };

        protected IStorageReference m_store;
        protected TextBox textBoxName;
        protected TextBox textBoxDescription;
        protected ComboBox comboBoxType;
        protected Button btnOK;
        protected Button btnCancel;

        #endregion

        protected ApplicationDefinitionForm(IStorageReference store)
        {
            m_store = store;

            Label labelName = new Label();
            labelName.Text = "&Name:";
            labelName.Location = new Point(12, 15);
            labelName.Size = new Size(80, 20);
            textBoxName = new TextBox();
            textBoxName.Name = "textBoxName";
            textBoxName.Location = new Point(100, 12);
            textBoxName.Size = new Size(260, 20);

            Label labelDescription = new Label();
            labelDescription.Text = "&Description:";
            labelDescription.Location = new Point(12, 45);
            labelDescription.Size = new Size(80, 20);
            textBoxDescription = new TextBox();
            textBoxDescription.Name = "textBoxDescription";
            textBoxDescription.Location = new Point(100, 42);
            textBoxDescription.Size = new Size(260, 20);

            Label labelType = new Label();
            labelType.Text = "&Type:";
            labelType.Location = new Point(12, 75);
            labelType.Size = new Size(80, 20);
            comboBoxType = new ComboBox();
            comboBoxType.Name = "comboBoxType";
            comboBoxType.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxType.Location = new Point(100, 72);
            comboBoxType.Size = new Size(160, 21);
            comboBoxType.Items.AddRange(s_typeNames);
            comboBoxType.SelectedIndex = 0;

            btnOK = new Button();
            btnOK.Name = "btnOK";
            btnOK.Text = "OK";
            btnOK.Location = new Point(204, 112);
            btnOK.Size = new Size(75, 24);
            btnOK.Click += new EventHandler(OnOK);
            btnCancel = new Button();
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(285, 112);
            btnCancel.Size = new Size(75, 24);

            Controls.AddRange(new Control[] { labelName, textBoxName, labelDescription, textBoxDescription,
                labelType, comboBoxType, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(374, 148);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// The type picked in the list.
        /// </summary>
        protected AppType SelectedType
        {
            get { return s_types[comboBoxType.SelectedIndex]; }
            set
            {
                int index = Array.IndexOf(s_types, value);
                comboBoxType.SelectedIndex = (index < 0) ? 0 : index;
            }
        }

        /// <summary>
        /// Writes the dialog's values to the store.
        /// </summary>
        protected abstract void Save();

        private void OnOK(object sender, EventArgs e)
        {
            try
            {
                Save();
                DialogResult = DialogResult.OK;
            }
            catch (AdminException ae)
            {
                // A refusal of the store (an empty or taken name): the user may correct it.
                Display.Error(ae.ExceptionId);
            }
            catch (Exception ex)
            {
                Helper.ProcessGeneralException(ex);
            }
        }
    }

    /// <summary>
    /// Creates a new application.
    /// </summary>
    public class AppDefinitionWizard : ApplicationDefinitionForm
    {
        public AppDefinitionWizard(IStorageReference store)
            : base(store)
        {
            Text = "New Application";
        }

        protected override void Save()
        {
            Application application = new Application();
            application.Name = textBoxName.Text.Trim();
            application.Description = textBoxDescription.Text;
            application.Type = SelectedType;
            new ApplicationManager().CreateApplication(m_store, application);
        }
    }

    /// <summary>
    /// Edits an application's description and type; the name is shown only (renaming is a task of
    /// its own).
    /// </summary>
    public class ApplicationEditingPropertyDialog : ApplicationDefinitionForm
    {
        private IApplication m_application;

        /// <summary>
        /// Reads the application; throws EntityNotFoundException when it is gone.
        /// </summary>
        public ApplicationEditingPropertyDialog(IStorageReference store, string appName)
            : base(store)
        {
            m_application = new ApplicationManager().ReadApplicationByName(store, appName, false);
            Text = m_application.Name + " Properties";
            textBoxName.Text = m_application.Name;
            textBoxName.ReadOnly = true;
            textBoxDescription.Text = m_application.Description;
            SelectedType = m_application.Type;
        }

        /// <summary>
        /// The application's description as stored.
        /// </summary>
        public string ApplicationDescription
        {
            get { return m_application.Description; }
        }

        protected override void Save()
        {
            m_application.Description = textBoxDescription.Text;
            m_application.Type = SelectedType;
            m_application = new ApplicationManager().UpdateApplication(m_store, m_application);
        }
    }
}
