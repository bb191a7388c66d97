/*
 * Drives the data export and import wizards, and the application export wizard, through their
 * pages inside real modal dialogs, then checks the files they write and the stores they change.
 * Each test fills the store behind ValueData.StoreInfo, runs a wizard through Run, and lets a
 * DialogDriver answer the message boxes it opens. The action passed to Run clicks through the
 * pages from the wizard's own message loop and pumps messages while the running page works. Export
 * writes to the per-test file m_file, and the import tests read that file back into a second
 * TemporaryStore.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.UI.Forms.DataTransportationWizard;
using Obrotro.WinFormsControls.Forms;
using Xunit;
using Application = Obrotro.PasswordManager.Admin.Entities.Application;

namespace Tests
{
    /// <summary>
    /// The export and import wizards, driven page by page, over stores in temporary
    /// folders.
    /// </summary>
    [Collection("Store")]
    public class DataTransportationTests : IDisposable
    {
        /// <summary>
        /// Disposed in Dispose after each test; xUnit makes a new instance per test, so every test
        /// starts with its own store.
        /// </summary>
        private readonly TemporaryStore m_store = new TemporaryStore();
        /// <summary>
        /// A new name per test instance, using 32 hex digits of a fresh Guid, so tests never read
        /// each other's export files.
        /// </summary>
        private readonly string m_file = Path.Combine(Path.GetTempPath(), "pmdata-" + Guid.NewGuid().ToString("N") + ".xml");

        public void Dispose()
        {
            m_store.Dispose();
            // File.Delete does not throw when the file is missing, which covers tests that never
            // write m_file.
            File.Delete(m_file);
        }

        #region Store contents
        /// <summary>
        /// Goes through PolicyManager, so the policy is stored at once; the returned IPolicy is the
        /// stored one, not the Policy built here.
        /// </summary>
        private static IPolicy NewPolicy(string name, int minLength)
        {
            Policy policy = new Policy();
            policy.Name = name;
            policy.MinLength = minLength;
            return new PolicyManager().CreatePolicy(ValueData.StoreInfo, policy);
        }

        /// <summary>
        /// Only builds the entity; the caller decides whether it goes in as an application or as a
        /// template.
        /// </summary>
        private static Application NewApplication(string name)
        {
            Application application = new Application();
            application.Name = name;
            return application;
        }

        /// <summary>
        /// A policy, an application, a template and a question in a group, in the questionnaire.
        /// </summary>
        private static void FillStore()
        {
            NewPolicy("Strict", 10);
            new ApplicationManager().CreateApplication(ValueData.StoreInfo, NewApplication("Mail"));
            new ApplicationTemplateManager().CreateApplicationTemplate(ValueData.StoreInfo, NewApplication("Web form"));
            QBA2Manager qba = new QBA2Manager();
            // The questionnaire configuration is read whole, edited in memory and written back by
            // the Update call at the end; nothing is stored before that call.
            IQBA2Configuration configuration = qba.Read(ValueData.StoreInfo);
            QBA2Question question = new QBA2Question();
            question["0409"] = "Where were you born?";
            configuration.Questions.Add(question);
            // The group must contain the question and also be added to the group list and the
            // questionnaire; the import test later checks both that the group exists and that it
            // holds the question.
            IQBA2QuestionGroup group = configuration.QuestionGroups.CreateNewGroup();
            group.Name = "Childhood";
            group.Add(question);
            configuration.QuestionGroups.Add(group);
            configuration.Questionnaire.Insert(0, group);
            qba.Update(ValueData.StoreInfo, configuration, null);
        }
        #endregion

        #region Driving
        /// <summary>
        /// Searches all nested controls; with no match the [0] index throws, and a control of
        /// another type makes the cast throw, so a renamed control fails the test at once.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Keeps the wizard's messages flowing until its running page has listed the summary and
        /// Finish is on again.
        /// </summary>
        private static ListView WaitForSummary(WizardDialog wizard)
        {
            ListView summary = Find<ListView>(wizard.CurrentPage, "listView");
            Button finish = Find<Button>(wizard, "wizardFinishButton");
            DateTime end = DateTime.Now.AddSeconds(60);
            // Application.DoEvents lets the running page's work and its updates reach the controls
            // while this code sits on the UI thread; the loop stops when both conditions hold or
            // after 60 seconds.
            while ((summary.Items.Count == 0 || !finish.Enabled) && DateTime.Now < end)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(20);
            }
            // Fails the test on timeout; an empty summary with Finish on at the deadline still
            // gets through here.
            Assert.True(finish.Enabled);
            return summary;
        }

        /// <summary>
        /// Opens the wizard and lets the action drive it from the wizard's own message loop (not
        /// from the driver's timer), so that the driver answers the windows it opens.
        /// </summary>
        private static DialogResult Run<T>(DialogDriver driver, T wizard, Action<T> action) where T : WizardDialog
        {
            // BeginInvoke queues the action on the wizard's thread, so it runs inside the modal
            // loop that ShowDialog starts; ShowDialog returns only when the action's last click
            // closes the wizard.
            driver.When<T>(delegate(T w) { w.BeginInvoke(action, w); });
            return wizard.ShowDialog();
        }

        /// <summary>
        /// Export of the chosen kinds to the file: Next on the welcome page, the kinds, the file,
        /// then Finish once the summary is there.
        /// </summary>
        private DialogResult Export(DialogDriver driver, bool questions, out string[] summary)
        {
            // The anonymous method cannot assign the out parameter, so it fills this local, which
            // is copied out once the dialog has closed.
            string[] lines = null;
            DialogResult result;
            using (ExportDataWizard wizard = new ExportDataWizard())
            {
                result = Run(driver, wizard, delegate(ExportDataWizard w)
                {
                    DialogDriver.Click(w, "wizardNextButton");
                    // On the second page, this box sets whether security questions go into the
                    // file.
                    Find<CheckBox>(w, "checkBoxIVQs").Checked = questions;
                    DialogDriver.Click(w, "wizardNextButton");
                    Find<TextBox>(w.CurrentPage, "textBoxFile").Text = m_file;
                    DialogDriver.Click(w, "wizardNextButton");
                    lines = Texts(WaitForSummary(w));
                    DialogDriver.Click(w, "wizardFinishButton");
                });
            }
            summary = lines;
            return result;
        }

        /// <summary>
        /// Import of the file: Next on the welcome page, the file, then Finish once the summary is
        /// there.
        /// </summary>
        private DialogResult Import(DialogDriver driver, string file, out string[] summary)
        {
            string[] lines = null;
            DialogResult result;
            using (ImportDataWizard wizard = new ImportDataWizard())
            {
                result = Run(driver, wizard, delegate(ImportDataWizard w)
                {
                    DialogDriver.Click(w, "wizardNextButton");
                    Find<TextBox>(w.CurrentPage, "textBoxFile").Text = file;
                    DialogDriver.Click(w, "wizardNextButton");
                    lines = Texts(WaitForSummary(w));
                    DialogDriver.Click(w, "wizardFinishButton");
                });
            }
            summary = lines;
            return result;
        }

        /// <summary>
        /// Copies the item texts in list order; an empty list gives an empty array.
        /// </summary>
        private static string[] Texts(ListView list)
        {
            string[] texts = new string[list.Items.Count];
            for (int i = 0; i < texts.Length; i++)
            {
                texts[i] = list.Items[i].Text;
            }
            return texts;
        }
        #endregion

        [Fact]
        public void ExportedDataIsImportedIntoAnotherStore()
        {
            FillStore();
            // Read before the export so that the test keeps the exported policy, with MinLength
            // 10, to copy into the second store.
            IPolicy strict = new PolicyManager().ReadPolicyByName(ValueData.StoreInfo, "Strict", false);
            string[] exported;
            using (DialogDriver driver = new DialogDriver())
            {
                // Messages collects the texts of message boxes the driver answered; an empty list
                // means the export showed none.
                Assert.Equal(DialogResult.OK, Export(driver, true, out exported));
                Assert.Empty(driver.Messages);
            }
            Assert.Contains("Policies exported: 1", exported);
            Assert.Contains("Security question groups exported: 1", exported);

            using (TemporaryStore other = new TemporaryStore())
            {
                // The same policy, changed, is in the other store: the import asks to replace it.
                Policy older = (Policy)((Policy)strict).GetShallowCopy();
                // The shallow copy keeps what ties it to the exported policy, so the import counts
                // it as replaced and asks first; a fresh policy of the same name is imported as
                // new under another name, as
                // ImportKeepsBuiltInPoliciesAndRenamesANameTakenByAnother shows.
                older.MinLength = 6;
                new PolicyManager().CreatePolicy(ValueData.StoreInfo, older);
                string prompt = null;
                string[] imported;
                using (DialogDriver driver = new DialogDriver())
                {
                    // Answers the replace prompt with Yes and keeps its text, which must name the
                    // policy.
                    driver.When<ConfirmReplaceMessageBox>(delegate(ConfirmReplaceMessageBox box)
                    {
                        prompt = Find<Label>(box, "labelMessage").Text;
                        DialogDriver.Click(box, "buttonYes");
                    });
                    Assert.Equal(DialogResult.OK, Import(driver, m_file, out imported));
                    Assert.Empty(driver.Messages);
                    Assert.Empty(driver.Unexpected);
                }

                Assert.Contains("\"Strict\"", prompt);
                Assert.Contains("Policies: 0 new, 1 replaced, 0 failed", imported);
                // 10 comes from the file: the copy with 6 was overwritten by the replace.
                Assert.Equal(10, new PolicyManager().ReadPolicyByName(ValueData.StoreInfo, "Strict", false).MinLength);
                Assert.True(new ApplicationManager().ExistsApplication(ValueData.StoreInfo, "Mail"));
                Assert.True(new ApplicationTemplateManager().ExistsApplicationTemplate(ValueData.StoreInfo, "Web form"));
                IQBA2Configuration configuration = new QBA2Manager().Read(ValueData.StoreInfo);
                // The question is first because the second store starts with no questions of its
                // own.
                Assert.Equal("Where were you born?", configuration.Questions[0]["0409"]);
                Assert.True(configuration.QuestionGroups.GetItemByName("Childhood").Contains(configuration.Questions[0]));
            }
        }

        [Fact]
        public void FileThatIsNotADataFileIsRefused()
        {
            // Plain comma-separated text, so the import must reject the file before it changes the
            // store.
            File.WriteAllText(m_file, "Name,Password\nalice,secret\n");
            string[] summary;
            using (DialogDriver driver = new DialogDriver())
            {
                // The result is not checked; the test only needs the one error message and the
                // summary line.
                Import(driver, m_file, out summary);
                Assert.Equal(new string[] { "The file is not a valid data file." }, driver.Messages.ToArray());
            }
            Assert.Contains("The import ended with an error.", summary);
        }

        [Fact]
        public void ChosenApplicationsAreExported()
        {
            new ApplicationManager().CreateApplication(ValueData.StoreInfo, NewApplication("Mail"));
            new ApplicationManager().CreateApplication(ValueData.StoreInfo, NewApplication("Payroll"));
            string[] summary = null;
            DialogResult result;
            using (DialogDriver driver = new DialogDriver())
            using (ExportApplicationsWizard wizard = new ExportApplicationsWizard())
            {
                result = Run(driver, wizard, delegate(ExportApplicationsWizard w)
                {
                    DialogDriver.Click(w, "wizardNextButton");
                    // The list starts with both applications checked, which is why Clear All is
                    // enabled.
                    ListView applications = Find<ListView>(w.CurrentPage, "customListViewApps");
                    Assert.True(Find<Button>(w.CurrentPage, "buttonClearAll").Enabled);
                    DialogDriver.Click(w.CurrentPage, "buttonClearAll");
                    // Item 1 must be Payroll; the checks on the file below fail if the list order
                    // differs.
                    applications.Items[1].Checked = true;
                    DialogDriver.Click(w, "wizardNextButton");
                    Find<TextBox>(w.CurrentPage, "textBoxFile").Text = m_file;
                    DialogDriver.Click(w, "wizardNextButton");
                    ListView list = Find<ListView>(w.CurrentPage, "listView");
                    // Only the item count is awaited, since WaitForSummary would wait on a Finish
                    // button that stays off.
                    DateTime end = DateTime.Now.AddSeconds(60);
                    while (list.Items.Count == 0 && DateTime.Now < end)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        Thread.Sleep(20);
                    }
                    summary = Texts(list);
                    // The finished page leaves only Cancel on (ExportApplicationsRunningPage.cs:311).
                    DialogDriver.Click(w, "wizardCancelButton");
                });
                Assert.Empty(driver.Messages);
            }

            // Cancel is the dialog result even though the export finished; the written file is
            // still checked below.
            Assert.Equal(DialogResult.Cancel, result);
            Assert.Contains("Applications exported: 1", summary);
            // Reads the file directly, without the wizard, so this checks what the export wrote
            // and not what its summary claims.
            IDataStoreObjects exported = new DataStoreObjectsManager().DeserializeFromFile(m_file);
            Assert.Equal(1, exported.ApplicationList.Count);
            foreach (IApplication application in exported.ApplicationList)
            {
                Assert.Equal("Payroll", application.Name);
            }
        }

        [Fact]
        public void ImportKeepsBuiltInPoliciesAndRenamesANameTakenByAnother()
        {
            FillStore();
            string[] exported;
            using (DialogDriver driver = new DialogDriver())
            {
                Export(driver, false, out exported);
            }
            // The built-in policies stay out of the file, and so do unchosen questions.
            Assert.Contains("Policies exported: 1", exported);
            // Exported with the question box off, so the second store gets no questions.
            Assert.Contains("Security questions exported: 0", exported);

            using (TemporaryStore other = new TemporaryStore())
            {
                // A policy of the same name that is not a copy of the exported one, so the import
                // keeps it and stores the imported policy as "Strict (1)".
                NewPolicy("Strict", 6);
                string[] imported;
                using (DialogDriver driver = new DialogDriver())
                {
                    Import(driver, m_file, out imported);
                    Assert.Empty(driver.Messages);
                    Assert.Empty(driver.Unexpected);
                }
                Assert.Contains("Policies: 1 new, 0 replaced, 0 failed", imported);
                Assert.Equal(6, new PolicyManager().ReadPolicyByName(ValueData.StoreInfo, "Strict", false).MinLength);
                Assert.Equal(10, new PolicyManager().ReadPolicyByName(ValueData.StoreInfo, "Strict (1)", false).MinLength);
                // The count includes both Strict policies, so the store holds exactly two others
                // and the import added nothing beyond Strict (1).
                Assert.Equal(4, new PolicyManager().ReadAllPolicies(ValueData.StoreInfo, false).Count);
            }
        }

        [Fact]
        public void ImportWizardChecksTheFileAndConfirmsCancel()
        {
            DialogResult result;
            using (DialogDriver driver = new DialogDriver())
            using (ImportDataWizard wizard = new ImportDataWizard())
            {
                // The queued answers are used in the order the boxes appear: OK for the
                // missing-file error, No to the first cancel prompt, Yes to the second.
                driver.Answers.Enqueue(CtxButton.OK);
                driver.Answers.Enqueue(CtxButton.No);
                driver.Answers.Enqueue(CtxButton.Yes);
                result = Run(driver, wizard, delegate(ImportDataWizard w)
                {
                    DialogDriver.Click(w, "wizardNextButton");
                    PageBase filePage = w.CurrentPage;
                    // Nothing has written m_file in this test, so the file check must fail.
                    Find<TextBox>(filePage, "textBoxFile").Text = m_file;
                    DialogDriver.Click(w, "wizardNextButton");
                    // The missing file keeps the wizard on the file page.
                    Assert.Same(filePage, w.CurrentPage);
                    // Cancel returns false when the prompt is answered No and true when it is
                    // answered Yes; the second call closes the wizard, so ShowDialog returns
                    // Cancel.
                    Assert.False(w.Cancel());
                    Assert.True(w.Cancel());
                });
                Assert.Equal(3, driver.Messages.Count);
                Assert.Equal("The file " + m_file + " cannot be found.", driver.Messages[0]);
            }
            Assert.Equal(DialogResult.Cancel, result);
        }
    }
}
