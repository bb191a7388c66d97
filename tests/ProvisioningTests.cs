/*
 * Exercises provisioning end to end, with a fresh temporary store for each test. Helpers create
 * applications in the store, write provisioning XML files to temporary paths, and drive the import
 * wizard, the template form and the reset form through handlers that are registered on a
 * DialogDriver before ShowDialog blocks. Each test seeds the store, runs a dialog whose handler
 * clicks through the pages and copies the list view lines, then checks those lines, the driver's
 * messages and the store afterwards. Temporary files are collected in m_files and deleted in
 * Dispose before the store itself is disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.UI.Forms;
using Obrotro.PasswordManager.UI.Forms.ProvisioningWizard;
using Obrotro.WinFormsControls.Forms;
using Xunit;
using Application = Obrotro.PasswordManager.Admin.Entities.Application;
using TaskStatus = Obrotro.PasswordManager.Admin.CommonUI.Data.ValueData.TaskStatus;

namespace Tests
{
    /// <summary>
    /// Provisioning: the template of an application group, the import wizard against the
    /// in-process provisioning service, and the reset of a user's data.
    /// </summary>
    [Collection("Store")]
    public class ProvisioningTests : IDisposable
    {
        /// <summary>
        /// Namespace of every element in a provisioning file. ProvisioningFile writes it as the
        /// default namespace, and the template test binds it to the prefix c for XPath.
        /// </summary>
        private const string c_ns = "http://provision.example/Provision/Import";
        /// <summary>
        /// Given to both the import wizard and ResetUserFinalForm, so every request in these tests
        /// goes to the same service base.
        /// </summary>
        private const string c_serviceBase = "https://provision.example:8443/";
        /// <summary>
        /// Fqdn that Alice() reads back from the store. The tests use EXAMPLE\bob as the user that
        /// the service reports it cannot find.
        /// </summary>
        private const string c_alice = "EXAMPLE\\alice";

        /// <summary>
        /// xUnit makes a new instance of the class for each test, so every test starts on its own
        /// empty store folder.
        /// </summary>
        private readonly TemporaryStore m_store = new TemporaryStore();
        /// <summary>
        /// Every path handed out by TempFile is kept here, including paths that were never written,
        /// so Dispose can remove them all.
        /// </summary>
        private readonly List<string> m_files = new List<string>();

        public void Dispose()
        {
            foreach (string file in m_files)
            {
                // File.Delete does not throw for a path that was never created, such as an unused
                // TempFile(null).
                File.Delete(file);
            }
            m_store.Dispose();
        }

        #region Helpers

        /// <summary>
        /// An application whose logon form fills the given fields.
        /// </summary>
        private static IApplication NewApplication(string name, params FieldFunctionValues[] fields)
        {
            // Builds a single logon page that holds the fields in the order given, then stores the
            // application.
            Application application = new Application();
            application.Name = name;
            WebPage page = new WebPage("Logon", FormTypeValues.LogonForm);
            foreach (FieldFunctionValues field in fields)
            {
                page.AddField(field);
            }
            application.AddPage(page);
            // Callers keep the returned object, not the local one, because its Guid is what they
            // put into provisioning files and compare against stored credentials.
            return new ApplicationManager().CreateApplication(ValueData.StoreInfo, application);
        }

        private string TempFile(string text)
        {
            // The "N" format gives 32 hex digits without hyphens, so concurrent or repeated tests
            // never share a file name.
            string file = Path.Combine(Path.GetTempPath(), "prov-" + Guid.NewGuid().ToString("N") + ".xml");
            m_files.Add(file);
            // With null text the path is only reserved and no file is created; the template test
            // uses this for the form's output path.
            if (text != null)
            {
                File.WriteAllText(file, text);
            }
            return file;
        }

        /// <summary>
        /// A provisioning file: the users' operations, in the import namespace.
        /// </summary>
        private string ProvisioningFile(string users)
        {
            // For example, ProvisioningFile("<user fqdn=\"X\"><reset/></user>") yields an XML
            // declaration and one provision root, in namespace c_ns, that wraps that user element.
            return TempFile("<?xml version=\"1.0\"?><provision xmlns=\"" + c_ns + "\">" + users + "</provision>");
        }

        private static string Add(string fqdn, IApplication application, string fields)
        {
            // For example, Add(c_alice, mail, "<password>p</password>") gives a user EXAMPLE\alice
            // with one add, whose application element carries the name Mail as an attribute and
            // the Guid as its text, followed by the raw field elements.
            return "<user fqdn=\"" + fqdn + "\"><add><application name=\"" + application.Name + "\">" + application.Guid + "</application>" + fields + "</add></user>";
        }

        private static IUserLocation Alice()
        {
            // The user is read afresh on every call, so each assertion sees the store as it is at
            // that moment.
            return new UserLocationManager().ReadUserByFqdn(ValueData.StoreInfo, c_alice);
        }

        private static void WaitFor(Func<bool> condition)
        {
            // The deadline is fixed before the first check, so the whole wait is capped at 30
            // seconds however many times the loop polls.
            DateTime end = DateTime.Now.AddSeconds(30);
            // The condition is tested before any message pumping, so a condition that already
            // holds returns at once.
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                // The test runs on the UI thread inside the dialog's modal loop, so DoEvents is
                // what lets the wizard process its work and refresh its controls between polls.
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // The search is recursive through child controls and takes the first match. A missing
            // name throws IndexOutOfRangeException, and a control of the wrong type throws
            // InvalidCastException.
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// The lines of the list view of the page shown, columns joined by " | ".
        /// </summary>
        private static List<string> Lines(Control page)
        {
            List<string> lines = new List<string>();
            foreach (ListViewItem item in Find<ListView>(page, "listView").Items)
            {
                List<string> columns = new List<string>();
                // In WinForms, SubItems[0] is the item's own text. So an item "Add" with sub-items
                // "Succeeded" and "EXAMPLE\alice" becomes "Add | Succeeded | EXAMPLE\alice".
                foreach (ListViewItem.ListViewSubItem sub in item.SubItems)
                {
                    columns.Add(sub.Text);
                }
                lines.Add(string.Join(" | ", columns.ToArray()));
            }
            return lines;
        }

        /// <summary>
        /// Runs the import wizard as a user does: welcome, the file, the preview. When the preview
        /// lets the user go on and run is true, Next sends the requests and the run is awaited.
        /// Then finish
        /// (answering the unsaved-report warning), or cancel, or do what end does. Returns the
        /// lines of the last page.
        /// </summary>
        private static List<string> RunImport(DialogDriver driver, string file, bool finish, out bool previewPassed)
        {
            // Passes finish as the run flag as well, so a run with finish false stops at the
            // preview and then clicks Cancel.
            return RunImport(driver, file, finish, delegate(ImportProvisionWizard wizard)
            {
                DialogDriver.Click(wizard, finish ? "wizardFinishButton" : "wizardCancelButton");
            }, out previewPassed);
        }

        private static List<string> RunImport(DialogDriver driver, string file, bool run, Action<ImportProvisionWizard> end, out bool previewPassed)
        {
            // The handler fills these captured locals; they are copied to the out parameter only
            // after ShowDialog returns, because C# anonymous methods cannot capture out
            // parameters.
            List<string> lines = null;
            bool passed = false;
            driver.When<ImportProvisionWizard>(delegate(ImportProvisionWizard wizard)
            {
                // The first Next leaves the welcome page; the path is then typed on the file page,
                // and the second Next opens the preview.
                DialogDriver.Click(wizard, "wizardNextButton");
                Find<TextBox>(wizard.CurrentPage, "textBoxFile").Text = file;
                DialogDriver.Click(wizard, "wizardNextButton");
                Label result = Find<Label>(wizard.CurrentPage, "labelAdditionalInfo");
                // The preview has finished once labelAdditionalInfo holds text; only then does the
                // state of the Next button mean anything.
                WaitFor(delegate { return result.Text.Length > 0; });
                // An enabled Next is taken to mean that the file passed the preview.
                passed = Find<Button>(wizard, "wizardNextButton").Enabled;
                if (passed && run)
                {
                    DialogDriver.Click(wizard, "wizardNextButton");
                    // The third Next sends the requests; the run counts as complete once Finish
                    // becomes enabled.
                    WaitFor(delegate { return Find<Button>(wizard, "wizardFinishButton").Enabled; });
                }
                // The lines are copied before end acts on the wizard, so they hold the result page
                // and not what follows a close.
                lines = Lines(wizard.CurrentPage);
                end(wizard);
            });
            ImportProvisionWizard shown = new ImportProvisionWizard();
            // Set before ShowDialog, which blocks until the handler's clicks close the wizard.
            shown.ProvisionSvcBaseURL = c_serviceBase;
            shown.ShowDialog();
            previewPassed = passed;
            return lines;
        }

        /// <summary>
        /// Resets the user's data through ResetUserFinalForm; returns the result lines.
        /// </summary>
        private static List<string> RunReset(string fqdn)
        {
            List<string> lines = null;
            using (DialogDriver driver = new DialogDriver())
            {
                driver.When<ResetUserFinalForm>(delegate(ResetUserFinalForm form)
                {
                    Button ok = Find<Button>(form, "buttonOK");
                    // An enabled OK button marks the end of the reset; the result lines are read
                    // only after that.
                    WaitFor(delegate { return ok.Enabled; });
                    lines = Lines(form);
                    DialogDriver.Click(form, "buttonOK");
                });
                // Asserting OK together with an empty Unexpected list shows the form closed
                // through the handler's OK click.
                Assert.Equal(DialogResult.OK, new ResetUserFinalForm(fqdn, c_serviceBase).ShowDialog());
                Assert.Empty(driver.Unexpected);
            }
            return lines;
        }

        #endregion

        #region Jobs

        [Fact]
        public void TemplateOfAnApplicationGroupListsItsApplicationsWithTheirFields()
        {
            IApplication mail = NewApplication("Mail", FieldFunctionValues.UserId, FieldFunctionValues.Password);
            // Ledger alone has OtherField1, which the template must turn into a custom field.
            IApplication ledger = NewApplication("Ledger", FieldFunctionValues.UserId, FieldFunctionValues.Password, FieldFunctionValues.OtherField1);
            IApplication lab = NewApplication("Lab", FieldFunctionValues.Password);
            DeploymentData deployment = new DeploymentData(null, null);
            deployment.Name = "Sales";
            // example.com/Sales is one of the organizations listed in TemporaryStore's directory.
            deployment.SyncPointLocation = "example.com/Sales";
            Assert.Equal(TaskStatus.Successful, deployment.CreateDeployment());
            // Two groups are created, but only "Office" is passed to the template form, so Lab
            // must not appear in it.
            foreach (KeyValuePair<string, IApplication[]> group in new KeyValuePair<string, IApplication[]>[] {
                new KeyValuePair<string, IApplication[]>("Office", new IApplication[] { mail, ledger }),
                new KeyValuePair<string, IApplication[]>("Lab", new IApplication[] { lab }) })
            {
                AppGroupData data = new AppGroupData(null, null, "PM_DEPLOYMENT:" + deployment.Guid);
                data.Name = group.Key;
                data.AppGroup.PolicyGuid = PolicyData.DefaultPolicyGuid;
                AppGroupApplicationList members = new AppGroupApplicationList();
                foreach (IApplication application in group.Value)
                {
                    AppGroupApplication member = new AppGroupApplication();
                    member.ApplicationGuid = application.Guid;
                    members.Add(member);
                }
                data.AppGroup.Applications = members;
                Assert.Equal(TaskStatus.Success, data.CreateApplicationGroup());
            }

            // Only the path is reserved; the form writes the template there when Generate is
            // clicked.
            string file = TempFile(null);
            List<string> listed = new List<string>();
            using (DialogDriver driver = new DialogDriver())
            {
                driver.When<GenerateProvisioningTemplateForm>(delegate(GenerateProvisioningTemplateForm form)
                {
                    // The listed applications are captured before Generate, while the form is
                    // still showing them.
                    foreach (object item in Find<CheckedListBox>(form, "checkedListBoxApplications").Items)
                    {
                        listed.Add(item.ToString());
                    }
                    DialogDriver.Click(form, "buttonGenerate");
                });
                // The form receives the deployment, the output path and the group name.
                new GenerateProvisioningTemplateForm(deployment.Deployment, file, "Office").ShowDialog();
                Assert.Empty(driver.Unexpected);
            }

            // Expects the applications in the order they were added to the Office group.
            Assert.Equal(new string[] { "Mail", "Ledger" }, listed.ToArray());
            // The template is a provisioning file: it passes the schema that the import checks.
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ValidationType = ValidationType.Schema;
            // XmlReader with ValidationType.Schema and no validation handler throws on the first
            // schema error, so Load fails if the template is invalid.
            settings.Schemas.Add(XmlSchema.Read(typeof(ImportProvisionWizard).Assembly.GetManifestResourceStream(
                "Obrotro.PasswordManager.UI.Forms.ProvisioningWizard.Data.cpm-provision.xsd"), null));
            XmlDocument template = new XmlDocument();
            using (XmlReader reader = XmlReader.Create(file, settings))
            {
                template.Load(reader);
            }
            XmlNamespaceManager ns = new XmlNamespaceManager(template.NameTable);
            ns.AddNamespace("c", c_ns);
            XmlNodeList adds = template.SelectNodes("//c:add", ns);
            // One add per application of the group: adds[0] is Mail, which has no custom field,
            // and adds[1] is Ledger, whose OtherField1 appears as custom-field index 1.
            Assert.Equal(2, adds.Count);
            Assert.Equal(ledger.Guid, adds[1].SelectSingleNode("c:application", ns).InnerText);
            Assert.NotNull(adds[1].SelectSingleNode("c:custom-field[@index='1']", ns));
            Assert.Null(adds[0].SelectSingleNode("c:custom-field", ns));
        }

        [Fact]
        public void ImportAddsTheCredentialsAndListsEachResult()
        {
            IApplication mail = NewApplication("Mail", FieldFunctionValues.UserId, FieldFunctionValues.Password);
            // The list-credentials request follows the add for the same user, so its listing
            // already includes the new credential.
            string file = ProvisioningFile(Add(c_alice, mail, "<userID>alice1</userID><password>Secret-1</password>")
                + "<user fqdn=\"" + c_alice + "\"><list-credentials/></user>");

            List<string> lines;
            bool passed;
            bool keptOpen = false;
            using (DialogDriver driver = new DialogDriver())
            {
                // The report is not saved: No stays on the page, Yes leaves without it.
                driver.Answers.Enqueue(CtxButton.No);
                // Answers are used in queue order: No for the first unsaved-report warning and Yes
                // for the second.
                driver.Answers.Enqueue(CtxButton.Yes);
                lines = RunImport(driver, file, true, delegate(ImportProvisionWizard wizard)
                {
                    // The first Finish is refused by the No answer, so the wizard is still
                    // visible; the second Finish is accepted with Yes and closes it.
                    DialogDriver.Click(wizard, "wizardFinishButton");
                    keptOpen = wizard.Visible;
                    DialogDriver.Click(wizard, "wizardFinishButton");
                }, out passed);
                Assert.True(keptOpen);
                // Two messages, one for each warning; the Contains check looks only at the first
                // one.
                Assert.Equal(2, driver.Messages.Count);
                Assert.Contains("have not been saved", driver.Messages[0]);
            }

            Assert.True(passed);
            // The third line has empty operation and status columns: it is the credential listed
            // under the list-credentials line, with the id read from the store.
            Assert.Equal(new string[] {
                "Add | Succeeded | EXAMPLE\\alice: application Mail",
                "List credentials | Succeeded | EXAMPLE\\alice",
                " |  | Credential Mail (id " + ((UserCredential)new UserDataManager().ReadCredentials(ValueData.StoreInfo, Alice())[0]).Id + ")" },
                lines.ToArray());
            UserCredential stored = new UserDataManager().ReadCredentials(ValueData.StoreInfo, Alice())[0];
            Assert.Equal(mail.Guid, stored.ApplicationGuid);
            Assert.Equal("alice1", stored.UserId);
            Assert.Equal("Secret-1", stored.Password);
        }

        [Fact]
        public void FileThatBreaksTheSchemaIsRefusedAtThePreview()
        {
            // The add has a name element in place of application, so the file fails the schema.
            string file = ProvisioningFile("<user fqdn=\"" + c_alice + "\"><add><name>Mail</name></add></user>");
            List<string> lines;
            bool passed;
            using (DialogDriver driver = new DialogDriver())
            {
                driver.Answers.Enqueue(CtxButton.Yes);
                // With run false, the handler clicks Cancel, and the queued Yes answers the cancel
                // question.
                lines = RunImport(driver, file, false, out passed);
                Assert.Contains("cancel the wizard", driver.Messages[0]);
            }
            Assert.False(passed);
            Assert.Single(lines);
            // A single line gives the position of the schema error.
            Assert.StartsWith("Line 1, position ", lines[0]);
            Assert.Empty(new UserDataManager().ReadCredentials(ValueData.StoreInfo, Alice()));
        }

        [Fact]
        public void FileThatAnotherProgramReadsIsPreviewed()
        {
            IApplication mail = NewApplication("Mail", FieldFunctionValues.UserId, FieldFunctionValues.Password);
            string file = ProvisioningFile(Add(c_alice, mail, "<userID>alice1</userID><password>Secret-1</password>"));
            bool passed;
            // The FileShare.Read handle stays open while the wizard previews the file.
            // FileShare.Read denies writers, so the preview can pass only if the wizard opens the
            // file for reading.
            using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (DialogDriver driver = new DialogDriver())
            {
                driver.Answers.Enqueue(CtxButton.Yes);
                RunImport(driver, file, false, out passed);
            }
            Assert.True(passed);
        }

        [Fact]
        public void ResetClearsTheUsersData()
        {
            UserDataManager userData = new UserDataManager();
            UserCredential credential = new UserCredential();
            credential.ApplicationGuid = NewApplication("Mail", FieldFunctionValues.Password).Guid;
            credential.Password = "old";
            userData.AddCredential(ValueData.StoreInfo, Alice(), credential);
            // Gives Alice both a credential and a QBA2 enrollment, so that the reset has more than
            // one kind of data to clear.
            new QBA2Manager().EnrollUser(ValueData.StoreInfo, Alice());

            List<string> lines = RunReset(c_alice);

            Assert.Equal(new string[] { "Reset | Succeeded | EXAMPLE\\alice" }, lines.ToArray());
            Assert.False(userData.UserDataExists(ValueData.StoreInfo, Alice()));
        }

        #endregion

        #region Rules

        [Fact]
        public void PreviewRefusesAddsThatTheStoreCannotTake()
        {
            IApplication mail = NewApplication("Mail", FieldFunctionValues.UserId, FieldFunctionValues.Password);
            // This application is never given to CreateApplication, so the store has no such
            // application.
            Application unknown = new Application();
            unknown.Name = "Gone";

            // A field that the application's form fills is required.
            bool passed;
            List<string> lines;
            using (DialogDriver driver = new DialogDriver())
            {
                driver.Answers.Enqueue(CtxButton.Yes);
                // Mail's form fills both userID and password, so an add that carries only userID
                // fails the preview.
                lines = RunImport(driver, ProvisioningFile(Add(c_alice, mail, "<userID>alice1</userID>")), false, out passed);
            }
            Assert.False(passed);
            Assert.Equal(new string[] { "Mail: the field password is required by the application but is missing." }, lines.ToArray());

            // An application that the store does not hold.
            using (DialogDriver driver = new DialogDriver())
            {
                driver.Answers.Enqueue(CtxButton.Yes);
                lines = RunImport(driver, ProvisioningFile(Add(c_alice, unknown, "")), false, out passed);
            }
            Assert.False(passed);
            Assert.Equal(new string[] { "The application Gone does not exist." }, lines.ToArray());

            // A valid file is summed up by operation.
            using (DialogDriver driver = new DialogDriver())
            {
                driver.Answers.Enqueue(CtxButton.Yes);
                lines = RunImport(driver, ProvisioningFile("<user fqdn=\"" + c_alice + "\"><reset/><list-credentials/></user>"), false, out passed);
            }
            Assert.True(passed);
            // The summary lists list credentials before reset, which is not the order in which
            // they appear in the file.
            Assert.Equal(new string[] { "The file holds these operations:", "1 list credentials operation(s)", "1 reset operation(s)" }, lines.ToArray());
        }

        [Fact]
        public void ServiceAnswersEachRequestWithItsOwnResult()
        {
            IApplication mail = NewApplication("Mail", FieldFunctionValues.Password);
            string add = "<add><application name=\"Mail\">" + mail.Guid + "</application><password>p</password></add>";
            // Each request gets its own result line in file order: Alice's second add meets the
            // first one's credential, bob is not in the store, the id is unknown, and the second
            // remove finds nothing left.
            string file = ProvisioningFile(
                "<user fqdn=\"" + c_alice + "\">" + add + add + "</user>"
                + "<user fqdn=\"EXAMPLE\\bob\">" + add + "</user>"
                + "<user fqdn=\"" + c_alice + "\"><delete><id>no-such-id</id></delete><remove/><remove/></user>");
            List<string> lines;
            bool passed;
            using (DialogDriver driver = new DialogDriver())
            {
                driver.Answers.Enqueue(CtxButton.Yes);
                lines = RunImport(driver, file, true, out passed);
            }
            Assert.Equal(new string[] {
                "Add | Succeeded | EXAMPLE\\alice: application Mail",
                "Add | Failed | EXAMPLE\\alice: application Mail: the user already has a credential of that name for the application",
                "Add | Failed | EXAMPLE\\bob: application Mail: the user cannot be found",
                "Delete | Failed | EXAMPLE\\alice: credential no-such-id: the user has no credential with that id",
                "Remove | Succeeded | EXAMPLE\\alice",
                "Remove | Failed | EXAMPLE\\alice: the user has no stored data" },
                lines.ToArray());
            // The successful remove cleared Alice's data, including the credential that the first
            // add had stored.
            Assert.False(new UserDataManager().UserDataExists(ValueData.StoreInfo, Alice()));
        }

        [Fact]
        public void ResetReportsAUserWithoutDataOrUnknown()
        {
            // The store is fresh, so Alice has nothing stored, and EXAMPLE\bob is not a known user
            // at all.
            Assert.Equal(new string[] { "Reset | Failed | EXAMPLE\\alice: the user has no stored data" }, RunReset(c_alice).ToArray());
            Assert.Equal(new string[] { "Reset | Failed | EXAMPLE\\bob: the user cannot be found" }, RunReset("EXAMPLE\\bob").ToArray());
        }

        #endregion
    }
}
