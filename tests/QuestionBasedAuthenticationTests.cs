using System;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.BusinessLayer;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.UI.Forms.QuestionBasedAuthentication;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Issue 7: the question-based authentication dialog, its pages and forms, over a store in a
    /// temporary folder.
    /// </summary>
    [Collection("Store")]
    public class QuestionBasedAuthenticationTests : IDisposable
    {
        private const string English = "0409";
        private readonly TemporaryStore m_store = new TemporaryStore();

        public void Dispose()
        {
            m_store.Dispose();
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        [Fact]
        public void QuestionWithEmptyTextIsRefused()
        {
            using (DialogDriver driver = new DialogDriver())
            using (EditSecurityQuestionForm form = new EditSecurityQuestionForm(null))
            {
                form.LanguageId = English;
                form.Show();
                Find<TextBox>(form, "txtQuestion").Text = "   ";
                Assert.False(Find<Button>(form, "buttonOK").Enabled);

                // OK with the empty text (the form's accept path) keeps the form open.
                form.DialogResult = DialogResult.OK;
                form.Close();
                Assert.Equal(new string[] { "The question text must be between 1 and 1024 characters long." }, driver.Messages.ToArray());
                Assert.True(form.Visible);
                Assert.Null(form.Question[English]);
            }
        }

        [Fact]
        public void GroupWithANameInUseIsRefused()
        {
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
                Find<TextBox>(form, "txtQuestionGroupName").Text = "CHILDHOOD";
                Find<ListView>(form, "lvSecurityQuestions").Items[0].Checked = true;
                form.DialogResult = DialogResult.OK;
                form.Close();
                Assert.Equal(new string[] { "Another question group already has this name. Enter a different name." }, driver.Messages.ToArray());
                Assert.True(form.Visible);
                Assert.Null(form.QuestionGroup);
            }
            Assert.Equal(1, configuration.QuestionGroups.Count);
        }
    }
}
