// Stand-in for the business layer's data transport (outside code): reads the chosen kinds of
// entity from the central store, writes them to an XML data file and reads such a file back.
using System;
using System.IO;
using System.Runtime.Serialization;
using Obrotro.PasswordManager.Admin.Entities;

namespace Obrotro.PasswordManager.Admin.BusinessLayer
{
    public interface IDataStoreObjectsManager
    {
        void SerializeToFile(IDataStoreObjects objects, string path);
        IDataStoreObjects DeserializeFromFile(string path);
        IApplicationList ReadAllApplicationObjects(IStorageReference store);
        IApplicationTemplateList ReadAllAppTemplateObjects(IStorageReference store);
        IPolicyList ReadAllPolicyObjects(IStorageReference store);
        IDataStoreObjects ReadAllQBA2Objects(IStorageReference store);
    }

    /// <summary>
    /// The data file is the XML of NetDataContractSerializer: it keeps the entities' types, so a
    /// file read back holds the same entities. A file that is not such a file throws
    /// SerializationException.
    /// </summary>
    public class DataStoreObjectsManager : IDataStoreObjectsManager
    {
        public DataStoreObjectsManager()
        {
        }

        public void SerializeToFile(IDataStoreObjects objects, string path)
        {
            using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                new NetDataContractSerializer().WriteObject(stream, objects);
            }
        }

        public IDataStoreObjects DeserializeFromFile(string path)
        {
            object graph;
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                graph = new NetDataContractSerializer().ReadObject(stream);
            }
            IDataStoreObjects objects = graph as IDataStoreObjects;
            if (objects == null)
            {
                throw new SerializationException("The file does not hold exported data.");
            }
            return objects;
        }

        public IApplicationList ReadAllApplicationObjects(IStorageReference store)
        {
            return new ApplicationManager().ReadAllApplications(store, false);
        }

        public IApplicationTemplateList ReadAllAppTemplateObjects(IStorageReference store)
        {
            return new ApplicationTemplateManager().ReadAllApplicationTemplates(store, false);
        }

        public IPolicyList ReadAllPolicyObjects(IStorageReference store)
        {
            return new PolicyManager().ReadAllPolicies(store, false);
        }

        /// <summary>
        /// The questions and question groups of the store's configuration (both empty in a store
        /// without one).
        /// </summary>
        public IDataStoreObjects ReadAllQBA2Objects(IStorageReference store)
        {
            IQBA2Configuration configuration = new QBA2Manager().Read(store);
            DataStoreObjects objects = new DataStoreObjects();
            objects.QBA2Questions = configuration.Questions;
            objects.QBA2QuestionGroups = configuration.QuestionGroups;
            return objects;
        }
    }
}
