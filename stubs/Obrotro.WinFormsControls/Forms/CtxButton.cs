// Stand-in for the WinForms controls library's message-box buttons (outside code).
using System;

namespace Obrotro.WinFormsControls.Forms
{
    /// <summary>
    /// The buttons of a message box, combined with | to choose several; a box answers with the one
    /// that was pressed. Callers spell some buttons in two ways: the spellings share one value.
    /// </summary>
    [Flags]
    public enum CtxButton
    {
        OK = 1,
        Ok = OK,
        Cancel = 2,
        Yes = 4,
        YES = Yes,
        No = 8,
        YesNo = Yes | No,
        Close = 16,
        IgnoreAndContinue = 32
    }
}
