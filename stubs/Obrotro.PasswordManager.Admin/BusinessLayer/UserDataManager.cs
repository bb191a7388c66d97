// Stand-in for the business layer's user data manager (outside code): the users' stored
// credentials, per application, kept in the central store; a user's data is these credentials
// and the user's question-based enrolment.
using System;
using Obrotro.PasswordManager.Admin.Entities;

namespace Obrotro.PasswordManager.Admin.BusinessLayer
{
    /// <summary>
    /// Reads and writes the users' credentials (one file of the store, each credential marked
    /// with the UniqueId of its user).
    /// </summary>
    public class UserDataManager
    {
        private const string Kind = "UserCredential";

        public UserDataManager()
        {
        }

        /// <summary>
        /// The user's credentials, fresh copies.
        /// </summary>
        public UserCredentialList ReadCredentials(IStorageReference store, IUserLocation user)
        {
            UserCredentialList owned = new UserCredentialList();
            foreach (UserCredential credential in CentralStore.Read<UserCredentialList>(store, Kind))
            {
                if (IsOwner(user, credential))
                {
                    owned.Add(credential);
                }
            }
            return owned;
        }

        /// <summary>
        /// Stores a new credential for the user and gives it its id.
        /// </summary>
        public UserCredential AddCredential(IStorageReference store, IUserLocation user, UserCredential credential)
        {
            UserCredentialList all = CentralStore.Read<UserCredentialList>(store, Kind);
            credential.Id = Guid.NewGuid().ToString();
            credential.Owner = user.Location.UniqueId;
            all.Add(credential);
            CentralStore.Write(store, Kind, all);
            return credential;
        }

        /// <summary>
        /// Writes the fields of the user's credential of that id back.
        /// </summary>
        public void UpdateCredential(IStorageReference store, IUserLocation user, UserCredential credential)
        {
            UserCredentialList all = CentralStore.Read<UserCredentialList>(store, Kind);
            int index = IndexOf(all, user, credential.Id);
            credential.Owner = user.Location.UniqueId;
            all[index] = credential;
            CentralStore.Write(store, Kind, all);
        }

        /// <summary>
        /// Deletes the user's credential of that id.
        /// </summary>
        public void DeleteCredential(IStorageReference store, IUserLocation user, UserCredential credential)
        {
            UserCredentialList all = CentralStore.Read<UserCredentialList>(store, Kind);
            all.RemoveAt(IndexOf(all, user, credential.Id));
            CentralStore.Write(store, Kind, all);
        }

        /// <summary>
        /// Whether the store holds any data of the user: a credential or an enrolment.
        /// </summary>
        public bool UserDataExists(IStorageReference store, IUserLocation user)
        {
            return ReadCredentials(store, user).Count > 0 || new QBA2Manager().IsUserEnrolled(store, user);
        }

        /// <summary>
        /// Deletes every credential of the user and the user's enrolment.
        /// </summary>
        public void DeleteAllUserData(IStorageReference store, IUserLocation user)
        {
            UserCredentialList all = CentralStore.Read<UserCredentialList>(store, Kind);
            if (all.RemoveAll(delegate(UserCredential credential) { return IsOwner(user, credential); }) > 0)
            {
                CentralStore.Write(store, Kind, all);
            }
            new QBA2Manager().ResetUserRegistration(store, user, null);
        }

        private static bool IsOwner(IUserLocation user, UserCredential credential)
        {
            return CentralStore.SameName(credential.Owner, user.Location.UniqueId);
        }

        /// <summary>
        /// Where the user's credential of that id is; EntityNotFoundException when it is not there.
        /// </summary>
        private static int IndexOf(UserCredentialList all, IUserLocation user, string id)
        {
            for (int i = 0; i < all.Count; i++)
            {
                if (IsOwner(user, all[i]) && all[i].Id == id)
                {
                    return i;
                }
            }
            throw new Entities.Exceptions.EntityNotFoundException(Kind, id);
        }
    }
}
