// Stand-in for the common UI library's utilities (Obrotro.PasswordManager.Admin.CommonUI, outside code).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.CommonControls.Helpers;

namespace Obrotro.PasswordManager.Admin.CommonUI
{
    /// <summary>
    /// Helpers of the common UI: enum texts, paths, list views, copies of objects, server checks.
    /// </summary>
    public class Utilities
    {
        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetGetConnection(string localName, StringBuilder remoteName, ref int length);

        public Utilities()
        {
        }

        #region Enums
        /// <summary>
        /// The text of an enum value: its Description attribute, else its name.
        /// </summary>
        public string GetEnumDescription(Enum value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            FieldInfo field = value.GetType().GetField(value.ToString());
            if (field != null)
            {
                object[] attributes = field.GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attributes.Length > 0)
                {
                    return ((DescriptionAttribute)attributes[0]).Description;
                }
            }
            return value.ToString();
        }
        #endregion

        #region Paths
        /// <summary>
        /// Whether the path is a UNC path: \\server\share, then anything.
        /// </summary>
        public static bool IsValidUNCPath(string path)
        {
            if (path == null || !path.StartsWith(@"\\"))
            {
                return false;
            }
            string[] parts = path.Substring(2).Split('\\');
            return parts.Length >= 2 && parts[0].Length > 0 && parts[1].Length > 0;
        }

        /// <summary>
        /// The UNC form of a path: a path on a mapped drive becomes the path on its share, one on
        /// a local drive the path on the drive's administrative share of this machine. Other
        /// paths are given back as they are.
        /// </summary>
        public static string GetUNCPath(string path)
        {
            if (path == null || IsValidUNCPath(path) || path.Length < 2 || path[1] != ':' || !char.IsLetter(path[0]))
            {
                return path;
            }
            string drive = path.Substring(0, 2);
            string rest = path.Substring(2);
            if (rest.Length > 0 && rest[0] != '\\')
            {
                rest = @"\" + rest;
            }
            try
            {
                StringBuilder remote = new StringBuilder(512);
                int length = remote.Capacity;
                if (WNetGetConnection(drive, remote, ref length) == 0)
                {
                    return remote.ToString().TrimEnd('\\') + rest;
                }
            }
            catch (DllNotFoundException)
            {
            }
            catch (EntryPointNotFoundException)
            {
            }
            return @"\\" + Environment.MachineName + @"\" + char.ToUpperInvariant(path[0]) + "$" + rest;
        }
        #endregion

        #region Controls
        /// <summary>
        /// Removes the selected rows of a list view and selects the row that took the place of
        /// the first one removed.
        /// </summary>
        public static void DoListViewRemove(ListView listView)
        {
            if (listView == null || listView.SelectedItems.Count == 0)
            {
                return;
            }
            int first = listView.SelectedItems[0].Index;
            List<ListViewItem> selected = new List<ListViewItem>();
            foreach (ListViewItem item in listView.SelectedItems)
            {
                selected.Add(item);
            }
            listView.BeginUpdate();
            foreach (ListViewItem item in selected)
            {
                listView.Items.Remove(item);
            }
            listView.EndUpdate();
            if (listView.Items.Count > 0)
            {
                ListViewItem next = listView.Items[Math.Min(first, listView.Items.Count - 1)];
                next.Selected = true;
                next.Focused = true;
            }
        }

        /// <summary>
        /// Links a label to the control it describes, for screen readers.
        /// </summary>
        public static void UpdateLabelForAccessibility(Control parent, Label label)
        {
            WindowsControlHelper.UpdateLabelForAccessibility(parent, label);
        }
        #endregion

        #region Objects
        /// <summary>
        /// A deep copy of a serializable object.
        /// </summary>
        public static object GetClone(object source)
        {
            if (source == null)
            {
                return null;
            }
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, source);
                stream.Position = 0;
                return formatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// Copies every field of the source into the target, which is of the same type.
        /// </summary>
        public static void CopyObject(object source, object target)
        {
            if (source == null || target == null)
            {
                return;
            }
            if (!source.GetType().IsInstanceOfType(target))
            {
                throw new ArgumentException("The target is not of the source's type.", "target");
            }
            for (Type type = source.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(target, field.GetValue(source));
                }
            }
        }
        #endregion

        #region Network
        /// <summary>
        /// Whether a TCP connection to the host and port can be opened (within five seconds).
        /// </summary>
        public static bool ServerExists(string host, int port)
        {
            if (string.IsNullOrEmpty(host) || port <= 0 || port > 65535)
            {
                return false;
            }
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    IAsyncResult result = client.BeginConnect(host, port, null, null);
                    if (!result.AsyncWaitHandle.WaitOne(5000))
                    {
                        return false;
                    }
                    client.EndConnect(result);
                    return client.Connected;
                }
            }
            catch (SocketException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
        #endregion

        #region Applications
        /// <summary>
        /// What a form of an application definition does for the user: a logon form logs on, a
        /// change form changes the password.
        /// </summary>
        public WindowAction ConvertFormTypeIntoWindowAction(Obrotro.PasswordManager.Admin.Entities.IPage page)
        {
            return (page.FormType == Obrotro.PasswordManager.Admin.Entities.FormTypeValues.ChangeForm) ?
                WindowAction.PasswordChange : WindowAction.Logon;
        }
        #endregion
    }
}
