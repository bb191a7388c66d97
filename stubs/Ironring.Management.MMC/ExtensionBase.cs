// Stand-in for the console snap-in library's extension base (Ironring.Management.MMC, outside
// code): the class that the console creates for a namespace extension.
using System;

namespace Ironring.Management.MMC
{
    /// <summary>
    /// What the console calls on an extension that it has loaded.
    /// </summary>
    public interface IExtension
    {
        /// <summary>
        /// Hands the extension the console's framework object.
        /// </summary>
        void InitialiseExtension(object cmiObject);

        string HelpFileName { get; }

        string LinkedHelpFileNames { get; }
    }

    /// <summary>
    /// Base of a namespace extension: holds its help file names and hands the framework object on
    /// to the derived class.
    /// </summary>
    public abstract class ExtensionBase : IExtension
    {
        private string m_helpFileName;
        private string m_linkedHelpFileNames;

        /// <summary>
        /// The extension's help file.
        /// </summary>
        public string HelpFileName
        {
            get { return m_helpFileName; }
            set { m_helpFileName = value; }
        }

        /// <summary>
        /// Further help files linked from the extension's help; null for none.
        /// </summary>
        public string LinkedHelpFileNames
        {
            get { return m_linkedHelpFileNames; }
            set { m_linkedHelpFileNames = value; }
        }

        void IExtension.InitialiseExtension(object cmiObject)
        {
            InitialiseExtension(cmiObject);
        }

        /// <summary>
        /// Sets the extension up with the console's framework object.
        /// </summary>
        protected abstract void InitialiseExtension(object cmiObject);
    }
}
