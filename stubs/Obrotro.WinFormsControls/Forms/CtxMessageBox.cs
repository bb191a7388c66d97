// Stand-in for the WinForms controls library's message box (outside code): a plain modal form.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Obrotro.WinFormsControls.Forms
{
    /// <summary>
    /// A modal message box with a text and one button per flag of CtxButton that is asked for.
    /// </summary>
    public class CtxMessageBox : Form
    {
        private Label m_message;
        private CtxButton m_result;

        private CtxMessageBox(string text, string caption, CtxButton buttons, CtxButton defaultButton)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            m_result = defaultButton;

            m_message = new Label();
            m_message.Name = "labelMessage";
            m_message.AutoSize = true;
            m_message.MaximumSize = new Size(460, 0);
            m_message.Margin = new Padding(12);
            m_message.Text = text;

            FlowLayoutPanel buttonPanel = new FlowLayoutPanel();
            buttonPanel.AutoSize = true;
            buttonPanel.Dock = DockStyle.Fill;
            buttonPanel.FlowDirection = FlowDirection.RightToLeft;
            foreach (CtxButton button in new CtxButton[] { CtxButton.Close, CtxButton.Cancel, CtxButton.No, CtxButton.Yes, CtxButton.IgnoreAndContinue, CtxButton.OK })
            {
                if ((buttons & button) == button)
                {
                    Button control = new Button();
                    control.Name = "button" + button;
                    control.Text = (button == CtxButton.IgnoreAndContinue) ? "Ignore and Continue" : button.ToString();
                    control.AutoSize = true;
                    control.Tag = button;
                    control.Click += new EventHandler(OnButtonClick);
                    buttonPanel.Controls.Add(control);
                    if (button == defaultButton)
                    {
                        AcceptButton = control;
                    }
                }
            }

            TableLayoutPanel layout = new TableLayoutPanel();
            layout.AutoSize = true;
            layout.ColumnCount = 1;
            layout.Controls.Add(m_message, 0, 0);
            layout.Controls.Add(buttonPanel, 0, 1);
            Controls.Add(layout);
        }

        /// <summary>
        /// The text that the box shows.
        /// </summary>
        public string Message
        {
            get { return m_message.Text; }
        }

        private void OnButtonClick(object sender, EventArgs e)
        {
            m_result = (CtxButton)((Button)sender).Tag;
            Close();
        }

        /// <summary>
        /// Shows the box and answers with the button pressed (the default one if it is closed otherwise).
        /// </summary>
        public static CtxButton Show(string text, string caption, CtxButton buttons, CtxButton defaultButton, MessageBoxIcon icon)
        {
            using (CtxMessageBox box = new CtxMessageBox(text, caption, buttons, defaultButton))
            {
                box.ShowDialog(Form.ActiveForm);
                return box.m_result;
            }
        }
    }
}
