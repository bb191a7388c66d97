/*
 * Base class for this tool's tree nodes. It holds the name, description and GUID fields that
 * subclasses fill, orders nodes by a per-type priority and then by name, and gates renaming.
 * CanBeRenamed is false except while RenameCmo's call to framework.RenameNode is running, so
 * renames go through RenameCmo, and OnRename then stores the new name.
 */
using System;
using System.Collections.Specialized;

using Obrotro.CDF;

using Obrotro.CMI;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib;
using Obrotro.CMI.CmiLib.Types;

using Obrotro.PasswordManager.UI.Helpers;

namespace Obrotro.PasswordManager.UI.CmoTypes
{
    [Serializable]
    internal abstract class MpmCmoBase : CmoBase, ICmoComparable
    {
        #region Fields

        protected string m_name;
        protected string m_description;
        protected string m_uid;
        /// <summary>
        /// Backing flag for CanBeRenamed; it is true only inside RenameCmo.
        /// </summary>
        private bool canBeRenamed = false;

        #endregion

        #region Public Constructors

        internal MpmCmoBase(ICboType cmoType) : base(cmoType)
        {
        }

        #endregion

        #region Members

        #region Implementation of ICmoDifferentiator
        /// <summary>
        /// Types that don't override this share priority 0 and sort after any type with a positive
        /// priority.
        /// </summary>
        internal virtual int TreeNodeSortPriority { get { return 0; } }

        #endregion

        #region Implementation of ICmoComparable

        public int CompareToCmo(ICmo that)
        {
            // Objects not derived from this class compare as -1 on every call.
            if (that is MpmCmoBase == false)
                return -1; // not comparable

            int Us = this.TreeNodeSortPriority;
            int Them = (that as MpmCmoBase).TreeNodeSortPriority;

            // Example: a group at 380 against the folder at 300 gives Them < Us, so the result is
            // -1 and the group comes first. At equal priority the names are compared
            // case-insensitively in the current culture.
            if (Them == Us)
            {
                //Sort by name;
                return string.Compare(this.Name, (that as ICbo).Name, StringComparison.CurrentCultureIgnoreCase); ;
            }
            else
            {
                //Sort by numeric priority
                if (Them < Us) return -1;

                return 1;
            }
        }
        #endregion


        #region Implementation of ICbo



        public override bool CanBeRenamed
        {
            get
            {
                return canBeRenamed;
            }
        }

        public void RenameCmo(StringCollection path, ICmiFramework2 framework, string newName)
        {
            // The flag is raised only for the duration of RenameNode, during which CanBeRenamed
            // reports true.
            this.canBeRenamed = true;
            framework.RenameNode(path, newName);
            this.canBeRenamed = false;
        }

        public override bool OnRename(string newName)
        {
            // Only the name field changes; the GUID, and therefore GlobalObjectIdentifier, stays
            // the same.
            m_name = newName;
            return true;
        }

        public override void OnRenameRollback()
        {
            base.OnRenameRollback();
        }

        #endregion

        #endregion
    }
}
