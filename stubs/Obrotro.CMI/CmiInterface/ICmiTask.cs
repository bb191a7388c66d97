// Stand-in for the console's task interfaces (Obrotro.CMI.CmiInterface, outside code): the tasks
// that a node type offers.
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

namespace Obrotro.CMI.CmiInterface
{
    /// <summary>
    /// The kind of a task. The callers spell two kinds in two ways: Action and ActionTask, and
    /// Properties and PropertyTask; each pair shares one value. The other names are kinds of their
    /// own: the tasks whose kind is a view (Properties, Attributes, Navigation, Inspection,
    /// ViewTask, AllCmoTask, TaskTypeDefaultAction) build a control through CreateViewControl; the
    /// others do their work in Activate.
    /// </summary>
    public enum TaskType
    {
        Action = 1,
        ActionTask = Action,
        Dialog = 2,
        SelectionTask = 3,
        SingleCmoIndividualTask = 4,
        TaskTypeMenuItem = 5,
        Properties = 10,
        PropertyTask = Properties,
        Attributes = 11,
        Navigation = 12,
        Inspection = 13,
        ViewTask = 14,
        AllCmoTask = 15,
        TaskTypeDefaultAction = 16
    }

    /// <summary>
    /// A search that a task may be attached to.
    /// </summary>
    public interface ICannedSearch
    {
    }

    /// <summary>
    /// A task of a node type.
    /// </summary>
    public interface ICmiTask
    {
        string LocalisedName { get; }
        string LocalisedDescription { get; }
        bool MultiSelectAllowed { get; }
        Image SmallIcon { get; }
        Image LargeIcon { get; }
        bool CommonTask { get; }

        /// <summary>
        /// The order of the task in its menu, highest first.
        /// </summary>
        int TaskPriority { get; }

        string MenuLocationLocalisedName { get; }
        TaskType TaskType { get; }
        ICannedSearch SearchQuery { get; }
        object SearchOperand { get; }
        string MMCNewMenuName { get; }

        /// <summary>
        /// Builds the control that a view task shows in the content pane; null for none.
        /// </summary>
        UserControl CreateViewControl(ICmiExtension extension, CollectionOfICmo theCmos);

        ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos);
    }

    /// <summary>
    /// A task that also gets the path of the selected node and the framework when activated.
    /// </summary>
    public interface ICmiTask2 : ICmiTask
    {
        bool OpensInNewWindows { get; }

        ICmiTask Activate(object context, ICmiExtension extension, CollectionOfICmo theCmos,
            StringCollection path, ICmiFramework2 framework);
    }
}
