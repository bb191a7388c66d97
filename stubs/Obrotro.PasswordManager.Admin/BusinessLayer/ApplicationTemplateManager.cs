// Stand-in for the business layer's application template manager (outside code): the templates
// kept in the central store, in the same file as the application definition tool's template
// dialogs keep them (application definitions, names unique among the templates).
using System;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Validations;

namespace Obrotro.PasswordManager.Admin.BusinessLayer
{
    public interface IApplicationTemplateManager
    {
        IApplicationTemplateList ReadAllApplicationTemplates(IStorageReference store, bool shallow);
        bool ExistsApplicationTemplate(IStorageReference store, string name);
        void CreateApplicationTemplate(IStorageReference store, IApplication template);
        void UpdateApplicationTemplate(IStorageReference store, IApplication template);
    }

    /// <summary>
    /// Reads and writes application templates. Names are unique (in any case).
    /// </summary>
    public class ApplicationTemplateManager : IApplicationTemplateManager
    {
        private const string Kind = "ApplicationTemplate";

        public ApplicationTemplateManager()
        {
        }

        public IApplicationTemplateList ReadAllApplicationTemplates(IStorageReference store, bool shallow)
        {
            ApplicationTemplateList templates = new ApplicationTemplateList();
            templates.AddRange(CentralStore.Read<ApplicationList>(store, Kind));
            return templates;
        }

        public bool ExistsApplicationTemplate(IStorageReference store, string name)
        {
            return IndexOfName(CentralStore.Read<ApplicationList>(store, Kind), name) >= 0;
        }

        /// <summary>
        /// Stores a new template; refuses an invalid name (ValidationException) and a name or GUID
        /// already there (EntityAlreadyExistsException).
        /// </summary>
        public void CreateApplicationTemplate(IStorageReference store, IApplication template)
        {
            BusinessValidator.ValidateName("ApplicationTemplate.Name", template.Name);
            ApplicationList templates = CentralStore.Read<ApplicationList>(store, Kind);
            if (IndexOfName(templates, template.Name) >= 0 || IndexOfGuid(templates, template.Guid) >= 0)
            {
                throw new EntityAlreadyExistsException(Kind, template.Name);
            }
            templates.Add(template);
            CentralStore.Write(store, Kind, templates);
        }

        /// <summary>
        /// Stores the template's new values; the name must stay unique.
        /// </summary>
        public void UpdateApplicationTemplate(IStorageReference store, IApplication template)
        {
            BusinessValidator.ValidateName("ApplicationTemplate.Name", template.Name);
            ApplicationList templates = CentralStore.Read<ApplicationList>(store, Kind);
            int index = IndexOfGuid(templates, template.Guid);
            if (index < 0)
            {
                throw new EntityNotFoundException(Kind, template.Name);
            }
            int named = IndexOfName(templates, template.Name);
            if (named >= 0 && named != index)
            {
                throw new EntityAlreadyExistsException(Kind, template.Name);
            }
            templates[index] = (Application)template;
            CentralStore.Write(store, Kind, templates);
        }

        private static int IndexOfName(ApplicationList templates, string name)
        {
            return templates.FindIndex(delegate(Application a) { return CentralStore.SameName(a.Name, name); });
        }

        private static int IndexOfGuid(ApplicationList templates, string guid)
        {
            return templates.FindIndex(delegate(Application a) { return CentralStore.SameGuid(a.Guid, guid); });
        }
    }
}
