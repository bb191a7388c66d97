// Stand-in for the entities library's stored user credential (outside code): what a user keeps
// for one application (its user ID, password and the two other fields), in the central store.
using System;
using System.Collections.Generic;

namespace Obrotro.PasswordManager.Admin.Entities
{
    /// <summary>
    /// One credential of a user for an application. Id is given by the store when the credential
    /// is added; Owner is the UniqueId of the directory user who holds it.
    /// </summary>
    [Serializable]
    public class UserCredential
    {
        #region Fields
        private string m_id;
        private string m_owner;
        private string m_applicationGuid;
        private string m_name;
        private string m_userId;
        private string m_password;
        private string m_otherField1;
        private string m_otherField2;
        #endregion

        public UserCredential()
        {
        }

        #region Properties
        public string Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public string Owner
        {
            get { return m_owner; }
            set { m_owner = value; }
        }

        public string ApplicationGuid
        {
            get { return m_applicationGuid; }
            set { m_applicationGuid = value; }
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public string UserId
        {
            get { return m_userId; }
            set { m_userId = value; }
        }

        public string Password
        {
            get { return m_password; }
            set { m_password = value; }
        }

        public string OtherField1
        {
            get { return m_otherField1; }
            set { m_otherField1 = value; }
        }

        public string OtherField2
        {
            get { return m_otherField2; }
            set { m_otherField2 = value; }
        }
        #endregion
    }

    [Serializable]
    public class UserCredentialList : List<UserCredential>
    {
    }
}
