/*
 * Drives the shared Windows Forms dialogs end to end against a temporary store. Most tests first
 * build entities through the data-object layer, then open a dialog modally and let the
 * DialogDriver fill and click it once it appears. Afterwards they read the stored state back
 * through freshly loaded data objects. Press is the common path: it registers the fill-and-click
 * handler, shows the dialog, and treats a dialog still visible shortly after the press as refused.
 * The driver also records every message box, so tests compare the exact texts shown and expect its
 * Unexpected list to stay empty.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.UI.Forms;
using Xunit;
using TaskStatus = Obrotro.PasswordManager.Admin.CommonUI.Data.ValueData.TaskStatus;

namespace Tests
{
    /// <summary>
    /// The shared dialogs of src/Forms, each driven as a user drives it over a temporary store.
    /// </summary>
    [Collection("Store")]
    public class DialogsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own store. The data
        /// objects reach the store through static state such as ValueData.StoreInfo, which is why
        /// the class sits in the Store collection: xUnit runs the classes of one collection one
        /// after another.
        /// </summary>
        private readonly TemporaryStore m_store = new TemporaryStore();
        private readonly DialogDriver m_driver = new DialogDriver();

        public void Dispose()
        {
            // The driver is disposed before the store that its dialogs worked on.
            m_driver.Dispose();
            m_store.Dispose();
        }

        #region Helpers

        /// <summary>
        /// Shows the dialog; once it is up, fills it and presses the button. A dialog that stays
        /// open after the press has refused the input: it is then cancelled, and Cancel returned.
        /// </summary>
        private DialogResult Press<T>(T form, Action<T> fill, string button) where T : Form
        {
            // A Windows Forms timer ticks on the UI thread, inside the dialog's own message loop,
            // so it can only fire while ShowDialog is running.
            Timer check = new Timer();
            // The 300 ms grace lets a dialog that accepts its input close itself first; whatever
            // is still visible after that has refused the input.
            check.Interval = 300;
            check.Tick += delegate
            {
                check.Stop();
                if (form.Visible)
                {
                    // Setting DialogResult on a modal form closes it, so ShowDialog returns Cancel
                    // here.
                    form.DialogResult = DialogResult.Cancel;
                }
            };
            m_driver.When<T>(delegate(T f)
            {
                fill(f);
                DialogDriver.Click(f, button);
                // The timer starts only after the click, so the grace period counts from the press
                // rather than from the dialog's appearance.
                check.Start();
            });
            try
            {
                return form.ShowDialog();
            }
            finally
            {
                check.Dispose();
                // This runs even when ShowDialog throws: the timer is released, and no window the
                // driver was not told to expect may have appeared.
                Assert.Empty(m_driver.Unexpected);
            }
        }

        /// <summary>
        /// Searches every nested control, not only direct children, and takes the first match. A
        /// missing name fails on the index and a control of the wrong type fails on the cast.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Creates the policy through an unnamed PolicyData, then returns a fresh instance loaded
        /// by name, so callers hold the store's own values, such as the Guid assigned on creation.
        /// </summary>
        private static PolicyData NewPolicy(string name)
        {
            PolicyData policy = new PolicyData(null);
            policy.Name = name;
            Assert.Equal(TaskStatus.Success, policy.CreatePolicy());
            return new PolicyData(name);
        }

        private static DeploymentData NewDeployment(string name, string location)
        {
            DeploymentData deployment = new DeploymentData(null, null);
            deployment.Name = name;
            deployment.SyncPointLocation = location;
            Assert.Equal(TaskStatus.Successful, deployment.CreateDeployment());
            // Reloaded by name and Guid so the caller holds the deployment as stored.
            return new DeploymentData(name, deployment.Guid);
        }

        private static IApplication NewApplication(string name, params IPage[] pages)
        {
            // Fully qualified because the name Application alone would clash with
            // System.Windows.Forms.Application.
            Obrotro.PasswordManager.Admin.Entities.Application application = new Obrotro.PasswordManager.Admin.Entities.Application();
            application.Name = name;
            foreach (IPage page in pages)
            {
                application.AddPage(page);
            }
            // The returned IApplication carries the Guid that the store assigned, which tests use
            // to check group membership.
            return new ApplicationManager().CreateApplication(ValueData.StoreInfo, application);
        }

        #endregion

        #region Jobs

        [Fact]
        public void CopyCmoFormCopiesThePolicyUnderTheNameTyped()
        {
            CopyCmoForm form = new CopyCmoForm();
            form.DataObject = new PolicyData("Default Policy", PolicyData.DefaultPolicyGuid);
            // The preset name is replaced by the fill, so the copy must be stored under the typed
            // name "Web".
            form.CopyName = "Copy of Default Policy";

            Assert.Equal(DialogResult.OK, Press(form, delegate(CopyCmoForm f) { f.CopyName = "Web"; }, "btnOK"));

            Assert.True(form.RefreshTree);
            // The copy gets a Guid of its own rather than the default policy's.
            Assert.NotEqual(PolicyData.DefaultPolicyGuid, new PolicyData("Web").Guid);
            // The store starts with two policies (the refusal test below counts 2), so one
            // successful copy gives 3.
            Assert.Equal(3, PolicyData.AllPolicyEntities.Count);
        }

        [Fact]
        public void RenameCmoFormRenamesThePolicy()
        {
            PolicyData policy = NewPolicy("Web");
            RenameCmoForm form = new RenameCmoForm();
            form.DataObject = policy;
            // The preset name is overwritten through the text box, so the dialog has to read the
            // name from its control.
            form.NewName = policy.Name;

            Assert.Equal(DialogResult.OK, Press(form, delegate(RenameCmoForm f) { Find<TextBox>(f, "textBoxNewName").Text = "Intranet"; }, "btnOK"));

            Assert.True(form.RefreshTree);
            // The same Guid under the new name shows the policy was renamed in place, not
            // recreated.
            Assert.Equal(policy.Guid, new PolicyData("Intranet").Guid);
            Assert.Throws<EntityNotFoundException>(delegate { new PolicyData("Web"); });
        }

        [Fact]
        public void DeleteCmoFormDeletesThePolicy()
        {
            PolicyData policy = NewPolicy("Web");
            DeleteCmoForm form = new DeleteCmoForm();
            form.DataObject = policy;
            form.ObjectName = policy.Name;

            // Deletion needs no input, only the OK press.
            Assert.Equal(DialogResult.OK, Press(form, delegate(DeleteCmoForm f) { }, "btnOK"));

            Assert.True(form.RefreshTree);
            Assert.Throws<EntityNotFoundException>(delegate { new PolicyData("Web"); });
        }

        [Fact]
        public void RedirectUsersFormRedirectsTheUsersToAnotherShare()
        {
            DeploymentData sales = NewDeployment("Sales", "example.com/Sales");
            // The folder must exist, because the dialog refuses a path that does not exist.
            string share = Path.Combine(m_store.Folder, "share");
            Directory.CreateDirectory(share);
            RedirectUsersForm form = new RedirectUsersForm();
            form.DataObject = sales;

            Assert.Equal(DialogResult.OK, Press(form, delegate(RedirectUsersForm f)
            {
                // The rbnIFS option has to be checked for the path typed into tbIFSFileName to be
                // used.
                Find<RadioButton>(f, "rbnIFS").Checked = true;
                Find<TextBox>(f, "tbIFSFileName").Text = share;
            }, "btnOk"));

            Assert.Equal(share, new DeploymentData("Sales", sales.Guid).RedirectUserPath);
        }

        [Fact]
        public void EditApplicationGroupFormCreatesAGroupAndThenEditsIt()
        {
            DeploymentData sales = NewDeployment("Sales", "example.com/Sales");
            // A deployment is addressed as a container by the prefix PM_DEPLOYMENT: followed by
            // its Guid; groups are created and looked up under this path.
            string path = "PM_DEPLOYMENT:" + sales.Guid;
            IApplication mail = NewApplication("Mail");
            NameValueCollection all = new NameValueCollection();
            // Maps each application's name to its Guid; here it holds only Mail.
            all.Add("Mail", mail.Guid);

            EditApplicationGroupForm create = new EditApplicationGroupForm(path, null, sales.Deployment);
            create.AllApplications = all;
            create.AllAvailableApplications = DeploymentData.GetAllAvailableApplications(path, all);
            Assert.Equal(DialogResult.OK, Press(create, delegate(EditApplicationGroupForm f)
            {
                Find<TextBox>(f, "textBoxName").Text = "Office";
                Find<TextBox>(f, "textBoxDescription").Text = "Office staff";
                // Selecting the only available application and pressing Add moves it into the
                // selected list, where checking it is stored as EnableBulkAdd.
                Find<ListView>(f, "listViewAvailableApplications").Items[0].Selected = true;
                DialogDriver.Click(f, "buttonAdd");
                Find<ListView>(f, "listViewSelectedApplications").Items[0].Checked = true;
            }, "buttonOK"));

            AppGroupData office = new AppGroupData("Office", null, path);
            Assert.Equal("Office staff", office.AppGroup.Description);
            // No policy is chosen in the dialog, so the group is stored with the default policy.
            Assert.Equal(PolicyData.DefaultPolicyGuid, office.AppGroup.PolicyGuid);
            IAppGroupApplication member = Assert.Single((AppGroupApplicationList)office.AppGroup.Applications);
            Assert.Equal(mail.Guid, member.ApplicationGuid);
            Assert.True(member.EnableBulkAdd);

            EditApplicationGroupForm edit = new EditApplicationGroupForm(path, office, sales.Deployment);
            edit.AllApplications = all;
            // This overload also receives the existing group, so the available list is computed
            // with the group's current members taken into account.
            edit.AllAvailableApplications = DeploymentData.GetAllAvailableApplications(path, all, sales.Deployment, office);
            Assert.Equal(DialogResult.OK, Press(edit, delegate(EditApplicationGroupForm f)
            {
                // In edit mode the dialog opens with the group's stored name already filled in.
                Assert.Equal("Office", Find<TextBox>(f, "textBoxName").Text);
                Find<TextBox>(f, "textBoxDescription").Text = "Back office";
                Find<ListView>(f, "listViewSelectedApplications").Items[0].Selected = true;
                // Removing the sole member must leave the stored group with no applications.
                DialogDriver.Click(f, "buttonRemove");
            }, "buttonOK"));

            AppGroupData edited = new AppGroupData("Office", null, path);
            // Same Guid: editing updated the group rather than creating a new one.
            Assert.Equal(office.Guid, edited.Guid);
            Assert.Equal("Back office", edited.AppGroup.Description);
            Assert.Equal(0, edited.AppGroup.Applications.Count);
        }

        [Fact]
        public void ApplicationContentViewListsTheFormsOfTheStoredApplication()
        {
            // Both pages are stored with the application and then read back by name below.
            NewApplication("Mail", new WebPage("Sign in", FormTypeValues.LogonForm), new WebPage("Change password", FormTypeValues.ChangeForm));
            ApplicationContentView view = new ApplicationContentView();
            view.Pages = new ApplicationManager().ReadApplicationByName(ValueData.StoreInfo, "Mail", false).Pages;

            // The view is hosted in a shown form so that its handle is created and its list is
            // filled.
            using (Form host = new Form())
            {
                host.Controls.Add(view);
                host.Show();
                ListView list = Find<ListView>(view, "listViewForms");
                Assert.Equal(2, list.Items.Count);
                // Rows come out sorted by page name, so "Change password" comes before "Sign in".
                // The second column shows the form type's display text.
                Assert.Equal("Change password", list.Items[0].Text);
                Assert.Equal("Password Change", list.Items[0].SubItems[1].Text);
                Assert.Equal("Sign in", list.Items[1].Text);
                Assert.Equal("Logon", list.Items[1].SubItems[1].Text);
            }
        }

        [Fact]
        public void LocationTreeListsTheDirectoryEntries()
        {
            LocationTreeView tree = new LocationTreeView();
            using (Form host = new Form())
            {
                host.Controls.Add(tree);
                host.Show();
                // Passing null loads the tree from its root, so the single top node is the domain
                // with its three child entries.
                tree.LoadTreeView(null);

                TreeView view = Find<TreeView>(tree, "treeView");
                Assert.Single(view.Nodes);
                Assert.Equal("example.com", view.Nodes[0].Text);
                // Child order is not part of the check: Texts sorts the labels before the
                // comparison.
                Assert.Equal(new string[] { "Marketing", "Sales", "Support" }, Texts(view.Nodes[0].Nodes));
                Assert.Equal("example.com", tree.LocationPath);
                // A successful load shows no message box.
                Assert.Empty(m_driver.Messages);
            }
        }

        private static string[] Texts(TreeNodeCollection nodes)
        {
            string[] texts = new string[nodes.Count];
            for (int i = 0; i < nodes.Count; i++)
            {
                texts[i] = nodes[i].Text;
            }
            // Sorts with the default string comparer, so only the set of labels matters.
            Array.Sort(texts);
            return texts;
        }

        [Fact]
        public void EmptyNameIsRefusedWithTheCodesMessage()
        {
            CopyCmoForm form = new CopyCmoForm();
            form.DataObject = new PolicyData("Default Policy", PolicyData.DefaultPolicyGuid);

            // A name of blanks alone counts as empty and is refused.
            Assert.Equal(DialogResult.Cancel, Press(form, delegate(CopyCmoForm f) { f.CopyName = "  "; }, "btnOK"));

            Assert.False(form.RefreshTree);
            Assert.Equal(new string[] { "The policy name cannot be empty." }, m_driver.Messages.ToArray());
            // Still the store's initial two policies: nothing was copied.
            Assert.Equal(2, PolicyData.AllPolicyEntities.Count);
        }

        #endregion

        #region Refusals and failures

        [Fact]
        public void RenameToAUsedNameOrDeleteOfTheDefaultPolicyKeepsTheDialogOpen()
        {
            PolicyData web = NewPolicy("Web");
            RenameCmoForm rename = new RenameCmoForm();
            rename.DataObject = web;
            // "Domain Policy" is one of the two policies the store starts with, so this rename
            // collides.
            Assert.Equal(DialogResult.Cancel, Press(rename, delegate(RenameCmoForm f) { f.NewName = "Domain Policy"; }, "btnOK"));
            Assert.False(rename.RefreshTree);
            Assert.Equal(web.Guid, new PolicyData("Web").Guid);

            DeleteCmoForm delete = new DeleteCmoForm();
            // The default policy cannot be deleted, so the dialog stays open.
            delete.DataObject = new PolicyData("Default Policy", PolicyData.DefaultPolicyGuid);
            Assert.Equal(DialogResult.Cancel, Press(delete, delegate(DeleteCmoForm f) { }, "btnOK"));
            Assert.False(delete.RefreshTree);

            // Both refusals go through one driver, so the messages are recorded in the order the
            // presses happened.
            Assert.Equal(new string[]
            {
                "A policy with this name already exists.",
                "The default policy cannot be deleted."
            }, m_driver.Messages.ToArray());
            // Two initial policies plus Web: the refused rename and delete changed nothing.
            Assert.Equal(3, PolicyData.AllPolicyEntities.Count);
        }

        [Fact]
        public void RedirectToTheSamePathOrAMissingFolderIsRefused()
        {
            DeploymentData sales = NewDeployment("Sales", "example.com/Sales");
            // The store's own folder is refused as the point the users already use; the missing
            // subfolder is refused as unreachable. The messages below follow the same order.
            foreach (string target in new string[] { m_store.Folder, Path.Combine(m_store.Folder, "missing") })
            {
                RedirectUsersForm form = new RedirectUsersForm();
                form.DataObject = sales;
                Assert.Equal(DialogResult.Cancel, Press(form, delegate(RedirectUsersForm f)
                {
                    Find<RadioButton>(f, "rbnIFS").Checked = true;
                    Find<TextBox>(f, "tbIFSFileName").Text = target;
                }, "btnOk"));
            }
            Assert.Equal(new string[]
            {
                "The users already use this synchronization point. Choose another one.",
                "The synchronization point path does not exist or cannot be reached."
            }, m_driver.Messages.ToArray());
            // Neither refusal stored a redirect path.
            Assert.True(string.IsNullOrEmpty(new DeploymentData("Sales", sales.Guid).RedirectUserPath));
        }

        [Fact]
        public void RedirectThatFailsKeepsTheDialogOpen()
        {
            DeploymentData sales = NewDeployment("Sales", "example.com/Sales");
            string share = Path.Combine(m_store.Folder, "share");
            Directory.CreateDirectory(share);
            // The deployment is deleted behind the form's back, so the redirect fails inside the
            // job after the path itself has passed the checks.
            Assert.Equal(TaskStatus.Successful, new DeploymentData("Sales", sales.Guid).Delete(null));

            RedirectUsersForm form = new RedirectUsersForm();
            form.DataObject = sales;
            Assert.Equal(DialogResult.Cancel, Press(form, delegate(RedirectUsersForm f)
            {
                Find<RadioButton>(f, "rbnIFS").Checked = true;
                Find<TextBox>(f, "tbIFSFileName").Text = share;
            }, "btnOk"));
            // Exactly one message box reports the failure, and the dialog stays open.
            Assert.Single(m_driver.Messages);
        }

        [Fact]
        public void NewApplicationGroupWithAUsedNameIsRefused()
        {
            DeploymentData sales = NewDeployment("Sales", "example.com/Sales");
            string path = "PM_DEPLOYMENT:" + sales.Guid;
            AppGroupData office = new AppGroupData(null, null, path);
            office.Name = "Office";
            office.AppGroup.PolicyGuid = PolicyData.DefaultPolicyGuid;
            Assert.Equal(TaskStatus.Success, office.CreateApplicationGroup());

            EditApplicationGroupForm form = new EditApplicationGroupForm(path, null, sales.Deployment);
            form.AllApplications = new NameValueCollection();
            form.AllAvailableApplications = new NameValueCollection();
            // The name typed differs from the existing "Office" only in letter case and is still
            // refused, so the name check ignores case.
            Assert.Equal(DialogResult.Cancel, Press(form, delegate(EditApplicationGroupForm f) { Find<TextBox>(f, "textBoxName").Text = "office"; }, "buttonOK"));

            Assert.Single(m_driver.Messages);
            // Only the original group remains in the deployment.
            Assert.Equal(new string[] { "Office" }, new AppGroupData(null, null, path).AllEntities.AllKeys);
        }

        #endregion
    }
}
