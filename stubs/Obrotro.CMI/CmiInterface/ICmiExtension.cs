// Stand-in for the console's extension interfaces (Obrotro.CMI.CmiInterface, outside code): what
// an extension offers the console host.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;

namespace Obrotro.CMI.CmiInterface
{
    /// <summary>
    /// The products the console knows.
    /// </summary>
    public enum WellKnownProductId
    {
        PasswordManager
    }

    /// <summary>
    /// An extension of the console: its product, its node types, its discovery and its saved state.
    /// </summary>
    public interface ICmiExtension
    {
        WellKnownProductId ProductId { get; }
        string ProductLocalisedName { get; }
        string ProductFeatureLocalisedName { get; }
        int Priority { get; }
        Image SmallIcon { get; }
        Image LargeIcon { get; }
        Image SmallIcon16Colors { get; }
        Image LargeIcon16Colors { get; }
        bool Alerting { get; }
        CollectionOfICeo CeoCollection { get; }
        CollectionOfICannedSearch CannedSearches { get; }
        CollectionOfILegacyTool LegacyTools { get; }
        CollectionOfICboType CboTypes { get; }
        CollectionOfCmoTreeNode StructuredCmoTreeNodes { get; }
        Guid Guid { get; }

        /// <summary>
        /// The extension's top node: its image and the key of its trees; null until configured.
        /// </summary>
        ICmo ProductLevelExtensionCmo { get; set; }

        /// <summary>
        /// Restores the state that SavePersistentState wrote; the stream is null when none was saved.
        /// </summary>
        void Initialise(ICmiFramework parent, Stream persistedStream);

        bool SavePersistentState(Stream persistedStream);

        bool StartDiscovery(DiscoveryProgressCallback discoveryProgressCallBack,
            DiscoveryCallback discoveryCallBack, DiscoveryCompleteCallback discoveryCompleteCallBack);

        bool StartFeatureDiscovery(DiscoveryProgressCallback discoveryProgressCallBack,
            DiscoveryCallback discoveryCallBack, DiscoveryCompleteCallback discoveryCompleteCallBack,
            string productLocalisedName, CmoTreeNode cmoTree);

        void DiscoveryCompleted(bool success);

        CollectionOfIActiveContentTask ActiveContentTasks { get; }

        string GetLocalisedStringForID(string id);

        void GetCmoTreeNodes(IDictionary goidToNodes);

        void UpdateCmos(CollectionOfICmo cmos);

        /// <summary>
        /// Rediscovers the branch that the path (node identifiers from the top down) names.
        /// </summary>
        bool StartLocalDiscovery(DiscoveryProgressCallback discoveryProgressCallBack,
            DiscoveryCallback discoveryCallBack, DiscoveryCompleteCallback discoveryCompleteCallBack,
            StringCollection path);

        bool StartFeatureLocalDiscovery(DiscoveryProgressCallback discoveryProgressCallBack,
            DiscoveryCallback discoveryCallBack, DiscoveryCompleteCallback discoveryCompleteCallBack,
            string productLocalisedName, StringCollection path, CmoTreeNode cmoTree);
    }

    /// <summary>
    /// Version 2 of the extension interface: the configuration pages that the console shows in its
    /// wizard before the first discovery.
    /// </summary>
    public interface ICmiExtension2 : ICmiExtension
    {
        CollectionOfIWizardPage ConfigurationPages { get; }
        bool RequiresDiscoveryConfiguration { get; }
        bool DeserializedDataUpgraded { get; }
        string ExtensionLocalisedDescription { get; }
        void SaveDiscoveryConfiguration();
        void CancelDiscoveryConfiguration();
        IDictionary GetSummaryInfo();
        CollectionOfIAlertPrototype AvailableAlerts(IAlertScope alertScope);
    }

    /// <summary>
    /// The state of a search.
    /// </summary>
    public enum SearchStatus
    {
        SearchFinished
    }

    /// <summary>
    /// What the console hands to a search.
    /// </summary>
    public interface ISearchContext
    {
    }

    /// <summary>
    /// An extension that takes part in the console's searches.
    /// </summary>
    public interface ISearch
    {
        SearchStatus Search(ISearchContext ctx);
    }

    /// <summary>
    /// The scope of an alert.
    /// </summary>
    public interface IAlertScope
    {
    }
}
