// Stand-in for the WinForms controls library's activity bar (Obrotro.WinFormsControls.Forms,
// outside code): shows that work is going on, then that it is complete.
using System;
using System.Windows.Forms;

namespace Obrotro.WinFormsControls.Forms
{
    /// <summary>
    /// A progress bar that moves while work runs (Start) and stands full when it is done (Complete).
    /// </summary>
    public class ActivityBar : ProgressBar
    {
        public ActivityBar()
        {
            Minimum = 0;
            Maximum = 100;
            Style = ProgressBarStyle.Blocks;
        }

        /// <summary>
        /// Shows that work is going on.
        /// </summary>
        public void Start()
        {
            Value = Minimum;
            Style = ProgressBarStyle.Marquee;
        }

        /// <summary>
        /// Shows that the work is complete.
        /// </summary>
        public void Complete()
        {
            Style = ProgressBarStyle.Blocks;
            Value = Maximum;
        }
    }
}
