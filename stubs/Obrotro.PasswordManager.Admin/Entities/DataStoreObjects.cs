// Stand-in for the entities library's data transport container (outside code): the entities
// that one data file holds.
using System;

namespace Obrotro.PasswordManager.Admin.Entities
{
    public interface IDataStoreObjects
    {
        IApplicationList ApplicationList { get; set; }
        IApplicationTemplateList ApplicationTemplateList { get; set; }
        IPolicyList PolicyList { get; set; }
        IQBA2QuestionContainer QBA2Questions { get; set; }
        IQBA2QuestionGroupContainer QBA2QuestionGroups { get; set; }
    }

    /// <summary>
    /// Each list is null until it is set.
    /// </summary>
    [Serializable]
    public class DataStoreObjects : IDataStoreObjects
    {
        private IApplicationList m_applicationList;
        private IApplicationTemplateList m_applicationTemplateList;
        private IPolicyList m_policyList;
        private IQBA2QuestionContainer m_qba2Questions;
        private IQBA2QuestionGroupContainer m_qba2QuestionGroups;

        public DataStoreObjects()
        {
        }

        public IApplicationList ApplicationList
        {
            get { return m_applicationList; }
            set { m_applicationList = value; }
        }

        public IApplicationTemplateList ApplicationTemplateList
        {
            get { return m_applicationTemplateList; }
            set { m_applicationTemplateList = value; }
        }

        public IPolicyList PolicyList
        {
            get { return m_policyList; }
            set { m_policyList = value; }
        }

        public IQBA2QuestionContainer QBA2Questions
        {
            get { return m_qba2Questions; }
            set { m_qba2Questions = value; }
        }

        public IQBA2QuestionGroupContainer QBA2QuestionGroups
        {
            get { return m_qba2QuestionGroups; }
            set { m_qba2QuestionGroups = value; }
        }
    }
}
