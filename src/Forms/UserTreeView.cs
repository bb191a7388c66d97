using System.ComponentModel;
using System.Windows.Forms;

using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.BusinessLayer;

using Obrotro.PasswordManager.UI.DataObject;

namespace Obrotro.PasswordManager.UI.Forms
{
	/// <summary>
	/// This tree view displays Locations and Users
	/// </summary>
	internal class UserTreeView:LocationTreeView
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Differs from LocationTreeView only in how child locations are read, so locations and
        /// users are listed together.
        /// </summary>
        public UserTreeView() : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary> 
        /// Override of LocationTreeView
        /// Load the child user locations
        /// </summary>
        /// <param name="storageRef"></param>
        /// <param name="locationPathName"></param>
        /// <param name="bShallow"></param>
        /// <param name="showUsers"></param>
        /// <returns></returns>
        protected override ILocationList ReadChildLocations(IStorageReference storageRef, string locationPathName, bool bShallow, bool showUsers)
        {
            // showUsers is ignored. The user-location read from m_manager always runs, so users
            // appear whatever the caller passes.
            return m_manager.ReadChildUserLocations(storageRef, locationPathName, bShallow);
        }
        

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
