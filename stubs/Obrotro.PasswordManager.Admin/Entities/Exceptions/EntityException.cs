// Stand-in for the entities library's general entity exception (outside code): an entity or a
// container refused a change (a question or group that is already there, for example).
using System;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;

namespace Obrotro.PasswordManager.Admin.Entities.Exceptions
{
    /// <summary>
    /// An entity refused a change; the message says which.
    /// </summary>
    public class EntityException : AdminException
    {
        public EntityException(string message)
            : base("Entity", message)
        {
        }
    }
}
