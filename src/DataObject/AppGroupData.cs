/*
 * Wraps one application group for the UI data layer. Its create, edit, delete and rename
 * operations go through one manager shared by every instance. The constructor finds the group in a
 * deployment by name and then by guid, or builds a new unsaved group. Operations show errors and
 * return a TaskStatus instead of throwing. AllEntities lists the deployment's groups as name and
 * guid pairs.
 */
using Obrotro.PasswordManager.UI.DataObject;
using System;
using System.Collections.Specialized;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Utilities.Validations;
using Obrotro.PasswordManager.Admin.CommonUI;

namespace Obrotro.PasswordManager.UI.DataObject
{
    [Serializable]
    class AppGroupData : ValueData
    {
        private IApplicationGroup m_appGroup;
        private IDeployment m_deployment;
        /// <summary>
        /// Reused across calls and cleared before each validation, so index 0 is always the first
        /// issue of the current run; ValidationIssues exposes this same list.
        /// </summary>
        private IValidationIssueList m_issueList = new ValidationIssueList();
        /// <summary>
        /// Static, so all instances share a single manager that is created when the type is first
        /// used.
        /// </summary>
        private static ApplicationGroupManager m_manager = new ApplicationGroupManager();

        public AppGroupData(string name, string guid, string deploymentPath)
            : this(name, guid, deploymentPath, null)
        {
        }

        public AppGroupData(string name, string guid, string deploymentPath, IDeployment deployment)
        {
            // Without a deployment path, m_deployment stays null and no lookup is made, so the
            // group is a new one. When a path is given, a supplied deployment is used as it is,
            // and only a null one is resolved from the path.
            if (null != deploymentPath)
            {
                //use deployment that sent in
                m_deployment = (null != deployment) ? deployment : DeploymentData.GetDeploymentByGuidPath(deploymentPath);

                if (null != name)
                {
                    try
                    {
                        m_appGroup = m_manager.ReadApplicationGroupByName(StoreInfo, m_deployment, name, false);
                    }
                    catch (EntityNotFoundException)
                    {
                        // The guid is tried only after the name lookup throws
                        // EntityNotFoundException, and only when a name was given. For example,
                        // name "Sales" with guid "g1" reads by "Sales" first and falls back to
                        // "g1"; a null name never uses the guid.
                        if (null != guid)
                        {
                            m_appGroup = m_manager.ReadApplicationGroupByGuid(StoreInfo, m_deployment, guid, false);
                        }
                    }
                }
            }

            // Reached when no lookup ran or a lookup left the field null. The new group takes the
            // given name but not the given guid.
            if (null == m_appGroup)
            {
                m_appGroup = new ApplicationGroup(false);

                if (null != name)
                {
                    m_appGroup.Name = name;
                }
            }
        }

        public override string Guid
        {
            get { return m_appGroup.Guid; }
        }

        public override string ObjType
        {
            get { return "PM_APPLICATIONGROUP:"; }
        }

        public override string Name
        {
            get { return m_appGroup.Name; }
            set { m_appGroup.Name = value; }
        }

        public override NameValueCollection AllEntities
        {
            get
            {
                NameValueCollection result = new NameValueCollection();

                IApplicationGroupList appGroups = null;
                try
                {
                    appGroups = m_manager.ReadAllApplicationGroups(StoreInfo, m_deployment, true, true);
                }
                catch (EntityEnumerationException e)
                {
                    Helper.ProcessGeneralException(e);
                    // On a partial failure, the error is handled first; the groups the exception
                    // still carries are then listed.
                    appGroups = (IApplicationGroupList)(e.ValidEntities);
                }

                if (null != appGroups)
                {
                    foreach (ApplicationGroup appGroup in appGroups)
                    {
                        // NameValueCollection appends duplicates, so two groups with the same name
                        // give one key whose value joins both guids with a comma.
                        result.Add(appGroup.Name, appGroup.Guid);
                    }
                }

                return result;
            }
        }

        public IApplicationGroup AppGroup
        {
            get { return m_appGroup; }
        }

        public IDeployment ParentDeployment
        {
            get { return m_deployment; }
            set { m_deployment = value; }
        }

