// Stand-in for the console's typed collections (Obrotro.CMI.CmiInterface, outside code): plain
// lists of one element type.
using System;
using System.Collections;

namespace Obrotro.CMI.CmiInterface
{
    /// <summary>
    /// An extra console object.
    /// </summary>
    public interface ICeo
    {
    }

    /// <summary>
    /// A legacy tool.
    /// </summary>
    public interface ILegacyTool
    {
    }

    /// <summary>
    /// An active-content task.
    /// </summary>
    public interface IActiveContentTask
    {
    }

    /// <summary>
    /// An alert that an extension offers.
    /// </summary>
    public interface IAlertPrototype
    {
    }

    /// <summary>
    /// The objects that a task or a view acts on.
    /// </summary>
    public class CollectionOfICmo : CollectionBase
    {
        public CollectionOfICmo()
        {
        }

        public ICmo this[int index]
        {
            get { return (ICmo)List[index]; }
            set { List[index] = value; }
        }

        public int Add(ICmo item)
        {
            return List.Add(item);
        }

        public void Insert(int index, ICmo item)
        {
            List.Insert(index, item);
        }

        public void Remove(ICmo item)
        {
            List.Remove(item);
        }

        public bool Contains(ICmo item)
        {
            return List.Contains(item);
        }

        public int IndexOf(ICmo item)
        {
            return List.IndexOf(item);
        }
    }

    /// <summary>
    /// The tasks of a node type.
    /// </summary>
    [Serializable]
    public class CollectionOfICmiTask : CollectionBase
    {
        public CollectionOfICmiTask()
        {
        }

        public ICmiTask this[int index]
        {
            get { return (ICmiTask)List[index]; }
            set { List[index] = value; }
        }

        public int Add(ICmiTask item)
        {
            return List.Add(item);
        }

        public void Insert(int index, ICmiTask item)
        {
            List.Insert(index, item);
        }

        public void Remove(ICmiTask item)
        {
            List.Remove(item);
        }

        public bool Contains(ICmiTask item)
        {
            return List.Contains(item);
        }

        public int IndexOf(ICmiTask item)
        {
            return List.IndexOf(item);
        }
    }

    /// <summary>
    /// The node types of an extension.
    /// </summary>
    public class CollectionOfICboType : CollectionBase
    {
        public CollectionOfICboType()
        {
        }

        public ICboType this[int index]
        {
            get { return (ICboType)List[index]; }
            set { List[index] = value; }
        }

        public int Add(ICboType item)
        {
            return List.Add(item);
        }

        public void Insert(int index, ICboType item)
        {
            List.Insert(index, item);
        }

        public void Remove(ICboType item)
        {
            List.Remove(item);
        }

        public bool Contains(ICboType item)
        {
            return List.Contains(item);
        }

        public int IndexOf(ICboType item)
        {
            return List.IndexOf(item);
        }
    }

    /// <summary>
    /// The pages of a wizard.
    /// </summary>
    public class CollectionOfIWizardPage : CollectionBase
    {
        public CollectionOfIWizardPage()
        {
        }

        public IWizardPage this[int index]
        {
            get { return (IWizardPage)List[index]; }
            set { List[index] = value; }
        }

        public int Add(IWizardPage item)
        {
            return List.Add(item);
        }

        public void Insert(int index, IWizardPage item)
        {
            List.Insert(index, item);
        }

        public void Remove(IWizardPage item)
        {
            List.Remove(item);
        }

        public bool Contains(IWizardPage item)
        {
            return List.Contains(item);
        }

        public int IndexOf(IWizardPage item)
        {
            return List.IndexOf(item);
        }
    }

    /// <summary>
    /// Tree nodes: the children of a node, or the trees of an extension.
    /// </summary>
    [Serializable]
    public class CollectionOfCmoTreeNode : CollectionBase
    {
        public CollectionOfCmoTreeNode()
        {
        }

        public CollectionOfCmoTreeNode(CmoTreeNode[] items)
        {
            foreach (CmoTreeNode item in items)
            {
                List.Add(item);
            }
        }

        public CmoTreeNode this[int index]
        {
            get { return (CmoTreeNode)List[index]; }
            set { List[index] = value; }
        }

        public int Add(CmoTreeNode item)
        {
            return List.Add(item);
        }

