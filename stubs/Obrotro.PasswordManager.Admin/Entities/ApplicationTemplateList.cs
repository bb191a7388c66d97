// Stand-in for the entities library's list of application templates (outside code): templates
// are application definitions kept apart from the applications.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Obrotro.PasswordManager.Admin.Entities
{
    public interface IApplicationTemplateList : IEnumerable
    {
        int Count { get; }
    }

    [Serializable]
    public class ApplicationTemplateList : List<Application>, IApplicationTemplateList
    {
    }
}
