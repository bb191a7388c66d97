/*
 * Checks a license server and the license it serves for a deployment, talking to the licensing
 * library through a new LicenseValidationUtilities object on each call. Validate follows a fixed
 * sequence: host and port reachability, registering the location, checking the server itself, then
 * looking up the license file for the chosen edition and model and testing the lease period
 * against it. Failures that involve the user show a localized warning, and the answer decides the
 * returned ValidationState. The ref arguments report what was found and the permitted lease range.
 * GetCaseSensitiveServerName reuses the location step to read back the server's own spelling of
 * its name.
 */
using System;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.WinFormsControls.Forms;

namespace Obrotro.PasswordManager.UI.Forms.DeploymentWizard
{
    class LicensingUtilities
    {

        /// <summary>
        /// Maps the integer from IsValidLicenseServer; a value outside these four falls through to
        /// the generic invalid-server message.
        /// </summary>
        private enum LicenseServerValidationState
        {
            Error = -1,
            Valid = 0,
            NotFound = 1,
            InvalidVersion = 2
        }

        /// <summary>
        /// Maps the integer from IsValidLicFileAndLeasePeriod; SetLSLocation results are also
        /// compared to its Valid member, which is 0.
        /// </summary>
        private enum LeasePeriodValidationState
        {
            Error = -1,            
            Valid = 0,
            HalfValid = 1,
            Invalid = 2,
            LicNotFound = 3
        }

        public static string GetCaseSensitiveServerName(string licenseServer, string licensePort)
        {
            Licensing.LicenseValidationUtilities licenseValidationUtilities = new Licensing.LicenseValidationUtilities();
            
            // Convert.ToInt32 throws FormatException on a non-numeric port and returns 0 for null.
            int port = System.Convert.ToInt32(licensePort);
            
            int result = licenseValidationUtilities.SetLSLocation(licenseServer, port);

            // A nonzero result returns the name exactly as the caller passed it.
            if (result != (int)LeasePeriodValidationState.Valid)
            {
                return (licenseServer);
            }
            
            string caseSensitiveServerName = "";

            caseSensitiveServerName = licenseValidationUtilities.GetCaseSensitiveServerName();

            return caseSensitiveServerName;
        }

