// Stand-in for the entities library's question-based authentication configuration (outside
// code): the security questions (text per language), the question groups, the questionnaire
// that users answer to enrol, and which of its entries are used for key recovery. The central
// store keeps it whole (QBA2Manager).
using System;
using System.Collections;
using System.Collections.Generic;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Validations;

namespace Obrotro.PasswordManager.Admin.Entities
{
    /// <summary>
    /// An entity that checks its own rules.
    /// </summary>
    public interface IEntityInfo
    {
        bool Validate(IValidationIssueList issues);
    }

    /// <summary>
    /// Anything that the questionnaire can hold.
    /// </summary>
    public interface IQBA2QuestionEntity
    {
        bool UseForKeyRecovery { get; set; }
    }

    /// <summary>
    /// One questionnaire entry: a question or a question group.
    /// </summary>
    public interface IQBA2SimpleQuestionGroup : IQBA2QuestionEntity
    {
    }

    public interface IQBA2Question : IQBA2SimpleQuestionGroup, IEntityInfo
    {
        Guid Id { get; }
        string this[string languageId] { get; set; }
        bool ContainsLanguage(string languageId);
        string[] GetLanguageIds();
        int MinimumAnswerLength { get; set; }
        bool IsAnswerCaseSensitive { get; set; }
    }

    public interface IQBA2QuestionGroup : IQBA2SimpleQuestionGroup, IEntityInfo
    {
        Guid Id { get; }
        string Name { get; set; }
        int MustAnswerCount { get; set; }
        bool Contains(IQBA2Question question);
        void Clear();
        void Add(IQBA2Question question);
    }

    public interface IQBA2QuestionContainer : IEnumerable
    {
        int Count { get; }
        IQBA2Question this[int index] { get; }
        void Add(IQBA2Question question);
        bool ContainsId(Guid id);
        void RemoveById(Guid id);
        void Clear();
    }

    public interface IQBA2QuestionGroupContainer : IEnumerable
    {
        int Count { get; }
        IQBA2QuestionGroup this[int index] { get; }
        void Add(IQBA2QuestionGroup group);
        void AddCopy(IQBA2QuestionGroup group);
        IQBA2QuestionGroup CreateNewGroup();
        bool ContainsName(string name);
        bool ContainsId(Guid id);
        int IndexOfName(string name);
        int IndexOfId(Guid id);
        void RemoveById(Guid id);
        IQBA2QuestionGroup GetItemByName(string name);
        void Clear();
    }

    public interface IQBA2Questionnaire : IEnumerable
    {
        int Count { get; }
        IQBA2SimpleQuestionGroup this[int index] { get; }
        void Insert(int index, IQBA2SimpleQuestionGroup entry);
        void RemoveAt(int index);
        bool ContainsQuestionEntity(IQBA2QuestionEntity entity);
        bool IsBackwardCompatible { get; set; }
        string DefaultLanguage { get; set; }
    }

    public interface IQBA2Configuration : IEntityInfo
    {
        IQBA2QuestionContainer Questions { get; }
        IQBA2QuestionGroupContainer QuestionGroups { get; }
        IQBA2Questionnaire Questionnaire { get; }
        bool IsChanged { get; set; }
    }

    /// <summary>
    /// A security question: its text in one or more languages (four-digit codes such as "0409"),
    /// the shortest answer accepted and whether answers are case sensitive.
    /// </summary>
    [Serializable]
    public class QBA2Question : IQBA2Question
    {
        public const int MinTextLength = 1;
        public const int MaxTextLength = 1024;

        private Guid m_id = Guid.NewGuid();
        private List<string> m_languageIds = new List<string>();
        private List<string> m_texts = new List<string>();
        private int m_minimumAnswerLength = 12;
        private bool m_isAnswerCaseSensitive = false;
        private bool m_useForKeyRecovery = false;

        public QBA2Question()
        {
        }

        public Guid Id
        {
            get { return m_id; }
        }

        /// <summary>
        /// The text in that language, or null when the question has none in it. Text outside
        /// 1..1024 characters throws ArgumentException.
        /// </summary>
        public string this[string languageId]
        {
            get
            {
                int index = m_languageIds.IndexOf(languageId);
                return (index < 0) ? null : m_texts[index];
            }
            set
            {
                if (value == null || value.Length < MinTextLength || value.Length > MaxTextLength)
                {
                    throw new ArgumentException("The question text must be 1 to 1024 characters long.", "value");
                }
                int index = m_languageIds.IndexOf(languageId);
                if (index < 0)
                {
                    m_languageIds.Add(languageId);
                    m_texts.Add(value);
                }
                else
                {
                    m_texts[index] = value;
                }
            }
        }

