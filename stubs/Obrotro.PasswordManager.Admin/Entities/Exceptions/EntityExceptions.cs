// Stand-in for the entities library's exceptions (outside code). ExceptionId is the id of the
// message shown: "EntityAlreadyExists.<kind>", "EntityNotFound.<kind>" and so on.
using System;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;

namespace Obrotro.PasswordManager.Admin.Entities.Exceptions
{
    /// <summary>
    /// Another entity of the kind has the name.
    /// </summary>
    public class EntityAlreadyExistsException : AdminException
    {
        public EntityAlreadyExistsException(string kind, string name)
            : base("EntityAlreadyExists." + kind, "A " + kind + " named '" + name + "' already exists.")
        {
        }
    }

    /// <summary>
    /// No entity of the kind has the name or GUID asked for.
    /// </summary>
    public class EntityNotFoundException : AdminException
    {
        public EntityNotFoundException(string kind, string key)
            : base("EntityNotFound." + kind, "No " + kind + " '" + key + "' was found.")
        {
        }
    }

    /// <summary>
    /// Some entities of a kind could not be read; ValidEntities holds those that could.
    /// </summary>
    public class EntityEnumerationException : AdminException
    {
        private object m_validEntities;

        public EntityEnumerationException(string kind, object validEntities, Exception inner)
            : base("EntityEnumeration." + kind, inner.Message)
        {
            m_validEntities = validEntities;
        }

        public object ValidEntities
        {
            get { return m_validEntities; }
        }
    }

    /// <summary>
    /// The name is reserved for the domain's own group.
    /// </summary>
    public class DomainNameReserved : AdminException
    {
        public DomainNameReserved(string name)
            : base("DomainNameReserved", "The name '" + name + "' is reserved.")
        {
        }
    }

    /// <summary>
    /// The store holds data of another version than this console reads.
    /// </summary>
    public class DataVersionException : AdminException
    {
        public DataVersionException(string found, string expected)
            : base("DataVersion", "The store's data version is " + found + "; this console reads version " + expected + ".")
        {
        }
    }
}
