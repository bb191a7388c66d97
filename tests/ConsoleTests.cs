/*
 * Runs the console extension's discovery, tasks and views end to end over a temporary store, with
 * the test class itself acting as the console host. A test seeds the store through the
 * business-layer managers, calls Discover to get the four top folders, then activates a task with
 * a one-node selection and a path, as the console would. A DialogDriver fills in and clicks each
 * dialog the task opens, and Then runs steps that open further windows. Afterwards the test reads
 * the store back and checks which path the task asked the host to rediscover (m_rediscovered) or
 * which node it reported as changed (m_changed). Where the real host would rediscover, the test
 * calls StartLocalDiscovery itself with the recorded path. The "Store" collection keeps its tests
 * from running at the same time, because CmiExtension.DataContainer is reached through the type
 * and shared by every extension.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.UI;
using Obrotro.PasswordManager.Admin.CommonUI.MsObjectPicker;
using Obrotro.PasswordManager.UI.CmoTypes.Application;
using Obrotro.PasswordManager.UI.CmoTypes.ApplicationFolder;
using Obrotro.PasswordManager.UI.CmoTypes.Deployment;
using Obrotro.PasswordManager.UI.CmoTypes.DeploymentFolder;
using Obrotro.PasswordManager.UI.CmoTypes.PasswordManagerRoot;
using Obrotro.PasswordManager.UI.CmoTypes.PolicyFolder;
using Obrotro.PasswordManager.UI.CmoTypes.QuestionBasedAuthentication;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.UI.Forms;
using Obrotro.PasswordManager.UI.Forms.Configure;
using Obrotro.PasswordManager.UI.Forms.PolicyWizard;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.WinFormsControls.Forms;
using PasswordManagerConsoleHost;
using Xunit;
using Application = Obrotro.PasswordManager.Admin.Entities.Application;
using TaskViewGroupContent = Obrotro.PasswordManager.UI.CmoTypes.ApplicationGroup.TaskViewContent;
using TaskPolicyProperties = Obrotro.PasswordManager.UI.CmoTypes.Policy.TaskDisplayProperties;

namespace Tests
{
    /// <summary>
    /// The tree and the tasks, called the way the console calls them, over a temporary store.
    /// </summary>
    [Collection("Store")]
    public class ConsoleTests : IDisposable, ICmiFramework2
    {
        /// <summary>
        /// The store each test works on; Dispose releases it after every test, since xUnit builds a
        /// new instance of this class per test.
        /// </summary>
        private readonly TemporaryStore m_store = new TemporaryStore();
        /// <summary>
        /// Each path the extension passes to DiscoverCmoTree, in the order asked;
        /// m_rediscovered[0][0] is the identifier of the node the first rediscovery starts from.
        /// </summary>
        private readonly List<StringCollection> m_rediscovered = new List<StringCollection>();
        /// <summary>
        /// Each CMO the extension reports through NoteCmoChanged, as the same instance it was
        /// given.
        /// </summary>
        private readonly List<ICmo> m_changed = new List<ICmo>();
        private readonly CmiExtension m_extension;
        /// <summary>
        /// Set by Discover's completion callback and left set afterwards, so a test that discovers
        /// again must Reset it first or the next WaitOne returns at once.
        /// </summary>
        private readonly ManualResetEvent m_discovered = new ManualResetEvent(false);

        public ConsoleTests()
        {
            // This instance is the host both here and in Initialise; the null state means no saved
            // configuration is read, unlike the restore test, which passes a stream.
            m_extension = new CmiExtension(this);
            m_extension.Initialise(this, null);
        }

        public void Dispose()
        {
            // Only the store needs releasing; the extension holds nothing this class disposes.
            m_store.Dispose();
        }

        /// <summary>
        /// A deployment with an application group, and an application.
        /// </summary>
        private IDeployment Seed()
        {
            Application app = new Application();
            app.Name = "Payroll";
            app.Type = AppType.AP_WEB;
            // Payroll is stored first so that the group below can list it by app.Guid.
            new ApplicationManager().CreateApplication(ValueData.StoreInfo, app);
            Deployment deployment = new Deployment();
            deployment.Name = "Sales";
            deployment.UniqueId = "example.com/Sales";
            // The group is created under the deployment that CreateDeployment returns, not under
            // the one built here.
            IDeployment created = new DeploymentManager().CreateDeployment(ValueData.StoreInfo, deployment);
            ApplicationGroup group = new ApplicationGroup(false);
            group.Name = "Office";
            // The group takes the store's default policy, which the content views list as "Default
            // Policy".
            group.PolicyGuid = new PolicyManager().DefaultPolicyGuid;
            AppGroupApplication member = new AppGroupApplication();
            member.ApplicationGuid = app.Guid;
            ((AppGroupApplicationList)group.Applications).Add(member);
            new ApplicationGroupManager().CreateApplicationGroup(ValueData.StoreInfo, created, group);
            return created;
        }

        /// <summary>
        /// Runs the full discovery and waits until the extension holds its trees.
        /// </summary>
        private Dictionary<string, CmoTreeNode> Discover()
        {
            // The progress and tree callbacks never abort; only the completion callback matters
            // here, and it releases the wait below.
            Assert.True(m_extension.StartDiscovery(delegate(int a, int b, out bool abort) { abort = false; },
                delegate(CmoTreeNode tree, ICmo parent, out bool abort) { abort = false; },
                delegate(int count, bool aborted) { m_discovered.Set(); }));
            // Discovery finishes on another thread; 20 seconds bound the wait, and a timeout fails
            // the test.
            Assert.True(m_discovered.WaitOne(20000));
            Dictionary<string, CmoTreeNode> folders = new Dictionary<string, CmoTreeNode>();
            // StructuredCmoTreeNodes is read again every 50 ms, up to 100 times (about 5 s), until
            // four top folders are there. Each folder is keyed by its identifier up to the first
            // colon, so "PM_DEPLOYMENTS:x" gives "PM_DEPLOYMENTS". With fewer than four, a lookup
            // such as folders["PM_POLICIES"] throws KeyNotFoundException.
            for (int i = 0; i < 100 && folders.Count < 4; i++)
            {
                Thread.Sleep(50);
                folders.Clear();
                foreach (CmoTreeNode node in m_extension.StructuredCmoTreeNodes)
                {
                    folders[node.Cmo.GlobalObjectIdentifier.Split(':')[0]] = node;
                }
            }
            return folders;
        }

        /// <summary>
        /// Runs the discovery of that path, as the console does when a task asks for it, and
        /// gives the tree discovered.
        /// </summary>
        private CmoTreeNode Rediscover(StringCollection path)
        {
            // Keeps the last tree reported and stays null if discovery reports none.
            CmoTreeNode found = null;
            // A fresh event on each call, so unlike Discover this can run several times in one
            // test.
            ManualResetEvent done = new ManualResetEvent(false);
            Assert.True(m_extension.StartLocalDiscovery(delegate(int a, int b, out bool abort) { abort = false; },
                delegate(CmoTreeNode tree, ICmo parent, out bool abort) { abort = false; found = tree; },
                delegate(int count, bool aborted) { done.Set(); }, path));
            Assert.True(done.WaitOne(20000));
            return found;
        }

        /// <summary>
        /// Two deployments on directory groups, Staff then Admins.
        /// </summary>
        private void CreateGroupDeployments()
        {
            // The sync type is set on the shared container, which the extension reads too; a
            // directory store is what gives deployments on groups.
            CmiExtension.DataContainer.SynchronizationType.Type = SyncTypes.AD_Store;
            // Adds the Admins group and carol, a member of both Staff and Admins, so both
            // deployments created below apply to carol.
            File.AppendAllLines(Path.Combine(m_store.Folder, "directory.txt"), new string[]
            {
                "Group|example.com/Sales/Admins",
                "User|example.com/Marketing/carol||example.com/Sales/Staff,example.com/Sales/Admins"
            });
            // The order of creation sets the priority: Staff comes first and shows priority 1,
            // Admins 2, as the detail list test expects.
            foreach (string group in new string[] { "Staff", "Admins" })
            {
                Deployment deployment = new Deployment();
                deployment.Name = group;
                deployment.GroupList.Add(new Group("EXAMPLE\\" + group, "example.com/Sales/" + group, null));
                new DeploymentManager().CreateDeployment(ValueData.StoreInfo, deployment);
            }
        }

        /// <summary>
        /// Names of the direct children in tree order; the tests compare them as the order shown.
        /// </summary>
        private static List<string> Names(CmoTreeNode node)
        {
            List<string> names = new List<string>();
            foreach (CmoTreeNode child in node.Children)
            {
                names.Add(child.Cmo.Name);
            }
            return names;
        }

        /// <summary>
        /// The first child, or null for a node without children, in which case the callers' .Cmo
        /// throws.
        /// </summary>
        private static CmoTreeNode First(CmoTreeNode node)
        {
            foreach (CmoTreeNode child in node.Children)
            {
                return child;
            }
            return null;
        }

        /// <summary>
        /// The one-node selection that tasks and views take.
        /// </summary>
        private static CollectionOfICmo Cmos(ICmo cmo)
        {
            CollectionOfICmo cmos = new CollectionOfICmo();
            cmos.Add(cmo);
            return cmos;
        }

        /// <summary>
        /// Runs the steps from the form's own message loop once the driver's handler has
        /// returned, so that a window they open is driven too; a failing step hides the form.
        /// </summary>
        private void Then(Form form, MethodInvoker steps)
        {
            // BeginInvoke queues the steps on the form's thread, so they run after the driver's
            // handler that called Then has returned and the form's modal loop is running again; a
            // window a step opens then reaches the driver like any other. An exception is kept in
            // m_failure and the form is hidden so the task can go on, and the test's
            // Assert.Null(m_failure) reports it.
            form.BeginInvoke((MethodInvoker)delegate
            {
                try
                {
                    steps();
                }
                catch (Exception e)
                {
                    m_failure = e;
                    form.Hide();
                }
            });
        }

        /// <summary>
        /// The exception last caught by Then; it stays null while every step passes, and each test
        /// using Then checks this after Activate.
        /// </summary>
        private Exception m_failure;

        /// <summary>
        /// Shows a view the way the console's result pane does (a driver around it needs a
        /// handler that leaves this form open).
        /// </summary>
        private static Form Show(Control view)
        {
            // The form is shown without a modal loop; DoEvents handles pending messages so the
            // view has loaded and laid out before the test searches it. The caller owns the form
            // and disposes it.
            Form pane = new Form();
            view.Dock = DockStyle.Fill;
            pane.Controls.Add(view);
            pane.Show();
            System.Windows.Forms.Application.DoEvents();
            return pane;
        }

        /// <summary>
        /// The control of that name and type, wherever it is in the parent.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Controls.Find with true also searches nested controls; the first match of type T
            // wins and same-named controls of other types are skipped. With no match the message
            // reads, for example, "No ListBox listBoxDeployments in " followed by the parent's
            // name.
            foreach (Control control in parent.Controls.Find(name, true))
            {
                if (control is T)
                {
                    return (T)control;
                }
            }
            throw new InvalidOperationException("No " + typeof(T).Name + " " + name + " in " + parent.Name);
        }

        /// <summary>
        /// Identifiers in the order given, parent first: PathOf(folder, sales) gives [folder id,
        /// sales id].
        /// </summary>
        private static StringCollection PathOf(params ICmo[] cmos)
        {
            StringCollection path = new StringCollection();
            foreach (ICmo cmo in cmos)
            {
                path.Add(cmo.GlobalObjectIdentifier);
            }
            return path;
        }

        [Fact]
        public void DiscoveryBuildsTheTreeFromTheStore()
        {
            Seed();
            Dictionary<string, CmoTreeNode> folders = Discover();

            // Each folder lists what Seed stored: Sales, then Office under it.
            Assert.Equal(new string[] { "Sales" }, Names(folders["PM_DEPLOYMENTS"]).ToArray());
            Assert.Equal(new string[] { "Office" }, Names(First(folders["PM_DEPLOYMENTS"])).ToArray());
            Assert.Equal(new string[] { "Payroll" }, Names(folders["PM_APPLICATIONS"]).ToArray());
            // The stored AP_WEB type is shown as "Web".
            Assert.Equal("Web", ((ApplicationCmo)First(folders["PM_APPLICATIONS"]).Cmo).ApplicationType);
            // Both policies come from the store without any seeding.
            Assert.Equal(new string[] { "Default Policy", "Domain Policy" }, Names(folders["PM_POLICIES"]).ToArray());
            // Exactly one entry, which the reset test takes as its node.
            Assert.Single(Names(folders["PM_IDENTITYVERIFICATIONFOLDER"]));
        }

        [Fact]
        public void NewApplicationIsCreatedAndItsFolderRediscovered()
        {
            Dictionary<string, CmoTreeNode> folders = Discover();
            ICmo folder = folders["PM_APPLICATIONS"].Cmo;
            using (DialogDriver driver = new DialogDriver())
            {
                driver.When<AppDefinitionWizard>(delegate(AppDefinitionWizard f)
                {
                    f.Controls.Find("textBoxName", true)[0].Text = "Ledger";
                    DialogDriver.Click(f, "btnOK");
                });
                // The selection and path are the applications folder, and this instance is the
                // host that records the rediscovery.
                new TaskNewApplication().Activate(null, m_extension, Cmos(folder), PathOf(folder), this);
                Assert.Empty(driver.Unexpected);
            }
            Assert.Equal("Ledger", new ApplicationManager().ReadApplicationByName(ValueData.StoreInfo, "Ledger", false).Name);
            // The task asks for rediscovery starting at the applications folder.
            Assert.Equal(folder.GlobalObjectIdentifier, m_rediscovered[0][0]);
        }

        [Fact]
        public void EditApplicationKeepsTheDescriptionAndRepaintsTheNode()
        {
            Seed();
            Dictionary<string, CmoTreeNode> folders = Discover();
            ICmo app = First(folders["PM_APPLICATIONS"]).Cmo;
            using (DialogDriver driver = new DialogDriver())
            {
                driver.When<ApplicationEditingPropertyDialog>(delegate(ApplicationEditingPropertyDialog f)
                {
                    f.Controls.Find("textBoxDescription", true)[0].Text = "Payroll web site";
                    DialogDriver.Click(f, "btnOK");
                });
                new TaskEditApplication().Activate(null, m_extension, Cmos(app), PathOf(folders["PM_APPLICATIONS"].Cmo, app), this);
            }
            Assert.Equal("Payroll web site", new ApplicationManager().ReadApplicationByName(ValueData.StoreInfo, "Payroll", false).Description);
            // The edit reports the very node it was given, not a copy.
            Assert.Same(app, m_changed[0]);
        }

        [Fact]
        public void ResetAllUsersEndsEveryEnrolmentAfterConfirmation()
        {
            Dictionary<string, CmoTreeNode> folders = Discover();
            ICmo qba = First(folders["PM_IDENTITYVERIFICATIONFOLDER"]).Cmo;
            // alice is read from the store's directory and enrolled directly, so the reset has an
            // enrolment to end.
            IUserLocation alice = new UserLocationManager().ReadUserByLocationPath(ValueData.StoreInfo, "example.com/Sales/alice");
            new QBA2Manager().EnrollUser(ValueData.StoreInfo, alice);
            using (DialogDriver driver = new DialogDriver())
            {
                // One Yes answer is queued for the confirmation the task asks for.
                driver.Answers.Enqueue(CtxButton.Yes);
                new TaskResetAllUsers().Activate(null, m_extension, Cmos(qba), PathOf(qba), this);
                // The task shows two messages in all.
                Assert.Equal(2, driver.Messages.Count);
            }
            Assert.False(new QBA2Manager().IsUserEnrolled(ValueData.StoreInfo, alice));
        }

        [Fact]
        public void ConfigurationPagesNameTheStoreAndTheSavedStateRestoresIt()
        {
            ICmiExtension2 extension = m_extension;
            // The test store's folder is kept so that it can be handed back through the
            // configuration page.
            string folder = CmiExtension.DataContainer.SynchronizationType.CentralStoreDetails;
            CmiExtension.DataContainer.FullyConfigured = false;
            CmiExtension.DataContainer.SynchronizationType.CentralStoreDetails = null;
            // With these two values cleared, the extension asks for configuration again.
            Assert.True(extension.RequiresDiscoveryConfiguration);
            ((SyncTypeConfig)extension.ConfigurationPages[0]).StoreFolder = folder;
            ((SyncTypeConfig)extension.ConfigurationPages[0]).StoreType = SyncTypes.AD_Domain;
            // The page's folder and type reach the saved state through this save; they are read
            // back below after being cleared.
            extension.SaveDiscoveryConfiguration();
            MemoryStream state = new MemoryStream();
            Assert.True(m_extension.SavePersistentState(state));

            // The container is shared, so it is cleared again; otherwise the checks after
            // restoring would pass on values left over from the save rather than values read from
            // the stream.
            CmiExtension.DataContainer.FullyConfigured = false;
            CmiExtension.DataContainer.SynchronizationType.CentralStoreDetails = null;
            // Rewound, or Initialise would start reading at the end of the stream.
            state.Position = 0;
            CmiExtension restored = new CmiExtension(this);
            restored.Initialise(this, state);

            Assert.False(((ICmiExtension2)restored).RequiresDiscoveryConfiguration);
            Assert.Equal(folder, CmiExtension.DataContainer.SynchronizationType.CentralStoreDetails);
            Assert.Equal(SyncTypes.AD_Domain, CmiExtension.DataContainer.SynchronizationType.Type);
            // The type's display text follows from the restored AD_Domain type.
            Assert.Equal("Active Directory domain", CmiExtension.DataContainer.SynchronizationType.CentralStoreType);
        }

        [Fact]
        public void ManageTemplatesCreatesAnApplicationAndTheRootIsRediscovered()
        {
            Application template = new Application();
            template.Name = "Web template";
            template.Type = AppType.AP_WEB;
            new ApplicationTemplateManager().CreateApplicationTemplate(ValueData.StoreInfo, template);
            Discover();
            // A new RootCmo, not a node from discovery; its identifier is where the rediscovery
            // must start.
            ICmo root = new RootCmo();
            using (DialogDriver driver = new DialogDriver())
            {
                driver.When<ManageTemplateForm>(delegate(ManageTemplateForm f)
                {
                    ((ListBox)f.Controls.Find("listBoxTemplates", true)[0]).SelectedIndex = 0;
                    f.Controls.Find("textBoxName", true)[0].Text = "Intranet";
                    DialogDriver.Click(f, "btnCreate");
                    // Create makes the application "Intranet" from the selected template, and
                    // Close ends the form.
                    DialogDriver.Click(f, "btnClose");
                });
                new TaskManageTemplates().Activate(null, m_extension, Cmos(root), PathOf(root), this);
                Assert.Empty(driver.Unexpected);
            }
            // Assert.Single requires exactly one rediscovery request.
            Assert.Equal(root.GlobalObjectIdentifier, Assert.Single(m_rediscovered)[0]);

            // The host rediscovers that path: the whole tree, with the new application.
            m_discovered.Reset();
            // Discover left m_discovered set, hence the Reset before this call; the path from the
            // root rediscovers every folder.
            Assert.True(m_extension.StartLocalDiscovery(delegate(int a, int b, out bool abort) { abort = false; },
                delegate(CmoTreeNode tree, ICmo parent, out bool abort) { abort = false; },
                delegate(int count, bool aborted) { m_discovered.Set(); }, m_rediscovered[0]));
            Assert.True(m_discovered.WaitOne(20000));
            List<string> applications = null;
            foreach (CmoTreeNode node in m_extension.StructuredCmoTreeNodes)
            {
                if (node.Cmo.GlobalObjectIdentifier.StartsWith("PM_APPLICATIONS"))
                {
                    applications = Names(node);
                }
            }
            // "Intranet" is the only application because none was seeded; if no folder matched,
            // applications would stay null and ToArray would throw.
            Assert.Equal(new string[] { "Intranet" }, applications.ToArray());
        }

        /// <summary>
        /// Runs Locate Deployment for the user of that account name; the deployment shown.
        /// </summary>
        private string Locate(ICmo folder, string account, DialogDriver driver)
        {
            // Stays null if the Locate Deployment form never opens.
            string shown = null;
            driver.When<LocateDeploymentForm>(delegate(LocateDeploymentForm f)
            {
                // The steps go through Then because buttonSelect opens the object picker; run from
                // the form's own loop, the picker reaches the handler below.
                Then(f, delegate
                {
                    DialogDriver.Click(f, "buttonSelect");
                    // Read right after Select, while the form is still open.
                    shown = f.Controls.Find("textBoxDeployment", true)[0].Text;
                    DialogDriver.Click(f, "buttonClose");
                });
            });
            driver.When<ObjectPickerForm>(delegate(ObjectPickerForm f)
            {
                ListView entries = (ListView)f.Controls.Find("listViewEntries", true)[0];
                // FindItemWithText takes the first item whose text begins with the account, so
                // "EXAMPLE\\al" would also pick "EXAMPLE\\alice"; with no match it gives null and
                // the handler throws.
                entries.FindItemWithText(account).Selected = true;
                DialogDriver.Click(f, "buttonOK");
            });
            new TaskLocateDeployment().Activate(null, m_extension, Cmos(folder), PathOf(folder), this);
            Assert.Null(m_failure);
            Assert.Empty(driver.Unexpected);
            return shown;
        }

        [Fact]
        public void LocateDeploymentShowsTheDeploymentOfThePickedUser()
        {
            Seed();
            using (DialogDriver driver = new DialogDriver())
            {
                // alice's location, example.com/Sales/alice, lies under the Sales deployment's
                // example.com/Sales.
                Assert.Equal("Sales", Locate(Discover()["PM_DEPLOYMENTS"].Cmo, "EXAMPLE\\alice", driver));
                Assert.Empty(driver.Messages);
            }
        }

        [Fact]
        public void LocateDeploymentForAUserNoDeploymentCoversShowsDeploymentNotFound()
        {
            using (DialogDriver driver = new DialogDriver())
            {
                // Without Seed no deployment covers alice, so the text box stays empty and the
                // only message is the localised DeploymentNotFound text.
                Assert.Equal("", Locate(Discover()["PM_DEPLOYMENTS"].Cmo, "EXAMPLE\\alice", driver));
                Assert.Equal(LocalisedString.Load("PasswordManager_ErrorMessage_", "DeploymentNotFound"), Assert.Single(driver.Messages));
            }
        }

        /// <summary>
        /// In a directory store, two deployments on the groups of a user: the priority form lists
        /// both, stores the order changed in it, the rediscovered folder lists them in that order,
        /// and Locate Deployment follows it.
        /// </summary>
        [Fact]
        public void SetDeploymentPriorityReordersGroupDeploymentsAndLocateFollows()
        {
            CreateGroupDeployments();
            ICmo folder = Discover()["PM_DEPLOYMENTS"].Cmo;
            int listed = 0;
            using (DialogDriver driver = new DialogDriver())
            {
                // carol belongs to both groups; with Staff first in priority, Locate shows Staff.
                Assert.Equal("Staff", Locate(folder, "EXAMPLE\\carol", driver));
                driver.When<ConfigureDeploymentPriorityForm>(delegate(ConfigureDeploymentPriorityForm f)
                {
                    ListBox list = Find<ListBox>(f, "listBoxDeployments");
                    listed = list.Items.Count;
                    // Index 1 is Admins, second in priority; Move Up puts it first.
                    list.SelectedIndex = 1;
                    DialogDriver.Click(f, "buttonMoveUp");
                    DialogDriver.Click(f, "buttonOK");
                });
                new TaskSetDeploymentPriority().Activate(null, m_extension, Cmos(folder), PathOf(folder), this);
                Assert.Equal(folder.GlobalObjectIdentifier, Assert.Single(m_rediscovered)[0]);
                // The rediscovered folder lists the children in the new order.
                Assert.Equal(new string[] { "Admins", "Staff" }, Names(Rediscover(m_rediscovered[0])).ToArray());
                // Locate now follows the new priority for the same user.
                Assert.Equal("Admins", Locate(folder, "EXAMPLE\\carol", driver));
                Assert.Empty(driver.Messages);
            }
            // Checked after the task has finished because the handler sets listed while the task
            // runs; both deployments were offered.
            Assert.Equal(2, listed);
        }

        /// <summary>
        /// The console's detail list of the deployments folder: the columns that the deployments
        /// mark, headed by the extension's texts, with how each is assigned and its priority.
        /// </summary>
        [Fact]
        public void DetailListOfTheDeploymentsShowsAssignedByAndPriority()
        {
            Seed();
            CreateGroupDeployments();
            List<ICmo> deployments = new List<ICmo>();
            foreach (CmoTreeNode node in Discover()["PM_DEPLOYMENTS"].Children)
            {
                deployments.Add(node.Cmo);
            }

            // Builds the console host's detail list for these nodes.
            ListView list = MainForm.NewDetailList(m_extension, deployments);

            List<string> headers = new List<string>();
            foreach (ColumnHeader column in list.Columns)
            {
                headers.Add(column.Text);
            }
            Assert.Equal(new string[] { "Name", "Description", "Assigned By", "Priority" }, headers.ToArray());
            Assert.Equal(90, list.Columns[3].Width);
            List<string> rows = new List<string>();
            foreach (ListViewItem row in list.Items)
            {
                // SubItems[0] is the item's own text, so SubItems[2] and SubItems[3] are the
                // Assigned By and Priority columns.
                rows.Add(row.Text + "|" + row.SubItems[2].Text + "|" + row.SubItems[3].Text);
            }
            // Sales, from Seed, is placed by its hierarchy location and has no priority; the group
            // deployments are numbered in the order they were created.
            Assert.Equal(new string[] { "Sales|Hierarchy|Not applicable", "Staff|Group|1", "Admins|Group|2" }, rows.ToArray());
        }

        [Fact]
        public void CopyDeploymentInADomainStoreGoesThroughTheDirectoryCopyForm()
        {
            // The domain sync type is set before seeding and discovery, so that the task uses the
            // directory copy form.
            CmiExtension.DataContainer.SynchronizationType.Type = SyncTypes.AD_Domain;
            Seed();
            Dictionary<string, CmoTreeNode> folders = Discover();
            ICmo folder = folders["PM_DEPLOYMENTS"].Cmo;
            ICmo sales = First(folders["PM_DEPLOYMENTS"]).Cmo;
            using (DialogDriver driver = new DialogDriver())
            {
                driver.When<CopyADBasedDeploymentCmoForm>(delegate(CopyADBasedDeploymentCmoForm f)
                {
                    Find<TextBox>(f, "textBoxADLocation").Text = "example.com/Marketing";
                    DialogDriver.Click(f, "btnOK");
                });
                new TaskCopyDeployment().Activate(null, m_extension, Cmos(sales), PathOf(folder, sales), this);
                Assert.Empty(driver.Unexpected);
                Assert.Empty(driver.Messages);
            }
            // The copy is named after the original plus " (1)" and takes the location typed into
            // the form.
            Assert.Equal("example.com/Marketing", new DeploymentManager().ReadDeploymentByName(ValueData.StoreInfo, "Sales (1)", false).UniqueId);
            Assert.Equal(folder.GlobalObjectIdentifier, Assert.Single(m_rediscovered)[0]);
        }

        [Fact]
        public void MoveDeploymentMovesItToTheNewLocationAndRediscoversTheFolder()
        {
            Seed();
            Dictionary<string, CmoTreeNode> folders = Discover();
            ICmo folder = folders["PM_DEPLOYMENTS"].Cmo;
            ICmo sales = First(folders["PM_DEPLOYMENTS"]).Cmo;
            using (DialogDriver driver = new DialogDriver())
            {
                driver.When<MoveCmoForm>(delegate(MoveCmoForm f)
                {
                    f.Controls.Find("LocationTextBox", true)[0].Text = "example.com";
                    DialogDriver.Click(f, "btnOK");
                });
                new TaskMoveDeployment().Activate(null, m_extension, Cmos(sales), PathOf(folder, sales), this);
                Assert.Empty(driver.Unexpected);
                Assert.Empty(driver.Messages);
            }
            // The name stays and the location is replaced by the one typed in.
            Assert.Equal("example.com", new DeploymentManager().ReadDeploymentByName(ValueData.StoreInfo, "Sales", false).UniqueId);
            Assert.Equal(folder.GlobalObjectIdentifier, Assert.Single(m_rediscovered)[0]);
        }

        [Fact]
        public void SyncPointViewShowsTheDeploymentsLocation()
        {
            Seed();
            Dictionary<string, CmoTreeNode> folders = Discover();
            ICmo sales = First(folders["PM_DEPLOYMENTS"]).Cmo;
            // The driver's Form handler does nothing, so the pane Show opens stays open; the pane
            // is disposed before the driver.
            using (DialogDriver driver = new DialogDriver().When<Form>(delegate(Form pane) { }))
            using (Form pane = Show(new TaskViewLocalSyncPoint().CreateViewControl(m_extension, Cmos(sales))))
            {
                TreeView tree = Find<TreeView>(pane, "treeView");
                // The single node carries the deployment's name.
                Assert.Equal("Sales", ((TreeNode)Assert.Single(tree.Nodes)).Text);
                Assert.Empty(driver.Messages);
            }
        }

        [Fact]
        public void ApplicationGroupContentViewListsItsPolicyAndApplications()
        {
            Seed();
            Dictionary<string, CmoTreeNode> folders = Discover();
            // The first child of the first deployment is Office.
            ICmo office = First(First(folders["PM_DEPLOYMENTS"])).Cmo;
            using (DialogDriver driver = new DialogDriver().When<Form>(delegate(Form pane) { }))
            using (Form pane = Show(new TaskViewGroupContent().CreateViewControl(m_extension, Cmos(office))))
            {
                ListView policy = Find<ListView>(pane, "listViewPolicy");
                ListView applications = Find<ListView>(pane, "listViewApplications");
                Assert.Equal("Default Policy", ((ListViewItem)Assert.Single(policy.Items)).Text);
                Assert.Equal("Payroll", ((ListViewItem)Assert.Single(applications.Items)).Text);
                Assert.Empty(driver.Messages);
            }
        }

        [Fact]
        public void ContentOfAGroupMadeInTheSameSessionListsItsPolicyAndApplications()
        {
            Seed();
            Application ledger = new Application();
            ledger.Name = "Ledger";
            // Ledger is stored before discovery so that the new group can choose it.
            new ApplicationManager().CreateApplication(ValueData.StoreInfo, ledger);
            Dictionary<string, CmoTreeNode> folders = Discover();
            ICmo sales = First(folders["PM_DEPLOYMENTS"]).Cmo;
            using (DialogDriver driver = new DialogDriver())
            {
                driver.When<EditApplicationGroupForm>(delegate(EditApplicationGroupForm f)
                {
                    // The steps run from the form's own loop, and any failure lands in m_failure.
                    Then(f, delegate
                    {
                        f.Controls.Find("textBoxName", true)[0].Text = "Counter";
                        ((ListView)f.Controls.Find("listViewAvailableApplications", true)[0]).Items[0].Selected = true;
                        DialogDriver.Click(f, "buttonAdd");
                        DialogDriver.Click(f, "buttonOK");
                    });
                });
                new TaskNewApplicationGroup().Activate(null, m_extension, Cmos(sales), PathOf(folders["PM_DEPLOYMENTS"].Cmo, sales), this);
                Assert.Null(m_failure);
                Assert.Empty(driver.Unexpected);
            }

            // The host rediscovers the deployment and shows the node it gets back.
            CmoTreeNode deployment = null;
            m_discovered.Reset();
            // deployment keeps the last tree reported for the path the new-group task recorded.
            Assert.True(m_extension.StartLocalDiscovery(delegate(int a, int b, out bool abort) { abort = false; },
                delegate(CmoTreeNode tree, ICmo parent, out bool abort) { deployment = tree; abort = false; },
                delegate(int count, bool aborted) { m_discovered.Set(); }, m_rediscovered[0]));
            Assert.True(m_discovered.WaitOne(20000));
            // The new group is expected as the deployment's first child.
            ICmo counter = First(deployment).Cmo;
            Assert.Equal("Counter", counter.Name);
            using (DialogDriver driver = new DialogDriver().When<Form>(delegate(Form pane) { }))
            using (Form pane = Show(new TaskViewGroupContent().CreateViewControl(m_extension, Cmos(counter))))
            {
                // The steps chose no policy, yet the view lists the default one.
                Assert.Equal("Default Policy", ((ListViewItem)Assert.Single(Find<ListView>(pane, "listViewPolicy").Items)).Text);
                Assert.Equal("Ledger", ((ListViewItem)Assert.Single(Find<ListView>(pane, "listViewApplications").Items)).Text);
                Assert.Empty(driver.Messages);
            }
        }

        [Fact]
        public void PolicyPropertiesShowTheStoredPolicy()
        {
            Dictionary<string, CmoTreeNode> folders = Discover();
            ICmo policy = First(folders["PM_POLICIES"]).Cmo;
            // The policy's property view shows its PolicyData in the grid; the first policy node
            // is the default policy.
            PropertyView view = (PropertyView)new TaskPolicyProperties().CreateViewControl(m_extension, Cmos(policy));
            Assert.Equal("Default Policy", ((PolicyData)view.Grid.SelectedObject).Name);
        }

        [Fact]
        public void NewPolicyWizardCreatesThePolicyAndRediscoversTheFolder()
        {
            Dictionary<string, CmoTreeNode> folders = Discover();
            ICmo folder = folders["PM_POLICIES"].Cmo;
            using (DialogDriver driver = new DialogDriver())
            {
                driver.When<NewPolicyWizard>(delegate(NewPolicyWizard w)
                {
                    Then(w, delegate
                    {
                        w.Controls.Find("tbName", true)[0].Text = "Strict";
                        // Next is clicked until it is disabled, which relies on the last page
                        // disabling it; Finish then creates the policy.
                        while (w.Controls.Find("wizardNextButton", true)[0].Enabled)
                        {
                            DialogDriver.Click(w, "wizardNextButton");
                        }
                        DialogDriver.Click(w, "wizardFinishButton");
                    });
                });
                new TaskNewPolicy().Activate(null, m_extension, Cmos(folder), PathOf(folder), this);
                Assert.Null(m_failure);
                Assert.Empty(driver.Unexpected);
            }
            Assert.Equal("Strict", new PolicyData("Strict").Name);
            // The new-policy task asks for rediscovery starting at the policies folder.
            Assert.Equal(folder.GlobalObjectIdentifier, Assert.Single(m_rediscovered)[0]);
        }

        #region ICmiFramework2 (the console's side, as the tests need it)

        /// <summary>
        /// The tests construct the extension themselves, so registration does nothing.
        /// </summary>
        public void RegisterExtension(ICmiExtension extension)
        {
        }

        public void UnRegisterExtension(ICmiExtension extension)
        {
        }

        public IWin32Window DiscoveryLock
        {
            // No owner window for discovery.
            get { return null; }
        }

        /// <summary>
        /// The path is only recorded; tests that need the result run StartLocalDiscovery themselves
        /// with it.
        /// </summary>
        public void DiscoverCmoTree(StringCollection path)
        {
            m_rediscovered.Add(path);
        }

        public void NoteCmoChanged(ICmo cmo, NotificationFlags flags)
        {
            m_changed.Add(cmo);
        }

        /// <summary>
        /// Renames are dropped; no test checks them.
        /// </summary>
        public void RenameNode(StringCollection path, string newName)
        {
        }

        /// <summary>
        /// Tasks are not run here; the tests call Activate directly.
        /// </summary>
        public void ExecuteICmiTask(ICmiTask task)
        {
        }

        #endregion
    }
}
