// The console host stand-in's main window: the extension's tree on the left, the selected node's
// tasks in a menu, its detail list or the view of a view task on the right.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Ironring.Management.MMC;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.UI;

namespace PasswordManagerConsoleHost
{
    internal delegate void StatusHandler(string text);

    internal delegate void PlaceTreeHandler(CmoTreeNode tree, ICmo parentCmo);

    /// <summary>
    /// The main window. Each tree node's Tag is its ICmo; the path of a node is the
    /// GlobalObjectIdentifiers from the top node down to it.
    /// </summary>
    internal class MainForm : Form
    {
        #region Fields

        private ConsoleHost m_host;
        private TreeView m_tree;
        private Panel m_viewPane;
        private ToolStripMenuItem m_tasksMenu;
        private ToolStripStatusLabel m_status;
        private SplitContainer m_split;
        private TreeNode m_detailsOf;

        #endregion

        public MainForm(ConsoleHost host)
        {
            m_host = host;

            Text = "Password Manager Console";
            Size = new Size(900, 600);

            m_tree = new TreeView();
            m_tree.Dock = DockStyle.Fill;
            m_tree.HideSelection = false;
            m_tree.AfterSelect += new TreeViewEventHandler(OnAfterSelect);

            m_viewPane = new Panel();
            m_viewPane.Dock = DockStyle.Fill;
            m_viewPane.AutoScroll = true;

            m_split = new SplitContainer();
            m_split.Dock = DockStyle.Fill;
            m_split.FixedPanel = FixedPanel.Panel1;
            m_split.Panel1.Controls.Add(m_tree);
            m_split.Panel2.Controls.Add(m_viewPane);

            MenuStrip menu = new MenuStrip();
            m_tasksMenu = new ToolStripMenuItem("&Tasks");
            m_tasksMenu.Enabled = false;
            menu.Items.Add(m_tasksMenu);
            ToolStripMenuItem helpMenu = new ToolStripMenuItem("&Help");
            helpMenu.DropDownItems.Add("&About...", null, new EventHandler(OnAbout));
            menu.Items.Add(helpMenu);

            StatusStrip statusStrip = new StatusStrip();
            m_status = new ToolStripStatusLabel();
            statusStrip.Items.Add(m_status);

            Controls.Add(m_split);
            Controls.Add(statusStrip);
            Controls.Add(menu);
            MainMenuStrip = menu;
        }

        /// <summary>
        /// Shows the extension's top node and starts the discovery that fills the tree.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            m_split.SplitterDistance = 280;
            if (m_host.Extension != null && m_host.Extension.ProductLevelExtensionCmo != null)
            {
                m_tree.Nodes.Add(NewNode(m_host.Extension.ProductLevelExtensionCmo));
            }
            m_host.StartDiscovery();
        }

