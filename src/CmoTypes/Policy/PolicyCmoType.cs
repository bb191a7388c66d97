/*
 * Describes the Policy node type once for the whole process. It exposes the type's name, its
 * localised name, its leaf status and its CLR type, and it owns the task list shared by every
 * PolicyCmo. The task list holds the copy, delete, edit, rename and display-properties tasks. The
 * only instance is created by a static field initializer and reached through Instance.
 * Serialisation writes no data and substitutes SerialisationHelper, whose GetRealObject hands back
 * that same instance, so deserialising never produces a second copy.
 */
using System;
using System.Runtime.Serialization;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.UI.Localisation;

namespace Obrotro.PasswordManager.UI.CmoTypes.Policy
{
    /// <summary>
    /// Implementation of an MPM Policy ICboType.
    /// </summary>
    [Serializable()]
    class PolicyCmoType : ICboType, ISerializable
    {
        #region Constructors and Destructors

        /// <summary>
        /// No access modifier means the constructor is private, so c_instance is the only place a
        /// PolicyCmoType is created and the five tasks are built exactly once.
        /// </summary>
        PolicyCmoType()
        {
            m_allTasks = new CollectionOfICmiTask();
            m_allTasks.Add(new TaskCopyPolicy());
            m_allTasks.Add(new TaskDeletePolicy());
            m_allTasks.Add(new TaskEditPolicy());
            m_allTasks.Add(new TaskRenamePolicy());
            m_allTasks.Add(new TaskDisplayProperties());
        }
        
        #endregion
        
        /// <summary>
        /// Writes no fields and only redirects the serialised type, so the formatter stores a
        /// SerialisationHelper in place of this object's state.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            info.SetType(typeof(SerialisationHelper));
        }

        #region Constants and Fields
      
        /// <summary>
        /// Runs before Instance is first read, so Instance never returns null.
        /// </summary>
        static PolicyCmoType c_instance = new PolicyCmoType();
        #endregion

        #region Properties

        public static PolicyCmoType Instance
        {
            get
            {
                return c_instance;
            }
        }

        #endregion

        #region Fields
        /// <summary>
        /// Built in the constructor and never replaced, so Tasks always returns the same collection
        /// object.
        /// </summary>
        CollectionOfICmiTask m_allTasks;


        #endregion

        #region ICboType Members

        public string Name
        {
            get
            {
                return "Policy";
            }
        }

        public string LocalisedName
        {
            get
            {
                 return LocalisedString.Load("PasswordManager_Prop_", "Policy_Name");
            }
        }

        /// <summary>
        /// False marks policies as leaf nodes; PolicyFolderCmoType returns true for the folder that
        /// holds them.
        /// </summary>
        public bool IsCollection
        {
            get
            {
                return false;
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
                return typeof(PolicyCmo);
            }
        }

        #endregion
                        
        /// <summary>
        /// Stands in for the type during serialisation; the formatter calls GetRealObject after
        /// deserialising and uses its result in place of the helper.
        /// </summary>
        [Serializable()]
        private class SerialisationHelper : IObjectReference
        {
            #region Public Methods and Operators

            public object GetRealObject(StreamingContext ctx)
            {
                // Returns the live singleton, so references deserialised from a stream compare
                // equal to the in-memory instance.
                return PolicyCmoType.Instance;
            }

            #endregion
        }

    }
}
