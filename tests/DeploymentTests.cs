using System;
using System.Collections.Specialized;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.UI;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.UI.Forms;
using Obrotro.PasswordManager.UI.Forms.DeploymentWizard;
using Obrotro.WinFormsControls.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The deployment wizard, the deployment dialog and their pages, over a temporary store.
    /// </summary>
    [Collection("Store")]
    public class DeploymentTests : IDisposable, ICmiFramework2
    {
        private readonly TemporaryStore m_store = new TemporaryStore();

        public void Dispose()
        {
            m_store.Dispose();
        }

        #region Helpers
        /// <summary>
        /// A deployment as the new-deployment wizard starts it.
        /// </summary>
        private static DeploymentData NewWizardDeployment()
        {
            DeploymentData deployment = new DeploymentData(null, null);
            deployment.IsFromWizard = true;
            deployment.LicenseEdition = LicenseEdition.Enterprise;
            return deployment;
        }

        /// <summary>
        /// Shows a wizard of the pages, runs the steps on it while it is up, then cancels it.
        /// </summary>
        private static void RunWizard(DialogDriver driver, Action<WizardDialog> steps, params PageBase[] pages)
        {
            using (WizardDialog wizard = new WizardDialog())
            {
                foreach (PageBase page in pages)
                {
                    wizard.AddPage(page);
                }
                Run(driver, wizard, steps, delegate(WizardDialog w) { w.Cancel(); });
            }
        }

        /// <summary>
        /// Shows the dialog, runs the steps on it while it is up (the driver runs them from the
        /// dialog's message loop), then closes it if they did not.
        /// </summary>
        private static void Run<T>(DialogDriver driver, T dialog, Action<T> steps, Action<T> close) where T : Form
        {
            Exception failure = null;
            driver.When<T>(delegate(T shown)
            {
                try
                {
                    steps(shown);
                }
                catch (Exception exception)
                {
                    failure = exception;
                }
                finally
                {
                    if (shown.DialogResult == DialogResult.None)
                    {
                        close(shown);
                    }
                }
            });
            dialog.ShowDialog();
            if (failure != null)
            {
                throw new Exception(failure.Message, failure);
            }
        }

        /// <summary>
        /// Fills the licensing page's server and port.
        /// </summary>
        private static void EnterLicenceServer(Control page, int port)
        {
            Find<TextBox>(page, "textBoxLicenseServer").Text = "localhost";
            Find<CheckBox>(page, "checkBoxUseDefault").Checked = false;
            Find<TextBox>(page, "textBoxLicenseServerPortNumber").Text = port.ToString();
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }
        #endregion

        #region Jobs
        /// <summary>
        /// The new-deployment wizard as a user goes through it: name and location, an application
        /// group (with the default policy), the licence server on the default port (its check
        /// skipped by the page's "continue" box), the default protection method, automatic key
        /// recovery (the previous password needs a protection method this console never sets, and
        /// the security questions need a question group for key recovery) with its service
        /// address not contacted, then Finish: the deployment is in the store with its group.
        /// </summary>
        [Fact]
        public void NewDeploymentWizard_CreatesTheDeploymentWithItsGroup()
        {
            CmiExtension extension = new CmiExtension(this);
            extension.Initialise(this, null);
            Assert.True(extension.StartDiscovery(delegate(int a, int b, out bool abort) { abort = false; },
                delegate(CmoTreeNode tree, ICmo parent, out bool abort) { abort = false; },
                delegate(int count, bool aborted) { }));
            for (int i = 0; i < 200 && extension.StructuredCmoTreeNodes.Count < 4; i++)
            {
                Thread.Sleep(50);
            }
            using (DialogDriver driver = new DialogDriver())
            using (NewDeploymentWizard wizard = new NewDeploymentWizard(extension))
            {
                driver.When<EditApplicationGroupForm>(delegate(EditApplicationGroupForm f)
                {
                    Find<TextBox>(f, "textBoxName").Text = "Office";
                    DialogDriver.Click(f, "buttonOK");
                });
                Run(driver, wizard, delegate(NewDeploymentWizard w)
                {
                    Find<TextBox>(w.CurrentPage, "textBoxName").Text = "Sales";
                    Find<TextBox>(w.CurrentPage, "textBoxLocation").Text = "example.com/Sales";
                    Assert.True(w.GoNext());
                    Assert.True(w.GoNext());
                    DialogDriver.Click(w.CurrentPage, "buttonAdd");
                    Assert.True(w.GoNext());
                    Assert.True(w.GoNext());
                    Find<TextBox>(w.CurrentPage, "textBoxLicenseServer").Text = "licences.example.com";
                    Find<CheckBox>(w.CurrentPage, "checkBoxContinue").Checked = true;
                    Assert.True(w.GoNext());
                    Assert.True(w.GoNext());
                    Assert.False(Find<RadioButton>(w.CurrentPage, "radioButtonPreviousPassword").Enabled);
                    Find<RadioButton>(w.CurrentPage, "radioButtonAKR").Checked = true;
                    while (!(w.CurrentPage is KeyRecoveryServicePage))
                    {
                        Assert.True(w.GoNext());
                    }
                    Find<TextBox>(w.CurrentPage, "tbURL").Text = "recovery.example.com";
                    Find<CheckBox>(w.CurrentPage, "cbContinue").Checked = true;
                    Assert.True(w.GoNext());
                    Assert.True(w.GoNext());
                    Assert.IsType<ConfirmationPage>(w.CurrentPage);
                    DialogDriver.Click(w, "wizardFinishButton");
                }, delegate(NewDeploymentWizard w) { driver.Answers.Enqueue(CtxButton.Yes); w.Cancel(); });
                Assert.Equal(DialogResult.OK, wizard.DialogResult);
                Assert.Empty(driver.Messages);
                Assert.Empty(driver.Unexpected);
            }
            IDeployment stored = new DeploymentManager().ReadDeploymentByName(ValueData.StoreInfo, "Sales", false);
            Assert.Equal("licences.example.com:27000", stored.LicenseServerAndPort);
            Assert.Equal(KeyRecoveryMethodValue.KeyRecovery, stored.KeyRecoveryMethod);
            IApplicationGroup office = new ApplicationGroupManager().ReadApplicationGroupByName(ValueData.StoreInfo, stored, "Office", false);
            Assert.Equal(PolicyData.DefaultPolicyGuid, office.PolicyGuid);
        }

        /// <summary>
        /// The deployment dialog: a changed description and agent behaviour are kept by OK.
        /// </summary>
        [Fact]
        public void EditDeploymentPropertyDialog_KeepsTheChangedSettings()
        {
            Deployment entity = new Deployment();
            entity.Name = "Sales";
            entity.UniqueId = "example.com/Sales";
            IDeployment created = new DeploymentManager().CreateDeployment(ValueData.StoreInfo, entity);
            Assert.True(created.AllowPause);
            using (DialogDriver driver = new DialogDriver())
            using (EditDeploymentPropertyDialog dialog = new EditDeploymentPropertyDialog(new DeploymentData("Sales", created.Guid)))
            {
                driver.When<ShowProgressStatusForm>(delegate(ShowProgressStatusForm f) { });
                Run(driver, dialog, delegate(EditDeploymentPropertyDialog shown)
                {
                    Find<TextBox>(shown.CurrentPage, "textBoxDescription").Text = "Sales staff";
                    TreeView tree = Find<TreeView>(shown, "u_treeView");
                    foreach (TreeNode node in tree.Nodes)
                    {
                        if (node.Tag is AgentBehaviorPage)
                        {
                            tree.SelectedNode = node;
                        }
                    }
                    Find<CheckBox>(shown.CurrentPage, "checkBoxAllowPause").Checked = false;
                    DialogDriver.Click(shown, "propertyDialogOkButton");
                }, delegate(EditDeploymentPropertyDialog shown) { DialogDriver.Click(shown, "propertyDialogCancelButton"); });
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                Assert.Empty(driver.Messages);
            }
            IDeployment stored = new DeploymentManager().ReadDeploymentByName(ValueData.StoreInfo, "Sales", false);
            Assert.Equal("Sales staff", stored.Description);
            Assert.False(stored.AllowPause);
        }
        #endregion

        #region Licence rules
        /// <summary>
        /// The refusing licence library: a licence server that answers holds no licence, so the
        /// check reports LicenseNotFound; a server that does not answer asks, and only Cancel
        /// (the default) goes on.
        /// </summary>
        [Fact]
        public void LicenceCheck_ServerUpHasNoLicence_ServerDownAsks()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            bool found = true, up = false;
            int min = 0, max = 0;
            try
            {
                Assert.Equal(ValidationState.LicenseNotFound, LicensingUtilities.Validate(true, true, "localhost", port.ToString(),
                    LicenseEdition.Enterprise, LicenseModel.NamedUser, false, 60, 43200, ref found, ref up, ref min, ref max));
                Assert.False(found);
                Assert.True(up);
            }
            finally
            {
                listener.Stop();
            }

            using (DialogDriver driver = new DialogDriver())
            {
                driver.Answers.Enqueue(CtxButton.OK);
                Assert.Equal(ValidationState.RollBackServerValues, LicensingUtilities.Validate(true, true, "localhost", port.ToString(),
                    LicenseEdition.Platinum, LicenseModel.CCU, false, 60, 43200, ref found, ref up, ref min, ref max));
                Assert.Equal(ValidationState.Success, LicensingUtilities.Validate(true, true, "localhost", port.ToString(),
                    LicenseEdition.Platinum, LicenseModel.CCU, false, 60, 43200, ref found, ref up, ref min, ref max));
                Assert.False(up);
                Assert.Equal(2, driver.Messages.Count);
                Assert.Contains("cannot be found", driver.Messages[0]);
            }
        }

        /// <summary>
        /// The edition page: the wizard's "select" entry keeps Next off; choosing Platinum for a
        /// named-user deployment asks, and OK turns it to concurrent users with the default
        /// concurrent lease, keeping the named-user lease.
        /// </summary>
        [Fact]
        public void EditionPage_PlatinumTurnsNamedUserToConcurrent()
        {
            DeploymentData deployment = NewWizardDeployment();
            deployment.LeasedUserLeasePeriod = new LeaseTimePeriod(2 * 24 * 60);
            deployment.CCULeasePeriod = new LeaseTimePeriod(5 * 60);
            using (DialogDriver driver = new DialogDriver())
            {
                RunWizard(driver, delegate(WizardDialog wizard)
                {
                    ComboBox edition = Find<ComboBox>(wizard, "comboBoxProductEdition");
                    Button next = Find<Button>(wizard, "wizardNextButton");
                    Assert.Equal(2, edition.SelectedIndex);
                    edition.SelectedIndex = 0;
                    Assert.False(next.Enabled);
                    edition.SelectedIndex = 1;
                    Assert.True(next.Enabled);
                    driver.Answers.Enqueue(CtxButton.OK);
                    Assert.True(wizard.GoNext());
                }, new LicenseEditionPage(deployment), new ConfigureServicesPage());
                Assert.Single(driver.Messages);
            }
            Assert.Equal(LicenseEdition.Platinum, deployment.LicenseEdition);
            Assert.Equal(LicenseModel.Concurrent_User, deployment.LicenseModel);
            Assert.Equal(new Deployment().CCULeasePeriod, deployment.CCULeasePeriod.TotalMinutes);
            Assert.Equal(2 * 24 * 60, deployment.LeasedUserLeasePeriod.TotalMinutes);
        }

        /// <summary>
        /// Declining the "no named user in Platinum" question keeps the page and the deployment.
        /// </summary>
        [Fact]
        public void EditionPage_DecliningKeepsThePage()
        {
            DeploymentData deployment = NewWizardDeployment();
            using (DialogDriver driver = new DialogDriver())
            {
                RunWizard(driver, delegate(WizardDialog wizard)
                {
                    Find<ComboBox>(wizard, "comboBoxProductEdition").SelectedIndex = 1;
                    driver.Answers.Enqueue(CtxButton.Cancel);
                    Assert.False(wizard.GoNext());
                    Assert.IsType<LicenseEditionPage>(wizard.CurrentPage);
                }, new LicenseEditionPage(deployment), new ConfigureServicesPage());
            }
            Assert.Equal(LicenseEdition.Enterprise, deployment.LicenseEdition);
            Assert.Equal(LicenseModel.NamedUser, deployment.LicenseModel);
        }
        #endregion

        #region Creation
        /// <summary>
        /// Finish on the confirmation page creates the deployment with its application group;
        /// a second deployment of that name is refused with the store's message and keeps the
        /// wizard open.
        /// </summary>
        [Fact]
        public void ConfirmationPage_FinishCreatesTheDeploymentOnce()
        {
            for (int i = 0; i < 2; i++)
            {
                DeploymentData deployment = NewWizardDeployment();
                deployment.Name = "Sales";
                deployment.SyncPointLocation = "example.com/Sales";
                AppGroupData group = new AppGroupData(null, null, null, deployment.Deployment);
                group.Name = "Office";
                group.AppGroup.PolicyGuid = PolicyData.DefaultPolicyGuid;
                deployment.AppGroupCollection.Add(group);
                using (DialogDriver driver = new DialogDriver())
                {
                    bool finished = false;
                    RunWizard(driver, delegate(WizardDialog wizard) { finished = wizard.Finish(); },
                        new ConfirmationPage(deployment));
                    Assert.Equal(i == 0, finished);
                    Assert.Equal(i, driver.Messages.Count);
                }
            }
            IDeployment stored = new DeploymentManager().ReadDeploymentByName(ValueData.StoreInfo, "Sales", false);
            IApplicationGroup office = new ApplicationGroupManager().ReadApplicationGroupByName(ValueData.StoreInfo, stored, "Office", false);
            Assert.Equal(PolicyData.DefaultPolicyGuid, office.PolicyGuid);
        }
        #endregion

        #region Licensing
        /// <summary>
        /// The licensing page in the wizard, with the refusing licence library and a licence
        /// server that answers: Next keeps the server and brings the licence allocation page,
        /// whose Next reports that no licence is found and stays; only its "continue" box goes on.
        /// </summary>
        [Fact]
        public void LicensingPage_NoLicenceFound_GoesOnOnlyByContinue()
        {
            DeploymentData deployment = NewWizardDeployment();
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            try
            {
                using (DialogDriver driver = new DialogDriver())
                {
                    RunWizard(driver, delegate(WizardDialog wizard)
                    {
                        EnterLicenceServer(wizard.CurrentPage, port);
                        Assert.True(wizard.GoNext());
                        Assert.IsType<AllocateLicensePage>(wizard.CurrentPage);
                        Assert.Empty(driver.Messages);
                        Assert.False(wizard.GoNext());
                        Assert.Equal(new string[] { "No licence for this edition was found on the licence server." }, driver.Messages.ToArray());
                        Find<CheckBox>(wizard.CurrentPage, "checkBoxContinue").Checked = true;
                        Assert.True(wizard.GoNext());
                        Assert.IsType<ConfigureServicesPage>(wizard.CurrentPage);
                    }, new LicensingPage(deployment), new ConfigureServicesPage());
                }
            }
            finally
            {
                listener.Stop();
            }
            Assert.Equal("localhost:" + port, deployment.LicenseServerAndPort);
        }

        /// <summary>
        /// The licensing page in a property dialog: OK reports that no licence is found and keeps
        /// the dialog open; the stored server is not changed.
        /// </summary>
        [Fact]
        public void LicensingPage_InPropertyDialog_NoLicenceKeepsItOpen()
        {
            DeploymentData deployment = new DeploymentData(null, null);
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            try
            {
                using (DialogDriver driver = new DialogDriver())
                using (PropertyDialogBase dialog = new PropertyDialogBase())
                {
                    dialog.AddPage(new LicensingPage(deployment));
                    Run(driver, dialog, delegate(PropertyDialogBase shown)
                    {
                        EnterLicenceServer(shown.CurrentPage, port);
                        Assert.False(shown.Ok());
                        Assert.Equal(new string[] { "No licence for this edition was found on the licence server." }, driver.Messages.ToArray());
                    }, delegate(PropertyDialogBase shown) { DialogDriver.Click(shown, "propertyDialogCancelButton"); });
                }
            }
            finally
            {
                listener.Stop();
            }
            Assert.Equal(string.Empty, deployment.LicenseServerAndPort);
        }
        #endregion
        #region ICmiFramework2 (the console's side, as the wizard needs it)
        public void RegisterExtension(ICmiExtension extension)
        {
        }

        public void UnRegisterExtension(ICmiExtension extension)
        {
        }

        public IWin32Window DiscoveryLock
        {
            get { return null; }
        }

        public void DiscoverCmoTree(StringCollection path)
        {
        }

        public void NoteCmoChanged(ICmo cmo, NotificationFlags flags)
        {
        }

        public void RenameNode(StringCollection path, string newName)
        {
        }

        public void ExecuteICmiTask(ICmiTask task)
        {
        }
        #endregion
    }
}
