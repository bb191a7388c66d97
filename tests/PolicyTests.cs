/*
 * Drives the policy wizard, the policy property dialog and the exclusion list editor over a
 * temporary store. The DialogDriver handles one window at a time, so steps that may open a further
 * window are deferred with Then to the form's own message loop. Failures in those steps are kept
 * in m_failure and asserted once ShowDialog returns. OnPage and Validate open the property dialog
 * on a page by index, run steps, cancel, and return the message boxes recorded; the test page
 * checks passwords against the PolicyData passed in, including unsaved changes. Tests reload the
 * policy by name to see what was stored.
 */
using System;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.UI.Forms;
using Obrotro.PasswordManager.UI.Forms.PolicyWizard;
using Obrotro.WinFormsControls.Forms;
using Xunit;
using TaskStatus = Obrotro.PasswordManager.Admin.CommonUI.Data.ValueData.TaskStatus;

namespace Tests
{
    [Collection("Store")]
    public class PolicyTests : IDisposable
    {
        /// <summary>
        /// A new store for each test, since xUnit creates a class instance per test.
        /// </summary>
        private readonly TemporaryStore m_store = new TemporaryStore();

        public void Dispose()
        {
            m_store.Dispose();
        }

        /// <summary>
        /// Runs the steps from the form's own message loop once the driver's handler has
        /// returned, so that a window they open is driven too (the driver takes one window at a
        /// time). A step that fails hides the form, which ends its ShowDialog, and is kept in m_failure.
        /// </summary>
        private void Then(Form form, MethodInvoker steps)
        {
            // BeginInvoke only posts the call to the form's queue, so the steps run after the
            // driver's handler has returned.
            form.BeginInvoke((MethodInvoker)delegate
            {
                try
                {
                    steps();
                }
                catch (Exception e)
                {
                    // A later failure overwrites an earlier one; tests only check that none
                    // occurred.
                    m_failure = e;
                    form.Hide();
                }
            });
        }

        /// <summary>
        /// Null until a deferred step throws; shared by every Then call of the current test.
        /// </summary>
        private Exception m_failure;

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        private static PolicyData StoredPolicy(string name)
        {
            PolicyData policy = new PolicyData(null);
            policy.Name = name;
            Assert.Equal(TaskStatus.Success, policy.CreatePolicy());
            // Reloaded by name so the caller holds the stored values and Guid.
            return new PolicyData(name);
        }

        /// <summary>
        /// Opens the policy dialog over the policy, shows its page of that index (as a click in
        /// the page tree does), runs the steps, then cancels the dialog; returns the driver with
        /// the message boxes shown.
        /// </summary>
        private DialogDriver OnPage(PolicyData policy, int page, MethodInvoker steps)
        {
            DialogDriver driver = new DialogDriver();
            // The driver is disposed on leaving, but it is still returned: callers only read its
            // recorded Messages.
            using (driver)
            using (EditPolicyPropertyDialog dialog = new EditPolicyPropertyDialog(policy))
            {
                // Kept so that Box and the caller's steps can reach the dialog's controls while
                // the steps run.
                m_dialog = dialog;
                driver.When<EditPolicyPropertyDialog>(delegate(EditPolicyPropertyDialog d)
                {
                    TreeView tree = Find<TreeView>(d, "u_treeView");
                    // The page tree's node order is the page order, so an index picks a page.
                    tree.SelectedNode = tree.Nodes[page];
                    Then(d, delegate
                    {
                        steps();
                        // The dialog is always cancelled, so nothing done on the page is saved.
                        DialogDriver.Click(d, "propertyDialogCancelButton");
                    });
                });
                dialog.ShowDialog();
            }
            Assert.Null(m_failure);
            Assert.Empty(driver.Unexpected);
            return driver;
        }

        private EditPolicyPropertyDialog m_dialog;

        private TextBox Box(string name)
        {
            return Find<TextBox>(m_dialog, name);
        }

        /// <summary>
        /// The message that the test page's Validate button shows for the password (with that
        /// user name typed).
        /// </summary>
        private string Validate(PolicyData policy, string password, string userName)
        {
            // Page 7 is the test page, which holds the user name, validate and generate boxes.
            DialogDriver driver = OnPage(policy, 7, delegate
            {
                Box("tbUserName").Text = userName;
                Box("tbPasswordValidate").Text = password;
                DialogDriver.Click(m_dialog, "btnValidate");
            });
            // Each validation must show exactly one message box, and its text is returned.
            return Assert.Single(driver.Messages);
        }

