// Stand-in for the common UI library's progress window (outside code): runs a long operation
// and shows how far it got.
using System;
using System.Drawing;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.BusinessLayer;

namespace Obrotro.PasswordManager.Admin.CommonUI
{
    /// <summary>
    /// A long operation; it reports its steps to the callback it is given.
    /// </summary>
    public delegate void ProcessWithProgress(UpdateProgress progress);

    /// <summary>
    /// A modal window that runs the process as soon as it is shown (on the window's thread, so
    /// that the process may show message boxes), shows each step it reports, and closes when the
    /// process returns.
    /// </summary>
    public class ShowProgressStatusForm : Form
    {
        private ProcessWithProgress m_process;
        private Label m_status;
        private ProgressBar m_progressBar;

        public ShowProgressStatusForm(ProcessWithProgress process)
        {
            m_process = process;
            Text = Application.ProductName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ControlBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 80);

            m_status = new Label();
            m_status.Name = "labelStatus";
            m_status.SetBounds(12, 12, 336, 20);
            m_progressBar = new ProgressBar();
            m_progressBar.Name = "progressBar";
            m_progressBar.SetBounds(12, 40, 336, 20);
            Controls.Add(m_status);
            Controls.Add(m_progressBar);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            try
            {
                m_process(new UpdateProgress(ShowStep));
            }
            finally
            {
                Close();
            }
        }

        private void ShowStep(IProgressNotification notification)
        {
            m_status.Text = notification.CurrentItemName;
            m_progressBar.Maximum = Math.Max(notification.TotalItems, 1);
            m_progressBar.Value = Math.Min(Math.Max(notification.CurrentItem, 0), m_progressBar.Maximum);
            Refresh();
        }
    }
}
