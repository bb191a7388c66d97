// Stand-in for the utilities library's validation exception (outside code).
using Obrotro.PasswordManager.Admin.Utilities.Validations;

namespace Obrotro.PasswordManager.Admin.Utilities.Exceptions
{
    /// <summary>
    /// Thrown when a value breaks a rule; carries the issues found.
    /// </summary>
    public class ValidationException : AdminException
    {
        private IValidationIssueList m_issues;

        public ValidationException(IValidationIssueList issues)
            : base(issues[0].Target + issues[0].Code, issues[0].Target + " " + issues[0].Code)
        {
            m_issues = issues;
        }

        public ValidationException(string target, string code)
            : this(One(target, code))
        {
        }

        private static IValidationIssueList One(string target, string code)
        {
            IValidationIssueList issues = new ValidationIssueList();
            issues.Add(new ValidationIssue(target, code));
            return issues;
        }

        public IValidationIssue FirstValidationIssue
        {
            get { return m_issues[0]; }
        }

        public IValidationIssueList ValidationIssues
        {
            get { return m_issues; }
        }
    }
}
