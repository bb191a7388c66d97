// Stand-in for the administration utilities' account lookup (outside code): finds an account's
// SID in the directory data file of the central store.
using System;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.Entities;

namespace Obrotro.PasswordManager.Admin.AdminUtilities
{
    /// <summary>
    /// A security identifier in its text form.
    /// </summary>
    public class SecurityId
    {
        private string m_value;

        public SecurityId(string value)
        {
            m_value = value;
        }

        public string Value
        {
            get { return m_value; }
        }
    }

    /// <summary>
    /// A directory account named by domain and user (or group) name.
    /// </summary>
    public class Account
    {
        private string m_domain;
        private string m_userName;

        public string Domain { get { return m_domain; } set { m_domain = value; } }
        public string UserName { get { return m_userName; } set { m_userName = value; } }

        /// <summary>
        /// The account's SID; SPLocationNotFoundException when the directory has no such account.
        /// </summary>
        public SecurityId LookupAccountName()
        {
            string name = (m_domain == null || m_domain.Length == 0) ? m_userName : m_domain + "\\" + m_userName;
            Location location = (Location)new LocationManager().ReadLocationByName(ValueData.StoreInfo, name, true);
            return new SecurityId(location.Sid);
        }
    }
}
