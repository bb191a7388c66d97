/*
 * Describes the deployment node type as one shared instance. It lists the tasks offered on every
 * deployment and names DeploymentCmo as the object type it describes. The private constructor
 * builds the task collection once, and Tasks returns that same collection on each call.
 * Serialization goes through a nested helper, so deserializing any reference yields the existing
 * singleton instead of a second copy.
 */
using System;
using System.Runtime.Serialization;
using Obrotro.CMI.CmiInterface;

namespace Obrotro.PasswordManager.UI.CmoTypes.Deployment
{
    [Serializable]
    class DeploymentCmoType : ICboType, ISerializable
    {
        #region Serialization code
        // Serialize to the singleton
        [Serializable]
        private class SerialisationHelper : IObjectReference
        {
            /// <summary>
            /// The formatter calls this after deserialization. Returning the static Instance
            /// replaces the helper, so every deserialized reference points at the one singleton.
            /// </summary>
            public object GetRealObject(StreamingContext ctx)
            {
                return Instance;
            }
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            // Only the helper type is recorded, with no data, because the singleton's state comes
            // from its constructor and is not restored from the stream.
            info.SetType(typeof(SerialisationHelper));
        }

        #endregion Serialization code

        public static DeploymentCmoType Instance
        {
            get { return c_instance; }
        }

        CollectionOfICmiTask m_allTasks;
        /// <summary>
        /// Initialised when the type is first used. That runs the private constructor, which fills
        /// the task list exactly once.
        /// </summary>
        static DeploymentCmoType c_instance = new DeploymentCmoType();

        /// <summary>
        /// The collection keeps the order of these Add calls. The last two tasks come from the
        /// DeploymentFolder namespace.
        /// </summary>
        private DeploymentCmoType()
        {
            // Tasks available on all Deployments
            m_allTasks = new CollectionOfICmiTask();
            m_allTasks.Add(new TaskRenameDeployment());
            m_allTasks.Add(new TaskDeleteDeployment());
            m_allTasks.Add(new TaskCopyDeployment());
            m_allTasks.Add(new TaskMoveDeployment());
            m_allTasks.Add(new TaskNewApplicationGroup());
            m_allTasks.Add(new TaskEditDeployment());
            m_allTasks.Add(new TaskViewLocalSyncPoint());
            m_allTasks.Add(new TaskDisplayProperties());
            m_allTasks.Add(new TaskRedirectUsers());
            m_allTasks.Add(new TaskGenerateProvisioningTemplate());
            m_allTasks.Add(new TaskImportProvisioningWizard());
            m_allTasks.Add(new UI.CmoTypes.DeploymentFolder.TaskSetDeploymentPriority());
            m_allTasks.Add(new UI.CmoTypes.DeploymentFolder.TaskLocateDeployment());
        }

        public string Name
        {
            get
            {
                return "Deployment";
            }
        }

        public string LocalisedName
        {
            get
            {
                return Localisation.LocalisedString.Load("PasswordManager_Prop_", "Deployment_Name");
            }
        }

        public bool IsCollection
        {
            get
            {
                return true;
            }
        }

        public CollectionOfICmiTask Tasks
        {
            get
            {
                // Returns the shared collection itself, not a copy of it, so a change made through
                // one caller is seen by every other caller.
                return m_allTasks;
            }
        }

        public Type Type
        {
            get { return typeof(DeploymentCmo); }
        }
    }
}
