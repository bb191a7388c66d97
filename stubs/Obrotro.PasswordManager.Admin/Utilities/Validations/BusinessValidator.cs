// Stand-in for the utilities library's validator (outside code): the checks shared by the
// entities.
using System;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;

namespace Obrotro.PasswordManager.Admin.Utilities.Validations
{
    /// <summary>
    /// Checks single values. A name is valid when it is not empty, holds at most MaxNameLength
    /// characters and none of InvalidNameCharacters.
    /// </summary>
    public class BusinessValidator
    {
        public const int MaxNameLength = 64;
        public const string InvalidNameCharacters = "\\/:*?\"<>|";

        private BusinessValidator()
        {
        }

        /// <summary>
        /// Adds an issue for target when the name breaks a rule; true when it keeps them all.
        /// </summary>
        public static bool CheckName(string target, string value, IValidationIssueList issues)
        {
            string code = null;
            if (value == null || value.Trim().Length == 0)
            {
                code = "CannotBeEmpty";
            }
            else if (value.Length > MaxNameLength)
            {
                code = "TooLong";
            }
            else if (value.IndexOfAny(InvalidNameCharacters.ToCharArray()) >= 0)
            {
                code = "InvalidCharacters";
            }
            if (code != null)
            {
                issues.Add(new ValidationIssue(target, code));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Throws ValidationException when the value is empty (target "field", code
        /// "CannotBeEmpty", e.g. "locationCannotBeEmpty").
        /// </summary>
        public static void ValidateString(string field, string value)
        {
            if (value == null || value.Trim().Length == 0)
            {
                throw new ValidationException(field, "CannotBeEmpty");
            }
        }

        /// <summary>
        /// Throws ValidationException when the name breaks a rule of CheckName.
        /// </summary>
        public static void ValidateName(string target, string value)
        {
            ValidationIssueList issues = new ValidationIssueList();
            if (!CheckName(target, value, issues))
            {
                throw new ValidationException(issues);
            }
        }
    }
}
