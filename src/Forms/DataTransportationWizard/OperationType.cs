namespace Obrotro.PasswordManager.UI.Forms.DataTransportationWizard
{
	/// <summary>
	/// Whether a DataContainer carries the choices of an export or of an import.
	/// </summary>
	internal enum OperationType
	{
		None,
		ImportAdminData,
		ExportAdminData
	}
}
