// Stand-in for the business layer's application manager (outside code): applications kept in
// the central store.
using System;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;

namespace Obrotro.PasswordManager.Admin.BusinessLayer
{
    public interface IApplicationManager
    {
        IApplicationList ReadAllApplications(IStorageReference store, bool shallow, bool catchErrors);
        IApplication ReadApplicationByName(IStorageReference store, string name, bool shallow);
        IApplication ReadApplicationByGuid(IStorageReference store, string guid, bool shallow);
        IApplication CreateApplication(IStorageReference store, IApplication application);
        IApplicationList ReadAllApplications(IStorageReference store, bool shallow);
        IApplication UpdateApplication(IStorageReference store, IApplication application);
        bool ExistsApplication(IStorageReference store, string name);
    }

    /// <summary>
    /// Reads and writes applications. Names are unique (in any case).
    /// </summary>
    public class ApplicationManager : IApplicationManager
    {
        private const string Kind = "Application";

        public ApplicationManager()
        {
        }

        public IApplicationList ReadAllApplications(IStorageReference store, bool shallow, bool catchErrors)
        {
            return CentralStore.Read<ApplicationList>(store, Kind);
        }

        public IApplication ReadApplicationByName(IStorageReference store, string name, bool shallow)
        {
            foreach (Application application in CentralStore.Read<ApplicationList>(store, Kind))
            {
                if (CentralStore.SameName(application.Name, name))
                {
                    return application;
                }
            }
            throw new EntityNotFoundException(Kind, name);
        }

        public IApplication ReadApplicationByGuid(IStorageReference store, string guid, bool shallow)
        {
            foreach (Application application in CentralStore.Read<ApplicationList>(store, Kind))
            {
                if (CentralStore.SameGuid(application.Guid, guid))
                {
                    return application;
                }
            }
            throw new EntityNotFoundException(Kind, guid);
        }

        public IApplication CreateApplication(IStorageReference store, IApplication application)
        {
            Utilities.Validations.BusinessValidator.ValidateName("Application.Name", application.Name);
            ApplicationList applications = CentralStore.Read<ApplicationList>(store, Kind);
            foreach (Application other in applications)
            {
                if (CentralStore.SameName(other.Name, application.Name) || CentralStore.SameGuid(other.Guid, application.Guid))
                {
                    throw new EntityAlreadyExistsException(Kind, application.Name);
                }
            }
            applications.Add((Application)application);
            CentralStore.Write(store, Kind, applications);
            return ReadApplicationByGuid(store, application.Guid, false);
        }

        /// <summary>
        /// Stores the application's new values; the name must stay unique.
        /// </summary>
        public IApplication UpdateApplication(IStorageReference store, IApplication application)
        {
            Utilities.Validations.BusinessValidator.ValidateName("Application.Name", application.Name);
            ApplicationList applications = CentralStore.Read<ApplicationList>(store, Kind);
            int index = IndexOf(applications, application.Guid);
            if (index < 0)
            {
                throw new EntityNotFoundException(Kind, application.Name);
            }
            CheckNameFree(applications, application.Name, application.Guid);
            applications[index] = (Application)application;
            CentralStore.Write(store, Kind, applications);
            return ReadApplicationByGuid(store, application.Guid, false);
        }

        /// <summary>
        /// Gives the application a new name, unique among the applications.
        /// </summary>
        public IApplication RenameApplication(IStorageReference store, IApplication application, string newName)
        {
            Utilities.Validations.BusinessValidator.ValidateName("Application.Name", newName);
            ApplicationList applications = CentralStore.Read<ApplicationList>(store, Kind);
            int index = IndexOf(applications, application.Guid);
            if (index < 0)
            {
                throw new EntityNotFoundException(Kind, application.Name);
            }
            CheckNameFree(applications, newName, application.Guid);
            applications[index].Name = newName;
            CentralStore.Write(store, Kind, applications);
            return ReadApplicationByGuid(store, application.Guid, false);
        }

        /// <summary>
        /// Removes the application from the store.
        /// </summary>
        public void DeleteApplication(IStorageReference store, IApplication application, UpdateProgress progress)
        {
            ApplicationList applications = CentralStore.Read<ApplicationList>(store, Kind);
            int index = IndexOf(applications, application.Guid);
            if (index < 0)
            {
                throw new EntityNotFoundException(Kind, application.Name);
            }
            ProgressNotification.Notify(progress, ProgressType.Deleting, application.Name, 1, 1);
            applications.RemoveAt(index);
            CentralStore.Write(store, Kind, applications);
        }

        private static int IndexOf(ApplicationList applications, string guid)
        {
            return applications.FindIndex(delegate(Application a) { return CentralStore.SameGuid(a.Guid, guid); });
        }

        private static void CheckNameFree(ApplicationList applications, string name, string guid)
        {
            foreach (Application other in applications)
            {
                if (CentralStore.SameName(other.Name, name) && !CentralStore.SameGuid(other.Guid, guid))
                {
                    throw new EntityAlreadyExistsException(Kind, name);
                }
            }
        }

        public IApplicationList ReadAllApplications(IStorageReference store, bool shallow)
        {
            return ReadAllApplications(store, shallow, false);
        }

        /// <summary>
        /// True when an application has the name (in any case).
        /// </summary>
        public bool ExistsApplication(IStorageReference store, string name)
        {
            foreach (Application application in CentralStore.Read<ApplicationList>(store, Kind))
            {
                if (CentralStore.SameName(application.Name, name))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
