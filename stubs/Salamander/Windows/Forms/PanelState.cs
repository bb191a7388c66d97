// Stand-in for the Salamander collapsible-panel library's panel state (Salamander.Windows.Forms,
// outside code).
using System;

namespace Salamander.Windows.Forms
{
    /// <summary>
    /// Whether a collapsible panel shows its content. The callers write an open panel both as
    /// Expanded and as Open: one state.
    /// </summary>
    public enum PanelState
    {
        Expanded = 0,
        Open = Expanded,
        Collapsed = 1
    }
}
