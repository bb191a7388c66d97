// Stand-in for the WinForms controls library's colour settings (Obrotro.WinFormsControls, outside code).
using System;
using System.Windows.Forms;

namespace Obrotro.WinFormsControls
{
    /// <summary>
    /// The display's colour mode.
    /// </summary>
    public sealed class ObrotroColors
    {
        private ObrotroColors()
        {
        }

        /// <summary>
        /// True when the primary screen shows 256 colours or fewer.
        /// </summary>
        public static bool LowResColorMode
        {
            get
            {
                Screen screen = Screen.PrimaryScreen;
                return screen != null && screen.BitsPerPixel > 0 && screen.BitsPerPixel <= 8;
            }
        }
    }
}
