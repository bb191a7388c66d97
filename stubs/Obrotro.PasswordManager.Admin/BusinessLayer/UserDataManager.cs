// Stand-in for the business layer's user data manager (outside code): what the central store
// keeps for one user (the security-question enrolment).
using System;
using Obrotro.PasswordManager.Admin.Entities;

namespace Obrotro.PasswordManager.Admin.BusinessLayer
{
    /// <summary>
    /// Tells whether the store keeps data of a user, and deletes all of it.
    /// </summary>
    public class UserDataManager
    {
        public UserDataManager()
        {
        }

        /// <summary>
        /// True when the store keeps anything of the user.
        /// </summary>
        public bool UserDataExists(IStorageReference store, IUserLocation user)
        {
            return new QBA2Manager().IsUserEnrolled(store, user);
        }

        /// <summary>
        /// Deletes everything the store keeps of the user.
        /// </summary>
        public void DeleteAllUserData(IStorageReference store, IUserLocation user)
        {
            new QBA2Manager().ResetUserRegistration(store, user, null);
        }
    }
}
