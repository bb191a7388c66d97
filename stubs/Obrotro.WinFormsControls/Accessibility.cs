// Stand-in for the WinForms controls library's accessibility helper (Obrotro.WinFormsControls,
// outside code).
using System;
using System.Runtime.InteropServices;

namespace Obrotro.WinFormsControls
{
    /// <summary>
    /// Tells whether a screen reader runs.
    /// </summary>
    public sealed class Accessibility
    {
        private const int SPI_GETSCREENREADER = 0x0046;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool SystemParametersInfo(int action, int param, ref bool result, int winIni);

        private Accessibility()
        {
        }

        /// <summary>
        /// True when the system reports a running screen reader; false where it cannot be asked.
        /// </summary>
        public static bool IsScreenReaderOn
        {
            get
            {
                bool on = false;
                try
                {
                    if (!SystemParametersInfo(SPI_GETSCREENREADER, 0, ref on, 0))
                    {
                        return false;
                    }
                }
                catch (DllNotFoundException)
                {
                    return false;
                }
                catch (EntryPointNotFoundException)
                {
                    return false;
                }
                return on;
            }
        }
    }
}
