/*
 * Describes the root node type as a singleton holding the four root-level tasks, in this order:
 * display properties, export, import and template management. As with the folder type,
 * serialization records only a helper whose GetRealObject returns Instance. Deserialized
 * references therefore resolve to this single object and its task list.
 */
using System;
using Obrotro.CMI.CmiInterface;
using System.Runtime.Serialization;
using Obrotro.PasswordManager.Admin.Utilities.Diagnostics;

namespace Obrotro.PasswordManager.UI.CmoTypes.PasswordManagerRoot
{
    [Serializable]
    class RootCmoType : ICboType
    {
        #region Private Members

        private RootCmoType()
        {
            // The static initializer runs this constructor once, so each task object is created
            // once and shared by every use of Tasks.
            m_allTasks = new CollectionOfICmiTask();
            m_allTasks.Add(new TaskDisplayProperties());
            m_allTasks.Add(new TaskExportData());
            m_allTasks.Add(new TaskImportData());
            m_allTasks.Add(new TaskManageTemplates());
        }

        /// <summary>
        /// The singleton instance
        /// </summary>
        private static RootCmoType c_instance = new RootCmoType();

        /// <summary>
        /// The root level tasks.
        /// </summary>
        private CollectionOfICmiTask m_allTasks;

        #endregion

        #region Public Members

        public static RootCmoType Instance
        {
            get
            {
                return c_instance;
            }
        }

        #endregion

        #region ISerializable Members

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
            public object GetRealObject(StreamingContext ctx)
            {
                // Return the singleton instance.
                return RootCmoType.Instance;
            }
        }

        #endregion

        #region ICboType Members

        public string Name
        {
            // A fixed, non-localised name; LocalisedName below is the translated form.
            get { return "Password Manager"; }
        }

        public string LocalisedName
        {
            get { return Localisation.LocalisedString.Load("PasswordManager_Prop_", "PasswordManager_Name"); }
        }

        public bool IsCollection
        {
            get { return true; }
        }

        public CollectionOfICmiTask Tasks
        {
            // Returns the shared collection itself, so changes a caller makes are seen by every
            // later caller.
            get { return m_allTasks; }
        }

        public Type Type
        {
            get { return typeof(RootCmo); }
        }

        #endregion
    }
}
