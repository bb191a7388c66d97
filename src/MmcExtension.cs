using System;
using System.Windows.Forms;

using System.Runtime.InteropServices;

using Ironring.Management.MMC;

using Obrotro.PasswordManager.Admin.Utilities;

using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;

using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.UI.Localisation;

namespace Obrotro.PasswordManager.UI
{
    /// <summary>
    /// Implementation of the IExtension interface that is compatible with the ExtensionBase class
    /// defined in Ironring.Management.MMC.dll. This specialized class is required by CMI to limit
    /// extensions to CMOs loading into the same namespace. 
    /// </summary>
    [Guid("E93B8960-45DB-4418-84CA-B4364FB9676A")]
    [ComVisible(true)]
    [SnapinImport("{4F5F7E64-778B-4a73-8805-4C52B7801BC7}", "Namespace")]
    [SnapinInAttribute("Password Manager Console", "Obrotro Systems, Inc", false, "4.6")]
    [ProgId("Obrotro.ctx_cmi.PasswordManagerExtension")]
    public class MmcExtension : ExtensionBase, IDisposable
    {
        /// <summary>
        /// The CMI extension, created when the extension is first initialised.
        /// </summary>
        private CmiExtension m_cmiExtension;

        /// <summary>
        /// Static constructor, so the strings are registered once, before any instance exists. An
        /// exception thrown here propagates as a TypeInitializationException, and the type cannot
        /// be used afterwards.
        /// </summary>
        static MmcExtension()
        {

            // Load string resources synchronously.
            try
            {
                LocalisedString.Register();
            }
            catch (Exception) { throw; }

        }
        /// <summary>
        /// This is the class that is instantiated when our extension is loaded.
        /// It sets up the help file names of the extension.
        /// </summary>
        public MmcExtension()
        {
            // The help file names come from static members of CmiExtension, so they are set even
            // before InitialiseExtension creates the CMI extension.
            HelpFileName = CmiExtension.HelpFileName;
            LinkedHelpFileNames = CmiExtension.LinkedHelpFileNames;
        }

        /// <summary>
        /// Checks the CLR version, configures logging and creates the CMI extension.
        /// </summary>
        /// <param name="cmiObject">The cmi object.</param>
        protected override void InitialiseExtension(object cmiObject)
        {
            // check the version of the CLR
            // * admin console is written against CLR 4.0; running on other ver. is forbidden
            Version expectedCLRVersion = new Version(4, 0);
            Version actualCLRVersion = Environment.Version;
            // Only major and minor are compared, so build and revision are ignored. Runtime
            // 4.0.30319 passes and 2.0.50727 fails.
            if ((actualCLRVersion.Major != expectedCLRVersion.Major)
                || (actualCLRVersion.Minor != expectedCLRVersion.Minor))
            {
                string actualCLRString = string.Format("{0}.{1}", actualCLRVersion.Major, actualCLRVersion.Minor);
                string expectedCLRString = string.Format("{0}.{1}", expectedCLRVersion.Major, expectedCLRVersion.Minor);

                // The user sees the error before the throw aborts initialisation. m_cmiExtension
                // stays null, so Dispose does nothing.
                Display.Error("UnsupportedCLRVersion", expectedCLRString, actualCLRString);
                throw new ApplicationException(
                    "This version of the CLR is not supported by the Password Manager Console.");
            }

            // Later calls reuse the first CmiExtension and skip logging setup. While it is still
            // null, each call sets up logging again.
            if (m_cmiExtension == null)
            {
                // Configure the log trace for the MMC extensions at;
                //  CDF (Central Diagnosis facility) and Event log.
                EnhancedLogAdapterCollection logAdapters = new EnhancedLogAdapterCollection();

                IEnhancedLogAdapter cdfLogAdapter = new CDFLogAdapter(typeof(CMIExtensionTraceModule));
                // The CDF trace uses a fixed LCID, not the user's culture.
                cdfLogAdapter.LCID = 1033;
                logAdapters.Add(cdfLogAdapter);

                // Event log clients
                IEnhancedLogAdapter eventLogAdapter = new EventLogAdapter(
                    "Application",
                    ".",
                    "Obrotro Password Manager Console");

                // Debug and Information entries also go to the Application event log.
                eventLogAdapter.SeverityFilter =
                    SeverityFilter.Error | SeverityFilter.Warning | SeverityFilter.Debug | SeverityFilter.Information;
                logAdapters.Add(eventLogAdapter);

                // initialise the log
                Log.Initialize(logAdapters);

                // Cast the CMI framework object sent as parameter of our extension to
                // the interface.
                Obrotro.CMI.CmiInterface.ICmiFramework2 framework = cmiObject as Obrotro.CMI.CmiInterface.ICmiFramework2;
                // If cmiObject is not an ICmiFramework2, no extension is created and the next call
                // goes through this block again.
                if (null != framework)
                {
                    // Create/initialise CMI trees 
                    m_cmiExtension = new CmiExtension(framework);
                }
            }
        } // InitialiseExtension

        #region IDisposable Members

        /// <summary>
        /// Unloads the CMI extension.
        /// </summary>
        public void Dispose()
        {
            // Does nothing when initialisation never created the extension, for example on an
            // unsupported runtime.
            if (m_cmiExtension != null)
            {
                m_cmiExtension.Unload();
            }
        }
        #endregion IDisposable Members
    }


}
