using System;

namespace Obrotro.PasswordManager.UI.Forms.ProvisioningWizard
{
    /// <summary>
    /// Raised by ServiceRunningPage once a provisioning run has ended.
    /// </summary>
    public delegate void ProvisioningCompleteEventHandler(object sender, EventArgs e);

    /// <summary>
    /// The preview of a provisioning file, run on a worker thread by PreviewProvisioningPage.
    /// </summary>
    internal delegate void DelegatePreviewProvision();

    /// <summary>
    /// The provisioning run, on a worker thread started by ServiceRunningPage.
    /// </summary>
    internal delegate void DelegateRunProvision();
}
