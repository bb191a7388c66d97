using System;

namespace Obrotro.PasswordManager.UI.Forms.DataTransportationWizard
{
	/// <summary>
	/// Runs an export on a thread-pool thread (BeginInvoke).
	/// </summary>
	internal delegate void DelegateRunExport();

	/// <summary>
	/// Runs an import on a thread-pool thread (BeginInvoke).
	/// </summary>
	internal delegate void DelegateRunImport();

	/// <summary>
	/// Raised on the UI thread once an export has listed its summary.
	/// </summary>
	internal delegate void ExportCompleteEventHandler(object sender, EventArgs e);

	/// <summary>
	/// Raised on the UI thread once an import has listed its summary.
	/// </summary>
	internal delegate void ImportCompleteEventHandler(object sender, EventArgs e);
}
