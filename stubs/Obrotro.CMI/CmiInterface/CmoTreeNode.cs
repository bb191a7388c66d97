// Stand-in for the console's tree node (Obrotro.CMI.CmiInterface, outside code): an object with
// its child nodes, as discovery hands it to the console and the extension keeps it.
using System;
using System.Collections;

namespace Obrotro.CMI.CmiInterface
{
    /// <summary>
    /// A node of a discovered tree: a console object and its children.
    /// </summary>
    [Serializable]
    public class CmoTreeNode
    {
        private ICmo m_cmo;
        private CollectionOfCmoTreeNode m_children = new CollectionOfCmoTreeNode();

        public CmoTreeNode(ICmo cmo)
        {
            m_cmo = cmo;
        }

        public ICmo Cmo
        {
            get { return m_cmo; }
        }

        public CollectionOfCmoTreeNode Children
        {
            get { return m_children; }
        }

        public void AddChild(CmoTreeNode child)
        {
            m_children.Add(child);
        }

        /// <summary>
        /// Sorts the children through their objects' ICmoComparable, by name where an object
        /// doesn't compare itself.
        /// </summary>
        public void SortChildren()
        {
            ArrayList sorted = new ArrayList(m_children);
            sorted.Sort(new NodeComparer());
            m_children.Clear();
            foreach (CmoTreeNode child in sorted)
            {
                m_children.Add(child);
            }
        }

        /// <summary>
        /// Compares two nodes by their objects.
        /// </summary>
        private class NodeComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                ICmo first = ((CmoTreeNode)x).Cmo;
                ICmo second = ((CmoTreeNode)y).Cmo;
                if (first is ICmoComparable)
                {
                    return ((ICmoComparable)first).CompareToCmo(second);
                }
                if (second is ICmoComparable)
                {
                    return -((ICmoComparable)second).CompareToCmo(first);
                }
                return string.Compare(first.Name, second.Name, StringComparison.CurrentCultureIgnoreCase);
            }
        }
    }
}
