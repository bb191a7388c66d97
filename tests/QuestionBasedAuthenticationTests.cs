/*
 * Drives the question-based authentication dialog and its child forms through a DialogDriver over
 * a fresh temporary store, then checks what QBA2Manager reads back. Each helper registers a
 * handler for a child form and then clicks the dialog button that opens it, so the handler fills
 * in and confirms the form while it is open. RunDialog posts the test's action with BeginInvoke
 * from the dialog's handler, which leaves the driver free to answer forms that the action opens.
 * Tests of a single form show it modelessly, set DialogResult and call Close, which runs the
 * form's accept checks.
 */
using System;
using System.Windows.Forms;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.UI.Forms.QuestionBasedAuthentication;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The question-based authentication dialog, its pages and forms, over a store in a
    /// temporary folder.
    /// </summary>
    [Collection("Store")]
    public class QuestionBasedAuthenticationTests : IDisposable
    {
        /// <summary>
        /// The key under which a question's English text is stored and read, as in
        /// question[English].
        /// </summary>
        private const string English = "0409";
        private readonly TemporaryStore m_store = new TemporaryStore();

        public void Dispose()
        {
            m_store.Dispose();
        }

        #region Driving
        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        private static void ShowPage<T>(EditQuestionBasedAuthenticationPropertyDialog dialog) where T : PageBase
        {
            // Page controls are looked up by the page type's name. If no control carries that
            // name, the loop selects nothing and later clicks act on whichever page is current.
            foreach (Control page in dialog.Controls.Find(typeof(T).Name, true))
            {
                Assert.True(dialog.SelectPage((PageBase)page));
            }
        }

        /// <summary>
        /// The user types a question in the question form and presses OK.
        /// </summary>
        private static void AddQuestion(DialogDriver driver, EditQuestionBasedAuthenticationPropertyDialog dialog, string text)
        {
            // Registered before the click that opens the form, so the handler is ready once the
            // form appears.
            driver.When<EditSecurityQuestionForm>(delegate(EditSecurityQuestionForm f)
            {
                Find<TextBox>(f, "txtQuestion").Text = text;
                DialogDriver.Click(f, "buttonOK");
            });
            DialogDriver.Click(dialog, "bnAddQuestion");
        }

        /// <summary>
        /// The user names a group, ticks the listed questions whose text is given and presses OK.
        /// </summary>
        private static void AddGroup(DialogDriver driver, EditQuestionBasedAuthenticationPropertyDialog dialog, string name, params string[] questions)
        {
            driver.When<EditSecurityQuestionGroupForm>(delegate(EditSecurityQuestionGroupForm f)
            {
                Find<TextBox>(f, "txtQuestionGroupName").Text = name;
                foreach (ListViewItem item in Find<ListView>(f, "lvSecurityQuestions").Items)
                {
                    // Ticks exactly the items whose text matches, and unticks the rest.
                    // Array.IndexOf compares strings with default equality, so the match is exact
                    // and case-sensitive.
                    item.Checked = Array.IndexOf(questions, item.Text) >= 0;
                }
                DialogDriver.Click(f, "buttonOK");
            });
            DialogDriver.Click(dialog, "bnAddGroup");
        }

        /// <summary>
        /// The user ticks the listed entries whose text is given in the add-to-questionnaire form
        /// and presses OK.
        /// </summary>
        private static void AddToQuestionnaire(DialogDriver driver, EditQuestionBasedAuthenticationPropertyDialog dialog, params string[] entries)
        {
            driver.When<AddToQuestionnaireForm>(delegate(AddToQuestionnaireForm f)
            {
                foreach (ListViewItem item in Find<ListView>(f, "lvSecurityQuestions").Items)
                {
                    // The list mixes questions and groups, so entries may name either kind.
                    item.Checked = Array.IndexOf(entries, item.Text) >= 0;
                }
                DialogDriver.Click(f, "buttonOK");
            });
            DialogDriver.Click(dialog, "bnAdd");
        }

        /// <summary>
        /// Opens the dialog, lets the action drive it, and answers what it returned with. The
        /// action runs from the dialog's message loop, not from the driver's timer, so that the
        /// driver can answer the forms that it opens.
        /// </summary>
        private static DialogResult RunDialog(DialogDriver driver, Action<EditQuestionBasedAuthenticationPropertyDialog> action)
        {
            // The dialog is disposed when ShowDialog returns, after the driver and the action have
            // finished with it.
            using (EditQuestionBasedAuthenticationPropertyDialog dialog = new EditQuestionBasedAuthenticationPropertyDialog())
            {
                driver.When<EditQuestionBasedAuthenticationPropertyDialog>(delegate(EditQuestionBasedAuthenticationPropertyDialog d)
                {
                    // BeginInvoke posts the action to the dialog's message queue, so the handler
                    // returns at once and the action runs later on the dialog's own loop.
                    d.BeginInvoke(action, d);
                });
                return dialog.ShowDialog();
            }
        }
        #endregion

        [Fact]
        public void QuestionAndGroupPutInTheQuestionnaireAreSaved()
        {
            DialogResult result;
            using (DialogDriver driver = new DialogDriver())
            {
                result = RunDialog(driver, delegate(EditQuestionBasedAuthenticationPropertyDialog d)
                {
                    ShowPage<SecurityQuestionsPage>(d);
                    AddQuestion(driver, d, "Where were you born?");
                    AddQuestion(driver, d, "What was your first car?");
                    // Only the second question is ticked, so the group holds the car question
                    // alone.
                    AddGroup(driver, d, "Childhood", "What was your first car?");
                    ShowPage<QuestionnairePage>(d);
                    // The questionnaire keeps the order given: the question first, then the group.
                    AddToQuestionnaire(driver, d, "Where were you born?", "Childhood");
                    DialogDriver.Click(d, "propertyDialogOkButton");
                });
                Assert.Empty(driver.Unexpected);
                Assert.Empty(driver.Messages);
            }

            Assert.Equal(DialogResult.OK, result);
            IQBA2Configuration stored = new QBA2Manager().Read(ValueData.StoreInfo);
            // Questions[1] is the second question added, the one the group was given.
            Assert.Equal(2, stored.Questions.Count);
            Assert.Equal(1, stored.QuestionGroups.Count);
            IQBA2QuestionGroup group = stored.QuestionGroups.GetItemByName("Childhood");
            Assert.True(group.Contains(stored.Questions[1]));
            Assert.Equal(2, stored.Questionnaire.Count);
            Assert.Equal("Where were you born?", ((IQBA2Question)stored.Questionnaire[0])[English]);
            // A questionnaire entry is either a question or a group, so each is cast to the type
            // that was put there.
            Assert.Equal(group.Id, ((IQBA2QuestionGroup)stored.Questionnaire[1]).Id);

            // The view of the node lists each question per language, then each group, all in use.
            using (Form host = new Form())
            using (QuestionBasedAuthenticationContentView view = new QuestionBasedAuthenticationContentView())
            {
                // The view is built without any data, so its rows can only come from the saved
                // configuration; showing the host and pumping with DoEvents lets it load.
                host.Controls.Add(view);
                host.Show();
                System.Windows.Forms.Application.DoEvents();
                ListView rows = Find<ListView>(view, "listViewQuestions");
                Assert.Equal(new string[] { "1 Where were you born? English Yes", "2 What was your first car? English Yes", "3 Childhood  Yes" }, Rows(rows));
            }
        }

        private static string[] Rows(ListView list)
        {
            string[] rows = new string[list.Items.Count];
            for (int i = 0; i < rows.Length; i++)
            {
                string[] cells = new string[list.Items[i].SubItems.Count];
                for (int j = 0; j < cells.Length; j++)
                {
                    cells[j] = list.Items[i].SubItems[j].Text;
                }
                // Cells are joined with a single space, so an empty cell shows as two spaces, as
                // in the group row "3 Childhood  Yes".
                rows[i] = string.Join(" ", cells);
            }
            return rows;
        }

        [Fact]
        public void QuestionWithEmptyTextIsRefused()
        {
            using (DialogDriver driver = new DialogDriver())
            using (EditSecurityQuestionForm form = new EditSecurityQuestionForm(null))
            {
                form.LanguageId = English;
                form.Show();
                // Text made only of spaces counts as empty, which keeps OK disabled.
                Find<TextBox>(form, "txtQuestion").Text = "   ";
                Assert.False(Find<Button>(form, "buttonOK").Enabled);

                // OK with the empty text (the form's accept path) keeps the form open.
                form.DialogResult = DialogResult.OK;
                // Setting DialogResult and then calling Close is the path the accept check is
                // tested on here; the check shows the message and cancels the close.
                form.Close();
                Assert.Equal(new string[] { "The question text must be between 1 and 1024 characters long." }, driver.Messages.ToArray());
                Assert.True(form.Visible);
                // Nothing was accepted, so the question holds no English text.
                Assert.Null(form.Question[English]);
            }
        }

        [Fact]
        public void DialogSavesTheSettingsAndRefusesAnEmptyQuestionnaire()
        {
            DialogResult refused;
            DialogResult saved;
            using (DialogDriver driver = new DialogDriver())
            {
                // OK with the questionnaire page seen and nothing in it: warned, kept; Cancel drops all.
                refused = RunDialog(driver, delegate(EditQuestionBasedAuthenticationPropertyDialog d)
                {
                    ShowPage<SecurityQuestionsPage>(d);
                    AddQuestion(driver, d, "Where were you born?");
                    ShowPage<QuestionnairePage>(d);
                    // The questionnaire page has been shown and is empty, so OK warns and the
                    // dialog stays open.
                    DialogDriver.Click(d, "propertyDialogOkButton");
                    Assert.True(d.Visible);
                    // Cancel discards everything, including the question added on this run, as the
                    // Questions count of 0 below confirms.
                    DialogDriver.Click(d, "propertyDialogCancelButton");
                });
                Assert.Equal(new string[] { "The questionnaire must contain at least one question or question group." }, driver.Messages.ToArray());

                // The default language and the compatibility flag alone are saved on OK.
                saved = RunDialog(driver, delegate(EditQuestionBasedAuthenticationPropertyDialog d)
                {
                    // No page is selected here, so only the language and the compatibility flag
                    // change before OK.
                    Find<ComboBox>(d, "cbLanguage").SelectedItem = "German";
                    Find<CheckBox>(d, "cbBackwardCompatible").Checked = true;
                    DialogDriver.Click(d, "propertyDialogOkButton");
                });
                Assert.Empty(driver.Unexpected);
            }

            Assert.Equal(DialogResult.Cancel, refused);
            Assert.Equal(DialogResult.OK, saved);
            IQBA2Configuration stored = new QBA2Manager().Read(ValueData.StoreInfo);
            Assert.Equal(0, stored.Questions.Count);
            // The stored default language is the code that the German item maps to.
            Assert.Equal("0407", stored.Questionnaire.DefaultLanguage);
            Assert.True(stored.Questionnaire.IsBackwardCompatible);
        }

        [Fact]
        public void GroupWithANameInUseIsRefused()
        {
            // The configuration is built in memory and never saved; the form receives it directly
            // through QBA2Config.
            IQBA2Configuration configuration = new QBA2Manager().Read(ValueData.StoreInfo);
            QBA2Question question = new QBA2Question();
            question[English] = "Where were you born?";
            configuration.Questions.Add(question);
            IQBA2QuestionGroup group = configuration.QuestionGroups.CreateNewGroup();
            group.Name = "Childhood";
            group.Add(question);
            configuration.QuestionGroups.Add(group);

            using (DialogDriver driver = new DialogDriver())
            using (EditSecurityQuestionGroupForm form = new EditSecurityQuestionGroupForm(null))
            {
                form.QBA2Config = configuration;
                form.Language = "English";
                form.Show();
                // "CHILDHOOD" differs from the existing "Childhood" only in case, yet it is
                // refused, so the name check ignores case.
                Find<TextBox>(form, "txtQuestionGroupName").Text = "CHILDHOOD";
                Find<ListView>(form, "lvSecurityQuestions").Items[0].Checked = true;
                form.DialogResult = DialogResult.OK;
                form.Close();
                Assert.Equal(new string[] { "Another question group already has this name. Enter a different name." }, driver.Messages.ToArray());
                Assert.True(form.Visible);
                // A refused form exposes no group, and the configuration's count stays at 1.
                Assert.Null(form.QuestionGroup);
            }
            Assert.Equal(1, configuration.QuestionGroups.Count);
        }
    }
}
