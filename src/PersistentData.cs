using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Obrotro.Diagnostics;

using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;

namespace Obrotro.PasswordManager.UI
{
    /// <summary>
    /// Persistent data of the extension
    /// </summary>
    [Serializable]
    internal class PersistentData : ISerializable
    {
        /// <summary>
        /// Cmo trees for the PMC
        /// </summary>
        private System.Collections.Specialized.HybridDictionary m_cmoTrees;

        /// <summary>
        /// Whether the user is shown
        /// </summary>
        private Boolean m_showUser;

        /// <summary>
        /// The Password Manager data container
        /// </summary>
        private DataContainer m_dataContainer;

        /// <summary>
        /// Public accessor for the cmo trees
        /// </summary>
        public System.Collections.Specialized.HybridDictionary CmoTrees
        {
            get
            {
                return m_cmoTrees;
            }

            set
            {
                m_cmoTrees = value;
            }

        } // CmoTrees

        /// <summary>
        /// Public accessor for whether the user is shown
        /// </summary>
        public Boolean IsUserShown
        {
            get
            {
                return m_showUser;
            }

            set
            {
                m_showUser = value;
            }

        } // IsUserShown

        /// <summary>
        /// Public accessor to the data container
        /// </summary>
        public DataContainer DataContainer
        {
            get
            {
                return m_dataContainer;
            }

            set
            {
                m_dataContainer = value;
            }

        } // DataContainer

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">parent extension</param>
        public PersistentData(CmiExtension parent)
        {
        } // PersistentData

        #region Serialize

        /// <summary>
        /// Constructor called during deserialization
        /// </summary>
        /// <param name="serInfo">serialization info</param>
        /// <param name="context">streaming context</param>
        protected PersistentData(SerializationInfo serInfo, StreamingContext context)
        {
            // Fields are restored by name through reflection. Saved names with no matching field
            // are skipped, so renaming a field drops its saved value without any error.
            SerializationInfoEnumerator enumerator = serInfo.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // Looks up fields of the runtime type only; private fields declared in a base
                // class are not found.
                FieldInfo fieldInfo = GetType().GetField(enumerator.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

                if (fieldInfo != null)
                {
                    try
                    {
                        // SetValue throws ArgumentException when the saved value's type differs
                        // from the field type. The fallback converts it, for example a saved Int32
                        // into a Boolean field. If no conversion exists, ChangeType throws and
                        // deserialization fails.
                        fieldInfo.SetValue(this, enumerator.Value);
                    }
                    catch (ArgumentException)
                    {
                        object temp = Convert.ChangeType(enumerator.Value, fieldInfo.FieldType);
                        fieldInfo.SetValue(this, temp);
                    }
                }
            }
        }

        /// <summary>
        /// Function called during serialization
        /// </summary>
        /// <param name="serInfo">serialization info</param>
        /// <param name="context">streaming context</param>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public virtual void GetObjectData(SerializationInfo serInfo, StreamingContext context)
        {
            // Saves every instance field, private ones included, except fields marked
            // [NonSerialized]. Field names are the saved keys, so they must stay stable, and each
            // value must be serializable by the formatter in use.
            FieldInfo[] fieldInfos = GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            foreach (FieldInfo fieldInfo in fieldInfos)
            {
                if (fieldInfo != null && fieldInfo.IsNotSerialized == false)
                {
                    serInfo.AddValue(fieldInfo.Name, fieldInfo.GetValue(this));
                }
            }
        }

        #endregion
    }
}
