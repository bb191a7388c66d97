using System;

using System.Runtime.InteropServices;

using Ironring.Management.MMC;

using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.WinFormsControls;
using Obrotro.PasswordManager.UI.Localisation;

namespace Obrotro.PasswordManager.UI
{
    /// <summary>
    /// Description of Password Manager CMI extension; this is shown in the 
    /// MMC snap-in UI when our extension is selected to be 'aboutable'.
    /// 
    /// Provide also the small and large icons used in the MMC.
    /// </summary>
    [Guid("EE3E30B8-253D-4223-8C2E-DF8A7F920DEE")]
    [ComVisible(true)]
    [AboutSnapin(typeof(MmcExtension))]
    public class ExtensionSnapinAbout : About
    {
        /// <summary>
        /// This type has its own registration, so the Load below works whether or not
        /// MmcExtension's static constructor has already run.
        /// </summary>
        static ExtensionSnapinAbout()
        {
            // Load string resources synchronously.
            try
            {
                LocalisedString.Register();
            }
            catch (Exception) { throw; }
        }
        /// <summary>
        /// Sets the description and the icons of the snap-in.
        /// </summary>
        public ExtensionSnapinAbout()
        {

            // Depends on the registration done in the static constructor.
            this.Description = LocalisedString.Load("PasswordManager_Global_", "Description");

            // The main image is the large icon.
            this.MainIconIco = IconLibrary.GetLargeIcon(IconLibrary.IconId.Static_PasswordManager, ObrotroColors.LowResColorMode);

            // The open and closed images are the same icon, so the node's image does not change
            // when it expands. All images use the low-resolution colour mode.
            this.SmallOpenImageIco =
                 IconLibrary.GetSmallIcon(IconLibrary.IconId.Static_PasswordManager, ObrotroColors.LowResColorMode);

            this.SmallClosedImageIco =
                 IconLibrary.GetSmallIcon(IconLibrary.IconId.Static_PasswordManager, ObrotroColors.LowResColorMode);

            this.LargeImageIco =
                 IconLibrary.GetLargeIcon(IconLibrary.IconId.Static_PasswordManager, ObrotroColors.LowResColorMode);
        }
    }
}
