// Stand-in for the utilities library's base exception (outside code).
using System;

namespace Obrotro.PasswordManager.Admin.Utilities.Exceptions
{
    /// <summary>
    /// Base of the administration exceptions. ExceptionId is the id of the message that the
    /// console shows for it (Display.Error).
    /// </summary>
    public class AdminException : Exception
    {
        private string m_exceptionId;

        public AdminException(string exceptionId, string message)
            : base(message)
        {
            m_exceptionId = exceptionId;
        }

        public string ExceptionId
        {
            get { return m_exceptionId; }
        }
    }
}
