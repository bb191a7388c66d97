// Stand-in for the console library's editor enums (Obrotro.CMI.CmiInterface, outside code): the
// navigation that a wizard or property dialog reports to its pages, its buttons and its sizes.
// The callers name these types in Obrotro.CMI.CmiInterface (some fully qualified), so they stand
// in that namespace; they live beside the dialogs that use them.
using System;

namespace Obrotro.CMI.CmiInterface
{
    /// <summary>
    /// How the user leaves or reaches a page. The callers spell one navigation in several ways;
    /// the spellings of one navigation share its value.
    /// </summary>
    public enum EditorNavigation
    {
        /// <summary>The wizard's Next button.</summary>
        Next = 0,
        next = Next,
        WizardNext = Next,
        // ADAdministrationControl is validated "forward" by the copy dialog: the wizard's Next.
        Forward = Next,

        /// <summary>The wizard's Back button.</summary>
        Back = 1,
        Previous = Back,

        /// <summary>The wizard's Finish button: every page is validated with it.</summary>
        Finish = 2,
        finish = Finish,
        FinishWizard = Finish,

        /// <summary>
        /// The property dialog's OK button. The pages that pick a value to pass their own gate
        /// outside the wizard (Okay, Accept, finishAndValidate, CloseDoNotCancel) mean the same
        /// committing close; SecondaryDataProtectionPage checks the whole deployment on Close,
        /// which its sibling pages do on OK: the close that keeps the changes.
        /// </summary>
        OK = 3,
        Ok = OK,
        Okay = OK,
        Accept = OK,
        finishAndValidate = OK,
        CloseDoNotCancel = OK,
        Close = OK,

        /// <summary>The property dialog's Apply button and the wizard's commit after Finish.</summary>
        Apply = 4,

        /// <summary>
        /// Cancel. The policy pages leave the data untouched on Exit, CloseCancel or cancel, and
        /// PasswordHistoryExpiryPage starts from FinishCancel before it picks its value: all are
        /// the cancelling close.
        /// </summary>
        Cancel = 5,
        cancel = Cancel,
        CANCEL = Cancel,
        CloseCancel = Cancel,
        Exit = Cancel,
        FinishCancel = Cancel,

        /// <summary>The first page that a property dialog shows when it opens.</summary>
        initial = 6,

        /// <summary>A page chosen in the property dialog's page tree.</summary>
        Gotro = 7,

        /// <summary>A restore-defaults navigation; the dialogs here never send it.</summary>
        Defaults = 8,

        /// <summary>A filter navigation; the dialogs here never send it.</summary>
        Filter = 9,

        /// <summary>A return from a preview page; the dialogs here never send it.</summary>
        FromPreview = 10
    }

    /// <summary>
    /// The buttons of a wizard (and the property dialog's OK, Apply and Cancel), which a page may
    /// enable or disable through its host dialog.
    /// </summary>
    public enum EditorButton
    {
        Back = 0,
        Next = 1,
        next = Next,
        Finish = 2,
        Finished = Finish,
        Cancel = 3,
        OK = 4,
        Apply = 5
    }

    /// <summary>
    /// The size that a dialog or a page asks for.
    /// </summary>
    public enum EditorSize
    {
        Small = 0,
        Normal = 1,
        // KeyRecoveryPage asks for the "Retail" size: the plain one.
        Retail = Normal,
        Medium = 2,
        Wide = 3,
        Large = 4,
        large = Large,
        ShellPage = 5,
        Full = 6
    }
}
