using System;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.UI.Localisation;
using Helper = Obrotro.PasswordManager.UI.Helpers.Helper;

namespace Obrotro.PasswordManager.UI.Forms.DataTransportationWizard
{
	/// <summary>
	/// The import of applications, application templates and policies, run on the worker thread
	/// like ImportQBA2Entities: each item is validated; one whose name is new in the store is
	/// created; one whose name is taken by another item (another GUID) is created under a unique
	/// name "name (n)"; one whose name and GUID match an item of the store replaces it after the
	/// user says Yes (or Yes to all). Cancel stops the import of that kind. The bar steps once per
	/// item.
	/// </summary>
	internal partial class ImportRunningPage
	{
		#region import methods
		private void ImportApplications()
		{
			if (this.dataStore.ApplicationList == null || this.dataStore.ApplicationList.Count == 0)
			{
				return;
			}
			UpdateStatus(LocalisedString.Load("PasswordManager", "_ImportingApplications"));

			IApplicationManager manager = new ApplicationManager();
			DataContainer data = new DataContainer(OperationType.ImportAdminData);
			data.Applications = true;
			bool isOverwriteAll = false;
			int remaining = this.dataStore.ApplicationList.Count;

			foreach (IApplication application in this.dataStore.ApplicationList)
			{
				try
				{
					if (!this.ValidateEntity((IEntityInfo)application, "Import_Data_Application_Error", application.Name))
					{
						this.applicationErrorCount++;
					}
					else if (!manager.ExistsApplication(ValueData.StoreInfo, application.Name))
					{
						manager.CreateApplication(ValueData.StoreInfo, application);
						this.applicationNewCount++;
					}
					else if (!IsSameGuid(FindApplication(manager, application.Name), application.Guid))
					{
						application.Name = this.CreateUniqueApplicationName(ValueData.StoreInfo, manager, application.Name);
						manager.CreateApplication(ValueData.StoreInfo, application);
						this.applicationNewCount++;
					}
					else
					{
						DialogAction action = isOverwriteAll ? DialogAction.YesToAll : DisplayPrompt(data, application.Name);
						if (action == DialogAction.Cancel)
						{
							UpdateProgressBar(remaining);
							return;
						}
						if (action == DialogAction.YesToAll)
						{
							isOverwriteAll = true;
						}
						if (action == DialogAction.Yes || isOverwriteAll)
						{
							manager.UpdateApplication(ValueData.StoreInfo, application);
							this.applicationOverwriteCount++;
						}
					}
				}
				catch (Exception e)
				{
					this.applicationErrorCount++;
					this.Invoke(new ShowErrorMessageCallback(Helper.ProcessGeneralException), e);
				}
				remaining--;
				UpdateProgressBar(1);
			}
		}

		private void ImportApplicationTemplates()
		{
			if (this.dataStore.ApplicationTemplateList == null || this.dataStore.ApplicationTemplateList.Count == 0)
			{
				return;
			}
			UpdateStatus(LocalisedString.Load("PasswordManager", "_ImportingAppTemplates"));

			IApplicationTemplateManager manager = new ApplicationTemplateManager();
			DataContainer data = new DataContainer(OperationType.ImportAdminData);
			data.AppTemplates = true;
			bool isOverwriteAll = false;
			int remaining = this.dataStore.ApplicationTemplateList.Count;

			foreach (IApplication template in this.dataStore.ApplicationTemplateList)
			{
				try
				{
					if (!this.ValidateEntity((IEntityInfo)template, "Import_Data_ApplicationTemplate_Error", template.Name))
					{
						this.applicationTemplateErrorCount++;
					}
					else if (!manager.ExistsApplicationTemplate(ValueData.StoreInfo, template.Name))
					{
						manager.CreateApplicationTemplate(ValueData.StoreInfo, template);
						this.applicationTemplateNewCount++;
					}
					else if (!IsSameGuid(FindApplicationTemplate(manager, template.Name), template.Guid))
					{
						template.Name = this.CreateUniqueApplicationTemplateName(ValueData.StoreInfo, manager, template.Name);
						manager.CreateApplicationTemplate(ValueData.StoreInfo, template);
						this.applicationTemplateNewCount++;
					}
					else
					{
						DialogAction action = isOverwriteAll ? DialogAction.YesToAll : DisplayPrompt(data, template.Name);
						if (action == DialogAction.Cancel)
						{
							UpdateProgressBar(remaining);
							return;
						}
						if (action == DialogAction.YesToAll)
						{
							isOverwriteAll = true;
						}
						if (action == DialogAction.Yes || isOverwriteAll)
						{
							manager.UpdateApplicationTemplate(ValueData.StoreInfo, template);
							this.applicationTemplateOverwriteCount++;
						}
					}
				}
				catch (Exception e)
				{
					this.applicationTemplateErrorCount++;
					this.Invoke(new ShowErrorMessageCallback(Helper.ProcessGeneralException), e);
				}
				remaining--;
				UpdateProgressBar(1);
			}
		}

