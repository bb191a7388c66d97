// Stand-in for the console's view interface (Obrotro.CMI.CmiInterface, outside code): a control
// that an extension shows in the console's content pane.
using System;

namespace Obrotro.CMI.CmiInterface
{
    /// <summary>
    /// Tells the console that a view's menus and verbs have changed.
    /// </summary>
    public delegate void MenuAndVerbsChangedCallback(IExtensionView view);

    /// <summary>
    /// A view in the console's content pane, with the objects and the task that it shows.
    /// </summary>
    public interface IExtensionView
    {
        ICmiExtension Extension { get; set; }
        CollectionOfICmo Cmos { get; set; }
        ICmiTask Task { get; set; }
        bool CanBeDeleted { get; set; }
        void OnDelete();
        void OnCmosModified(CollectionOfICmo changedCmos, NotificationFlags notificationFlags);
        bool CanBePrinted { get; set; }
        void OnPrint();
        bool CanBeRefreshed { get; set; }
        void OnRefresh();
        CollectionOfICmiTask ActionTasks { get; }
        void AddMenusAndVerbsChangeCallback(MenuAndVerbsChangedCallback menuChangeCallback);
    }

    /// <summary>
    /// A page of a console wizard. The pages are PageBase controls, which the wizard dialog hosts.
    /// </summary>
    public interface IWizardPage
    {
    }

    /// <summary>
    /// A page of a console property dialog.
    /// </summary>
    public interface IPropertyPage
    {
    }
}
