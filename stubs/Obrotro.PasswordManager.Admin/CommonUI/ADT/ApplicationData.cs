// Stand-in for the application definition tool's data object (outside code, GUIDE point 7): an
// application of the central store as the copy, rename and delete dialogs handle it.
using System;
using System.Collections.Specialized;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;

namespace Obrotro.PasswordManager.Admin.CommonUI.Data
{
    /// <summary>
    /// An application read by name; Copy, Rename and Delete go through the application manager,
    /// and a refusal is shown with its message id.
    /// </summary>
    [Serializable]
    public class ApplicationData : ValueData
    {
        #region Fields

        private IApplication m_application;
        [NonSerialized]
        private ApplicationManager m_manager = new ApplicationManager();

        #endregion

        /// <summary>
        /// Reads the application; throws EntityNotFoundException when the store has none of that name.
        /// </summary>
        public ApplicationData(string appName)
        {
            m_application = Manager.ReadApplicationByName(m_store, appName, false);
        }

        private ApplicationManager Manager
        {
            get
            {
                if (m_manager == null)
                {
                    m_manager = new ApplicationManager();
                }
                return m_manager;
            }
        }

        public override string Guid
        {
            get { return m_application.Guid; }
        }

        /// <summary>
        /// The console's node-type name of an application.
        /// </summary>
        public override string ObjType
        {
            get { return "PM_APPLICATION"; }
        }

        public override string Name
        {
            get { return m_application.Name; }
            set { m_application.Name = value; }
        }

        /// <summary>
        /// Name and guid of every application of the store.
        /// </summary>
        public override NameValueCollection AllEntities
        {
            get
            {
                NameValueCollection all = new NameValueCollection();
                foreach (IApplication application in Manager.ReadAllApplications(m_store, true, true))
                {
                    all.Add(application.Name, application.Guid);
                }
                return all;
            }
        }

        /// <summary>
        /// Stores a copy under the new name: same description, type and forms, a guid of its own.
        /// </summary>
        public override TaskStatus Copy(string newName)
        {
            Application copy = new Application();
            copy.Name = newName;
            copy.Description = m_application.Description;
            copy.Type = m_application.Type;
            foreach (IPage page in m_application.Pages)
            {
                copy.AddPage(page);
            }
            return Run(delegate { m_application = Manager.CreateApplication(m_store, copy); });
        }

        public override TaskStatus Edit(UpdateProgress updateStatus)
        {
            return Run(delegate { m_application = Manager.UpdateApplication(m_store, m_application); });
        }

        public override TaskStatus Delete(UpdateProgress updateStatus)
        {
            return Run(delegate { Manager.DeleteApplication(m_store, m_application, updateStatus); });
        }

        public override TaskStatus Rename(string newName, UpdateProgress updateStatus)
        {
            return Run(delegate { m_application = Manager.RenameApplication(m_store, m_application, newName); });
        }

        private delegate void StoreWork();

        /// <summary>
        /// Runs the store work: Success, or Failure after the refusal or error is shown.
        /// </summary>
        private static TaskStatus Run(StoreWork work)
        {
            try
            {
                work();
                return TaskStatus.Success;
            }
            catch (AdminException ae)
            {
                Display.Error(ae.ExceptionId);
            }
            catch (Exception e)
            {
                Helper.ProcessGeneralException(e);
            }
            return TaskStatus.Failure;
        }
    }
}
