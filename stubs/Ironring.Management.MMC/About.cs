// Stand-in for the console snap-in library's About entry (Ironring.Management.MMC, outside code).
using System;
using System.Drawing;

namespace Ironring.Management.MMC
{
    /// <summary>
    /// The About entry of a snap-in: its description and icons, which the console shows.
    /// </summary>
    public class About
    {
        private string m_description;
        private Icon m_mainIconIco;
        private Icon m_smallOpenImageIco;
        private Icon m_smallClosedImageIco;
        private Icon m_largeImageIco;

        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        public Icon MainIconIco
        {
            get { return m_mainIconIco; }
            set { m_mainIconIco = value; }
        }

        public Icon SmallOpenImageIco
        {
            get { return m_smallOpenImageIco; }
            set { m_smallOpenImageIco = value; }
        }

        public Icon SmallClosedImageIco
        {
            get { return m_smallClosedImageIco; }
            set { m_smallClosedImageIco = value; }
        }

        public Icon LargeImageIco
        {
            get { return m_largeImageIco; }
            set { m_largeImageIco = value; }
        }
    }
}
