// Stand-in for the console's object interfaces (Obrotro.CMI.CmiInterface, outside code): the
// objects shown as tree nodes and their types.
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Obrotro.CMI.CmiInterface
{
    /// <summary>
    /// A named object of the console.
    /// </summary>
    public interface ICbo
    {
        string Name { get; }
    }

    /// <summary>
    /// An object shown as a node of the console's tree.
    /// </summary>
    public interface ICmo : ICbo
    {
        /// <summary>
        /// The object's identifier, unique in the tree ("TYPE:guid").
        /// </summary>
        string GlobalObjectIdentifier { get; }

        string LocalisedDescription { get; }

        /// <summary>
        /// The type of the object, whose tasks the console offers for it.
        /// </summary>
        ICboType CboType { get; }

        Image SmallIcon { get; }
        Image LargeIcon { get; }
        Image SmallIcon16Colors { get; }
        Image LargeIcon16Colors { get; }
        bool ShowLocalDiscoveryTask { get; }
        bool CanBeRenamed { get; }

        /// <summary>
        /// Renames the object; false refuses the new name.
        /// </summary>
        bool OnRename(string newName);

        void OnRenameRollback();
    }

    /// <summary>
    /// The type of a console object: its names and its tasks. Types are singletons, so they
    /// serialize themselves as a reference to the instance.
    /// </summary>
    public interface ICboType : ISerializable
    {
        string Name { get; }
        string LocalisedName { get; }
        bool IsCollection { get; }
        CollectionOfICmiTask Tasks { get; }
        Type Type { get; }
    }

    /// <summary>
    /// Orders sibling nodes: below zero sorts this object first.
    /// </summary>
    public interface ICmoComparable
    {
        int CompareToCmo(ICmo that);
    }
}
