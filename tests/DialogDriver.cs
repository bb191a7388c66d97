using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Obrotro.WinFormsControls.Forms;
using Xunit;

// The drivers find every open window of the process, and the tests share the console's settings:
// no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Drives the modal windows that the code under test opens, from inside their own message
    /// loop. Message boxes are recorded in Messages and answered with the next of Answers (else
    /// their default button); other forms go to the handlers given to When, in order. A form that
    /// no handler takes is closed and recorded in Unexpected. Answers and handlers run as posted
    /// messages, after the timer's tick: under Mono the timer does not tick while its own handler
    /// runs, so a handler that opens another window is still driven.
    /// </summary>
    public sealed class DialogDriver : IDisposable
    {
        private readonly Timer m_timer = new Timer();
        private readonly List<Form> m_handled = new List<Form>();
        private readonly List<KeyValuePair<Type, Action<Form>>> m_handlers = new List<KeyValuePair<Type, Action<Form>>>();

        public readonly List<string> Messages = new List<string>();
        public readonly Queue<CtxButton> Answers = new Queue<CtxButton>();
        public readonly List<string> Unexpected = new List<string>();

        public DialogDriver()
        {
            m_timer.Interval = 50;
            m_timer.Tick += OnTick;
            m_timer.Start();
        }

        /// <summary>
        /// Handles the next form of type T that opens.
        /// </summary>
        public DialogDriver When<T>(Action<T> handler) where T : Form
        {
            m_handlers.Add(new KeyValuePair<Type, Action<Form>>(typeof(T), delegate(Form f) { handler((T)f); }));
            return this;
        }

        private void OnTick(object sender, EventArgs e)
        {
            foreach (Form form in new List<Form>(EnumerateOpenForms()))
            {
                if (!form.Visible || m_handled.Contains(form))
                {
                    continue;
                }
                m_handled.Add(form);
                CtxMessageBox box = form as CtxMessageBox;
                if (box != null)
                {
                    Messages.Add(box.Message);
                    if (Answers.Count > 0)
                    {
                        string button = "button" + Answers.Dequeue();
                        box.BeginInvoke((MethodInvoker)delegate { Click(box, button); });
                    }
                    else
                    {
                        box.BeginInvoke((MethodInvoker)box.Close);
                    }
                    return;
                }
                int index = m_handlers.FindIndex(delegate(KeyValuePair<Type, Action<Form>> h) { return h.Key.IsInstanceOfType(form); });
                if (index < 0)
                {
                    Unexpected.Add(form.GetType().Name + ": " + form.Text);
                    form.Close();
                    return;
                }
                Action<Form> handler = m_handlers[index].Value;
                m_handlers.RemoveAt(index);
                form.BeginInvoke((MethodInvoker)delegate { handler(form); });
                return;
            }
        }

        private static IEnumerable<Form> EnumerateOpenForms()
        {
            foreach (Form form in Application.OpenForms)
            {
                yield return form;
            }
        }

        /// <summary>
        /// Clicks the button of that name, wherever it is in the form.
        /// </summary>
        public static void Click(Control parent, string buttonName)
        {
            Control[] found = parent.Controls.Find(buttonName, true);
            if (found.Length == 0)
            {
                throw new InvalidOperationException("No control " + buttonName + " in " + parent.Name);
            }
            ((Button)found[0]).PerformClick();
        }

        public void Dispose()
        {
            m_timer.Stop();
            m_timer.Dispose();
        }
    }
}