        /// <summary>
        /// The exact text shown when a password passes every rule.
        /// </summary>
        private const string Keeps = "The password keeps all the rules of this policy.";

        #region Jobs

        [Fact]
        public void WizardCreatesThePolicyWithItsNameLengthRuleAndExcludedWord()
        {
            string excludedOnConfirmation = null;
            using (DialogDriver driver = new DialogDriver())
            using (NewPolicyWizard wizard = new NewPolicyWizard())
            {
                driver.When<NewPolicyWizard>(delegate(NewPolicyWizard w)
                {
                    Then(w, delegate
                    {
                        // Runs from the wizard's queue, so the exclusion editor opened below can
                        // be handled by its own driver handler.
                        Find<TextBox>(w, "tbName").Text = "Web";
                        DialogDriver.Click(w, "wizardNextButton");
                        // One Next reaches the length page. Four more reach the page with the
                        // exclusion list button, and five more reach the confirmation page.
                        Find<NumericUpDown>(w, "nudMinLength").Value = 8;
                        for (int i = 0; i < 4; i++)
                        {
                            DialogDriver.Click(w, "wizardNextButton");
                        }
                        DialogDriver.Click(w, "btnEditExclList");
                        for (int i = 0; i < 5; i++)
                        {
                            DialogDriver.Click(w, "wizardNextButton");
                        }
                        Assert.IsType<ConfirmationPage>(w.CurrentPage);
                        // Reads the PolicyData bound to the confirmation page's property grid,
                        // which is the object Finish stores.
                        excludedOnConfirmation = ((PolicyData)Find<PropertyView>(w, "propertyView1").Grid.SelectedObject).ExclusionList;
                        DialogDriver.Click(w, "wizardFinishButton");
                    });
                });
                driver.When<EditExclusionListForm>(delegate(EditExclusionListForm f)
                {
                    // A single word typed into the editor is stored as one quoted entry.
                    Find<TextBox>(f, "tbExclusionList").Text = "secret";
                    DialogDriver.Click(f, "buttonOK");
                });
                DialogResult result = wizard.ShowDialog();
                Assert.Null(m_failure);
                Assert.Equal(DialogResult.OK, result);
                Assert.Empty(driver.Messages);
                Assert.Empty(driver.Unexpected);
            }
            // The confirmation page shows what Finish stores.
            Assert.Equal("\"secret\"", excludedOnConfirmation);
            PolicyData stored = new PolicyData("Web");
            Assert.Equal(8, stored.MinLength);
            Assert.Equal("\"secret\"", stored.ExclusionList);
        }

        [Fact]
        public void PolicyDialogKeepsTheEditedRules()
        {
            PolicyData policy = StoredPolicy("Web");
            using (DialogDriver driver = new DialogDriver())
            using (EditPolicyPropertyDialog dialog = new EditPolicyPropertyDialog(policy))
            {
                driver.When<EditPolicyPropertyDialog>(delegate(EditPolicyPropertyDialog d)
                {
                    TreeView tree = Find<TreeView>(d, "u_treeView");
                    tree.SelectedNode = tree.Nodes[1];
                    // These values must reach the store through OK, as the reload afterwards
                    // checks.
                    Find<NumericUpDown>(d, "nudMaxLength").Value = 20;
                    Find<NumericUpDown>(d, "nudMinLength").Value = 10;
                    // Deferred because OK opens a progress window, which the driver can only take
                    // once this handler has returned.
                    Then(d, delegate { DialogDriver.Click(d, "propertyDialogOkButton"); });
                });
                // An empty handler declares the progress window as expected without touching it.
                driver.When<ShowProgressStatusForm>(delegate(ShowProgressStatusForm f) { });
                Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                Assert.Null(m_failure);
                Assert.Empty(driver.Messages);
            }
            PolicyData stored = new PolicyData("Web");
            Assert.Equal(10, stored.MinLength);
            Assert.Equal(20, stored.MaxLength);
        }

