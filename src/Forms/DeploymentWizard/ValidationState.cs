namespace Obrotro.PasswordManager.UI.Forms.DeploymentWizard
{
	/// <summary>
	/// The outcome of LicensingUtilities.Validate, read by LicensingControl and AllocateLicensePage.
	/// </summary>
	internal enum ValidationState
	{
		/// <summary>The licence settings are accepted and can be stored.</summary>
		Success,
		/// <summary>
		/// LicensingControl stores the settings on ValidSave, the result that Validate reports as
		/// Success: both names are the same result.
		/// </summary>
		ValidSave = Success,
		/// <summary>The licence library failed; nothing is stored.</summary>
		UnknownError,
		/// <summary>The server answers but holds no licence for the edition.</summary>
		LicenseNotFound,
		/// <summary>The administrator chose to enter another licence server.</summary>
		RollBackServerValues,
		/// <summary>The administrator chose to change the lease period.</summary>
		RollBackOnly
	}
}