		private void ImportPolicies()
		{
			if (this.dataStore.PolicyList == null || this.dataStore.PolicyList.Count == 0)
			{
				return;
			}
			UpdateStatus(LocalisedString.Load("PasswordManager", "_ImportingPolicies"));

			PolicyManager manager = new PolicyManager();
			DataContainer data = new DataContainer(OperationType.ImportAdminData);
			data.Policies = true;
			bool isOverwriteAll = false;

			for (int i = 0; i < this.dataStore.PolicyList.Count; i++)
			{
				IPolicy policy = this.dataStore.PolicyList[i];
				try
				{
					if (!this.ValidateEntity((IEntityInfo)policy, "Import_Data_Policy_Error", policy.Name))
					{
						this.policyErrorCount++;
					}
					else if (!manager.ExistsPolicy(ValueData.StoreInfo, policy.Name))
					{
						manager.CreatePolicy(ValueData.StoreInfo, policy);
						this.policyNewCount++;
					}
					else if (!IsSameGuid(manager.ReadPolicyByName(ValueData.StoreInfo, policy.Name, true).Guid, policy.Guid))
					{
						policy.Name = this.CreateUniquePolicyName(ValueData.StoreInfo, manager, policy.Name);
						manager.CreatePolicy(ValueData.StoreInfo, policy);
						this.policyNewCount++;
					}
					else
					{
						DialogAction action = isOverwriteAll ? DialogAction.YesToAll : DisplayPrompt(data, policy.Name);
						if (action == DialogAction.Cancel)
						{
							UpdateProgressBar(this.dataStore.PolicyList.Count - i);
							return;
						}
						if (action == DialogAction.YesToAll)
						{
							isOverwriteAll = true;
						}
						if (action == DialogAction.Yes || isOverwriteAll)
						{
							manager.UpdatePolicy(ValueData.StoreInfo, policy, null);
							this.policyOverwriteCount++;
						}
					}
				}
				catch (Exception e)
				{
					this.policyErrorCount++;
					this.Invoke(new ShowErrorMessageCallback(Helper.ProcessGeneralException), e);
				}
				UpdateProgressBar(1);
			}
		}
		#endregion

		#region Store look-ups
		/// <summary>
		/// The GUID of the store's application of that name (names are unique, ignoring case).
		/// </summary>
		private string FindApplication(IApplicationManager manager, string name)
		{
			foreach (IApplication application in manager.ReadAllApplications(ValueData.StoreInfo, false))
			{
				if (string.Compare(application.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return application.Guid;
				}
			}
			return null;
		}

		/// <summary>
		/// The GUID of the store's application template of that name.
		/// </summary>
		private string FindApplicationTemplate(IApplicationTemplateManager manager, string name)
		{
			foreach (IApplication template in manager.ReadAllApplicationTemplates(ValueData.StoreInfo, false))
			{
				if (string.Compare(template.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return template.Guid;
				}
			}
			return null;
		}

		private static bool IsSameGuid(string storeGuid, string importedGuid)
		{
			return string.Compare(storeGuid, importedGuid, StringComparison.OrdinalIgnoreCase) == 0;
		}
		#endregion
	}
}