        [Fact]
        public void TestPageRefusesABrokenRuleAcceptsAKeptOneAndGeneratesAKeptOne()
        {
            PolicyData policy = StoredPolicy("Web");
            // Three characters are outside the length range of a new policy.
            Assert.Contains("The password is too short or too long.", Validate(policy, "ab1", ""));

            string generated = null;
            // Generates a password and then validates that same text, which must keep every rule.
            DialogDriver driver = OnPage(policy, 7, delegate
            {
                DialogDriver.Click(m_dialog, "btnGenerate");
                generated = Box("tbPasswordGenerate").Text;
                Box("tbPasswordValidate").Text = generated;
                DialogDriver.Click(m_dialog, "btnValidate");
            });
            Assert.Equal(new string[] { Keeps }, driver.Messages.ToArray());
            // The generated password's length lies within the policy's own bounds.
            Assert.InRange(generated.Length, policy.MinLength, policy.MaxLength);
        }

        [Fact]
        public void ExclusionListEditorRefusesASubstringOverItsLengthLimit()
        {
            // 33 characters, one more than the 32 the message allows.
            string tooLong = new string('x', 33);
            using (DialogDriver driver = new DialogDriver())
            using (EditExclusionListForm form = new EditExclusionListForm())
            {
                form.MultiLines = "fine" + Environment.NewLine + tooLong;
                // Abort is a sentinel value: None after OK shows that the editor refused to close.
                DialogResult afterOk = DialogResult.Abort;
                driver.When<EditExclusionListForm>(delegate(EditExclusionListForm f)
                {
                    Then(f, delegate
                    {
                        DialogDriver.Click(f, "buttonOK");
                        afterOk = f.DialogResult;
                        // Cancel closes the editor, which ends ShowDialog.
                        DialogDriver.Click(f, "buttonCancel");
                    });
                });
                form.ShowDialog();
                Assert.Null(m_failure);
                Assert.Equal(DialogResult.None, afterOk);
                Assert.Equal(new string[] { "The substring \"" + tooLong + "\" is too long. A substring may have at most 32 characters." },
                    driver.Messages.ToArray());
            }
        }

        #endregion
        #region Rules the jobs rest on

        [Fact]
        public void TestPageEnforcesTheLetterCaseStartAndAdjacentRulesThePagesStore()
        {
            PolicyData policy = StoredPolicy("Web");
            // These rules are changed only on the in-memory object, and the test page uses that
            // object.
            policy.UsageEnum = AlphaUsageValues.Uppercase;
            policy.MinUppercaseCharRequired = 2;
            policy.CanNumericStartPwd = false;
            policy.AdjDupCharLimit = 1;
            // Each failing password breaks exactly one rule: "ABCdef" has lowercase letters,
            // "A12345" has one uppercase letter where two are needed, "1ABCDE" starts with a
            // digit, and "AABCD1" repeats "A" although the adjacency limit is 1. "ABCDE1" keeps
            // all of them.
            Assert.Contains("Lowercase letters are not allowed.", Validate(policy, "ABCdef", ""));
            Assert.Contains("too few uppercase letters", Validate(policy, "A12345", ""));
            Assert.Contains("may not begin with a digit", Validate(policy, "1ABCDE", ""));
            Assert.Contains("may not occur twice in a row", Validate(policy, "AABCD1", ""));
            Assert.Equal(Keeps, Validate(policy, "ABCDE1", ""));
        }

        [Fact]
        public void TestPageExcludesTheListedSubstringsAndTheUserNameFragments()
        {
            PolicyData policy = StoredPolicy("Web");
            // Two substrings, the first ending in a backslash: ab\ and Cd.
            policy.ExclusionList = "\"ab\\\\\",\"Cd\"";
            // Any run of three characters taken from the user name counts as excluded.
            policy.ApplicationUserNameSubstringSize = 3;
            // "Zcdefg1" contains "cd", so the match with the listed "Cd" ignores case.
            Assert.Contains("contains an excluded substring", Validate(policy, "Zcdefg1", ""));
            // "Xalixyz1" holds a three-character piece of the user name, while "Xalxyz1" shares
            // only two characters with it and passes.
            Assert.Contains("the user name or a part of it", Validate(policy, "Xalixyz1", "alice"));
            Assert.Equal(Keeps, Validate(policy, "Xalxyz1", "alice"));
        }

