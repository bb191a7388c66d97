using System;
using Obrotro.PasswordManager.Admin.CommonUI.MsObjectPicker;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.Entities;

namespace Obrotro.PasswordManager.UI.Helpers
{
	/// <summary>
	/// Summary description for MSObjectPicker.
	/// </summary>
	public class MSObjectPicker : MsObjectPicker
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public MSObjectPicker()
		{
			// Limits the picker to the LDAP provider, so selected objects come back with LDAP
			// paths.
			DSOP_SCOPE_FLAG_FLAGS = (uint)MsObjectPickerType.DSOP_SCOPE_FLAG.WANT_PROVIDER_LDAP;
		}

		/// <summary>
		/// The application's active form (user32's GetForegroundWindow does not exist under Mono).
		/// </summary>
		private static IntPtr GetForegroundWindow()
		{
			System.Windows.Forms.Form active = System.Windows.Forms.Form.ActiveForm;
			return (active != null) ? active.Handle : IntPtr.Zero;
		}

		/// <summary>
		/// ONLY FOR RAPTOR WIZARD USE. Other code should use SelectUser(IStorageReference, IntPtr)
		/// </summary>
		/// <param name="handle">Window handle to the owner form. Pass in IntPtr.Zero (0) so that this method will get owner form.</param>
		/// <returns>CollectionOfIIdentity object</returns>
		public CollectionOfIIdentity InvokeDialog(IntPtr handle)
		{
			return base.InvokeDialog(handle);
		}

	    public User SelectUser(IStorageReference storageReference, IntPtr handle)
	    {
	        // A zero handle makes the current foreground window the owner of the dialog.
	        if(handle == IntPtr.Zero)
	            handle = GetForegroundWindow();

	        User user = null;
	        // Single selection of user objects only, for both uplevel and downlevel domains.
	        MultiSelect = false;
	        DSOP_FILTER_FLAGS = (uint)MsObjectPickerType.DSOP_FILTER_FLAGS.UPLEVEL_USERS;
	        DSOP_DOWNLEVEL_FILTER_FLAGS = (uint) MsObjectPickerType.DSOP_DOWNLEVEL_FILTER_FLAGS.DSOP_DOWNLEVEL_FILTER_USERS;
	        CollectionOfIIdentity selected = InvokeDialog(handle);
	        // Returns null on cancel or an empty selection. Otherwise it uses only the first
	        // selected object.
	        if (selected != null && selected.Count > 0)
	        {
	            user = new User();
	            user.FqdnName = selected[0].Name;
	            user.ADLocation = new Location(true);
	            user.ADLocation.PathName = selected[0].Path;
	            return user;
	        }
            return null;

	    }
	}

	public class User
	{
		public string FqdnName;
		public ILocation ADLocation;
	}
}
