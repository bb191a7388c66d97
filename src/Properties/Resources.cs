using System;
using System.Drawing;

namespace Obrotro.PasswordManager.UI.Properties
{
    /// <summary>
    /// The extension's own images. The art is not part of the sources, so each image is a blank
    /// 16x16 placeholder, made once.
    /// </summary>
    internal class Resources
    {
        #region Fields
        private static Bitmap m_adGroup;
        private static Bitmap m_adGroupInvalid;
        private static Bitmap m_arrowRight;
        private static Bitmap m_arrowLeft;
        private static Bitmap m_arrowUp;
        private static Bitmap m_arrowDown;
        private static readonly object m_lock = new object();
        #endregion

        private Resources()
        {
        }

        #region Images
        /// <summary>
        /// A directory group.
        /// </summary>
        internal static Bitmap ADGROUP
        {
            get { return Placeholder(ref m_adGroup); }
        }

        /// <summary>
        /// A directory group that the directory no longer holds.
        /// </summary>
        internal static Bitmap ADGROUP_INVALID
        {
            get { return Placeholder(ref m_adGroupInvalid); }
        }

        /// <summary>
        /// The Add button's arrow.
        /// </summary>
        internal static Bitmap ARROW_RIGHT
        {
            get { return Placeholder(ref m_arrowRight); }
        }

        /// <summary>
        /// The Remove button's arrow.
        /// </summary>
        internal static Bitmap ARROW_LEFT
        {
            get { return Placeholder(ref m_arrowLeft); }
        }

        /// <summary>
        /// The Move Up button's arrow.
        /// </summary>
        internal static Bitmap ARROW_UP
        {
            get { return Placeholder(ref m_arrowUp); }
        }

        /// <summary>
        /// The Move Down button's arrow.
        /// </summary>
        internal static Bitmap ARROW_DOWN
        {
            get { return Placeholder(ref m_arrowDown); }
        }

        private static Bitmap Placeholder(ref Bitmap image)
        {
            lock (m_lock)
            {
                if (image == null)
                {
                    image = new Bitmap(16, 16);
                }
                return image;
            }
        }
        #endregion
    }
}