        public void Insert(int index, CmoTreeNode item)
        {
            List.Insert(index, item);
        }

        public void Remove(CmoTreeNode item)
        {
            List.Remove(item);
        }

        public bool Contains(CmoTreeNode item)
        {
            return List.Contains(item);
        }

        public int IndexOf(CmoTreeNode item)
        {
            return List.IndexOf(item);
        }
    }

    /// <summary>
    /// Extra console objects of an extension.
    /// </summary>
    public class CollectionOfICeo : CollectionBase
    {
        public CollectionOfICeo()
        {
        }

        public ICeo this[int index]
        {
            get { return (ICeo)List[index]; }
            set { List[index] = value; }
        }

        public int Add(ICeo item)
        {
            return List.Add(item);
        }

        public void Insert(int index, ICeo item)
        {
            List.Insert(index, item);
        }

        public void Remove(ICeo item)
        {
            List.Remove(item);
        }

        public bool Contains(ICeo item)
        {
            return List.Contains(item);
        }

        public int IndexOf(ICeo item)
        {
            return List.IndexOf(item);
        }
    }

    /// <summary>
    /// The canned searches of an extension.
    /// </summary>
    public class CollectionOfICannedSearch : CollectionBase
    {
        public CollectionOfICannedSearch()
        {
        }

        public ICannedSearch this[int index]
        {
            get { return (ICannedSearch)List[index]; }
            set { List[index] = value; }
        }

        public int Add(ICannedSearch item)
        {
            return List.Add(item);
        }

        public void Insert(int index, ICannedSearch item)
        {
            List.Insert(index, item);
        }

        public void Remove(ICannedSearch item)
        {
            List.Remove(item);
        }

        public bool Contains(ICannedSearch item)
        {
            return List.Contains(item);
        }

        public int IndexOf(ICannedSearch item)
        {
            return List.IndexOf(item);
        }
    }

    /// <summary>
    /// The legacy tools of an extension.
    /// </summary>
    public class CollectionOfILegacyTool : CollectionBase
    {
        public CollectionOfILegacyTool()
        {
        }

        public ILegacyTool this[int index]
        {
            get { return (ILegacyTool)List[index]; }
            set { List[index] = value; }
        }

        public int Add(ILegacyTool item)
        {
            return List.Add(item);
        }

        public void Insert(int index, ILegacyTool item)
        {
            List.Insert(index, item);
        }

        public void Remove(ILegacyTool item)
        {
            List.Remove(item);
        }

        public bool Contains(ILegacyTool item)
        {
            return List.Contains(item);
        }

        public int IndexOf(ILegacyTool item)
        {
            return List.IndexOf(item);
        }
    }

    /// <summary>
    /// The active-content tasks of an extension.
    /// </summary>
    public class CollectionOfIActiveContentTask : CollectionBase
    {
        public CollectionOfIActiveContentTask()
        {
        }

        public IActiveContentTask this[int index]
        {
            get { return (IActiveContentTask)List[index]; }
            set { List[index] = value; }
        }

        public int Add(IActiveContentTask item)
        {
            return List.Add(item);
        }

        public void Insert(int index, IActiveContentTask item)
        {
            List.Insert(index, item);
        }

        public void Remove(IActiveContentTask item)
        {
            List.Remove(item);
        }

        public bool Contains(IActiveContentTask item)
        {
            return List.Contains(item);
        }

        public int IndexOf(IActiveContentTask item)
        {
            return List.IndexOf(item);
        }
    }

    /// <summary>
    /// The alerts that an extension offers.
    /// </summary>
    public class CollectionOfIAlertPrototype : CollectionBase
    {
        public CollectionOfIAlertPrototype()
        {
        }

        public IAlertPrototype this[int index]
        {
            get { return (IAlertPrototype)List[index]; }
            set { List[index] = value; }
        }

        public int Add(IAlertPrototype item)
        {
            return List.Add(item);
        }

        public void Insert(int index, IAlertPrototype item)
        {
            List.Insert(index, item);
        }

        public void Remove(IAlertPrototype item)
        {
            List.Remove(item);
        }

        public bool Contains(IAlertPrototype item)
        {
            return List.Contains(item);
        }

        public int IndexOf(IAlertPrototype item)
        {
            return List.IndexOf(item);
        }
    }
}