        public IValidationIssueList ValidationIssues
        {
            get { return m_issueList; }
        }

        public TaskStatus CreateApplicationGroup()
        {
            try
            {
                m_issueList.Clear();

                // On failure, only the first issue is shown, with its Target and Code joined as
                // the error key, and nothing is sent to the manager.
                if (!m_appGroup.Validate(m_issueList))
                {
                    IValidationIssue item = m_issueList[0];
			        Display.Error(item.Target + item.Code);
                    return TaskStatus.Failure;
                }

                // The manager's returned group replaces the local one, so later Guid and Name
                // reads come from that returned object.
                m_appGroup = m_manager.CreateApplicationGroup(m_store, m_deployment, m_appGroup);
                return TaskStatus.Success;
            }
            catch (EntityAlreadyExistsException e)
            {
                Display.Error(e.ExceptionId);
                return TaskStatus.Failure;
            }
            catch (Exception e)
            {
                // noPropagate from the handler gives NotExecuted; any other action gives Success.
                if (Helper.ProcessGeneralException(e) != Helper.DisplayAction.noPropagate)
                {
                    return TaskStatus.Success;
                }
                else
                {
                    return TaskStatus.NotExecuted;
                }
            }
        }

        public TaskStatus CreateApplicationGroup(IDeployment deployment)
        {
            // The new deployment stays in the field, so later Edit, Delete and Rename calls use it
            // too.
            m_deployment = deployment;
            return CreateApplicationGroup();
        }

        /// <summary>
        /// Copies nothing and always returns Unknown, whatever name is passed.
        /// </summary>
        public override TaskStatus Copy(string newAppGroupName)
        {
            //Not implemented
            return TaskStatus.Unknown;
        }

        public override TaskStatus Edit(UpdateProgress updateStatus)
        {
            try
            {
                m_issueList.Clear();

                if (!m_appGroup.Validate(m_issueList))
                {
                    IValidationIssue item = m_issueList[0];
			        Display.Error(item.Target + item.Code);
                    return TaskStatus.Failure;
                }

                m_manager.UpdateApplicationGroup(m_store, m_deployment, m_appGroup);
                return TaskStatus.Success;
            }
            catch (Exception e)
            {
                if (Helper.ProcessGeneralException(e) != Helper.DisplayAction.noPropagate)
                {
                    return TaskStatus.Success;
                }
                else
                {
                    return TaskStatus.NotExecuted;
                }
            }
        }

        public override TaskStatus Delete(UpdateProgress updateStatus)
        {
            try
            {
                m_manager.DeleteApplicationGroup(m_store, m_deployment, m_appGroup);
                return TaskStatus.Success;
            }
            catch (Exception e)
            {
                if (Helper.ProcessGeneralException(e) != Helper.DisplayAction.noPropagate)
                {
                    return TaskStatus.Success;
                }
                else
                {
                    return TaskStatus.NotExecuted;
                }
            }
        }

        public override TaskStatus Rename(string newName, UpdateProgress updateStatus)
        {
            try
            {
                // A group that fails validation is not renamed, yet the method still returns
                // Success; the issues go to a throwaway list, not m_issueList.
                if (m_appGroup.Validate(new ValidationIssueList()))
                {
                    m_appGroup = m_manager.RenameApplicationGroup(m_store, m_deployment, m_appGroup, newName);
                }

                return TaskStatus.Success;
            }
            catch (DomainNameReserved e)
            {
                Display.Error(e.ExceptionId);
                return TaskStatus.Failure;
            }
            catch (ValidationException e)
            {
                IValidationIssue item = e.FirstValidationIssue;
                Display.Error(item.Target + item.Code);
                return TaskStatus.Failure;
            }
            catch (Obrotro.PasswordManager.Admin.Entities.Exceptions.EntityAlreadyExistsException e)
            {
                Display.Error(e.ExceptionId);
                return TaskStatus.Failure;
            }
            catch (System.Exception e)
            {
                if (Helper.ProcessGeneralException(e) != Helper.DisplayAction.noPropagate)
                {
                    return TaskStatus.Success;
                }
                else
                {
                    return TaskStatus.NotExecuted;
                }
            }
        }
    }
}
