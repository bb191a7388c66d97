// Stand-in for the common controls library's progress box (Obrotro.PasswordManager.Admin.CommonControls,
// outside code): the status and the item that a running operation reports.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Obrotro.PasswordManager.Admin.CommonControls
{
    /// <summary>
    /// Two lines: "Status: what is being done" and "Details: the item (of how many)".
    /// </summary>
    public class ProgressStatusDetails : UserControl
    {
        #region Fields
        private Label m_statusLabel;
        private Label m_detailsLabel;
        private string m_status = "Status:";
        private string m_details = "Details:";
        private string m_statusText = string.Empty;
        private string m_detailsText = string.Empty;
        #endregion

        public ProgressStatusDetails()
        {
            m_statusLabel = new Label();
            m_statusLabel.Name = "labelStatus";
            m_statusLabel.AutoEllipsis = true;
            m_statusLabel.Dock = DockStyle.Top;
            m_statusLabel.Height = 18;

            m_detailsLabel = new Label();
            m_detailsLabel.Name = "labelDetails";
            m_detailsLabel.AutoEllipsis = true;
            m_detailsLabel.Dock = DockStyle.Top;
            m_detailsLabel.Height = 18;

            Controls.Add(m_detailsLabel);
            Controls.Add(m_statusLabel);
            Size = new Size(300, 40);
            ShowTexts();
        }

        #region Properties
        /// <summary>
        /// The caption of the status line.
        /// </summary>
        public string Status
        {
            get { return m_status; }
            set
            {
                m_status = (value == null) ? string.Empty : value;
                ShowTexts();
            }
        }

        /// <summary>
        /// The caption of the details line.
        /// </summary>
        public string Details
        {
            get { return m_details; }
            set
            {
                m_details = (value == null) ? string.Empty : value;
                ShowTexts();
            }
        }
        #endregion

        /// <summary>
        /// Shows what is being done, on which item, and how many items there are in all.
        /// </summary>
        public void UpdateStatus(string typeText, string currentItemName, int totalItems)
        {
            m_statusText = (typeText == null) ? string.Empty : typeText;
            m_detailsText = (currentItemName == null) ? string.Empty : currentItemName;
            if (totalItems > 0)
            {
                m_detailsText += string.Format(" ({0} in all)", totalItems);
            }
            ShowTexts();
        }

        private void ShowTexts()
        {
            m_statusLabel.Text = (m_status + " " + m_statusText).Trim();
            m_detailsLabel.Text = (m_details + " " + m_detailsText).Trim();
        }
    }
}
