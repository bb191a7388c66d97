// Stand-in for the utilities library's validation issues (outside code).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Obrotro.PasswordManager.Admin.Utilities.Validations
{
    /// <summary>
    /// One broken rule: the property (Target, e.g. "Policy.Name") and what is wrong with it
    /// (Code, e.g. "CannotBeEmpty"). Target + Code is the id of the message shown for it.
    /// </summary>
    public interface IValidationIssue
    {
        string Target { get; }
        string Code { get; }
        List<string> AdditionalInfo { get; }
    }

    [Serializable]
    public class ValidationIssue : IValidationIssue
    {
        private string m_target;
        private string m_code;
        private List<string> m_additionalInfo = new List<string>();

        public ValidationIssue(string target, string code, params string[] additionalInfo)
        {
            m_target = target;
            m_code = code;
            m_additionalInfo.AddRange(additionalInfo);
        }

        public string Target
        {
            get { return m_target; }
        }

        public string Code
        {
            get { return m_code; }
        }

        /// <summary>
        /// The values that the message is formatted with.
        /// </summary>
        public List<string> AdditionalInfo
        {
            get { return m_additionalInfo; }
        }
    }

    public interface IValidationIssueList : IEnumerable
    {
        int Count { get; }
        IValidationIssue this[int index] { get; }
        void Add(IValidationIssue issue);
        void Clear();
    }

    /// <summary>
    /// The issues found by a validation, in the order found.
    /// </summary>
    [Serializable]
    public class ValidationIssueList : IValidationIssueList
    {
        private List<IValidationIssue> m_issues = new List<IValidationIssue>();

        public int Count
        {
            get { return m_issues.Count; }
        }

        public IValidationIssue this[int index]
        {
            get { return m_issues[index]; }
        }

        public void Add(IValidationIssue issue)
        {
            m_issues.Add(issue);
        }

        /// <summary>
        /// Adds an issue for that target and code.
        /// </summary>
        public void Add(string target, string code, params string[] additionalInfo)
        {
            m_issues.Add(new ValidationIssue(target, code, additionalInfo));
        }

        public void Clear()
        {
            m_issues.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return m_issues.GetEnumerator();
        }
    }
}
