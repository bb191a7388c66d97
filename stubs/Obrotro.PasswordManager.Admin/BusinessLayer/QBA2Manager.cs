// Stand-in for the business layer's question-based authentication manager (outside code): the
// configuration and the users' enrolments kept in the central store.
using System;
using System.Collections.Generic;
using Obrotro.PasswordManager.Admin.Entities;

namespace Obrotro.PasswordManager.Admin.BusinessLayer
{
    public interface IQBA2Manager
    {
        IQBA2Configuration Read(IStorageReference store);
        void Update(IStorageReference store, IQBA2Configuration configuration);
        void Update(IStorageReference store, IQBA2Configuration configuration, UpdateProgress progress);
    }

    /// <summary>
    /// Reads and writes the configuration (a store without one has an empty one) and the list of
    /// enrolled users (by account name).
    /// </summary>
    public class QBA2Manager : IQBA2Manager
    {
        private const string Kind = "QBA2Configuration";
        private const string EnrolmentKind = "Enrolment";

        public QBA2Manager()
        {
        }

        public IQBA2Configuration Read(IStorageReference store)
        {
            List<QBA2Configuration> stored = CentralStore.Read<List<QBA2Configuration>>(store, Kind);
            return (stored.Count > 0) ? stored[0] : new QBA2Configuration();
        }

        public void Update(IStorageReference store, IQBA2Configuration configuration)
        {
            List<QBA2Configuration> stored = new List<QBA2Configuration>();
            stored.Add((QBA2Configuration)configuration);
            CentralStore.Write(store, Kind, stored);
        }

        public bool IsUserEnrolled(IStorageReference store, IUserLocation user)
        {
            return IndexOf(CentralStore.Read<List<string>>(store, EnrolmentKind), user) >= 0;
        }

        /// <summary>
        /// Records that the user has answered the questionnaire.
        /// </summary>
        public void EnrollUser(IStorageReference store, IUserLocation user)
        {
            List<string> enrolled = CentralStore.Read<List<string>>(store, EnrolmentKind);
            if (IndexOf(enrolled, user) < 0)
            {
                enrolled.Add(user.FqdnName);
                CentralStore.Write(store, EnrolmentKind, enrolled);
            }
        }

        /// <summary>
        /// The user must enrol again.
        /// </summary>
        public void ResetUserRegistration(IStorageReference store, IUserLocation user, UpdateProgress progress)
        {
            List<string> enrolled = CentralStore.Read<List<string>>(store, EnrolmentKind);
            int index = IndexOf(enrolled, user);
            ProgressNotification.Notify(progress, ProgressType.Updating, user.FqdnName, 1, 1);
            if (index >= 0)
            {
                enrolled.RemoveAt(index);
                CentralStore.Write(store, EnrolmentKind, enrolled);
            }
        }

        /// <summary>
        /// Every user must enrol again.
        /// </summary>
        public void ResetAllUsersRegistration(IStorageReference store, UpdateProgress progress)
        {
            List<string> enrolled = CentralStore.Read<List<string>>(store, EnrolmentKind);
            for (int i = 0; i < enrolled.Count; i++)
            {
                ProgressNotification.Notify(progress, ProgressType.Updating, enrolled[i], i + 1, enrolled.Count);
            }
            CentralStore.Write(store, EnrolmentKind, new List<string>());
        }

        private static int IndexOf(List<string> enrolled, IUserLocation user)
        {
            return enrolled.FindIndex(delegate(string name) { return CentralStore.SameName(name, user.FqdnName); });
        }

        /// <summary>
        /// Saves the configuration (the progress callback is told of the one step) and marks it
        /// unchanged.
        /// </summary>
        public void Update(IStorageReference store, IQBA2Configuration configuration, UpdateProgress progress)
        {
            ProgressNotification.Notify(progress, ProgressType.Updating, "QBA2Configuration", 1, 1);
            Update(store, configuration);
            configuration.IsChanged = false;
        }
    }
}
