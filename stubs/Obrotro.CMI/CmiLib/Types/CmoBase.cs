// Stand-in for the console library's base of console objects (Obrotro.CMI.CmiLib.Types, outside code).
using System;
using System.Drawing;
using Obrotro.CMI.CmiInterface;

namespace Obrotro.CMI.CmiLib.Types
{
    /// <summary>
    /// Base of the objects shown as tree nodes: holds the object's type; a derived object names
    /// and identifies itself, and may give icons and allow renaming.
    /// </summary>
    [Serializable]
    public abstract class CmoBase : ICmo
    {
        private ICboType m_cboType;

        protected CmoBase(ICboType cboType)
        {
            m_cboType = cboType;
        }

        public abstract string Name { get; }

        public abstract string LocalisedDescription { get; }

        public abstract string GlobalObjectIdentifier { get; }

        public ICboType CboType
        {
            get { return m_cboType; }
        }

        /// <summary>
        /// No icon unless the object gives one.
        /// </summary>
        public virtual Image SmallIcon
        {
            get { return null; }
        }

        public virtual Image LargeIcon
        {
            get { return null; }
        }

        public virtual Image SmallIcon16Colors
        {
            get { return null; }
        }

        public virtual Image LargeIcon16Colors
        {
            get { return null; }
        }

        /// <summary>
        /// Whether the console offers to rediscover the node's branch.
        /// </summary>
        public virtual bool ShowLocalDiscoveryTask
        {
            get { return false; }
        }

        /// <summary>
        /// An object can't be renamed unless it allows it.
        /// </summary>
        public virtual bool CanBeRenamed
        {
            get { return false; }
        }

        /// <summary>
        /// Refuses the new name unless the object takes it.
        /// </summary>
        public virtual bool OnRename(string newName)
        {
            return false;
        }

        /// <summary>
        /// Called when a rename is given up; the base keeps nothing to roll back.
        /// </summary>
        public virtual void OnRenameRollback()
        {
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
