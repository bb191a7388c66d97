using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Helper = Obrotro.PasswordManager.UI.Helpers.Helper;

namespace Obrotro.PasswordManager.UI.Forms
{
    /// <summary>
    /// The base of the OK/Cancel dialogs that act on one object of the tree (copy, delete, rename,
    /// move, reset). OK checks the input (IsValid), then runs the task (ProcessTask) on the data
    /// object; when the task succeeds the dialog closes with OK and RefreshTree tells the task to
    /// rediscover the tree, otherwise the dialog stays open.
    /// </summary>
    internal class CmoFormBase : Form
    {
        #region Fields
        protected Label lblSeperator;
        protected Button btnOK;
        protected Button btnCancel;
        protected ValueData m_ValueData;
        private bool m_refreshTree;
        #endregion

        #region Constructor
        public CmoFormBase()
        {
            InitializeComponent();
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Creates the separator and the two buttons at the bottom right of a plain prompt dialog
        /// (the delete dialog's size); the other derived dialogs place them in their own layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblSeperator = new Label();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lblSeperator.BorderStyle = BorderStyle.Fixed3D;
            this.lblSeperator.Location = new Point(12, 122);
            this.lblSeperator.Name = "lblSeperator";
            this.lblSeperator.Size = new Size(360, 2);
            this.btnOK.Location = new Point(232, 134);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(313, 134);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(400, 169);
            this.Controls.Add(this.lblSeperator);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The object that the dialog acts on.
        /// </summary>
        public ValueData DataObject
        {
            get { return m_ValueData; }
            set { m_ValueData = value; }
        }

        /// <summary>
        /// True once the task has changed the tree, which the caller then rediscovers.
        /// </summary>
        public bool RefreshTree
        {
            get { return m_refreshTree; }
        }
        #endregion

        #region Overridables
        /// <summary>
        /// Checks the input before the task runs; false keeps the dialog open.
        /// </summary>
        protected virtual bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Runs the dialog's task. A dialog that only asks for a confirmation has no task: its OK
        /// succeeds and changes nothing.
        /// </summary>
        protected virtual ValueData.TaskStatus ProcessTask()
        {
            return ValueData.TaskStatus.Success;
        }
        #endregion

        #region Event handlers
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!IsValid())
            {
                return;
            }
            Cursor current = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ValueData.TaskStatus status = ProcessTask();
                if (IsSuccess(status))
                {
                    // A dialog without a data object (a confirmation) has changed nothing.
                    m_refreshTree = (m_ValueData != null);
                    this.DialogResult = DialogResult.OK;
                }
            }
            catch (Exception ex)
            {
                Helper.ProcessGeneralException(ex);
            }
            finally
            {
                Cursor.Current = current;
            }
        }

        /// <summary>
        /// The data objects report success under several names (Success, Successful, SUCCESS,
        /// Done), which share one value; a partial success has changed the tree too.
        /// </summary>
        private static bool IsSuccess(ValueData.TaskStatus status)
        {
            return status == ValueData.TaskStatus.Success ||
                status == ValueData.TaskStatus.PartialSuccess;
        }
        #endregion
    }
}
