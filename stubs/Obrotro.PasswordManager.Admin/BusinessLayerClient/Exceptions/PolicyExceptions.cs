// Stand-in for the business layer client's exceptions (outside code): the built-in policies
// cannot be deleted or renamed.
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;

namespace Obrotro.PasswordManager.Admin.BusinessLayerClient.Exceptions
{
    public class CannotDeleteDefaultPolicyException : AdminException
    {
        public CannotDeleteDefaultPolicyException()
            : base("CannotDeleteDefaultPolicy", "The default policy cannot be deleted.")
        {
        }
    }

    public class CannotDeleteDomainPolicyException : AdminException
    {
        public CannotDeleteDomainPolicyException()
            : base("CannotDeleteDomainPolicy", "The domain policy cannot be deleted.")
        {
        }
    }

    public class CannotRenameDefaultPolicyException : AdminException
    {
        public CannotRenameDefaultPolicyException()
            : base("CannotRenameDefaultPolicy", "The default policy cannot be renamed.")
        {
        }
    }

    public class CannotRenameDomainPolicyException : AdminException
    {
        public CannotRenameDomainPolicyException()
            : base("CannotRenameDomainPolicy", "The domain policy cannot be renamed.")
        {
        }
    }
}
