using System.Collections.Specialized;

namespace Obrotro.PasswordManager.UI
{
    /// <summary>
    /// Receives the folder trees that a discovery has built, keyed by folder name.
    /// </summary>
    /// <param name="cmoTrees">The discovered trees</param>
    public delegate void PasswordManagerDiscoveryCallback(HybridDictionary cmoTrees);
}
