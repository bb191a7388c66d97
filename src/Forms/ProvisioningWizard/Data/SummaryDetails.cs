namespace Obrotro.PasswordManager.UI.Forms.ProvisioningWizard.Data
{
    /// <summary>
    /// The parts of one result line: the operation, its status and what it was done to.
    /// </summary>
    internal class SummaryDetails
    {
        private string m_operation;
        private string m_status;
        private string m_description;

        public string Operation
        {
            get { return m_operation; }
            set { m_operation = value; }
        }

        public string Status
        {
            get { return m_status; }
            set { m_status = value; }
        }

        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }
    }
}
