/*
 * Measures how often the policy's rule engine repeats itself: the user chooses a count (1 to
 * 100000, 1000 by default) and Start generates that many passwords on the UI thread.
 * CountUniquePasswords keeps each password as a Hashtable key so repeats collapse, and it updates
 * a progress bar and a running text every 100 passwords. The result line gives the count, the
 * unique passwords and the repeats. Errors from the engine end the run and are shown in a message
 * box.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.UI.PRE;
using Obrotro.WinFormsControls.Forms;

namespace Obrotro.PasswordManager.UI.Forms.PolicyWizard
{
    /// <summary>
    /// Generates a chosen number of passwords with the policy's rule engine and reports how many
    /// of them were unique and how many repeated an earlier one.
    /// </summary>
    internal class TestUniquenessForm : Form
    {
        #region Form Controls Definition
        private IContainer components = null;
        private Label lblCount;
        private NumericUpDown nudCount;
        private Button btnStart;
        private Label lblResult;
        private ProgressBar progressBar;
        private Button btnClose;
        #endregion

        #region Private Fields
        private PasswordRuleEngine m_engine;
        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="engine">the rule engine built from the policy under test</param>
        public TestUniquenessForm(PasswordRuleEngine engine)
        {
            InitializeComponent();
            m_engine = engine;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TestUniquenessForm));
            this.lblCount = new Label();
            this.nudCount = new NumericUpDown();
            this.btnStart = new Button();
            this.lblResult = new Label();
            this.progressBar = new ProgressBar();
            this.btnClose = new Button();
            ((ISupportInitialize)(this.nudCount)).BeginInit();
            this.SuspendLayout();
            resources.ApplyResources(this.lblCount, "lblCount");
            this.lblCount.Name = "lblCount";
            resources.ApplyResources(this.nudCount, "nudCount");
            this.nudCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudCount.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.nudCount.Value = new decimal(new int[] { 1000, 0, 0, 0 });
            this.nudCount.Name = "nudCount";
            resources.ApplyResources(this.btnStart, "btnStart");
            this.btnStart.Name = "btnStart";
            this.btnStart.Click += new EventHandler(this.btnStart_Click);
            resources.ApplyResources(this.lblResult, "lblResult");
            this.lblResult.Name = "lblResult";
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            this.btnClose.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.btnStart;
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.nudCount);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.lblResult);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "TestUniquenessForm";
            this.ShowInTaskbar = false;
            ((ISupportInitialize)(this.nudCount)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Generates count passwords and returns how many of them were unique. A password that
        /// repeats an earlier one counts once among the unique ones.
        /// </summary>
        public int CountUniquePasswords(int count)
        {
            // Storing a repeated password under the same key replaces the entry, so Count ends as
            // the number of distinct passwords.
            Hashtable passwords = new Hashtable(count);
            for (int i = 0; i < count; i++)
            {
                passwords[m_engine.GeneratePassword()] = null;
                // Updates happen at i = 0, 100, 200 and so on. With count 1000 and i = 500 the bar
                // shows 500 * 100 / 1000 = 50. At the 100000 maximum, i * 100 is still below
                // 10,000,000 and fits in an int.
                if (i % 100 == 0)
                {
                    progressBar.Value = i * 100 / count;
                    lblResult.Text = Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "TestUniquenessRunningText", i, count);
                    // DoEvents lets the window repaint and handle input during the loop. Start was
                    // disabled before the run, so its button cannot begin a second one meanwhile.
                    Application.DoEvents();
                }
            }
            // The loop stops updating at the last multiple of 100, so the bar is set to full here.
            progressBar.Value = 100;
            return passwords.Count;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Runs the test and shows its result; a password the engine cannot generate is shown as
        /// the test page shows it.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            int count = (int)nudCount.Value;
            Cursor.Current = Cursors.WaitCursor;
            btnStart.Enabled = false;
            try
            {
                int unique = CountUniquePasswords(count);
                // The last value is the number of repeats: for example, 1000 generated with 997
                // unique gives 3.
                lblResult.Text = Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "TestUniquenessResultText", count, unique, count - unique);
            }
            catch (PasswordRuleEngineFatalErrorException ex)
            {
                CtxMessageBox.Show(Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "PolicyFatalErrorMsgBoxText") + "\n\n[E" + ex.ErrorCode + "].",
                    Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "GeneratePasswordMsgBoxCaption"), CtxButton.OK, CtxButton.OK, MessageBoxIcon.Error);
            }
            catch (PasswordRuleEngineLocalizedException ex)
            {
                CtxMessageBox.Show(Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "GeneratePasswordErrorMsgBoxText") + "\n\n[" + ex.Message + "]",
                    Globals.LocalizedStrings.Load("PasswordManager_PolicyWizard_", "GeneratePasswordMsgBoxCaption"), CtxButton.OK, CtxButton.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                // This runs on success and on any exception, so Start is re-enabled and the cursor
                // restored even when an error escapes.
                btnStart.Enabled = true;
                Cursor.Current = Cursors.Default;
            }
        }

        #endregion
    }
}