        public bool ContainsLanguage(string languageId)
        {
            return m_languageIds.Contains(languageId);
        }

        /// <summary>
        /// The languages in the order their text was first given.
        /// </summary>
        public string[] GetLanguageIds()
        {
            return m_languageIds.ToArray();
        }

        public int MinimumAnswerLength
        {
            get { return m_minimumAnswerLength; }
            set
            {
                if (value < MinTextLength || value > MaxTextLength)
                {
                    throw new ArgumentException("The minimum answer length must be 1 to 1024.", "value");
                }
                m_minimumAnswerLength = value;
            }
        }

        public bool IsAnswerCaseSensitive
        {
            get { return m_isAnswerCaseSensitive; }
            set { m_isAnswerCaseSensitive = value; }
        }

        public bool UseForKeyRecovery
        {
            get { return m_useForKeyRecovery; }
            set { m_useForKeyRecovery = value; }
        }

        /// <summary>
        /// A question needs text in at least one language.
        /// </summary>
        public bool Validate(IValidationIssueList issues)
        {
            int before = issues.Count;
            if (m_languageIds.Count == 0)
            {
                issues.Add(new ValidationIssue("QBA2Question.Text", "CannotBeEmpty"));
            }
            if (m_minimumAnswerLength < MinTextLength || m_minimumAnswerLength > MaxTextLength)
            {
                issues.Add(new ValidationIssue("QBA2Question.MinimumAnswerLength", "OutOfRange"));
            }
            return issues.Count == before;
        }
    }

    /// <summary>
    /// A named group of questions of which users answer MustAnswerCount.
    /// </summary>
    [Serializable]
    public class QBA2QuestionGroup : IQBA2QuestionGroup
    {
        public const int MaxNameLength = 64;

        private Guid m_id = Guid.NewGuid();
        private string m_name = string.Empty;
        private int m_mustAnswerCount = 1;
        private List<IQBA2Question> m_questions = new List<IQBA2Question>();
        private bool m_useForKeyRecovery = false;

        public QBA2QuestionGroup()
        {
        }

        public Guid Id
        {
            get { return m_id; }
        }

        /// <summary>
        /// A name longer than 64 characters throws ArgumentException.
        /// </summary>
        public string Name
        {
            get { return m_name; }
            set
            {
                if (value != null && value.Length > MaxNameLength)
                {
                    throw new ArgumentException("A group name can be at most 64 characters long.", "value");
                }
                m_name = value;
            }
        }

        /// <summary>
        /// More than the group's questions throws ArgumentException.
        /// </summary>
        public int MustAnswerCount
        {
            get { return m_mustAnswerCount; }
            set
            {
                if (value > m_questions.Count)
                {
                    throw new ArgumentException("Users cannot answer more questions than the group holds.", "value");
                }
                m_mustAnswerCount = value;
            }
        }

        public bool Contains(IQBA2Question question)
        {
            return IndexOf(question) >= 0;
        }

        public void Clear()
        {
            m_questions.Clear();
        }

        /// <summary>
        /// A question that is null or already in the group throws EntityException.
        /// </summary>
        public void Add(IQBA2Question question)
        {
            if (question == null || Contains(question))
            {
                throw new EntityException("The question cannot be added to the group.");
            }
            m_questions.Add(question);
        }

        public bool UseForKeyRecovery
        {
            get { return m_useForKeyRecovery; }
            set { m_useForKeyRecovery = value; }
        }

        /// <summary>
        /// The member questions (the configuration swaps them for its own on AddCopy).
        /// </summary>
        public IList<IQBA2Question> Questions
        {
            get { return m_questions; }
        }

        public bool Validate(IValidationIssueList issues)
        {
            int before = issues.Count;
            if (m_name == null || m_name.Trim().Length == 0)
            {
                issues.Add(new ValidationIssue("QBA2QuestionGroup.Name", "CannotBeEmpty"));
            }
            if (m_questions.Count == 0)
            {
                issues.Add(new ValidationIssue("QBA2QuestionGroup.Questions", "CannotBeEmpty"));
            }
            if (m_mustAnswerCount < 1 || m_mustAnswerCount > m_questions.Count)
            {
                issues.Add(new ValidationIssue("QBA2QuestionGroup.MustAnswerCount", "OutOfRange"));
            }
            return issues.Count == before;
        }

