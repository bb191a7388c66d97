// Stand-in for the common UI library's directory object picker (outside code; the original
// wraps the Windows object picker): a simple dialog that lists the users or groups of the
// directory data file of the central store.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.Entities;

namespace Obrotro.PasswordManager.Admin.CommonUI.MsObjectPicker
{
    /// <summary>
    /// The picker's flag values (those of the Windows object picker).
    /// </summary>
    public class MsObjectPickerType
    {
        private MsObjectPickerType()
        {
        }

        public enum DSOP_SCOPE_FLAG : uint
        {
            WANT_PROVIDER_WINNT = 0x1,
            WANT_PROVIDER_LDAP = 0x2
        }

        public enum DSOP_FILTER_FLAGS : uint
        {
            UPLEVEL_USERS = 0x2,
            BUILTIN_GROUPS = 0x4,
            UNIVERSAL_GROUPS_SE = 0x20,
            GLOBAL_GROUPS_SE = 0x80,
            DOMAIN_LOCAL_GROUPS_SE = 0x200,
            COMPUTERS = 0x800
        }

        public enum DSOP_DOWNLEVEL_FILTER_FLAGS : uint
        {
            DSOP_DOWNLEVEL_FILTER_USERS = 0x80000001,
            DSOP_DOWNLEVEL_FILTER_LOCAL_GROUPS = 0x80000002,
            DSOP_DOWNLEVEL_FILTER_GLOBAL_GROUPS = 0x80000004
        }
    }

    /// <summary>
    /// A picked directory object: its account name (DOMAIN\name), its path and its SID.
    /// </summary>
    public interface IIdentity
    {
        string Name { get; }
        string Path { get; }
        string ID { get; }
    }

    public class Identity : IIdentity
    {
        private string m_name;
        private string m_path;
        private string m_id;

        public Identity(string name, string path, string id)
        {
            m_name = name;
            m_path = path;
            m_id = id;
        }

        public string Name { get { return m_name; } }
        public string Path { get { return m_path; } }
        public string ID { get { return m_id; } }
    }

    /// <summary>
    /// Lets the user pick users (filter flags with UPLEVEL_USERS or the downlevel user flag) or
    /// groups (any group flag) of the directory, one or, with MultiSelect, several.
    /// </summary>
    public class MsObjectPicker
    {
        public class CollectionOfIIdentity : List<IIdentity>
        {
        }

        private const uint GroupFlags = (uint)(MsObjectPickerType.DSOP_FILTER_FLAGS.BUILTIN_GROUPS | MsObjectPickerType.DSOP_FILTER_FLAGS.UNIVERSAL_GROUPS_SE
            | MsObjectPickerType.DSOP_FILTER_FLAGS.GLOBAL_GROUPS_SE | MsObjectPickerType.DSOP_FILTER_FLAGS.DOMAIN_LOCAL_GROUPS_SE);

        private uint m_scopeFlags;
        private uint m_filterFlags;
        private uint m_downlevelFilterFlags;
        private uint m_uplevelNative;
        private uint m_uplevelMixed;
        private bool m_multiSelect;

        public uint DSOP_SCOPE_FLAG_FLAGS { get { return m_scopeFlags; } set { m_scopeFlags = value; } }
        public uint DSOP_FILTER_FLAGS { get { return m_filterFlags; } set { m_filterFlags = value; } }
        public uint DSOP_DOWNLEVEL_FILTER_FLAGS { get { return m_downlevelFilterFlags; } set { m_downlevelFilterFlags = value; } }
        public uint DSOP_UPLEVEL_FILTER_FLAGS_NATIVE { get { return m_uplevelNative; } set { m_uplevelNative = value; } }
        public uint DSOP_UPLEVEL_FILTER_FLAGS_MIXED { get { return m_uplevelMixed; } set { m_uplevelMixed = value; } }
        public bool MultiSelect { get { return m_multiSelect; } set { m_multiSelect = value; } }

        /// <summary>
        /// Shows the list; the objects picked, or null when cancelled.
        /// </summary>
        public CollectionOfIIdentity InvokeDialog(IntPtr owner)
        {
            // Only the user and group bits decide what is listed: the scope flags and the
            // COMPUTERS filter flag are never read, whereas the Windows object picker uses the
            // scope's provider flags to set the form of the paths it returns and lists computers
            // when that filter flag is set.
            uint uplevel = m_filterFlags | m_uplevelNative | m_uplevelMixed;
            bool users = (uplevel & (uint)MsObjectPickerType.DSOP_FILTER_FLAGS.UPLEVEL_USERS) != 0
                || (m_downlevelFilterFlags & 0x1) != 0;
            bool groups = (uplevel & GroupFlags) != 0 || (m_downlevelFilterFlags & 0x6) != 0;

            List<Location> entries = new List<Location>();
            foreach (Location location in (LocationList)new LocationManager().ReadAllEntries(ValueData.StoreInfo))
            {
                if ((users && location.Type == LocationType.User) || (groups && location.Type == LocationType.Group))
                {
                    entries.Add(location);
                }
            }
            using (ObjectPickerForm form = new ObjectPickerForm(entries, m_multiSelect))
            {
                IWin32Window ownerWindow = (owner == IntPtr.Zero) ? null : Control.FromHandle(owner);
                if (form.ShowDialog(ownerWindow) != DialogResult.OK)
                {
                    return null;
                }
                CollectionOfIIdentity picked = new CollectionOfIIdentity();
                foreach (Location location in form.Picked)
                {
                    picked.Add(new Identity(location.AccountName, location.PathName, location.Sid));
                }
                return picked;
            }
        }
    }

    /// <summary>
    /// The picker's window: the entries by account name and path, OK and Cancel.
    /// </summary>
    public class ObjectPickerForm : Form
    {
        private ListView m_list;
        private List<Location> m_entries;

        public ObjectPickerForm(List<Location> entries, bool multiSelect)
        {
            m_entries = entries;
            Text = "Select Objects";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 300);

            m_list = new ListView();
            m_list.Name = "listViewEntries";
            m_list.View = View.Details;
            m_list.FullRowSelect = true;
            m_list.MultiSelect = multiSelect;
            m_list.HideSelection = false;
            m_list.SetBounds(12, 12, 396, 240);
            m_list.Columns.Add("Name", 150);
            m_list.Columns.Add("Path", 240);
            foreach (Location entry in entries)
            {
                m_list.Items.Add(new ListViewItem(new string[] { entry.AccountName, entry.PathName }));
            }

            Button ok = new Button();
            ok.Name = "buttonOK";
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(252, 262, 75, 26);
            Button cancel = new Button();
            cancel.Name = "buttonCancel";
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(333, 262, 75, 26);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(m_list);
            Controls.Add(ok);
            Controls.Add(cancel);
        }

        /// <summary>
        /// The list of entries shown.
        /// </summary>
        public ListView Entries
        {
            get { return m_list; }
        }

        /// <summary>
        /// The entries selected in the list.
        /// </summary>
        public List<Location> Picked
        {
            get
            {
                List<Location> picked = new List<Location>();
                foreach (int index in m_list.SelectedIndices)
                {
                    picked.Add(m_entries[index]);
                }
                return picked;
            }
        }
    }
}
