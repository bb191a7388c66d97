// Own class Utility (src/Helpers/Utility.cs), which cannot come into the build before CmiExtension
// (issue 10): only the member that the provisioning pages call, copied as it stands there.
// Delete this file when Utility.cs comes into the build.
using Obrotro.PasswordManager.Admin.Entities;

namespace Obrotro.PasswordManager.UI.Helpers
{
	/// <summary>
	/// Utility methods.
	/// </summary>
	internal class Utility
	{
		public static bool IsFieldAvailable(IPageList pageList, FieldFunctionValues fieldFunction)
		{
			// A null or empty list gives false. Page types other than web, host and Windows are
			// skipped.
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
							// The form type decides whether the change-form or logon-form controls
							// are searched. The same rule applies in the two branches below.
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
							// Pages that use neither Java nor ActiveX are checked through their
							// send-key strings, each mapped to a field function.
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
	}
}
