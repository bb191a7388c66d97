// Stand-in for the console's detail-column attribute (Obrotro.CMI.CmiInterface, outside code).
using System;

namespace Obrotro.CMI.CmiInterface
{
    /// <summary>
    /// Marks a property of a console object as a column of the detail list: its position, its
    /// width and the id of its header text (which the console asks the extension to localise).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class CmiDetailColumnAttribute : Attribute
    {
        private int m_order;
        private int m_width;
        private string m_localisedNameId;

        public CmiDetailColumnAttribute(int order, int width, string localisedNameId)
        {
            m_order = order;
            m_width = width;
            m_localisedNameId = localisedNameId;
        }

        public int Order
        {
            get { return m_order; }
        }

        public int Width
        {
            get { return m_width; }
        }

        public string LocalisedNameId
        {
            get { return m_localisedNameId; }
        }
    }
}