        private int IndexOf(IQBA2Question question)
        {
            for (int i = 0; i < m_questions.Count; i++)
            {
                if (question != null && m_questions[i].Id == question.Id)
                {
                    return i;
                }
            }
            return -1;
        }
    }

    /// <summary>
    /// The questions of a configuration, unique by Id.
    /// </summary>
    [Serializable]
    public class QBA2QuestionContainer : IQBA2QuestionContainer
    {
        private List<IQBA2Question> m_items = new List<IQBA2Question>();

        public int Count
        {
            get { return m_items.Count; }
        }

        public IQBA2Question this[int index]
        {
            get { return m_items[index]; }
        }

        /// <summary>
        /// A question that is null or whose Id is already there throws EntityException.
        /// </summary>
        public void Add(IQBA2Question question)
        {
            if (question == null || ContainsId(question.Id))
            {
                throw new EntityException("The question cannot be added.");
            }
            m_items.Add(question);
        }

        public bool ContainsId(Guid id)
        {
            return IndexOfId(id) >= 0;
        }

        public void RemoveById(Guid id)
        {
            int index = IndexOfId(id);
            if (index >= 0)
            {
                m_items.RemoveAt(index);
            }
        }

        public void Clear()
        {
            m_items.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        public int IndexOfId(Guid id)
        {
            return m_items.FindIndex(delegate(IQBA2Question q) { return q.Id == id; });
        }
    }

    /// <summary>
    /// The question groups of a configuration, unique by Id and by name (ignoring case). Groups
    /// point at questions of the configuration that owns the container, when it has one.
    /// </summary>
    [Serializable]
    public class QBA2QuestionGroupContainer : IQBA2QuestionGroupContainer
    {
        private List<IQBA2QuestionGroup> m_items = new List<IQBA2QuestionGroup>();
        private QBA2QuestionContainer m_questions;

        public QBA2QuestionGroupContainer()
        {
        }

        internal QBA2QuestionGroupContainer(QBA2QuestionContainer questions)
        {
            m_questions = questions;
        }

        public int Count
        {
            get { return m_items.Count; }
        }

        public IQBA2QuestionGroup this[int index]
        {
            get { return m_items[index]; }
        }

        /// <summary>
        /// A group that is null, or whose Id or name is already there, throws EntityException.
        /// </summary>
        public void Add(IQBA2QuestionGroup group)
        {
            if (group == null || ContainsId(group.Id) || ContainsName(group.Name))
            {
                throw new EntityException("The question group cannot be added.");
            }
            m_items.Add(group);
        }

        /// <summary>
        /// Adds the group (for example one read from a data file) with its members replaced by
        /// the questions of the same Id in the owning configuration.
        /// </summary>
        public void AddCopy(IQBA2QuestionGroup group)
        {
            QBA2QuestionGroup copy = group as QBA2QuestionGroup;
            if (copy != null && m_questions != null)
            {
                for (int i = 0; i < copy.Questions.Count; i++)
                {
                    int index = m_questions.IndexOfId(copy.Questions[i].Id);
                    if (index >= 0)
                    {
                        copy.Questions[i] = m_questions[index];
                    }
                }
            }
            Add(group);
        }

        /// <summary>
        /// A new empty group; it is not added (the caller adds it once it is filled in).
        /// </summary>
        public IQBA2QuestionGroup CreateNewGroup()
        {
            return new QBA2QuestionGroup();
        }

        public bool ContainsName(string name)
        {
            return IndexOfName(name) >= 0;
        }

        public bool ContainsId(Guid id)
        {
            return IndexOfId(id) >= 0;
        }

        public int IndexOfName(string name)
        {
            return m_items.FindIndex(delegate(IQBA2QuestionGroup g) { return string.Compare(g.Name, name, StringComparison.OrdinalIgnoreCase) == 0; });
        }

        public int IndexOfId(Guid id)
        {
            return m_items.FindIndex(delegate(IQBA2QuestionGroup g) { return g.Id == id; });
        }

        public void RemoveById(Guid id)
        {
            int index = IndexOfId(id);
            if (index >= 0)
            {
                m_items.RemoveAt(index);
            }
        }

        /// <summary>
        /// The group of that name (ignoring case), or null.
        /// </summary>
        public IQBA2QuestionGroup GetItemByName(string name)
        {
            int index = IndexOfName(name);
            return (index < 0) ? null : m_items[index];
        }

        public void Clear()
        {
            m_items.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return m_items.GetEnumerator();
        }
    }

