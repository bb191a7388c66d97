/*
 * Describes the identity-verification folder node type as a process-wide singleton with an empty
 * task list. Serialization writes only a helper type, and deserialization replaces the helper with
 * the existing Instance. As a result, serialized references never produce a second copy of the
 * type.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Obrotro.CMI.CmiInterface;

namespace Obrotro.PasswordManager.UI.CmoTypes.IdentityVerificationFolder
{
    [Serializable]
    class IdentityVerificationFolderCmoType : ICboType
    {
        #region Private Members
        private CollectionOfICmiTask m_allTasks;

        private IdentityVerificationFolderCmoType()
        {
            // The collection stays empty: no tasks are added here or anywhere else in this class,
            // so Tasks returns an empty list.
            m_allTasks = new CollectionOfICmiTask();
        }
        /// <summary>
        /// The singleton instance
        /// </summary>
        private static IdentityVerificationFolderCmoType c_instance = new IdentityVerificationFolderCmoType();

        #endregion

        #region Public Members

        public static IdentityVerificationFolderCmoType Instance
        {
            get
            {
                return c_instance;
            }
        }
        #endregion

        #region ISerializable Members

        /// <summary>
        /// Nothing from this object is stored; only the helper type is recorded, for the formatter
        /// to create on load.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            // The value of SerialisationHelper doesn't matter - as we subsequently
            // override the type, and the deserialiser will return us the relevant
            // singleton.
            info.SetType(typeof(SerialisationHelper));
        }

        [Serializable]
        private class SerialisationHelper : IObjectReference
        {
            /// <summary>
            /// IObjectReference makes the formatter use this returned object in place of the
            /// helper. Every deserialized reference therefore becomes the singleton.
            /// </summary>
            public object GetRealObject(StreamingContext ctx)
            {
                // Return the singleton instance.
                return IdentityVerificationFolderCmoType.Instance;
            }
        }
        #endregion

        #region ICboType Members

        public string Name
        {
            get { return "IdentityVerificationFolder"; }
        }

        public string LocalisedName
        {
            get { return Localisation.LocalisedString.Load("PasswordManager_Prop_", "IdentityVerificationFolder_Name"); }
        }

        public bool IsCollection
        {
            get { return true; }
        }

        public CollectionOfICmiTask Tasks
        {
            get { return m_allTasks; }
        }

        public Type Type
        {
            get { return typeof(IdentityVerificationFolderCmo); }
        }

        #endregion
    }
}
