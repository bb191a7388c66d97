// The console host stand-in's framework: what the management console offers the extension.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;
using Ironring.Management.MMC;
using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.PasswordManager.UI;

namespace PasswordManagerConsoleHost
{
    /// <summary>
    /// Loads the extension, restores and saves its state, runs its configuration pages and its
    /// discoveries, and answers its calls back.
    /// </summary>
    internal class ConsoleHost : ICmiFramework2
    {
        #region Fields

        private string m_stateFile;
        private MmcExtension m_snapin;
        private ICmiExtension2 m_extension;
        private MainForm m_mainForm;

        #endregion

        public ConsoleHost(string stateFile)
        {
            m_stateFile = stateFile;
        }

        /// <summary>
        /// The registered extension; null when it has unloaded itself.
        /// </summary>
        public ICmiExtension2 Extension
        {
            get { return m_extension; }
        }

        /// <summary>
        /// Loads the extension, restores its state, runs the configuration pages when it asks for
        /// them and shows the main window until it is closed. False when the extension can't load.
        /// </summary>
        public bool Run()
        {
            m_mainForm = new MainForm(this);
            m_snapin = new MmcExtension();
            try
            {
                ((IExtension)m_snapin).InitialiseExtension(this);
            }
            catch (ApplicationException e)
            {
                // The extension has shown why it refuses to start.
                Console.Error.WriteLine(e.Message);
                return false;
            }
            if (m_extension == null)
            {
                return false;
            }

            if (File.Exists(m_stateFile))
            {
                using (FileStream stream = File.OpenRead(m_stateFile))
                {
                    m_extension.Initialise(this, stream);
                }
            }
            else
            {
                m_extension.Initialise(this, null);
            }

            if (m_extension != null && m_extension.RequiresDiscoveryConfiguration)
            {
                Configure();
            }

            Application.Run(m_mainForm);
            return true;
        }

        /// <summary>
        /// Shows the extension's configuration pages in a wizard; Finish saves them, Cancel drops them.
        /// </summary>
        private void Configure()
        {
            using (WizardDialog wizard = new WizardDialog())
            {
                wizard.Text = m_extension.ExtensionLocalisedDescription;
                foreach (IWizardPage page in m_extension.ConfigurationPages)
                {
                    wizard.AddPage((PageBase)page);
                }
                if (wizard.ShowDialog() == DialogResult.OK)
                {
                    m_extension.SaveDiscoveryConfiguration();
                }
                else
                {
                    m_extension.CancelDiscoveryConfiguration();
                }
            }
        }

        /// <summary>
        /// Runs the full discovery; the main window shows each tree as it arrives. An extension
        /// whose configuration pages were cancelled is not discovered.
        /// </summary>
        public bool StartDiscovery()
        {
            if (m_extension == null)
            {
                return false;
            }
            if (m_extension.RequiresDiscoveryConfiguration)
            {
                m_mainForm.ShowStatus("The extension is not configured.");
                return false;
            }
            m_mainForm.ShowStatus("Discovering...");
            return m_extension.StartDiscovery(new DiscoveryProgressCallback(OnDiscoveryProgress),
                new DiscoveryCallback(OnDiscovered), new DiscoveryCompleteCallback(OnDiscoveryComplete));
        }

        /// <summary>
        /// Saves the extension's state to the state file, then unloads the extension. The file is
        /// replaced only once the whole state is written.
        /// </summary>
        public void Close()
        {
            if (m_extension != null)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    if (m_extension.SavePersistentState(stream))
                    {
                        File.WriteAllBytes(m_stateFile, stream.ToArray());
                    }
                }
            }
            m_snapin.Dispose();
        }

        #region Discovery callbacks (called on the discovery thread)

        private void OnDiscoveryProgress(int current, int total, out bool abort)
        {
            abort = false;
            m_mainForm.InvokeOnWindow(new StatusHandler(m_mainForm.ShowStatus),
                string.Format("Discovered {0} objects...", current));
        }

        private void OnDiscovered(CmoTreeNode tree, ICmo parentCmo, out bool abort)
        {
            abort = false;
            m_mainForm.InvokeOnWindow(new PlaceTreeHandler(m_mainForm.PlaceTree), tree, parentCmo);
        }

        private void OnDiscoveryComplete(int numberDiscovered, bool aborted)
        {
            m_mainForm.InvokeOnWindow(new StatusHandler(m_mainForm.ShowStatus),
                string.Format("Discovery finished: {0} objects.", numberDiscovered));
            if (m_extension != null)
            {
                m_extension.DiscoveryCompleted(!aborted);
            }
        }

        #endregion

        #region ICmiFramework2 Members

        public void RegisterExtension(ICmiExtension extension)
        {
            m_extension = (ICmiExtension2)extension;
        }

        public void UnRegisterExtension(ICmiExtension extension)
        {
            if (m_extension == extension)
            {
                m_extension = null;
            }
        }

        public IWin32Window DiscoveryLock
        {
            get { return m_mainForm; }
        }

        public void DiscoverCmoTree(StringCollection path)
        {
            if (m_extension != null)
            {
                m_extension.StartLocalDiscovery(new DiscoveryProgressCallback(OnDiscoveryProgress),
                    new DiscoveryCallback(OnDiscovered), new DiscoveryCompleteCallback(OnDiscoveryComplete), path);
            }
        }

        public void NoteCmoChanged(ICmo cmo, NotificationFlags flags)
        {
            m_mainForm.RepaintNodes(cmo);
        }

        public void RenameNode(StringCollection path, string newName)
        {
            m_mainForm.RenameNode(path[path.Count - 1], newName);
        }

        public void ExecuteICmiTask(ICmiTask task)
        {
            m_mainForm.RunTask(task);
        }

        #endregion
    }
}
