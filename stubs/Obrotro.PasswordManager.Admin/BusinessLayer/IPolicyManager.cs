// Stand-in for the business layer's policy manager interface (outside code): what the import of
// data asks of PolicyManager through it.
using System;
using Obrotro.PasswordManager.Admin.Entities;

namespace Obrotro.PasswordManager.Admin.BusinessLayer
{
    public interface IPolicyManager
    {
        bool ExistsPolicy(IStorageReference store, string name);
    }
}