        /// <summary>
        /// The four outputs are reset first, so any return before the server check passes reports
        /// no license, server down and a 0..0 lease range. RollBackServerValues is returned when
        /// the user presses OK on a server warning; RollBackOnly is returned when a lease warning
        /// is cancelled or shown without a choice.
        /// </summary>
        public static ValidationState Validate(bool inWizard, bool inPageValidate, string licenseServer, string licensePort, LicenseEdition licenseEdition, LicenseModel licenseModel, bool EnableCCULeasePeriod, int CCULeasePeriod, int NULeasePeriod, ref bool IsValidLicenseFound, ref bool IsLicenseServerUp, ref int minLease, ref int maxLease)
        {
            Licensing.LicenseValidationUtilities licenseValidationUtilities = new Licensing.LicenseValidationUtilities();
            // validate the license server name and port
            int port = System.Convert.ToInt32(licensePort);
            string message = "";
            
            IsValidLicenseFound = false;
            IsLicenseServerUp = false;
            minLease = maxLease = 0;


            // An unreachable host and port shows the cannot-find warning; OK asks for the server
            // values to be rolled back, while Cancel keeps them and reports Success.
            if (!Utilities.ServerExists(licenseServer, port))
            {
                message = "Deployment_LicenseServerAndPort_CannotFindServer";

                if (Display.Warning(message, CtxButton.OK | CtxButton.Cancel, CtxButton.Cancel) == CtxButton.OK)
                {
                    return (ValidationState.RollBackServerValues);
                }
                else
                {
                    return (ValidationState.Success);
                }
            }


            int result = licenseValidationUtilities.SetLSLocation(licenseServer, port);
            if (result != (int)LeasePeriodValidationState.Valid)
            {
                return (ValidationState.UnknownError);
            }


            // An Error state is reported without a dialog; every other non-Valid state gets a
            // warning chosen below, with the same OK and Cancel outcomes as the reachability
            // check.
            LicenseServerValidationState licenseServerState = (LicenseServerValidationState)licenseValidationUtilities.IsValidLicenseServer();
            if (licenseServerState == LicenseServerValidationState.Error)
            {
                return (ValidationState.UnknownError);
            }
            else if (licenseServerState != LicenseServerValidationState.Valid)
            {
                if (licenseServerState == LicenseServerValidationState.NotFound)
                {
                    message = "Deployment_LicenseServerAndPort_CannotFindServer";
                }
                else if (licenseServerState == LicenseServerValidationState.InvalidVersion)
                {
                    message = "Deployment_LicenseServerAndPort_InvalidVersionLicenseServer";
                }
                else
                {
                    message = "Deployment_LicenseServerAndPort_InvalidLicenseServer";
                }

                if (Display.Warning(message, CtxButton.OK | CtxButton.Cancel, CtxButton.Cancel) == CtxButton.OK)
                {
                    return (ValidationState.RollBackServerValues);
                }
                else
                {
                    return (ValidationState.Success);
                }
            }
            else
            {
                IsLicenseServerUp = true;

                int licLeasePeriod = 0;
                // Concurrent_User checks the concurrent lease value; every other model checks
                // NULeasePeriod.
                if (licenseModel == LicenseModel.Concurrent_User)
                {
                    licLeasePeriod = CCULeasePeriod;
                }
                else
                {
                    licLeasePeriod = NULeasePeriod;
                }

                IntPtr pMinLease = new IntPtr(0);
                IntPtr pMaxLease = new IntPtr(0);
                int model = (int)(licenseModel);

                #region paramter setting
                // The edition selects the family and product codes: Enterprise_not_applicable
                // gives CPM/ENT, Platinum gives MPS/PLT, and any other edition gives CPM/ADV.
                string product = null;
                string family = "CPM";
                if (licenseEdition == LicenseEdition.Enterprise_not_applicable)
                {
                    product = "ENT";
                }
                else if (licenseEdition == LicenseEdition.Platinum)
                {
                    product = "PLT";
                    family = "MPS";
                }
                else
                {
                    product = "ADV";
                }
                #endregion
                LeasePeriodValidationState leasePeriodState = (LeasePeriodValidationState)licenseValidationUtilities.IsValidLicFileAndLeasePeriod(family, product, model, EnableCCULeasePeriod, licLeasePeriod, ref pMinLease, ref pMaxLease);

                //if the enterprise license can't be found, fall back to the advanced license.
                if ((leasePeriodState == LeasePeriodValidationState.LicNotFound) && (licenseEdition == LicenseEdition.Enterprise_not_applicable))
                {
                    // The retry uses family MPM with product ADV and overwrites both the state and
                    // the lease range out-values.
                    leasePeriodState = (LeasePeriodValidationState)licenseValidationUtilities.IsValidLicFileAndLeasePeriod("MPM", "ADV", model, EnableCCULeasePeriod, licLeasePeriod, ref pMinLease, ref pMaxLease);
                }

                // The range is copied out before the state is examined, so callers receive it even
                // when an error state is returned.
                minLease = pMinLease.ToInt32();
                maxLease = pMaxLease.ToInt32();
                if (leasePeriodState == LeasePeriodValidationState.Error)
                {
                    return (ValidationState.UnknownError);
                }
                else if (leasePeriodState == LeasePeriodValidationState.LicNotFound)
                {
                    return (ValidationState.LicenseNotFound);
                }
                else
                { 
                    // we found some types of valid license
                    IsValidLicenseFound = true;
                    LeaseTimePeriod timePeriod, maxTimePeriod;
                    
                    // Both HalfValid and Invalid land here; the min and max leases are formatted
                    // as LeaseTimePeriod text to fill the warning message.
                    if (leasePeriodState != LeasePeriodValidationState.Valid)
                    {
                        timePeriod = new LeaseTimePeriod((int)minLease);
                        maxTimePeriod = new LeaseTimePeriod((int)maxLease);

                        // True whenever either flag is set. In that case the user may keep the
                        // entered period (OK returns Success) or cancel to roll it back.
                        if (inWizard || (inPageValidate && !inWizard))
                        {
                            message = "";
                            if (leasePeriodState == LeasePeriodValidationState.HalfValid)
                            {
                                message = "Deployment_LicenseLeasePeriod_PartialInvalid";
                            }
                            else
                            {
                                message = "Deployment_LicenseLeasePeriod_Invalid";
                            }

                            if (Display.Warning(message, CtxButton.OK | CtxButton.Cancel, CtxButton.Cancel, timePeriod.ToString().Trim(), maxTimePeriod.ToString().Trim()) == CtxButton.Cancel)
                            {
                                return (ValidationState.RollBackOnly);
                            }
                            else
                            {
                                return (ValidationState.Success);
                            }
                        }
                        else
                        {
                            // With neither flag set, the user gets only a Close dialog and the
                            // lease values are rolled back.
                            Display.Warning("Deployment_LicenseLeasePeriod_Invalid_NoQuestion", CtxButton.Close, CtxButton.Close, timePeriod.ToString().Trim(), maxTimePeriod.ToString().Trim());
                            
                            return (ValidationState.RollBackOnly);
                        }
                    }
                    else
                    {
                        return (ValidationState.Success);
                    }
                }//else "we found some types of valid license"
             }//else
        }//method Validate()

    }//Class LicensingUtilities
}
