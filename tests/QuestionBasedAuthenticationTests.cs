using System;
using System.Windows.Forms;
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
    }
}
