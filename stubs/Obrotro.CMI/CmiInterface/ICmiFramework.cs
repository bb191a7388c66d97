// Stand-in for the console's framework interfaces (Obrotro.CMI.CmiInterface, outside code): what
// the console host offers an extension.
using System;
using System.Collections.Specialized;
using System.Windows.Forms;

namespace Obrotro.CMI.CmiInterface
{
    /// <summary>
    /// Reports discovery progress; set abort to ask the discovery to stop.
    /// </summary>
    public delegate void DiscoveryProgressCallback(int current, int total, out bool abort);

    /// <summary>
    /// Hands a discovered tree to the console. parentCmo is the node it hangs under; when null the
    /// console places the tree by the identifier of its top node.
    /// </summary>
    public delegate void DiscoveryCallback(CmoTreeNode tree, ICmo parentCmo, out bool abort);

    /// <summary>
    /// Tells the console that a discovery has finished, with the number of objects found.
    /// </summary>
    public delegate void DiscoveryCompleteCallback(int numberDiscovered, bool aborted);

    /// <summary>
    /// The console framework, version 1.
    /// </summary>
    public interface ICmiFramework
    {
    }

    /// <summary>
    /// The console framework, version 2: registration and the calls back from tasks.
    /// </summary>
    public interface ICmiFramework2 : ICmiFramework
    {
        void RegisterExtension(ICmiExtension extension);

        void UnRegisterExtension(ICmiExtension extension);

        /// <summary>
        /// The window that owns the dialogs that tasks open.
        /// </summary>
        IWin32Window DiscoveryLock { get; }

        /// <summary>
        /// Rediscovers the branch that the path (node identifiers from the top down) names.
        /// </summary>
        void DiscoverCmoTree(StringCollection path);

        /// <summary>
        /// Repaints the node of a changed object.
        /// </summary>
        void NoteCmoChanged(ICmo cmo, NotificationFlags flags);

        /// <summary>
        /// Renames the node that the path names, if its object allows it.
        /// </summary>
        void RenameNode(StringCollection path, string newName);

        /// <summary>
        /// Runs a task for the selected nodes, as if the user had chosen it.
        /// </summary>
        void ExecuteICmiTask(ICmiTask task);
    }

    /// <summary>
    /// What changed on an object. The callers spell "the object was modified" in three ways
    /// (Modified, CboModified, NotificationFlagDirty): they share one value. Common (its common
    /// attributes changed) and Delete are told apart, since a view tests for Delete alone.
    /// </summary>
    [Flags]
    public enum NotificationFlags
    {
        Modified = 1,
        CboModified = Modified,
        NotificationFlagDirty = Modified,
        Common = 2,
        Delete = 4
    }
}