        [Fact]
        public void PolicyDialogKeepsAnExcludedSubstringHoldingAComma()
        {
            PolicyData policy = StoredPolicy("Web");
            // Two entries, "a,b" and c"d: commas inside quotes belong to the entry, and an escaped
            // quote stays part of it.
            policy.ExclusionList = "\"a,b\",\"c\\\"d\"";
            Assert.Equal(TaskStatus.OperationSuccessfully, policy.Edit(null));
            object[] shown = null;
            using (DialogDriver driver = new DialogDriver())
            using (EditPolicyPropertyDialog dialog = new EditPolicyPropertyDialog(new PolicyData("Web")))
            {
                driver.When<EditPolicyPropertyDialog>(delegate(EditPolicyPropertyDialog d)
                {
                    TreeView tree = Find<TreeView>(d, "u_treeView");
                    // Page 5 lists the exclusion entries.
                    tree.SelectedNode = tree.Nodes[5];
                    // The items are copied while the dialog is still open, so the values can be
                    // compared after it closes.
                    shown = new System.Collections.ArrayList(Find<ListBox>(d, "lbxExclList").Items).ToArray();
                    Then(d, delegate { DialogDriver.Click(d, "propertyDialogOkButton"); });
                });
                driver.When<ShowProgressStatusForm>(delegate(ShowProgressStatusForm f) { });
                Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                Assert.Null(m_failure);
            }
            Assert.Equal(new object[] { "a,b", "c\"d" }, shown);
            // Saving through OK writes back the same quoted encoding that was read.
            Assert.Equal("\"a,b\",\"c\\\"d\"", new PolicyData("Web").ExclusionList);
        }

        [Fact]
        public void DecliningTheWarningForAPolicyInUseKeepsThePolicyDialogOpenAndTheRulesUnsaved()
        {
            PolicyData policy = StoredPolicy("Web");
            DeploymentData deployment = new DeploymentData(null, null);
            deployment.Name = "Sales";
            deployment.SyncPointLocation = "example.com/Sales";
            Assert.Equal(TaskStatus.Success, deployment.CreateDeployment());
            // A group in a deployment now uses the policy, so saving the policy shows a warning
            // that names the group.
            AppGroupData group = new AppGroupData(null, null, "PM_DEPLOYMENT:" + deployment.Guid);
            group.Name = "Office";
            group.AppGroup.PolicyGuid = policy.Guid;
            Assert.Equal(TaskStatus.Success, group.CreateApplicationGroup());

            bool openAfterOk = false;
            Timer later = new Timer();
            later.Interval = 100;
            using (DialogDriver driver = new DialogDriver())
            using (EditPolicyPropertyDialog dialog = new EditPolicyPropertyDialog(policy))
            {
                // The driver answers the warning with Cancel, which declines the save.
                driver.Answers.Enqueue(CtxButton.Cancel);
                driver.When<EditPolicyPropertyDialog>(delegate(EditPolicyPropertyDialog d)
                {
                    TreeView tree = Find<TreeView>(d, "u_treeView");
                    tree.SelectedNode = tree.Nodes[1];
                    Find<NumericUpDown>(d, "nudMinLength").Value = 9;
                    Then(d, delegate { DialogDriver.Click(d, "propertyDialogOkButton"); });
                    // Once the warning is answered: is the dialog still open?
                    later.Tick += delegate
                    {
                        // The timer polls every 100 ms until a message has been recorded and no
                        // message box is open any more; only then is the dialog's state read.
                        foreach (Form open in System.Windows.Forms.Application.OpenForms)
                        {
                            if (open is CtxMessageBox || driver.Messages.Count == 0)
                            {
                                return;
                            }
                        }
                        later.Stop();
                        openAfterOk = d.Visible;
                        // Cancel ends the dialog once its visibility has been recorded.
                        DialogDriver.Click(d, "propertyDialogCancelButton");
                    };
                    later.Start();
                });
                DialogResult result = dialog.ShowDialog();
                later.Dispose();
                Assert.Equal(DialogResult.Cancel, result);
                Assert.Null(m_failure);
                Assert.Single(driver.Messages);
                // The warning names the deployment and the group that use the policy.
                Assert.Contains("Sales -- Office", driver.Messages[0]);
            }
            Assert.True(openAfterOk);
            // The stored minimum is still 6, the value the policy was created with, not the 9 that
            // was typed.
            Assert.Equal(6, new PolicyData("Web").MinLength);
        }

        #endregion
    }
}
