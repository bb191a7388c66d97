/*
 * Static helpers for the console's forms: list-view and collection utilities, unique naming
 * against cached objects, a scan of page definitions for a field function, a per-character code
 * page check, and checks and lookups for the location a deployment is tied to. The location
 * helpers share one pattern: read through a manager with ValueData.StoreInfo, show the first
 * validation issue or a named error via Display.Error, refocus the text box and return false. No
 * state is kept between calls; the accessibility helpers only forward to the common UI library.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Text;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.SyncPointClient.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.Admin.Utilities.Validations;
using Obrotro.PasswordManager.UI.DataObject;

namespace Obrotro.PasswordManager.UI.Helpers
{
	/// <summary>
	/// Summary description for Utility.
	/// </summary>
	internal class Utility
	{
		public static void UpdateLabelForAccessibility(Control parentControl, Label originalLabel)
		{
			Admin.CommonUI.Utilities.UpdateLabelForAccessibility(parentControl, originalLabel);
		}

		/// <summary>
		/// Copies every element into a new collection and drops the last one, leaving the input
		/// untouched; an empty path makes RemoveAt(-1) throw, so callers must pass at least one
		/// element.
		/// </summary>
		public static StringCollection GetParentPath(StringCollection path)
		{
			string[] temp = new string[path.Count];
			path.CopyTo(temp,0);
			StringCollection result = new StringCollection();
			result.AddRange(temp);
			result.RemoveAt(path.Count-1);
			return result;
		}
  
		/// <summary>
		/// Appends " (n)" with n counting from 1 until the result is not among the cached objects
		/// of that type; for example, with "Web" and "Web (1)" cached it returns "Web (2)". The
		/// bare original name is never returned, even when it is free.
		/// </summary>
		public static string CreateUniqueName(string originalName, Obrotro.CMI.CmiInterface.ICmiExtension extension, CmoTypeEnum cmoType)
		{
			int iTemp = 0;
			string szTarget = null;
			// The cast requires the extension to be a CmiExtension; the later Contains check
			// against cached names is exact and case-sensitive.
			ArrayList cachedObjects = ((CmiExtension)extension).GetAllCachedObjcts(cmoType);
			StringCollection cachedNames = new StringCollection() ;
			foreach (ICmo cmo in cachedObjects) 
			{
				cachedNames.Add(cmo.Name);
			}
			do
			{
				iTemp ++ ;
				StringBuilder sb	= new StringBuilder(originalName);
				szTarget	= sb.Append(" (").Append(iTemp).Append(")").ToString();
			}
			while( cachedNames.Contains( szTarget ) );
			return szTarget;
		}

		/// <summary>
		/// Returns true only when something is selected, the selection is one contiguous block, and
		/// that block can still move one step in the requested direction.
		/// </summary>
		public static bool VerifyListViewSelectedIndex(ListView listView, Direction direction)
		{
			ListView.SelectedIndexCollection selIndices = listView.SelectedIndices; 
			int iCount = selIndices.Count;
			if (iCount == 0)
			{
				return false;
			}

			int selIndex0 = selIndices[0];
			int selIndex1 = selIndices[iCount-1];

			// If the span from first to last index is wider than the count allows, the selection
			// has gaps; for example, with indices 1 and 3 selected, 3-1=2 > 1, so it returns
			// false.
			if (selIndex1 - selIndex0 > iCount-1)
			{
				return false;
			}

			// The selected item(s) can't be moved up
			if (direction == Direction.Up && selIndex0 == 0)
			{
				return false;
			}

			// The selected item(s) can't be moved down
			if (direction == Direction.Down && selIndex1 == listView.Items.Count-1)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns true as soon as any field, control id or send-key entry on any page carries the
		/// given function. A null or empty page list gives false, and pages that are not web, host
		/// or Windows pages are ignored.
		/// </summary>
		public static bool IsFieldAvailable(IPageList pageList, FieldFunctionValues fieldFunction)
		{
			if(pageList != null && pageList.Count > 0)
			{
				foreach(IPage page in pageList)
				{
					if(page is IWebPage)
					{
						IWebPage webPage = page as IWebPage;
						if(webPage.IsJavaPage) // Java WebPage
						{
							foreach(IJWebField field in webPage.JFields)
							{
								if(field.Function == fieldFunction)
								{
									return true;
								}
							}
						}
						else // ActiveX Web Page
						{
							foreach(IWebField field in webPage.Fields)
							{
								if(field.Function == fieldFunction)
								{
									return true;
								}
							}
						}
					}
					else if(page is IHostPage)
					{
						IHostPage hostPage = page as IHostPage;
						foreach(IHostField field in hostPage.Fields)
						{
							if(field.Function == fieldFunction)
							{
								return true;
							}
						}
					}
					else if(page is IWinPage)
					{
						IWinPage winPage = page as IWinPage;
						if(winPage.IsJavaPage)
						{
							// Windows pages keep separate change-form and logon-form lists; the
							// page's FormType chooses which one is searched.
							IJControlIdList controlList = ((IPage)winPage).FormType == FormTypeValues.ChangeForm ? winPage.JChangeControlIds : winPage.JLogonControlIds;
							if(controlList != null)
							{
								foreach(IJControlId control in controlList)
								{
									if(control.Function == fieldFunction)
									{
										return true;
									}
								}
							}
						}
						else if(winPage.TransferMethod == TransferMethodValues.ActiveX)
						{
							IControlIdList controlList = ((IPage)winPage).FormType == FormTypeValues.ChangeForm ? winPage.ChangeControlIds : winPage.LogonControlIds;
							if(controlList != null)
							{
								foreach(IControlId control in controlList)
								{
									if(control.Function == fieldFunction)
									{
										return true;
									}
								}
							}
						}
						else
						{
							// Pages that are neither Java nor ActiveX store key sequences as
							// strings, so each one is mapped to a field function through
							// SendKeys.GetFieldFunction before comparing.
							string[] sendKeys = ((IPage)winPage).FormType == FormTypeValues.ChangeForm ? winPage.ChangeSendKeys : winPage.LogonSendKeys;
							if(sendKeys != null)
							{
								foreach(string key in sendKeys)
								{
									FieldFunctionValues function = Obrotro.PasswordManager.Admin.Entities.SendKeys.GetFieldFunction(key);
									if(function == fieldFunction)
									{
										return true;
									}
								}
							}
						}
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Encodes each character on its own from UTF-16 into the current UI culture's ANSI code
		/// page and sorts problem characters into two outputs, each character at most once. Errors
		/// are multi-byte results, control codes and, unless bWarnOnNotEqual is set, characters
		/// that do not round-trip. Warnings are high-bit bytes and, when bWarnOnNotEqual is set,
		/// the characters that do not round-trip.
		/// </summary>
		public static void ValidateStringForActiveCodePage(string stringToValidate, out string warnChars, out string errChars, bool bWarnOnNotEqual)
		{
			int iOriginalCP = System.Globalization.CultureInfo.CurrentUICulture.TextInfo.ANSICodePage;
			Encoding enOrig = System.Text.Encoding.Unicode;
			Encoding enTrans = System.Text.Encoding.GetEncoding(iOriginalCP);

			// convert from unicode to current code page...
			byte[] origBytes, transBytes;
			string current = "";
			Hashtable warns	= new Hashtable(stringToValidate.Length);
			Hashtable errs	= new Hashtable(stringToValidate.Length);
				
			for(int i = 0; i < stringToValidate.Length; i++)
			{
				current = stringToValidate.Substring(i, 1);
				origBytes = enOrig.GetBytes(current);
				transBytes = Encoding.Convert(enOrig, enTrans, origBytes);

				// are we in DBCS territory on this code page?
				if(transBytes.Length > 1)
				{
					// More than one byte for a single character means a double-byte character on
					// this code page, which is always an error.
					char dbChar = current[0];
					if(!errs.ContainsKey(dbChar))
						errs.Add(dbChar, dbChar);
				}
				else
				{
					string transString = "";
					transString = enTrans.GetString(transBytes);

					// A character with no exact mapping comes back as a replacement or best-fit
					// character, so it differs from the original; for example, a CJK character on
					// a single-byte Western page lands here.
					if(System.String.Compare(current, transString) != 0)
					{
						char notEqual = current[0];
						if(bWarnOnNotEqual)
						{
							if(!warns.ContainsKey(notEqual))
								warns.Add(notEqual, notEqual);
						}
						else
						{
							if(!errs.ContainsKey(notEqual))
								errs.Add(notEqual, notEqual);
						}
					}
					else
					{
						// This is a control character...
						if(transBytes[0] < 32 || (transBytes[0] == 127))
						{
							// Bytes 0 to 31 and 127 are control codes and count as errors even
							// though they round-trip.
							char ctrlChar = current[0];
							if(!errs.ContainsKey(ctrlChar))
								errs.Add(ctrlChar, ctrlChar);
						}

						// This is a character over 127 - different codepages will do whatever they want to this.
						if(transBytes[0] > 127)
						{
							// A round-tripping byte above 127 is only a warning; for example, 'é'
							// becomes 0xE9 on code page 1252.
							char hibitChar = current[0];
							if(!warns.ContainsKey(hibitChar))
								warns.Add(hibitChar, hibitChar);
						}
					}
				}
			}
			// Hashtable order is unspecified, so the characters in warnChars and errChars are
			// unique but not in input order.
			StringBuilder warn = new StringBuilder(warns.Count);
			StringBuilder err  = new StringBuilder(errs.Count);

			foreach(System.Collections.DictionaryEntry warnTemp in warns)
			{
				char warnChar = (char)warnTemp.Key;
				warn.Append(warnChar);
			}
			foreach(System.Collections.DictionaryEntry errTemp in errs)
			{
				char errChar = (char)errTemp.Key;
				err.Append(errChar);
			}

			warnChars = warn.ToString();
			errChars = err.ToString();
		}

		// Check if the administration is based on the active directory
		public static bool IsADAdministration()
		{
			// True only for the AD_LDS and AD_Domain synchronization types; any other type counts
			// as not AD-based.
			return (CmiExtension.DataContainer.SynchronizationType.Type == SyncTypes.AD_LDS ||
					CmiExtension.DataContainer.SynchronizationType.Type == SyncTypes.AD_Domain);
		}

		/// <summary>
		/// A null location leaves the text box unchanged, and a failed read is reported through
		/// Helper.ProcessGeneralException, which also leaves the box as it was.
		/// </summary>
		public static void PopulateLocationBasedAdministration(TextBox locationTextBox, string syncPointLocation)
		{
			if(syncPointLocation != null)
			{
				ILocationManager locationManager = new LocationManager();
				try
				{
					// The stored value is a unique id, which is turned back into a path name for
					// display; ProcessLocationBasedAdministration does the reverse.
					ILocation location = locationManager.ReadLocationByUniqueId(ValueData.StoreInfo, syncPointLocation, true);
					locationTextBox.Text  = location.PathName;
				}
				catch (Exception ex)
				{
					Helper.ProcessGeneralException(ex);
				}
			}
		}

		public static bool ProcessLocationBasedAdministration(TextBox locationTextBox, DeploymentData deployment)
		{
			// Only deployments coming from the wizard are checked; others return true without
			// reading the text box.
			if(deployment.IsFromWizard)
			{
				try
				{
					// The trimmed text is validated before any store read; the error resource id
					// is the issue's target joined to its code.
					BusinessValidator.ValidateString("location", locationTextBox.Text.Trim());
				}
				catch (ValidationException ex)
				{
					IValidationIssue issue = ex.FirstValidationIssue;
					Display.Error(issue.Target + issue.Code);
					locationTextBox.Focus();
					return false;
				}
				ILocationManager locationManager = new LocationManager();
				IDeploymentManager deploymentManager = new DeploymentManager();
				ILocation location = null;
				try
				{
					// SPInvalidRefException marks a path that does not resolve and gets its own
					// message; any other read error goes through the general handler.
					location = locationManager.ReadLocationByPathName(ValueData.StoreInfo, locationTextBox.Text.Trim(), false);
				}
				catch (SPInvalidRefException)
				{
					Display.Error("Discovery_InvalidSyncPointPath");
					locationTextBox.Focus();
					return false;
				}
				catch (Exception ex)
				{
					Helper.ProcessGeneralException(ex);
					locationTextBox.Focus();
					return false;
				}
				try
				{
					// The setter is guarded for ValidationException and reported like the text
					// check. The deployment keeps this new id even if the in-use test below then
					// fails.
					deployment.SyncPointLocation = location.UniqueId;
				}
				catch (ValidationException ex)
				{
					IValidationIssue issue = ex.FirstValidationIssue;
					Display.Error(issue.Target + issue.Code);
					locationTextBox.Focus();
					return false;
				}
				try
				{
					// A successful read means another deployment already uses this location, which
					// is a failure. Only EntityNotFoundException counts as free; any other
					// exception propagates to the caller.
					deploymentManager.ReadDeploymentByLocation(ValueData.StoreInfo, location.UniqueId, true);
					Display.Error("Deployment.SyncPointLocationInUse");
					locationTextBox.Focus();
					return false;
				}	
				catch (EntityNotFoundException)
				{
					// This is the expected path when there isn't already a deployment at the location
					// do nothing.
				}
							
			}
			return true;
		}

		public static void BuildAccessibleName(Control srcControl, params string[] args)
		{
			Admin.CommonUI.Helpers.Helper.BuildAccessibleName(srcControl, args);
		}
	}

}
