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
    }
}
