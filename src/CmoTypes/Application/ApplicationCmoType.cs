using System;
using System.Runtime.Serialization;
using Obrotro.CMI;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.UI.Localisation;


namespace Obrotro.PasswordManager.UI.CmoTypes.Application
{
	/// <summary>
	/// This class implements ApplicationCmoType.
	/// </summary>
	[Serializable]
	internal class ApplicationCmoType: ICboType, ISerializable
	{
		#region SerialisationHelper class
		/// <summary>
		/// Helper class is implementing IObjectReference interface 
		/// for deserialisation for ApplicationCmoType.
		/// </summary>
		[Serializable]
		private class SerialisationHelper : IObjectReference
		{
			/// <summary>
			/// Called after deserialisation. Returning the existing Instance makes every
			/// deserialised reference resolve to the one singleton instead of a copy.
			/// </summary>
			public object GetRealObject(StreamingContext ctx)
			{
				return ApplicationCmoType.Instance;
			}
		}
		#endregion SerialisationHelper class

		/// <summary>
		/// Created once when the type is initialised. The constructor is private, so this is the
		/// only instance.
		/// </summary>
		private static ApplicationCmoType c_instance = new ApplicationCmoType();

		private CollectionOfICmiTask        m_allTasks;

		/// <summary>
		/// Constructor for the ApplicationCmoType.
		/// </summary>
		private ApplicationCmoType()
		{
			// Initialise the collection of all tasks
			m_allTasks = new CollectionOfICmiTask();

            m_allTasks.Add(new TaskViewContent());
            m_allTasks.Add(new TaskCopyApplication());
            m_allTasks.Add(new TaskDeleteApplication());
            m_allTasks.Add(new TaskEditApplication());
            m_allTasks.Add(new TaskRenameApplication());
            m_allTasks.Add(new TaskSaveAsTemplate());
            m_allTasks.Add(new TaskExportApplication());

		}

		/// <summary>
		/// The Singleton accessor property.
		/// </summary>
		public static ApplicationCmoType Instance
		{
			get { return c_instance; }
		}

		/// <summary>
		/// Implements ISerializable to serialise the Application CmoType singleton instance.
		/// </summary>
		/// <param name="info">Serialising information for the object being serialised.</param>
		/// <param name="ctx">Stream context (file, network, etc).</param>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext ctx)
		{
			// Writes no data, only the helper type. Deserialisation therefore never runs this
			// class's constructor, and the task list is not rebuilt.
			info.SetType(typeof(SerialisationHelper));
		}

		/// <summary>
		/// Get the CmoType's internal name.
		/// </summary>
		public string Name
		{
			// Internal name, which is not localised; LocalisedName is the one that is displayed.
			get { return "Applications"; }
		}

		/// <summary>
		/// Get the CmoType's localised name.
		/// </summary>
		public string LocalisedName
		{
			get { return LocalisedString.Load("PasswordManager_Prop_", "Application_Name");  }
		}

		/// <summary>
		/// Get whether objects of this type are containers.
		/// </summary>
		public bool IsCollection
		{
			get { return false; }
		}

		/// <summary>
		/// Get the tasks which can be performed on objects of 
		/// this type.
		/// </summary>
		public CollectionOfICmiTask Tasks
		{
			get { return m_allTasks; }
		}

		/// <summary>
		/// Get the C# type of objects of this type.
		/// </summary>
		public Type Type
		{
			get { return typeof(ApplicationCmo); }
		}
	}
}