    /// <summary>
    /// The ordered questions and groups that users answer, the default language (four-digit
    /// code) and whether the questionnaire stays backward compatible.
    /// </summary>
    [Serializable]
    public class QBA2Questionnaire : IQBA2Questionnaire
    {
        private List<IQBA2SimpleQuestionGroup> m_entries = new List<IQBA2SimpleQuestionGroup>();
        private bool m_isBackwardCompatible = false;
        private string m_defaultLanguage = "0409";

        public int Count
        {
            get { return m_entries.Count; }
        }

        public IQBA2SimpleQuestionGroup this[int index]
        {
            get { return m_entries[index]; }
        }

        public void Insert(int index, IQBA2SimpleQuestionGroup entry)
        {
            m_entries.Insert(index, entry);
        }

        public void RemoveAt(int index)
        {
            m_entries.RemoveAt(index);
        }

        /// <summary>
        /// True when the entity is an entry, or a question of a group that is an entry.
        /// </summary>
        public bool ContainsQuestionEntity(IQBA2QuestionEntity entity)
        {
            foreach (IQBA2SimpleQuestionGroup entry in m_entries)
            {
                if (SameEntity(entry, entity))
                {
                    return true;
                }
                IQBA2QuestionGroup group = entry as IQBA2QuestionGroup;
                if (group != null && entity is IQBA2Question && group.Contains((IQBA2Question)entity))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsBackwardCompatible
        {
            get { return m_isBackwardCompatible; }
            set { m_isBackwardCompatible = value; }
        }

        public string DefaultLanguage
        {
            get { return m_defaultLanguage; }
            set { m_defaultLanguage = value; }
        }

        public IEnumerator GetEnumerator()
        {
            return m_entries.GetEnumerator();
        }

        private static bool SameEntity(IQBA2SimpleQuestionGroup entry, IQBA2QuestionEntity entity)
        {
            if (entry is IQBA2Question && entity is IQBA2Question)
            {
                return ((IQBA2Question)entry).Id == ((IQBA2Question)entity).Id;
            }
            if (entry is IQBA2QuestionGroup && entity is IQBA2QuestionGroup)
            {
                return ((IQBA2QuestionGroup)entry).Id == ((IQBA2QuestionGroup)entity).Id;
            }
            return false;
        }
    }

    /// <summary>
    /// The security questions, their groups and the questionnaire that users answer to enrol.
    /// </summary>
    [Serializable]
    public class QBA2Configuration : IQBA2Configuration
    {
        private QBA2QuestionContainer m_questions;
        private QBA2QuestionGroupContainer m_questionGroups;
        private QBA2Questionnaire m_questionnaire = new QBA2Questionnaire();
        [NonSerialized]
        private bool m_isChanged = false;

        public QBA2Configuration()
        {
            m_questions = new QBA2QuestionContainer();
            m_questionGroups = new QBA2QuestionGroupContainer(m_questions);
        }

        public IQBA2QuestionContainer Questions
        {
            get { return m_questions; }
        }

        public IQBA2QuestionGroupContainer QuestionGroups
        {
            get { return m_questionGroups; }
        }

        public IQBA2Questionnaire Questionnaire
        {
            get { return m_questionnaire; }
        }

        /// <summary>
        /// Set by the editing pages when they change something.
        /// </summary>
        public bool IsChanged
        {
            get { return m_isChanged; }
            set { m_isChanged = value; }
        }

        /// <summary>
        /// Every question and group is valid, group members are questions of this configuration,
        /// and every questionnaire entry is one of its questions or groups.
        /// </summary>
        public bool Validate(IValidationIssueList issues)
        {
            int before = issues.Count;
            foreach (IQBA2Question question in m_questions)
            {
                question.Validate(issues);
            }
            foreach (QBA2QuestionGroup group in m_questionGroups)
            {
                group.Validate(issues);
                foreach (IQBA2Question question in group.Questions)
                {
                    if (!m_questions.ContainsId(question.Id))
                    {
                        issues.Add(new ValidationIssue("QBA2QuestionGroup.Questions", "UnknownQuestion", group.Name));
                    }
                }
            }
            foreach (IQBA2SimpleQuestionGroup entry in m_questionnaire)
            {
                bool known = (entry is IQBA2Question && m_questions.ContainsId(((IQBA2Question)entry).Id))
                    || (entry is IQBA2QuestionGroup && m_questionGroups.ContainsId(((IQBA2QuestionGroup)entry).Id));
                if (!known)
                {
                    issues.Add(new ValidationIssue("QBA2Questionnaire.Entries", "UnknownEntry"));
                }
            }
            return issues.Count == before;
        }
    }
}
