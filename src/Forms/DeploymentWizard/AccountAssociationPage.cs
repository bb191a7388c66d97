/*
 * Edits the account association settings of a shared deployment object. The constructor copies
 * them into checkboxes, a service location control and a domain box, and PageValidate writes them
 * back on any navigation except Cancel. A master checkbox enables both group boxes. Each
 * provide-default checkbox enables its value field and decides whether its allow-edit checkbox is
 * usable or forced on. Focus events on the checkboxes fill or blank a quick help panel with
 * localised text.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.CommonControls.Helpers;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;

using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Display = Obrotro.PasswordManager.UI.Helpers.Display;

namespace Obrotro.PasswordManager.UI.Forms.DeploymentWizard
{
	/// <summary>
	/// Summary description for AccountAssociationPage.
	/// </summary>
	internal class AccountAssociationPage : Obrotro.CMI.CmiLib.CustomControls.PropertyEditor.PageBase
	{
		private System.Windows.Forms.Label labelDescription;
		private System.Windows.Forms.CheckBox cbAllowAssociation;
		private System.Windows.Forms.GroupBox GbServiceAddress;
		private ServiceLocationControl serviceLocationControl1;
		private System.Windows.Forms.CheckBox cbProvideDefSvcAddr;
		private System.Windows.Forms.GroupBox gbUserLogon;
		private System.Windows.Forms.CheckBox cbProvideDefDomain;
		private System.Windows.Forms.TextBox tbDomain;
		private System.Windows.Forms.Label labelDomain;
		private System.Windows.Forms.CheckBox cbAllowEditDomain;
		private System.Windows.Forms.CheckBox cbAllowEditSvcAddr;
		private System.Windows.Forms.CheckBox cbAllowRememberPwd;
		private System.ComponentModel.IContainer components;
		private Obrotro.PasswordManager.Admin.CommonControls.QuickHelp quickHelp;

		/// <summary>
		/// The caller's instance is held and changed in place by PageValidate, so anyone else
		/// holding it sees the saved values.
		/// </summary>
		private Obrotro.PasswordManager.UI.DataObject.DeploymentData deployment;
		public AccountAssociationPage(Obrotro.PasswordManager.UI.DataObject.DeploymentData data)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			WindowsControlHelper.UpdateLabelForAccessibility(this, this.labelDescription);

			deployment = data;

			// create button group
			ButtonHandler.CreateButtonGroup(this.cbAllowAssociation);
			ButtonHandler.CreateButtonGroup(this.cbProvideDefSvcAddr);
			// The service location control is grouped together with its allow-edit checkbox only
			// when the page comes from the wizard. Otherwise each gets a group of its own.
			if (deployment.IsFromWizard)
			{
				// create button group
				ButtonHandler.CreateButtonGroup(this.serviceLocationControl1, this.cbAllowEditSvcAddr);
			}
			else
			{
				// create button group
				ButtonHandler.CreateButtonGroup(this.serviceLocationControl1);
				ButtonHandler.CreateButtonGroup(this.cbAllowEditSvcAddr);
			}

			ButtonHandler.CreateButtonGroup(this.cbAllowEditDomain);
			// create button group
			ButtonHandler.CreateButtonGroup(this.cbProvideDefDomain, this.cbAllowRememberPwd);


			// Setting Checked fires the CheckedChanged handlers wired in InitializeComponent
			// whenever the value changes, so order matters. Loading a provide-default box can
			// clear or force its allow-edit box, and the stored allow-edit values loaded
			// afterwards overwrite that.
			this.cbAllowAssociation.Checked = deployment.AllowAssociation;

			this.cbProvideDefSvcAddr.Checked = deployment.ProvideDefSvcAddr;
			this.serviceLocationControl1.Enabled = cbProvideDefSvcAddr.Checked;
			this.serviceLocationControl1.IsFromWizard = deployment.IsFromWizard;
			this.serviceLocationControl1.ServiceLocation = deployment.AcctAssocServiceAndPort;
			this.cbAllowEditSvcAddr.Checked = deployment.AllowEditSvcAddr;

			this.cbProvideDefDomain.Checked = deployment.ProvideDefDomain;
			this.tbDomain.Enabled = this.labelDomain.Enabled = cbProvideDefDomain.Checked;
			this.tbDomain.Text = deployment.AcctAssocDomain;
			this.cbAllowEditDomain.Checked = deployment.AllowEditDomain;
			this.cbAllowRememberPwd.Checked = deployment.AllowRememberPwd;

			// This runs again after every value is loaded, so enabled states match the data even
			// if no handler fired. It can still force an allow-edit box on when no default is
			// provided.
			UpdateUIControlState();
		}

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Designer Generated Code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountAssociationPage));
            this.labelDescription = new System.Windows.Forms.Label();
            this.cbAllowAssociation = new System.Windows.Forms.CheckBox();
            this.GbServiceAddress = new System.Windows.Forms.GroupBox();
            this.cbAllowEditSvcAddr = new System.Windows.Forms.CheckBox();
            this.cbProvideDefSvcAddr = new System.Windows.Forms.CheckBox();
            this.serviceLocationControl1 = new Obrotro.PasswordManager.UI.Forms.DeploymentWizard.ServiceLocationControl();
            this.gbUserLogon = new System.Windows.Forms.GroupBox();
            this.cbAllowRememberPwd = new System.Windows.Forms.CheckBox();
            this.cbAllowEditDomain = new System.Windows.Forms.CheckBox();
            this.labelDomain = new System.Windows.Forms.Label();
            this.tbDomain = new System.Windows.Forms.TextBox();
            this.cbProvideDefDomain = new System.Windows.Forms.CheckBox();
            this.quickHelp = new Obrotro.PasswordManager.Admin.CommonControls.QuickHelp();
            this.GbServiceAddress.SuspendLayout();
            this.gbUserLogon.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // cbAllowAssociation
            // 
            resources.ApplyResources(this.cbAllowAssociation, "cbAllowAssociation");
            this.cbAllowAssociation.Name = "cbAllowAssociation";
            this.cbAllowAssociation.Enter += new System.EventHandler(this.cbAllowAssoc_Enter);
            this.cbAllowAssociation.Leave += new System.EventHandler(this.cbAllowAssoc_Leave);
            this.cbAllowAssociation.CheckedChanged += new System.EventHandler(this.cbAllowAssoc_CheckedChanged);
            // 
            // GbServiceAddress
            // 
            this.GbServiceAddress.Controls.Add(this.cbAllowEditSvcAddr);
            this.GbServiceAddress.Controls.Add(this.cbProvideDefSvcAddr);
            this.GbServiceAddress.Controls.Add(this.serviceLocationControl1);
            resources.ApplyResources(this.GbServiceAddress, "GbServiceAddress");
            this.GbServiceAddress.Name = "GbServiceAddress";
            this.GbServiceAddress.TabStop = false;
            // 
            // cbAllowEditSvcAddr
            // 
            resources.ApplyResources(this.cbAllowEditSvcAddr, "cbAllowEditSvcAddr");
            this.cbAllowEditSvcAddr.Name = "cbAllowEditSvcAddr";
            this.cbAllowEditSvcAddr.Enter += new System.EventHandler(this.cbAllowEditSvcAddr_Enter);
            this.cbAllowEditSvcAddr.Leave += new System.EventHandler(this.cbAllowEditSvcAddr_Leave);
            // 
            // cbProvideDefSvcAddr
            // 
            resources.ApplyResources(this.cbProvideDefSvcAddr, "cbProvideDefSvcAddr");
            this.cbProvideDefSvcAddr.Name = "cbProvideDefSvcAddr";
            this.cbProvideDefSvcAddr.Enter += new System.EventHandler(this.cbProvideDefSvcAddr_Enter);
            this.cbProvideDefSvcAddr.Leave += new System.EventHandler(this.cbProvideDefSvcAddr_Leave);
            this.cbProvideDefSvcAddr.CheckedChanged += new System.EventHandler(this.cbProvideDefSvcAddr_CheckedChanged);
            // 
            // serviceLocationControl1
            // 
            resources.ApplyResources(this.serviceLocationControl1, "serviceLocationControl1");
            this.serviceLocationControl1.Name = "serviceLocationControl1";
            this.serviceLocationControl1.WebServiceFileName = "SyncPointSvc.asmx";
            // 
            // gbUserLogon
            // 
            this.gbUserLogon.Controls.Add(this.cbAllowRememberPwd);
            this.gbUserLogon.Controls.Add(this.cbAllowEditDomain);
            this.gbUserLogon.Controls.Add(this.labelDomain);
            this.gbUserLogon.Controls.Add(this.tbDomain);
            this.gbUserLogon.Controls.Add(this.cbProvideDefDomain);
            resources.ApplyResources(this.gbUserLogon, "gbUserLogon");
            this.gbUserLogon.Name = "gbUserLogon";
            this.gbUserLogon.TabStop = false;
            // 
            // cbAllowRememberPwd
            // 
            resources.ApplyResources(this.cbAllowRememberPwd, "cbAllowRememberPwd");
            this.cbAllowRememberPwd.Name = "cbAllowRememberPwd";
            this.cbAllowRememberPwd.Enter += new System.EventHandler(this.cbAllowRememberPwd_Enter);
            this.cbAllowRememberPwd.Leave += new System.EventHandler(this.cbAllowRememberPwd_Leave);
            // 
            // cbAllowEditDomain
            // 
            resources.ApplyResources(this.cbAllowEditDomain, "cbAllowEditDomain");
            this.cbAllowEditDomain.Name = "cbAllowEditDomain";
            this.cbAllowEditDomain.Enter += new System.EventHandler(this.cbAllowEditDomain_Enter);
            this.cbAllowEditDomain.Leave += new System.EventHandler(this.cbAllowEditDomain_Leave);
            // 
            // labelDomain
            // 
            resources.ApplyResources(this.labelDomain, "labelDomain");
            this.labelDomain.Name = "labelDomain";
            // 
            // tbDomain
            // 
            resources.ApplyResources(this.tbDomain, "tbDomain");
            this.tbDomain.Name = "tbDomain";
            // 
            // cbProvideDefDomain
            // 
            resources.ApplyResources(this.cbProvideDefDomain, "cbProvideDefDomain");
            this.cbProvideDefDomain.Name = "cbProvideDefDomain";
            this.cbProvideDefDomain.Enter += new System.EventHandler(this.cbProvideDefDomain_Enter);
            this.cbProvideDefDomain.Leave += new System.EventHandler(this.cbProvideDefDomain_Leave);
            this.cbProvideDefDomain.CheckedChanged += new System.EventHandler(this.cbProvideDefDomain_CheckedChanged);
            // 
            // quickHelp
            // 
            this.quickHelp.AccessibleNameSuffix = "";
            resources.ApplyResources(this.quickHelp, "quickHelp");
            this.quickHelp.Name = "quickHelp";
            // 
            // AccountAssociationPage
            // 
            this.Controls.Add(this.quickHelp);
            this.Controls.Add(this.gbUserLogon);
            this.Controls.Add(this.GbServiceAddress);
            this.Controls.Add(this.cbAllowAssociation);
            this.Controls.Add(this.labelDescription);
            this.Name = "AccountAssociationPage";
            this.PagePriority = 410;
            this.ParentSize = Obrotro.CMI.CmiInterface.EditorSize.Medium;
            resources.ApplyResources(this, "$this");
            this.GbServiceAddress.ResumeLayout(false);
            this.gbUserLogon.ResumeLayout(false);
            this.gbUserLogon.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Returns false, keeping the user on the page, when the service location fails validation
		/// or the default domain is blank. Every other non-Cancel navigation saves the controls
		/// into the deployment and then defers to the base check.
		/// </summary>
		public override bool PageValidate(EditorNavigation navigation)
		{
			if (navigation == EditorNavigation.Cancel) return true;

			this.deployment.AllowAssociation = cbAllowAssociation.Checked;
			// Remember-password is kept only while association is allowed; otherwise false is
			// stored whatever the checkbox shows.
			if (cbAllowAssociation.Checked)
			{
				this.deployment.AllowRememberPwd = cbAllowRememberPwd.Checked;
			}
			else
			{
				this.deployment.AllowRememberPwd = false;
			}

			if (cbAllowAssociation.Checked && this.cbProvideDefSvcAddr.Checked)
			{
				// On failure the page stays put, but AllowAssociation and AllowRememberPwd have
				// already been written to the deployment.
				if (!this.serviceLocationControl1.ValidateServiceLocation(true)) return false;

				this.deployment.AcctAssocServiceAndPort = this.serviceLocationControl1.ServiceLocation;
				this.deployment.ProvideDefSvcAddr = true;
				this.deployment.AllowEditSvcAddr = this.cbAllowEditSvcAddr.Checked;
			}
			else
			{
				// The address is cleared in both cases. With association off, this stores
				// ProvideDefSvcAddr true and AllowEditSvcAddr false. With association on but no
				// default address, it stores false and true.
				this.deployment.AcctAssocServiceAndPort = string.Empty;
				this.deployment.ProvideDefSvcAddr = !this.cbAllowAssociation.Checked;
				this.deployment.AllowEditSvcAddr = cbAllowAssociation.Checked;
			}

			if (cbAllowAssociation.Checked && cbProvideDefDomain.Checked)
			{
                // Input made only of whitespace counts as empty. A localised error is shown and
                // focus moves to the domain box.
                if (tbDomain.Text.Trim() == null || tbDomain.Text.Trim().Length == 0)
                {
                    Display.Error("AccountAssociation_DefaultDomainCannotBeEmpty");
                    tbDomain.Focus();
                    return false;
                }

				// The untrimmed text is stored, so any surrounding spaces are kept.
				this.deployment.AcctAssocDomain = tbDomain.Text;
				this.deployment.ProvideDefDomain = true;
				this.deployment.AllowEditDomain = cbAllowEditDomain.Checked;
			}
			else
			{
				// This follows the same pattern as the address. Association off gives
				// ProvideDefDomain true and AllowEditDomain false; association on without a
				// default gives false and true.
				this.deployment.AcctAssocDomain = string.Empty;
				this.deployment.ProvideDefDomain = !this.cbAllowAssociation.Checked;
				this.deployment.AllowEditDomain = cbAllowAssociation.Checked;
			}

			return base.PageValidate(navigation);
		}

		#region Events
		private void cbAllowAssoc_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateUIControlState();
		}

		private void cbProvideDefSvcAddr_CheckedChanged(object sender, System.EventArgs e)
		{
			// Checking the box enables the address control and clears allow-edit, which
			// UpdateUIControlState then enables. Unchecking disables the control and lets
			// UpdateUIControlState force allow-edit back on.
			this.serviceLocationControl1.Enabled = cbProvideDefSvcAddr.Checked;
			if (cbProvideDefSvcAddr.Checked)
			{
				cbAllowEditSvcAddr.Checked = false;
			}
			UpdateUIControlState();
		}

		private void cbProvideDefDomain_CheckedChanged(object sender, System.EventArgs e)
		{
			// This mirrors the address handler for the domain box and its label.
			this.tbDomain.Enabled = this.labelDomain.Enabled = cbProvideDefDomain.Checked;
			if (cbProvideDefDomain.Checked)
			{
				cbAllowEditDomain.Checked = false;
			}
			UpdateUIControlState();
		}
		#endregion

		#region Events to show quick help information

		/// <summary>
		/// Each Enter handler points the quick help panel at the focused checkbox with its
		/// localised description, and the matching Leave handler blanks it.
		/// </summary>
		private void cbAllowAssoc_Enter(object sender, System.EventArgs e)
		{
			this.quickHelp.Initialize(cbAllowAssociation, GetQuickHelpText("AllowAssociationDescription"));

		}

		private void cbAllowAssoc_Leave(object sender, System.EventArgs e)
		{
			this.quickHelp.Blank();
		}

		private void cbProvideDefSvcAddr_Enter(object sender, System.EventArgs e)
		{
			this.quickHelp.Initialize(cbProvideDefSvcAddr, 
				GetQuickHelpText("ProvideDefSvcAddrDescription"));

		}

		private void cbProvideDefSvcAddr_Leave(object sender, System.EventArgs e)
		{
			this.quickHelp.Blank();
		}

		private void cbAllowEditSvcAddr_Enter(object sender, System.EventArgs e)
		{
			this.quickHelp.Initialize(cbAllowEditSvcAddr, GetQuickHelpText("AllowEditSvcAddrDescription"));
		}

		private void cbAllowEditSvcAddr_Leave(object sender, System.EventArgs e)
		{
			this.quickHelp.Blank();
		}

		private void cbProvideDefDomain_Enter(object sender, System.EventArgs e)
		{
			this.quickHelp.Initialize(cbProvideDefDomain, GetQuickHelpText("ProvideDefDomainDescription"));

		}

		private void cbProvideDefDomain_Leave(object sender, System.EventArgs e)
		{
			this.quickHelp.Blank();
		}

		private void cbAllowEditDomain_Enter(object sender, System.EventArgs e)
		{
			this.quickHelp.Initialize(cbAllowEditDomain, GetQuickHelpText("AllowEditDomainDescription"));
		}

		private void cbAllowEditDomain_Leave(object sender, System.EventArgs e)
		{
			this.quickHelp.Blank();
		}

		private void cbAllowRememberPwd_Enter(object sender, System.EventArgs e)
		{
			this.quickHelp.Initialize(cbAllowRememberPwd, GetQuickHelpText("AllowRememberPwdDescription"));
		}

		private void cbAllowRememberPwd_Leave(object sender, System.EventArgs e)
		{
			this.quickHelp.Blank();
		}

		string GetQuickHelpText(string SettingName)
		{
			string sReturn = "";
			// The setting name is prefixed with _DeploymentData_ and passed to
			// LocalisedString.Load with PasswordManager as the first argument. For example,
			// AllowEditDomainDescription becomes _DeploymentData_AllowEditDomainDescription.
			sReturn = LocalisedString.Load("PasswordManager","_DeploymentData_" + SettingName);

			return sReturn;
		}
		#endregion

		#region UI Control State Management

		/// <summary>
		/// Both group boxes follow the master checkbox. When it is on, each allow-edit box is
		/// enabled only if its default is provided, and it is forced checked when no default is
		/// provided. When the master checkbox is off, the inner checkboxes keep their states and
		/// are only disabled through their group box.
		/// </summary>
		private void UpdateUIControlState()
		{
			this.GbServiceAddress.Enabled = cbAllowAssociation.Checked;
			this.gbUserLogon.Enabled = cbAllowAssociation.Checked;

			if (this.cbAllowAssociation.Checked)
			{
				this.cbAllowEditDomain.Enabled = cbProvideDefDomain.Checked;
				this.cbAllowEditSvcAddr.Enabled = cbProvideDefSvcAddr.Checked;

				if (!cbProvideDefDomain.Checked)
				{
					this.cbAllowEditDomain.Checked = true;
				}

				if (!cbProvideDefSvcAddr.Checked)
				{
					this.cbAllowEditSvcAddr.Checked = true;
				}
			}
		}
		#endregion
	}
}