        /// <summary>
        /// Saves the state and unloads the extension.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            m_host.Close();
        }

        /// <summary>
        /// Runs a handler on the window's thread, unless the window is gone (a discovery may end
        /// after the window has closed).
        /// </summary>
        public void InvokeOnWindow(Delegate handler, params object[] args)
        {
            if (!IsDisposed && IsHandleCreated)
            {
                Invoke(handler, args);
            }
        }

        public void ShowStatus(string text)
        {
            if (!IsDisposed)
            {
                m_status.Text = text;
            }
        }

        #region About

        /// <summary>
        /// Shows the About of the extension: the class of its assembly marked AboutSnapin for
        /// MmcExtension gives the description and the large icon.
        /// </summary>
        private void OnAbout(object sender, EventArgs e)
        {
            foreach (Type type in typeof(MmcExtension).Assembly.GetTypes())
            {
                foreach (AboutSnapinAttribute attribute in type.GetCustomAttributes(typeof(AboutSnapinAttribute), false))
                {
                    if (attribute.SnapinType == typeof(MmcExtension))
                    {
                        ShowAbout((About)Activator.CreateInstance(type));
                        return;
                    }
                }
            }
        }

        private void ShowAbout(About about)
        {
            using (Form dialog = new Form())
            {
                dialog.Text = "About";
                dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.MinimizeBox = false;
                dialog.MaximizeBox = false;
                dialog.ClientSize = new Size(400, 140);
                PictureBox icon = new PictureBox();
                icon.Location = new Point(12, 12);
                icon.Size = new Size(32, 32);
                icon.SizeMode = PictureBoxSizeMode.Zoom;
                if (about.LargeImageIco != null)
                {
                    icon.Image = about.LargeImageIco.ToBitmap();
                }
                Label description = new Label();
                description.Location = new Point(56, 12);
                description.Size = new Size(332, 80);
                description.Text = about.Description;
                Button ok = new Button();
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.Location = new Point(313, 105);
                dialog.AcceptButton = ok;
                dialog.Controls.AddRange(new Control[] { icon, description, ok });
                dialog.ShowDialog(this);
            }
        }

        #endregion

        #region Tree

        /// <summary>
        /// Puts a discovered tree in place of the node with the same identifier, or else under its
        /// parent's node, or else under the top node; the selection is kept where it can be.
        /// </summary>
        public void PlaceTree(CmoTreeNode tree, ICmo parentCmo)
        {
            // A discovery may end after the window has closed.
            if (m_tree.IsDisposed)
            {
                return;
            }
            string selected = (m_tree.SelectedNode == null) ? null : Goid(m_tree.SelectedNode);
            TreeNode newNode = NewTreeNode(tree);
            TreeNode oldNode = FindNode(m_tree.Nodes, tree.Cmo.GlobalObjectIdentifier);
            if (oldNode != null)
            {
                TreeNodeCollection siblings = (oldNode.Parent == null) ? m_tree.Nodes : oldNode.Parent.Nodes;
                int index = oldNode.Index;
                bool expanded = oldNode.IsExpanded;
                siblings.RemoveAt(index);
                siblings.Insert(index, newNode);
                if (expanded)
                {
                    newNode.Expand();
                }
            }
            else
            {
                TreeNode parent = (parentCmo == null) ? null : FindNode(m_tree.Nodes, parentCmo.GlobalObjectIdentifier);
                if (parent == null && m_tree.Nodes.Count > 0 && m_host.Extension != null
                    && m_tree.Nodes[0].Tag == m_host.Extension.ProductLevelExtensionCmo)
                {
                    parent = m_tree.Nodes[0];
                }
                if (parent == null)
                {
                    m_tree.Nodes.Add(newNode);
                }
                else
                {
                    parent.Nodes.Add(newNode);
                    parent.Expand();
                }
            }
            TreeNode reselect = (selected == null) ? null : FindNode(m_tree.Nodes, selected);
            if (reselect != null && m_tree.SelectedNode != reselect)
            {
                m_tree.SelectedNode = reselect;
            }
            else
            {
                RefreshDetails();
            }
        }

        /// <summary>
        /// Repaints the nodes of a changed object.
        /// </summary>
        public void RepaintNodes(ICmo cmo)
        {
            foreach (TreeNode node in FindNodes(m_tree.Nodes, cmo.GlobalObjectIdentifier, new ArrayList()))
            {
                node.Text = cmo.Name;
            }
            RefreshDetails();
        }

        /// <summary>
        /// Renames the node with the given identifier, if its object allows it and takes the name.
        /// </summary>
        public void RenameNode(string goid, string newName)
        {
            TreeNode node = FindNode(m_tree.Nodes, goid);
            if (node == null)
            {
                return;
            }
            ICmo cmo = (ICmo)node.Tag;
            if (cmo.CanBeRenamed)
            {
                if (cmo.OnRename(newName))
                {
                    node.Text = cmo.Name;
                }
                else
                {
                    cmo.OnRenameRollback();
                }
            }
        }

        private static TreeNode NewNode(ICmo cmo)
        {
            TreeNode node = new TreeNode(cmo.Name);
            node.Tag = cmo;
            node.ToolTipText = cmo.LocalisedDescription;
            return node;
        }

        private static TreeNode NewTreeNode(CmoTreeNode tree)
        {
            TreeNode node = NewNode(tree.Cmo);
            foreach (CmoTreeNode child in tree.Children)
            {
                node.Nodes.Add(NewTreeNode(child));
            }
            return node;
        }

        private static string Goid(TreeNode node)
        {
            return ((ICmo)node.Tag).GlobalObjectIdentifier;
        }

        private static TreeNode FindNode(TreeNodeCollection nodes, string goid)
        {
            ArrayList found = FindNodes(nodes, goid, new ArrayList());
            return (found.Count == 0) ? null : (TreeNode)found[0];
        }

        private static ArrayList FindNodes(TreeNodeCollection nodes, string goid, ArrayList found)
        {
            foreach (TreeNode node in nodes)
            {
                if (Goid(node) == goid)
                {
                    found.Add(node);
                }
                FindNodes(node.Nodes, goid, found);
            }
            return found;
        }

        /// <summary>
        /// The identifiers from the top node down to the node.
        /// </summary>
        private static StringCollection PathOf(TreeNode node)
        {
            StringCollection path = new StringCollection();
            for (TreeNode n = node; n != null; n = n.Parent)
            {
                path.Insert(0, Goid(n));
            }
            return path;
        }

        #endregion

        #region Tasks

        /// <summary>
        /// Lists the selected node's tasks, highest priority first, and shows its detail list.
        /// </summary>
        private void OnAfterSelect(object sender, TreeViewEventArgs e)
        {
            ShowDetails(e.Node);
            m_tasksMenu.DropDownItems.Clear();
            ICmo cmo = (ICmo)e.Node.Tag;
            ArrayList tasks = new ArrayList();
            if (cmo.CboType != null && cmo.CboType.Tasks != null)
            {
                tasks.AddRange(cmo.CboType.Tasks);
            }
            tasks.Sort(new TaskPriorityComparer());
            foreach (ICmiTask task in tasks)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(task.LocalisedName);
                item.ToolTipText = task.LocalisedDescription;
                item.Tag = task;
                item.Click += new EventHandler(OnTaskClick);
                m_tasksMenu.DropDownItems.Add(item);
            }
            m_tasksMenu.Enabled = tasks.Count > 0;
        }

        private void OnTaskClick(object sender, EventArgs e)
        {
            RunTask((ICmiTask)((ToolStripMenuItem)sender).Tag);
        }

        /// <summary>
        /// Runs a task on the selected node: a view task's control goes to the right pane; any
        /// other task is activated, and the task it hands back, if any, runs next.
        /// </summary>
        public void RunTask(ICmiTask task)
        {
            TreeNode node = m_tree.SelectedNode;
            if (node == null || m_host.Extension == null)
            {
                return;
            }
            CollectionOfICmo cmos = new CollectionOfICmo();
            cmos.Add((ICmo)node.Tag);
            if (IsViewTask(task.TaskType))
            {
                ShowView(task.CreateViewControl(m_host.Extension, cmos));
                return;
            }
            ICmiTask next;
            if (task is ICmiTask2)
            {
                next = ((ICmiTask2)task).Activate(m_host, m_host.Extension, cmos, PathOf(node), m_host);
            }
            else
            {
                next = task.Activate(m_host, m_host.Extension, cmos);
            }
            if (next != null)
            {
                RunTask(next);
            }
        }

        /// <summary>
        /// The kinds of task that build a view rather than act.
        /// </summary>
        private static bool IsViewTask(TaskType type)
        {
            switch (type)
            {
                case TaskType.Properties:
                case TaskType.Attributes:
                case TaskType.Navigation:
                case TaskType.Inspection:
                case TaskType.ViewTask:
                case TaskType.AllCmoTask:
                case TaskType.TaskTypeDefaultAction:
                    return true;
                default:
                    return false;
            }
        }

        private void ShowView(Control view)
        {
            m_detailsOf = null;
            Control[] old = new Control[m_viewPane.Controls.Count];
            m_viewPane.Controls.CopyTo(old, 0);
            m_viewPane.Controls.Clear();
            foreach (Control control in old)
            {
                control.Dispose();
            }
            if (view != null)
            {
                view.Dock = DockStyle.Fill;
                m_viewPane.Controls.Add(view);
            }
        }

        /// <summary>
        /// Orders tasks by TaskPriority, highest first.
        /// </summary>
        private class TaskPriorityComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                return ((ICmiTask)y).TaskPriority.CompareTo(((ICmiTask)x).TaskPriority);
            }
        }

        #endregion

        #region Detail list

        /// <summary>
        /// Shows the detail list of the node's children in the right pane.
        /// </summary>
        private void ShowDetails(TreeNode node)
        {
            if (m_host.Extension == null)
            {
                return;
            }
            ArrayList cmos = new ArrayList();
            foreach (TreeNode child in node.Nodes)
            {
                cmos.Add(child.Tag);
            }
            ShowView(NewDetailList(m_host.Extension, cmos));
            m_detailsOf = node;
        }

        /// <summary>
        /// Shows the selected node's detail list again, when it is the one shown.
        /// </summary>
        private void RefreshDetails()
        {
            if (m_detailsOf != null && m_detailsOf == m_tree.SelectedNode)
            {
                ShowDetails(m_detailsOf);
            }
        }

        /// <summary>
        /// The detail list of objects: a row each, with the columns that the first one's properties
        /// mark (CmiDetailColumn) in their order and width, each header the text that the extension
        /// gives for its id. An object of another type fills each column with its own property of
        /// the same order.
        /// </summary>
        internal static ListView NewDetailList(ICmiExtension extension, IList cmos)
        {
            ListView list = new ListView();
            list.View = View.Details;
            list.FullRowSelect = true;
            SortedList columns = null;
            foreach (ICmo cmo in cmos)
            {
                SortedList marked = MarkedProperties(cmo);
                if (columns == null)
                {
                    columns = marked;
                    foreach (PropertyInfo property in columns.Values)
                    {
                        CmiDetailColumnAttribute column = Column(property);
                        list.Columns.Add(extension.GetLocalisedStringForID(column.LocalisedNameId), column.Width);
                    }
                }
                ListViewItem row = null;
                foreach (int order in columns.Keys)
                {
                    PropertyInfo property = (PropertyInfo)marked[order];
                    object value = (property == null) ? null : property.GetValue(cmo, null);
                    string text = (value == null) ? "" : value.ToString();
                    if (row == null)
                    {
                        row = new ListViewItem(text);
                    }
                    else
                    {
                        row.SubItems.Add(text);
                    }
                }
                if (row != null)
                {
                    list.Items.Add(row);
                }
            }
            return list;
        }

        /// <summary>
        /// The object's properties marked as detail columns, by their order.
        /// </summary>
        private static SortedList MarkedProperties(ICmo cmo)
        {
            SortedList marked = new SortedList();
            foreach (PropertyInfo property in cmo.GetType().GetProperties())
            {
                CmiDetailColumnAttribute column = Column(property);
                if (column != null)
                {
                    marked[column.Order] = property;
                }
            }
            return marked;
        }

        private static CmiDetailColumnAttribute Column(PropertyInfo property)
        {
            object[] attributes = property.GetCustomAttributes(typeof(CmiDetailColumnAttribute), true);
            return (attributes.Length == 0) ? null : (CmiDetailColumnAttribute)attributes[0];
        }

        #endregion
    }
}
