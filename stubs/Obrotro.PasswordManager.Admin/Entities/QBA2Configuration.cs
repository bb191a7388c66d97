// Stand-in for the entities library's question-based authentication configuration (outside
// code). Its settings come with the identity-verification dialogs.
using System;

namespace Obrotro.PasswordManager.Admin.Entities
{
    public interface IQBA2Configuration
    {
    }

    /// <summary>
    /// The security questions, their groups and the questionnaire that users answer to enrol.
    /// </summary>
    [Serializable]
    public class QBA2Configuration : IQBA2Configuration
    {
    }
}
