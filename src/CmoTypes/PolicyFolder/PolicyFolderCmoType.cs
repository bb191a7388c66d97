/*
 * Describes the folder node type that holds policies, and exists once per process. It marks the
 * node as a collection, maps it to PolicyFolderCmo, and offers a single task, TaskNewPolicy.
 * Construction is private, and c_instance, reached through Instance, holds the only object.
 * ISerialization redirects to a nested SerialisationHelper whose GetRealObject returns that
 * instance, so a deserialised reference resolves to the existing singleton instead of a copy.
 */
using System;
using System.Runtime.Serialization;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.UI.Localisation;

namespace Obrotro.PasswordManager.UI.CmoTypes.PolicyFolder
{
    [Serializable()]
    class PolicyFolderCmoType : ICboType, ISerializable
    {
        #region Constructors and Destructors

        /// <summary>
        /// Private by default, so the static initializer is the only caller and the task list is
        /// built once.
        /// </summary>
        PolicyFolderCmoType()
        {
            m_allTasks = new CollectionOfICmiTask();
            m_allTasks.Add(new TaskNewPolicy());
        }
        
        /// <summary>
        /// Stores no state; the formatter records SerialisationHelper in place of this object.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            info.SetType(typeof(SerialisationHelper));
        }

        #endregion

        #region Properties

        public static PolicyFolderCmoType Instance
        {
            get
            {
                return c_instance;
            }
        }

        #endregion

        #region Constants and Fields

        /// <summary>
        /// Declared after Instance but still initialised before Instance is first read, because
        /// static initialisers run before any static member is used.
        /// </summary>
        static PolicyFolderCmoType c_instance = new PolicyFolderCmoType();
        #endregion

        #region ICboType Members

        public string Name
        {
            get
            {
                return "PolicyFolder";
            }
        }

        public string LocalisedName
        {
            get
            {
                 return LocalisedString.Load("PasswordManager_Prop_", "PolicyFolder_Name");
            }
        }

        public bool IsCollection
        {
            get
            {
                // True marks the folder as a container; PolicyCmoType returns false for the
                // policies it holds.
                return true;
            }
            }
        
        public CollectionOfICmiTask Tasks
        {
            get
            {
                return m_allTasks;
            }
        }

        public Type Type
        {
            get
            {
                return typeof(PolicyFolderCmo);
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Holds only TaskNewPolicy and is never replaced, so every read of Tasks returns the same
        /// collection.
        /// </summary>
        CollectionOfICmiTask m_allTasks;

        #endregion

        [Serializable()]
        private class SerialisationHelper : IObjectReference
        {
            #region Public Methods and Operators

            /// <summary>
            /// Called after deserialisation to swap the helper for the live singleton.
            /// </summary>
            public object GetRealObject(StreamingContext ctx)
            {
                return PolicyFolderCmoType.Instance;
            }

            #endregion

        }



    }
}
