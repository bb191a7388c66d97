// Stand-in for the common controls library's icon library (Obrotro.PasswordManager.Admin.CommonControls,
// outside code). The library's art is not here: every icon is a blank placeholder of the right size.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Obrotro.PasswordManager.Admin.CommonControls
{
    /// <summary>
    /// The product's icons, small (16x16) and large (32x32), as images and as icons. The flag of
    /// each call asks for the low-colour form; both forms are blank placeholders here.
    /// </summary>
    public sealed class IconLibrary
    {
        /// <summary>
        /// The icons. The application views name the application kinds both ways (Windows or
        /// ICON_APP_WINDOWS, Web or ICON_APP_WEB, Terminal or ICON_APP_MAINFRAME: a terminal
        /// emulator application): one icon each.
        /// </summary>
        public enum IconId
        {
            PasswordManager,
            Static_PasswordManager,
            DeploymentsNode,
            Deployment,
            OrganizationalUnit,
            Group,
            Apps,
            Policy,
            PM_POLICY_FOLDER,
            PM_IDENTITY_VERIFICATION_FOLDER,
            QuestionBasedAuthentication,
            Logoff,
            ICON_APP_WINDOWS,
            Windows = ICON_APP_WINDOWS,
            ICON_APP_WEB,
            Web = ICON_APP_WEB,
            ICON_APP_MAINFRAME,
            Terminal = ICON_APP_MAINFRAME,
            ICON_APP_UNKNOWN
        }

        private const int SmallSize = 16;
        private const int LargeSize = 32;
        private static readonly Dictionary<string, Image> s_images = new Dictionary<string, Image>();
        private static readonly Dictionary<string, Icon> s_icons = new Dictionary<string, Icon>();
        private static readonly object s_lock = new object();

        private IconLibrary()
        {
        }

        public static Image GetSmallImage(IconId id, bool lowColor)
        {
            return GetImage(id, lowColor, SmallSize);
        }

        public static Image GetLargeImage(IconId id, bool lowColor)
        {
            return GetImage(id, lowColor, LargeSize);
        }

        public static Icon GetSmallIcon(IconId id, bool lowColor)
        {
            return GetIcon(id, lowColor, SmallSize);
        }

        public static Icon GetLargeIcon(IconId id, bool lowColor)
        {
            return GetIcon(id, lowColor, LargeSize);
        }

        private static Image GetImage(IconId id, bool lowColor, int size)
        {
            string key = id + "/" + lowColor + "/" + size;
            lock (s_lock)
            {
                Image image;
                if (!s_images.TryGetValue(key, out image))
                {
                    image = new Bitmap(size, size);
                    s_images[key] = image;
                }
                return image;
            }
        }

        private static Icon GetIcon(IconId id, bool lowColor, int size)
        {
            string key = id + "/" + lowColor + "/" + size;
            lock (s_lock)
            {
                Icon icon;
                if (!s_icons.TryGetValue(key, out icon))
                {
                    icon = BlankIcon(size);
                    s_icons[key] = icon;
                }
                return icon;
            }
        }

        /// <summary>
        /// A transparent square icon: one 32-bit image in the icon file format.
        /// </summary>
        internal static Icon BlankIcon(int size)
        {
            int maskRow = ((size + 31) / 32) * 4;
            int imageBytes = 40 + size * size * 4 + maskRow * size;
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write((short)0);
            writer.Write((short)1);
            writer.Write((short)1);
            writer.Write((byte)size);
            writer.Write((byte)size);
            writer.Write((byte)0);
            writer.Write((byte)0);
            writer.Write((short)1);
            writer.Write((short)32);
            writer.Write(imageBytes);
            writer.Write(6 + 16);
            writer.Write(40);
            writer.Write(size);
            writer.Write(size * 2);
            writer.Write((short)1);
            writer.Write((short)32);
            writer.Write(0);
            writer.Write(size * size * 4 + maskRow * size);
            writer.Write(0);
            writer.Write(0);
            writer.Write(0);
            writer.Write(0);
            writer.Write(new byte[size * size * 4]);
            byte[] mask = new byte[maskRow * size];
            for (int i = 0; i < mask.Length; i++)
            {
                mask[i] = 0xFF;
            }
            writer.Write(mask);
            writer.Flush();
            stream.Position = 0;
            return new Icon(stream);
        }

        /// <summary>
        /// The full-colour small image of an icon.
        /// </summary>
        public static Image GetSmallImage(IconId id)
        {
            return GetSmallImage(id, false);
        }

        /// <summary>
        /// The full-colour large image of an icon.
        /// </summary>
        public static Image GetLargeImage(IconId id)
        {
            return GetLargeImage(id, false);
        }
    }
}
