// Stand-in for the common UI library's ValueData (outside code): the base of the console's data
// objects, which reach the central store that the console's settings name.
using System;
using System.Collections.Specialized;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.Entities;

namespace Obrotro.PasswordManager.Admin.CommonUI.Data
{
    /// <summary>
    /// An entity as the console shows and changes it. StoreInfo (for reads) and m_store (for
    /// writes) both name the store of Globals.DataContainer's store settings.
    /// </summary>
    [Serializable]
    public abstract class ValueData
    {
        /// <summary>
        /// What a task came to. The callers spell one result in several ways (the data objects
        /// return Success, Successful or SUCCESS, the dialogs test Success, Successful,
        /// OperationSuccessfully or Done for the same outcome), so all success spellings share
        /// one value, and all spellings of "failed, the reason was shown" share another
        /// (Failure, Failed, FAILURE_NO_RETRY, OperationFailed, TaskFailed, Cancelled and
        /// UNEXPECTED: each is returned after the error was shown or a refusal, and the dialogs
        /// test one of them to stay open). ValidationFailed/Validation_Failed (the issues are in
        /// the data object's list) stays apart, because the dialogs switch on it beside the failure
        /// value; so do PartialSuccess, NotExecuted and Unknown, each with its own meaning.
        /// </summary>
        public enum TaskStatus
        {
            Success,
            Successful = Success,
            SUCCESS = Success,
            OperationSuccessfully = Success,
            Done = Success,
            Failure,
            Failed = Failure,
            FAILURE_NO_RETRY = Failure,
            OperationFailed = Failure,
            TaskFailed = Failure,
            Cancelled = Failure,
            UNEXPECTED = Failure,
            ValidationFailed,
            Validation_Failed = ValidationFailed,
            PartialSuccess,
            NotExecuted,
            Unknown
        }

        /// <summary>
        /// The store that writes go to: the one named when this object was made.
        /// </summary>
        protected IStorageReference m_store;

        protected ValueData()
        {
            m_store = StoreInfo;
        }

        /// <summary>
        /// The central store that the console's settings name; null while none is named.
        /// </summary>
        public static IStorageReference StoreInfo
        {
            get
            {
                string folder = Globals.DataContainer.SynchronizationType.CentralStoreDetails;
                return (folder == null || folder.Length == 0) ? null : new StorageReference(folder);
            }
        }

        public abstract string Guid { get; }
        public abstract string ObjType { get; }
        public abstract string Name { get; set; }
        public abstract NameValueCollection AllEntities { get; }
        public abstract TaskStatus Copy(string newName);
        public abstract TaskStatus Edit(UpdateProgress updateStatus);
        public abstract TaskStatus Delete(UpdateProgress updateStatus);
        public abstract TaskStatus Rename(string newName, UpdateProgress updateStatus);
    }
}
