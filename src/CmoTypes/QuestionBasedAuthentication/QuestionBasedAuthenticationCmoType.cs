/*
 * Provides one shared descriptor for question-based authentication objects: the four tasks offered
 * on them, their names and the object type described. The single instance is built once in a
 * static field, and the private constructor fills the task list in a fixed order. Serialization
 * records only a helper type, so deserializing gives back the existing instance rather than a
 * second copy.
 */
using System;

namespace Obrotro.PasswordManager.UI.CmoTypes.QuestionBasedAuthentication
{
	/// <summary>
	/// Summary description for QuestionBasedAuthenticationCmoType.
	/// </summary>
	[Serializable]
	class QuestionBasedAuthenticationCmoType : Obrotro.CMI.CmiInterface.ICboType, System.Runtime.Serialization.ISerializable
	{
		
		private static QuestionBasedAuthenticationCmoType c_instance = new QuestionBasedAuthenticationCmoType();
		private Obrotro.CMI.CmiInterface.CollectionOfICmiTask m_allTasks;

		private QuestionBasedAuthenticationCmoType()
		{
			// The list is created once here, and Tasks returns this same collection on every call.
			m_allTasks = new Obrotro.CMI.CmiInterface.CollectionOfICmiTask();
			m_allTasks.Add(new TaskViewContent());
			m_allTasks.Add(new TaskEditQuestionBasedAuthentication());
			m_allTasks.Add(new TaskResetUser());
			m_allTasks.Add(new TaskResetAllUsers());
		}

		public static QuestionBasedAuthenticationCmoType Instance
		{
			get
			{
				return c_instance;
			}
		}

		#region .NET serialization

		[Serializable]
		private class SerialisationHelper : System.Runtime.Serialization.IObjectReference 
		{
			public object GetRealObject(System.Runtime.Serialization.StreamingContext ctx)
			{
				return QuestionBasedAuthenticationCmoType.Instance;
			}
		}


		void System.Runtime.Serialization.ISerializable.GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctx)
		{
			// Only the type is written, with no fields; on deserialization the helper's
			// GetRealObject is asked for the real object and returns Instance.
			info.SetType(typeof(SerialisationHelper));
		}

		#endregion

		#region ICboType Members

        public string Name
        {
            get
            {
                return "QuestionBasedAuthentication";
            }
        }

        public string LocalisedName
        {
            get
			{
				return Obrotro.PasswordManager.UI.Localisation.LocalisedString.Load(
					"PasswordManager_Prop_", "QuestionBasedAuthentication_Name");
			}
        }

        public bool IsCollection
        {
            get
            {
                return false;
            }
        }

        public Obrotro.CMI.CmiInterface.CollectionOfICmiTask Tasks
        {
            get { return m_allTasks; }
        }

        public Type Type
        {
            get { return typeof(QuestionBasedAuthenticationCmo); }
        }
        #endregion
	}
}
