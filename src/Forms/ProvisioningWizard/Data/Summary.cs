using System;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;
using Obrotro.PasswordManager.UI.Localisation;

namespace Obrotro.PasswordManager.UI.Forms.ProvisioningWizard.Data
{
    /// <summary>
    /// The lines of a provisioning preview or run: shown in the page's list view and saved as a
    /// report. A line's columns are separated by tabs (operation, status, description).
    /// </summary>
    internal class Summary
    {
        #region Fields
        private StringCollection m_lines = new StringCollection();
        private readonly object m_lock = new object();
        #endregion

        public Summary()
        {
        }

        #region Public methods
        /// <summary>
        /// Forgets every line.
        /// </summary>
        public void Clear()
        {
            lock (m_lock)
            {
                m_lines.Clear();
            }
        }

        /// <summary>
        /// Adds an error line.
        /// </summary>
        public void LogError(string message)
        {
            lock (m_lock)
            {
                m_lines.Add(message);
            }
        }

        /// <summary>
        /// Adds an error line that names where in the file the error is.
        /// </summary>
        public void LogException(int line, int position, string message)
        {
            LogError(LocalisedString.Load("PasswordManager_Provisioning_", "ErrorAtLine", line, position, message));
        }

        /// <summary>
        /// Adds the lines.
        /// </summary>
        public void Append(StringCollection lines)
        {
            lock (m_lock)
            {
                foreach (string line in lines)
                {
                    m_lines.Add(line);
                }
            }
        }

        /// <summary>
        /// Every line as a list view item.
        /// </summary>
        public ListViewItem[] ToListView()
        {
            lock (m_lock)
            {
                return ToItems(m_lines);
            }
        }

        /// <summary>
        /// Adds the lines and returns the list view items of just those.
        /// </summary>
        public ListViewItem[] AppendToListView(StringCollection lines)
        {
            Append(lines);
            return ToItems(lines);
        }

        /// <summary>
        /// Asks for a file and writes every line to it. Returns true when the file was written.
        /// </summary>
        public bool ToFile()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.DefaultExt = "txt";
            dialog.Filter = LocalisedString.Load("PasswordManager_FileFilter_", "TextOnly");
            dialog.OverwritePrompt = true;
            dialog.Title = LocalisedString.Load("PasswordManager_Provisioning_", "SaveReport");
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return false;
            }

            StreamWriter writer = new StreamWriter(dialog.FileName, false);
            try
            {
                lock (m_lock)
                {
                    foreach (string line in m_lines)
                    {
                        writer.WriteLine(line);
                    }
                }
            }
            finally
            {
                writer.Close();
            }
            return true;
        }
        #endregion

        #region Local methods
        private static ListViewItem[] ToItems(StringCollection lines)
        {
            ListViewItem[] items = new ListViewItem[lines.Count];
            for (int i = 0; i < lines.Count; i++)
            {
                items[i] = new ListViewItem(lines[i].Split('\t'));
            }
            return items;
        }
        #endregion
    }
}
