using System;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.UI.CmoTypes.QuestionBasedAuthentication;

namespace Obrotro.PasswordManager.UI.CmoTypes.DeploymentFolder
{
	/// <summary>
	/// Summary description for DeploymentFolderCmoType.
	/// </summary>
	[Serializable]
	internal class DeploymentFolderCmoType : ICboType, System.Runtime.Serialization.ISerializable
	{
		// This class design is based on that outlined in the CMI Developer's Guide.  It is a singleton class - 
		// the idea is that there is only ever one instance only.

		/// <summary>Tasks available on the container</summary>
		private CollectionOfICmiTask m_allTasks;

		/// <summary>Static instance of this class</summary>
		private static DeploymentFolderCmoType c_instance = new DeploymentFolderCmoType();

		/// <summary>Hide the constructor</summary>
		private DeploymentFolderCmoType()
		{
			// The task list is built once, in the private constructor. Tasks hands out this same
			// collection, so every caller shares it and any change to it is seen everywhere.
			m_allTasks = new CollectionOfICmiTask();

			// Add tasks that are specific to the containeer
			m_allTasks.Add(new TaskNewDeployment());
			m_allTasks.Add(new TaskViewGlobalSyncPoint());
			m_allTasks.Add(new TaskSetDeploymentPriority());
			m_allTasks.Add(new TaskLocateDeployment());
			m_allTasks.Add(new TaskDeleteUserCredentials());
			m_allTasks.Add(new TaskResetUserData());
			m_allTasks.Add(new TaskResetUser());
			m_allTasks.Add(new TaskResetAllUsers());
		}

		/// <summary>public static instance accessor</summary>
		public static DeploymentFolderCmoType Instance
		{
			// c_instance is created in a static initialiser, so it exists before any caller uses
			// Instance.
			get{return c_instance;}
		}

		#region ICmoType Members

		public string Name
		{
			get
			{
				return "DeploymentFolder";
			}
		}

		public string LocalisedName
		{
			get
			{
				return LocalisedString.Load("PasswordManager_Prop_", "DeploymentFolder_Name");
			}
		}

		public bool IsCollection
		{
			get
			{
				// True makes this node a container that can hold child nodes.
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
				return typeof(DeploymentFolderCmo);
			}
		}

		#endregion

		[Serializable]
		private class SerialisationHelper : System.Runtime.Serialization.IObjectReference
		{
			/// <summary>
			/// On deserialisation the existing singleton is returned, so no second
			/// DeploymentFolderCmoType is ever produced.
			/// </summary>
			public object GetRealObject(System.Runtime.Serialization.StreamingContext ctx)
			{
				return DeploymentFolderCmoType.Instance;
			}
		}
		
		#region ISerializable implementation
		void System.Runtime.Serialization.ISerializable.GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctx)
		{
			// No field data is written. Only the helper type is recorded, and the helper resolves
			// back to Instance.
			info.SetType(typeof(SerialisationHelper));
		}
		#endregion
	}
}
