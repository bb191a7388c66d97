using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.Threading;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

using Obrotro.PasswordManager.Admin.CommonControls.PropertyGrid;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.CommonUI.Serialization;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.UI.Forms.Configure;
using Obrotro.PasswordManager.UI.Localisation;

using Obrotro.CMI.CmiInterface;
using Obrotro.CMI.CmiLib.CustomControls;
using Obrotro.CMI.CmiLib.CustomControls.PropertyEditor;
using Obrotro.Diagnostics;

using Helper = Obrotro.PasswordManager.Admin.CommonUI.Helpers.Helper;

#pragma warning disable 162
namespace Obrotro.PasswordManager.UI
{
    /// <summary>
    /// The Password Manager Extension for the management console.
    /// </summary>
    public sealed class CmiExtension : ICmiExtension2, ICmiExtension, ISearch
    {
        #region private member variables
        private ICmo m_toplevelCmo;
        private bool m_initialised = false;
        private ICmiFramework2 m_framework;
        private bool m_discoRunning = false;

        private CollectionOfIWizardPage m_wizardPages;

        /// <summary>
        /// Keys are the localised folder names that GetAllCachedObjcts looks up, and values are the
        /// top CmoTreeNode of each tree. The field stays null until Initialise runs, so members
        /// that walk it expect Initialise to have been called.
        /// </summary>
        private HybridDictionary m_cmoTrees;         //stores the realised CmoTrees by objectType

        /// <summary>
        /// This is static, so every instance in the process shares it. SavePersistentState writes
        /// it and Initialise restores it.
        /// </summary>
        private static bool m_showUser = false;
        #endregion

        #region public member variables
        public ICmiFramework2 Framework
        {
            get { return m_framework; }
        }

        internal static Admin.CommonUI.Data.DataContainer DataContainer
        {
            get
            {
                return Admin.CommonUI.Data.Globals.DataContainer;
            }
        }

        /// <summary>
        /// Indicates whether the current user should be shown or not
        /// </summary>
        internal static bool AllowUserShown 
        { 
            get { return m_showUser; } 
            set { m_showUser = value; } 
        }
        #endregion

        /// <summary>
        /// Gets all the cached ICmos of the specified Cmo type.
        /// </summary>
        /// <param name="cmoType"></param>
        /// <returns></returns>
        internal ArrayList GetAllCachedObjcts(Helpers.CmoTypeEnum cmoType)
        {
            // Only the direct children of the folder node are returned, not deeper descendants.
            // Any other CmoTypeEnum value, or a folder not yet in the cache, gives an empty list
            // rather than null.
            ArrayList cmoList = new ArrayList();
            CmoTreeNode topNode = null;
            switch (cmoType)
            {
                case Helpers.CmoTypeEnum.PM_POLICY:
                    // The cache is keyed by the localised folder name, so this key must come from
                    // the same resource entry that the stored tree was keyed by.
                    topNode = (CmoTreeNode)this.m_cmoTrees[Localisation.LocalisedString.Load("PasswordManager_NodeName_", "PolicyFolder")];
                    break;
                case Helpers.CmoTypeEnum.PM_APPLICATION:
                    topNode = (CmoTreeNode)this.m_cmoTrees[Localisation.LocalisedString.Load("PasswordManager_NodeName_", "ApplicationFolder")];
                    break;
                case Helpers.CmoTypeEnum.PM_DEPLOYMENT:
                    topNode = (CmoTreeNode)this.m_cmoTrees[Localisation.LocalisedString.Load("PasswordManager_NodeName_", "DeploymentFolder")];
                    break;

            }
            if (topNode == null)
            {
                return cmoList;
            }
            foreach (CmoTreeNode node in topNode.Children)
            {
                cmoList.Add(node.Cmo);
            }

            return cmoList;
        }

        /// <summary>
        /// Gets the deployment full path for the given application group.
        /// </summary>
        /// <param name="cmo"></param>
        /// <returns></returns>
        internal string GetDeploymentPathForApplicationGroup(CmoTypes.ApplicationGroup.ApplicationGroupCmo cmo)
        {
            // The deployment folder tree must already be in the cache, because topNode is used
            // here without a null check.
            CmoTreeNode topNode = (CmoTreeNode)this.m_cmoTrees[Localisation.LocalisedString.Load("PasswordManager_NodeName_", "DeploymentFolder")];

            // The search goes two levels deep: deployment folders, then the groups inside each.
            // The result is the GOID of the folder that holds the match, not the GOID of the
            // group.
            foreach (CmoTreeNode folder in topNode.Children)
            {
                foreach (CmoTreeNode node in folder.Children)
                {
                    if (node.Cmo.Name == cmo.Name)
                    {
                        CmoTypes.ApplicationGroup.ApplicationGroupCmo cmoInCache = (Obrotro.PasswordManager.UI.CmoTypes.ApplicationGroup.ApplicationGroupCmo)node.Cmo;
                        // A name match is confirmed by Guid only when both sides have one. If
                        // either is null, the first name match wins. When both Guids exist and
                        // differ, the search moves on to later folders.
                        if (cmo.Guid != null && cmoInCache.Guid != null)
                        {
                            if (cmoInCache.Guid == cmo.Guid)
                            {
                                return folder.Cmo.GlobalObjectIdentifier;
                            }
                        }
                        else
                        {
                            return folder.Cmo.GlobalObjectIdentifier;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets all cached application object names and ids
        /// </summary>
        /// <returns></returns>
        internal NameValueCollection GetAllCachedApplications()
        {
            ArrayList icmoList = this.GetAllCachedObjcts(Helpers.CmoTypeEnum.PM_APPLICATION);
            NameValueCollection apps = new NameValueCollection();

            foreach (ICmo cmo in icmoList)
            {
                // GOIDs have the form type:id, and everything after the first colon is kept, so
                // "PM_APPLICATION:42" gives "42". With no colon, IndexOf returns -1 and the whole
                // GOID is kept.
                string guid = cmo.GlobalObjectIdentifier.Substring(cmo.GlobalObjectIdentifier.IndexOf(":")+1);
                // NameValueCollection keeps duplicate names, so two applications with the same
                // name end up under one key holding both ids.
                apps.Add(cmo.Name, guid);
            }

            return apps;
        }


        /// <summary>
        /// Finds cmo by guid
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        internal ICmo FindCmoByGuid(string guid)
        {
            // The prefix before the first colon must be a CmoTypeEnum name, matched
            // case-insensitively. A string with no colon makes Substring throw, and an unknown
            // prefix makes Enum.Parse throw ArgumentException.
            string groupType = guid.Substring(0, guid.IndexOf(":"));
            // Types other than policy, application and deployment give an empty list, so the
            // result is null.
            ArrayList cmoList = GetAllCachedObjcts((Helpers.CmoTypeEnum) Enum.Parse(typeof(Helpers.CmoTypeEnum), groupType, true));
           
            foreach (ICmo cmo in cmoList)
            {
                if (cmo.GlobalObjectIdentifier == guid)
                {
                    return cmo;
                }
            }
            return null;
        }

        /// <summary>
        /// Registers with the extension framework for callbacks and sets the client to
        /// version 2 of the extension interfaces
        /// </summary>
        /// <param name="framework">Reference to the extension framework</param>
        public CmiExtension(ICmiFramework2 framework)
        {
            // Register extension specific strings with the extension framework 
            // localised resource management so that discovery has access to the
            // localised strings for the extension. This is only necessary the
            // first time the extension is loaded on each thread. 
            try
            {
                // Strings are registered before RegisterExtension so that they are available as
                // soon as the framework calls back into the extension.
                LocalisedString.Register();
                PropertyGridResManager.Register(Obrotro.PasswordManager.Admin.CommonUI.Data.Globals.CommonUIResourceManager,
                                                "PasswordManager_");

            }
            catch (Exception)
            {
                throw;
            }
            
            m_framework = framework;
            m_framework.RegisterExtension(this);
        }

        /// <summary>
        /// Unload the extension and unregister with the extension framework
        /// </summary>
        internal void Unload()
        {
            // Remove the reference to the extension framework
            if (m_framework != null)
            {
                // This only unregisters; m_framework keeps its reference and the cached trees are
                // left as they are.
                m_framework.UnRegisterExtension(this);
            }
        }
        
        #region standard CMI property values and methods
        /// <summary>
        /// The Diagnostics module GUID
        /// </summary>
        private static readonly Guid c_guid = new Guid(Helpers.PasswordManagerWellKnownGuid.Root);

        /// <summary>
        /// Well known product Id for the extension.
        /// </summary>
        public WellKnownProductId ProductId
        {
            get { return WellKnownProductId.PasswordManager; }
        }

        /// <summary>
        /// PM string
        /// </summary>
        public string ProductLocalisedName
        {
            get { return null; }
        }

        /// <summary>
        /// PM string
        /// </summary>
        public string ProductFeatureLocalisedName
        {
            get { return null; }
        }

        /// <summary>
        /// Maximum value
        /// </summary>
        public Int32 Priority
        {
            get { return 1000; }
        }

        /// <summary>
        /// Product Icon - this will be included in all CboIds
        /// </summary>
        public Image SmallIcon
        {
            get 
            {
                return IconLibrary.GetSmallImage(IconLibrary.IconId.PasswordManager, false); 
            }
        }

        /// <summary>
        /// Product Icon - this will be included in all CboIds
        /// </summary>
        public Image LargeIcon
        {
            get
            {
                return IconLibrary.GetLargeImage(IconLibrary.IconId.PasswordManager, false);

            }
        }

        /// <summary>
        /// Return product icon with reduced colour depth (for WLB and consoles that don't
        /// support more than 16 colours).  If this searver use the same product icon then
        /// this should return the same image as SmallIcon.
        /// </summary>
        public Image SmallIcon16Colors
        {
            get { return IconLibrary.GetSmallImage(IconLibrary.IconId.PasswordManager, true); }
        }

        /// <summary>
        /// Return product icon with reduced colour depth (for WLB and consoles that don't
        /// support more than 16 colours).  If this searver use the same product icon then
        /// this should return the same image as LargeIcon.
        /// </summary>
        public Image LargeIcon16Colors
        {
            get { return IconLibrary.GetLargeImage(IconLibrary.IconId.PasswordManager, true); }
        }

        /// <summary>
        /// return false
        /// </summary>
        public bool Alerting
        {
            get { return false; }
        }

        /// <summary>
        /// A collection of CEOs. No extra CEOs.
        /// </summary>
        public CollectionOfICeo CeoCollection
        {
            get
            {                
                return null;
            }
        }

        //  A collection of CannedSearches. No canned search support
        public CollectionOfICannedSearch CannedSearches
        {
            get
            {                
                return null;
            }
        }

        /// <summary>
        /// Returns null as this server doesn't support legacy tools
        /// </summary>
        public CollectionOfILegacyTool LegacyTools
        {
            get
            {               
                return null;
            }
        }

        /// <summary>
        /// Returns a list of all the CBO types belonging to this extension
        /// </summary>
        public CollectionOfICboType CboTypes
        {
            get
            {                
                CollectionOfICboType cboTypes = new CollectionOfICboType();
                cboTypes.Add(UI.CmoTypes.ApplicationFolder.ApplicationFolderCmoType.Instance);
                cboTypes.Add(UI.CmoTypes.Application.ApplicationCmoType.Instance);
                cboTypes.Add(UI.CmoTypes.PolicyFolder.PolicyFolderCmoType.Instance);
                cboTypes.Add(UI.CmoTypes.Policy.PolicyCmoType.Instance);
                cboTypes.Add(UI.CmoTypes.DeploymentFolder.DeploymentFolderCmoType.Instance);    
                cboTypes.Add(UI.CmoTypes.Deployment.DeploymentCmoType.Instance);
                cboTypes.Add(UI.CmoTypes.ApplicationGroup.ApplicationGroupCmoType.Instance);
                cboTypes.Add(UI.CmoTypes.IdentityVerificationFolder.IdentityVerificationFolderCmoType.Instance);
                cboTypes.Add(UI.CmoTypes.QuestionBasedAuthentication.QuestionBasedAuthenticationCmoType.Instance);
                
                cboTypes.Add(UI.CmoTypes.PasswordManagerRoot.RootCmoType.Instance);                
                return cboTypes;
            }
        }

        /// <summary>
        /// Returns a collection of the top level structured CMO tree nodes from the cached 
        /// hierarchy, or null if none exist
        /// </summary>
        public CollectionOfCmoTreeNode StructuredCmoTreeNodes
        {
            get
            {
                // The values are copied into an array snapshot. An empty cache gives an empty
                // collection, not null, but m_cmoTrees itself must already be set by Initialise.
                CmoTreeNode[] nodes = new CmoTreeNode[this.m_cmoTrees.Values.Count];
                this.m_cmoTrees.Values.CopyTo(nodes, 0);
                return new CollectionOfCmoTreeNode(nodes);
            }
        }

        /// <summary>
        /// Return the Diagnostics module GUID
        /// </summary>
        public Guid Guid
        {
            get
            {
                return c_guid;
            }
        }

        /// <summary>
        /// Method for accessing the ICmo for the top level node.
        /// The ICmo is meant only to represent an image for the extension's top level node
        /// and a key for the GetConfigurationStructure and StructuredCmoTreeNodes methods.
        /// </summary>
        public ICmo ProductLevelExtensionCmo
        {
            get { return m_toplevelCmo; }
            set { m_toplevelCmo = value; }
        }

        /// <summary>
        /// This is a callback from the extension core to ask this extension to initialise itself
        /// using the parameters passed in. For example, the parent CmiFramework object is passed
        /// in, so the Extension has the opportunity to call back to Core methods, such as 
        /// RevertActiveContentTask.
        /// </summary>
        /// <param name="parent">Extension framework object</param>
        /// <param name="persistedStream">The data that the extension saved when it was asked to
        /// save its persisted state. This might be null if no state had been saved.</param>
        public void Initialise(ICmiFramework parent, Stream persistedStream)
        {
            // This is set before loading, so it stays true even when restoring the persisted state
            // fails and the extension falls back to an empty cache.
            m_initialised = true;
            
            if (persistedStream == null)
            {
                // Nothing persisted to initialise from
                m_cmoTrees = new HybridDictionary();
            }
            else
            {
                // NOTE: if the type of CmiExtensionPersistentState is changed, an entry
                // should be added to the above deserialiser to ensure that the persisted
                // state can still be retrieved. For example, if the class is moved to a
                // new namespace this binder will enable the extension to continue to work
                // if a customer only replaces the extension core.
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                // The binder is given this assembly's full name to resolve persisted types
                // against.
                binaryFormatter.Binder = new CommonUIFlexibleSerializationBinder(this.GetType().Assembly.FullName);

                try
                {
                    // Deserialise the persisted state that was saved by the extension when asked 
                    PersistentData persistentState =
                        (PersistentData)binaryFormatter.Deserialize(persistedStream);
                    // The trees and the user flag are taken as saved before the data store is
                    // checked. The failure paths below then clear the cache in place.
                    m_cmoTrees = persistentState.CmoTrees;
                    m_showUser = persistentState.IsUserShown;
                    
                    UI.CmiExtension.DataContainer.Load(persistentState.DataContainer);
                    // The data store is checked only when the saved configuration was complete.
                    // Otherwise the cached trees are kept and RequiresDiscoveryConfiguration
                    // reports true.
                    if (UI.CmiExtension.DataContainer.FullyConfigured)
                    {
                        try
                        {
                            bool storeAvailable = Helper.CheckDataStoreWithPrompt(ValueData.StoreInfo);
                            if (storeAvailable)
                            {
                                if (DataManagement.InitializeAfterLoadingPersistedData())
                                {
                                    ProductLevelExtensionCmo = new UI.CmoTypes.PasswordManagerRoot.RootCmo();
                                }
                                else
                                {
                                    //NB If we haven't been managed we 'fail' the persisted
                                    // settings and go back to a default state
                                    UI.CmiExtension.DataContainer.FullyConfigured = false;
                                    m_cmoTrees.Clear();
                                }
                            }
                            else
                            {
                                // With no reachable store, the extension unregisters from the
                                // framework and drops back to an unconfigured state.
                                Unload();
                                if (UI.CmiExtension.DataContainer != null)
                                {
                                    UI.CmiExtension.DataContainer.FullyConfigured = false;
                                    m_cmoTrees.Clear();
                                }
                            }
                        }
                        catch (DataVersionException dvex)
                        {
                            // Cannot load persisted data as data schema version is different
                            // Go back to default state
                            if (UI.CmiExtension.DataContainer != null)
                            {
                                UI.CmiExtension.DataContainer.FullyConfigured = false;
                            }
                                
                            // FullyConfigured is reset before the exception is reported, so the
                            // configuration wizard is requested again. The cache is cleared
                            // afterwards.
                            Helper.ProcessGeneralException(dvex);
                            m_cmoTrees.Clear();
                        }
                    }
                }
                catch (SerializationException)
                {
                    // Error reading the persisted data - possibly schema issue - don't show a message but start up in default state
                    m_cmoTrees = new HybridDictionary();
                }
                catch (System.ArgumentException)
                {
                    // This is handled like a serialization error: the cache starts empty and
                    // nothing is shown to the user.
                    m_cmoTrees = new HybridDictionary();
                }
                catch (TargetInvocationException tiex)
                {
                    if (tiex.InnerException != null)
                    {
                        Helper.ProcessGeneralException(tiex.InnerException);
                        m_cmoTrees = new HybridDictionary();
                    }
                }
                catch (Exception ex)
                {
                    // Any other failure is reported. The cache is emptied in place if one was
                    // already assigned, and created new otherwise.
                    Helper.ProcessGeneralException(ex);
                    if (m_cmoTrees != null)
                    {
                        m_cmoTrees.Clear();
                    }
                    else
                    {
                        m_cmoTrees = new HybridDictionary();
                    }
                }
            }
        }

        /// <summary>
        /// Saves any persistent state that the extension has gathered. This may be needed for
        /// certain types of extension that need to persist data between Diagnostics/WLB sessions
        /// </summary>
        /// <param name="persistedStream">The stream onto which the extension can save its data</param>
        /// <returns>true if the state was successfully saved</returns>
        public bool SavePersistentState(Stream persistedStream)
        {
            // The fields set here are the ones Initialise reads back, so any change to
            // PersistentData must be mirrored there.
            PersistentData persistentData = new PersistentData(this);
            persistentData.CmoTrees = this.m_cmoTrees;
            persistentData.IsUserShown = m_showUser;
            
            // The global container is copied into a fresh instance with Load, and that fresh
            // instance is what gets serialised.
            persistentData.DataContainer = new Admin.CommonUI.Data.DataContainer();
            persistentData.DataContainer.Load(UI.CmiExtension.DataContainer);

            BinaryFormatter binaryFormatter = new BinaryFormatter();
            try
            {
                binaryFormatter.Serialize(persistedStream, persistentData);
            }
            catch(Exception exception)
            {
                // The message is shown and the exception rethrown, so true is only returned after
                // Serialize succeeds.
                System.Windows.Forms.MessageBox.Show(exception.Message);
                throw;
            }
            return true;
        }

        /// <summary>
        /// Start a discovery everytime as it will take into account external changes between 
        /// sessions and user changes in PM Admin. Discovery is slow and uses a worker thread so
        /// it doesn't block the interface.
        /// This extension stores the results of the discovery as private data so it can
        /// re-use it.
        ///        
        /// </summary>
        /// <param name="discoveryProgressCallBack">Callback to notify the core of progress</param>
        /// <param name="discoveryCallBack">Callback to pass the results of the discovery
        /// back to the core</param>
        /// <param name="discoveryCompleteCallBack">Callback to notify the core that we've
        /// finished</param>
        /// <returns></returns>
        public bool StartDiscovery(DiscoveryProgressCallback discoveryProgressCallBack,
                                            DiscoveryCallback discoveryCallBack,
                                            DiscoveryCompleteCallback discoveryCompleteCallBack)
        {
            try
            {
                // A call made while a discovery is marked as running starts nothing and still
                // returns true.
                if (!m_discoRunning)
                {
                    m_discoRunning = true;
                    // False is returned when InitializeBeforeDiscovery fails or when any step
                    // throws. Exceptions are reported, not propagated to the caller.
                    if (DataManagement.InitializeBeforeDiscovery())
                    {
                        PasswordManagerDiscovery passManDiscovery = new PasswordManagerDiscovery(discoveryProgressCallBack,
                                                                                   discoveryCallBack,
                                                                                   discoveryCompleteCallBack,
                                                                                   new PasswordManagerDiscoveryCallback(this.DiscoResult));

                        // Discovery runs on its own thread. Results come back through DiscoResult,
                        // which replaces m_cmoTrees as a whole.
                        Thread passManDiscoveryThread = new Thread(passManDiscovery.DiscoveryThread);
                        passManDiscoveryThread.Start();

                    }
                    else
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Helper.ProcessGeneralException(ex);
                return false;
            }
            finally
            {
                m_discoRunning = false;
            }
        }

        /// <summary>
        /// Stores the results of a discovery
        /// </summary>
        /// <param name="cmoTrees">Discovered state</param>
        private void DiscoResult(HybridDictionary cmoTrees)
        {
            // The new dictionary replaces the cache rather than being merged into it, so nodes
            // missing from the result are dropped.
            m_cmoTrees = cmoTrees;
            m_discoRunning = false;
        }
        /// <summary>
        /// Start a sub-discovery for the feature of the product that this extension represents.
        /// 
        /// Start a discovery everytime as it will take into account external changes between 
        /// sessions and user changes in PM Admin. Discovery is slow and uses a worker thread so
        /// it doesn't block the interface.
        /// This extension stores the results of the discovery as private data so it can
        /// re-use it.
        /// 
        /// </summary>
        /// <param name="discoveryProgressCallBack">Callback to notify the core of progress</param>
        /// <param name="discoveryCallBack">Callback to pass the results of the discovery
        /// back to the core</param>
        /// <param name="discoveryCompleteCallBack">Callback to notify the core that we've
        /// finished</param>
        /// <param name="productLocalisedName">The Product being discoverd</param>
        /// <param name="cmoTree">part of feature tree we are interested in see what has changed</param>
        /// <returns></returns>
        public bool StartFeatureDiscovery(DiscoveryProgressCallback discoveryProgressCallBack,
            DiscoveryCallback discoveryCallBack,
            DiscoveryCompleteCallback discoveryCompleteCallBack,
            string productLocalisedName,
            CmoTreeNode cmoTree)
        {
            // This is not used for now, the StructuredCmoTreeNodes is actually used
            // in case the discovery on plugin side is finished, otherwise an oven triggered discovery
            // is called
            return true;
        }

        /// <summary>
        /// This method is called by the core when a discovery that has been started, completes.
        /// For normal discoveries this happens immediately, for local discoveries it is at the
        /// top of the thread when the loca discovery has completed
        /// </summary>
        /// <param name="success">True if the discovery succeeded. If there was an error this will be false.</param>
        public void DiscoveryCompleted(bool success)
        {
            // This method is not used by this extension
        }

        public CollectionOfIActiveContentTask ActiveContentTasks
        {
            get
            {
                // We don't currently have any active content tasks
                return null;
            }
        }
        /// <summary>
        /// This callback will be asking the extension to translate a Localised string id
        /// into a string with its current UI culture
        /// </summary>
        /// <param name="id">ID of the string you wish to be localised</param>
        /// <returns>Localised string</returns>
        public string GetLocalisedStringForID(string id)
        {
            // This method call will return the localised string and then fall
            // back to the invariant culture value if it couldn't be located in the
            // current ui culture
            return LocalisedString.Load("", id);
        }

        /// <summary>
        /// We have a go at shortcutting searches (If we have a structured CmoTree)
        /// by getting them all:
        /// 
        /// We need all CmoTreeNodes for the AddOnContentInformationObjectIds,
        /// because without this we are calling ICmoMethods like GetMethods (which calls into
        /// another .NET namespace), which uses type reflection. This is all happening on the
        /// main thread. This is done once even if the number of CmoTreeNodes is small as we
        /// would like an immediate response to showing the add-on content.
        /// </summary>
        /// <param name="goidToNodes">A dictionary of  key value pairs. The key is a GOID string
        /// and the value is a CollectionOfCmoTreeNode that holds the nodes with the keyed GOID.
        /// This dictionary contains all of the GOIDs that we are interested in finding.
        /// </param>
        public void GetCmoTreeNodes(IDictionary goidToNodes)
        {
           // If we're already cached state, get the tree nodes from there
            foreach (CmoTreeNode treeNode in m_cmoTrees.Values)
            {
                // Get nodes in tree
                GetCmoTreeNodes(treeNode, goidToNodes);
            }
        }

        /// <summary>
        /// Walks the cmo tree adding partial nodes to a supplied collection.
        /// </summary>
        /// <param name="ct">Cmo tree node</param>
        /// <param name="goidToNodes">Partial collection</param>
        private void GetCmoTreeNodes(CmoTreeNode ct, IDictionary goidToNodes)
        {
            
            // Only GOIDs already present as keys are filled in, and each value must be a
            // CollectionOfCmoTreeNode. A GOID that appears at several places in the trees is added
            // once for each occurrence.
            string goid = ct.Cmo.GlobalObjectIdentifier;

            // Check if this is an object in the list of interest
            if (goidToNodes.Contains(goid))
            {
                // Update the already existing list with this extra entry
                ((CollectionOfCmoTreeNode)goidToNodes[goid]).Add(ct);
            }

            // Recurse through children
            foreach (CmoTreeNode ctc in ct.Children)
            {
                GetCmoTreeNodes(ctc, goidToNodes);
            }
        }

        /// <summary>
        /// The name of the help files of the Extension
        /// </summary> 
        /// <returns></returns>
        public static String HelpFileName
        {
            get { return Obrotro.PasswordManager.Admin.CommonUI.Data.Globals.HelpFile; }
        }

        /// <summary>
        /// @See ICmiExtension2.ExtensionLocalisedDescription with calls in here
        /// </summary>
        /// <returns></returns>
        public static String LinkedHelpFileNames
        {
            get { return null; }
        }
        
        public void UpdateCmos(CollectionOfICmo cmos)
        {            
        }

        public bool StartLocalDiscovery(DiscoveryProgressCallback discoveryProgressCallBack,
            DiscoveryCallback discoveryCallBack, DiscoveryCompleteCallback discoveryCompleteCallBack,
            System.Collections.Specialized.StringCollection path)
        {
            try
            {
                // Unlike StartDiscovery, this skips InitializeBeforeDiscovery and hands the
                // discovery the current cache and the path to work from. It returns true whether
                // or not a discovery was started.
                if (!m_discoRunning)
                {
                   
                    PasswordManagerDiscovery passManDiscovery = new PasswordManagerDiscovery(discoveryProgressCallBack,
                                                                                   discoveryCallBack,
                                                                                   discoveryCompleteCallBack,
                                                                                   new PasswordManagerDiscoveryCallback(this.DiscoResult));
                    passManDiscovery.Path = path;
                    passManDiscovery.CmoTrees = this.m_cmoTrees;
                    Thread passManDiscoveryThread = new Thread(passManDiscovery.DiscoveryThread);
                    passManDiscoveryThread.Start();
                }
                return true;
            }
            catch (Exception ex)
            {
                Helper.ProcessGeneralException(ex);
                return false;
            }
            finally
            {
                m_discoRunning = false;
            }
        }

        public bool StartFeatureLocalDiscovery(DiscoveryProgressCallback discoveryProgressCallBack,
            DiscoveryCallback discoveryCallBack, DiscoveryCompleteCallback discoveryCompleteCallBack,
            string productLocalisedName, System.Collections.Specialized.StringCollection path,
            CmoTreeNode cmoTree)
        {
            // This is not used for now, the StructuredCmoTreeNodes is actually used
            // in case the discovery on plugin side is finished, otherwise an oven triggered discovery
            // is called
            return true;
        }
#endregion standard CMI methods
        
        #region ICmiExtension2 implementation
        CollectionOfIWizardPage ICmiExtension2.ConfigurationPages
        {
            get
            {
                // The pages are built once and reused, so the same instances collect the user's
                // input and are later read by SaveDiscoveryConfiguration and GetSummaryInfo. Both
                // of those iterate m_wizardPages, so this property must have been read first.
                if (m_wizardPages == null)
                {
                    m_wizardPages = new CollectionOfIWizardPage();
                    SyncTypeConfig synTypeConfig = new SyncTypeConfig();
                    ServiceConfig serviceConfig = new ServiceConfig();

                    // SyncTypeConfig leads on to ServiceConfig, and the list order matches that
                    // chain.
                    synTypeConfig.InternalNextPage = serviceConfig;

                    m_wizardPages.Add(synTypeConfig);
                    m_wizardPages.Add(serviceConfig);

                }
                return m_wizardPages;
            }
        }

        bool ICmiExtension2.RequiresDiscoveryConfiguration
        {
            // This stays true until SaveDiscoveryConfiguration sets FullyConfigured. Initialise
            // resets it to false when restoring fails, which asks for configuration again.
            get { return (false == UI.CmiExtension.DataContainer.FullyConfigured); }
        }
        
        bool ICmiExtension2.DeserializedDataUpgraded
        {
            get { return false; }
        }

        String ICmiExtension2.ExtensionLocalisedDescription
        {
            get { return LocalisedString.Load("PasswordManager_Global_", "ExtensionLocalisedDescription"); }
        }

        /// <summary>
        /// The root CMO is replaced and the container marked fully configured before the pages
        /// write back their values. Only SyncTypeConfig and ServiceConfig pages are written back;
        /// any other page is ignored.
        /// </summary>
        void ICmiExtension2.SaveDiscoveryConfiguration()
        {
            // Recreate root as it may need updating
            ProductLevelExtensionCmo = new UI.CmoTypes.PasswordManagerRoot.RootCmo();

            // Show data container as fully configured
            UI.CmiExtension.DataContainer.FullyConfigured = true;

            foreach (IWizardPage page in m_wizardPages)
            {
                if (page is SyncTypeConfig)
                {
                    ((SyncTypeConfig)page).UpdateOriginalDataContainer();
                }
                else if (page is ServiceConfig)
                {
                    ((ServiceConfig)page).UpdateOriginalDataContainer();
                }
            }
        }

        void ICmiExtension2.CancelDiscoveryConfiguration()
        {
            
        }

        /// <summary>
        /// Build a dictionary - 
        /// For HSD integration - used to display finish page for wiz uis
        /// </summary>
        IDictionary ICmiExtension2.GetSummaryInfo()
        {
            // Every page must derive from PageBase, or the cast throws InvalidCastException.
            // ListDictionary.Add throws on a duplicate key, so each page type may appear only once
            // in m_wizardPages.
            ListDictionary dictionary = new ListDictionary();

            foreach (IWizardPage pageI in m_wizardPages)
            {
                PageBase page = (PageBase) pageI;
                AddSummaryInfo(dictionary, page);
            }

            return dictionary;
        }

        private void AddSummaryInfo(ListDictionary dictionary, PageBase page)
        {
            // Pages are matched by the end of their full type name, so a class named
            // SyncTypeConfig or ServiceConfig in any namespace matches.
            String type = page.GetType().ToString();
            if (type.EndsWith(".SyncTypeConfig"))
            {
                String type_test = LocalisedString.Load("PasswordManager_Wizard_", "Discovery_SyncType");
                String type_file = LocalisedString.Load("PasswordManager_Wizard_", "Discovery_FilePath");

                // CentralStore shows only the store type. The share and network variants also add
                // the store details under the file path label. Other types add nothing.
                switch (UI.CmiExtension.DataContainer.SynchronizationType.Type)
                {

                    case SyncTypes.CentralStore:
                        dictionary.Add(type_test, UI.CmiExtension.DataContainer.SynchronizationType.CentralStoreType);
                        break;

                    case SyncTypes.NetworkShare:
                    case SyncTypes.FileShare:
                    case SyncTypes.NetworkStore:
                        dictionary.Add(type_test, UI.CmiExtension.DataContainer.SynchronizationType.CentralStoreType);
                        dictionary.Add(type_file, UI.CmiExtension.DataContainer.SynchronizationType.CentralStoreDetails);
                        break;

                    default:
                        break;
                }
            }
            else if (type.EndsWith(".ServiceConfig"))
            {
                String type_location = LocalisedString.Load("PasswordManager_Wizard_", "Discovery_ServiceLocation");
                String type_integrity = LocalisedString.Load("PasswordManager_Wizard_", "Discovery_ServiceDataIntegrity");

                // The service location is listed only when data integrity is enabled.
                if (UI.CmiExtension.DataContainer.ServiceConfiguration.DataIntegrity == true)
                {
                    dictionary.Add(type_integrity, LocalisedString.Load("PasswordManager_Global_", "Enabled"));
                    dictionary.Add(type_location, UI.CmiExtension.DataContainer.ServiceConfiguration.ServiceLocationString);
                }
                else
                {
                    dictionary.Add(type_integrity, LocalisedString.Load("PasswordManager_Global_", "Disabled"));
                }
            }
        }

        CollectionOfIAlertPrototype ICmiExtension2.AvailableAlerts(IAlertScope alertScope)
        {
            // We don't support alerting
            return null;
        }

        public SearchStatus Search(ISearchContext ctx)
        {
            // We don't support search
            return SearchStatus.SearchFinished;
        }

        /// <summary>
        /// This SerializationBinder prefers an already registered assembly of the same or a newer
        /// version over loading the exact one named in the stream.
        /// </summary>
        public class DeserialisationHelper : SerializationBinder
        {
            /// <summary>
            /// This is static, so every DeserialisationHelper instance shares the assemblies added
            /// through AddAssemblyMapping.
            /// </summary>
            private static ArrayList m_assemblies = new ArrayList();

            public ICollection Assemblies
            {
                get { return m_assemblies; }
            }

            /// <summary>
            /// Assembly name to Assembly mapping
            /// </summary>
            Hashtable m_mapping = new Hashtable();

            public DeserialisationHelper()
            {
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                Assembly assembly = null;

                // Resolved assemblies are cached per instance by the full requested name,
                // including those found by the fallback Load.
                if (m_mapping.Contains(assemblyName))
                {
                    assembly = (Assembly)m_mapping[assemblyName];
                }
                else
                {
                    assembly = GetAssemblyFor(assemblyName);

                    if (assembly == null)
                    {
                        // This falls back to loading by the exact name. If that load fails, its
                        // exception propagates out of BindToType.
                        assembly = AppDomain.CurrentDomain.Load(assemblyName);
                    }

                    m_mapping[assemblyName] = assembly;
                }

                // GetType returns null when the type is not in the resolved assembly.
                return assembly.GetType(typeName);
            }

            /// <summary>
            /// This method can be used to add an assembly to the application domain. Specifically this
            /// is needed if CMi is loaded using the Load method rather than LoadFrom.
            /// </summary>
            /// <param name="assembly">Assembly to add to the current AppDomain</param>
            public void AddAssemblyMapping(Assembly assembly)
            {
                m_assemblies.Add(assembly);
            }


            #region protected methods

            /// <summary>
            /// Asks the server whether an equivalent assembly of at least the same version is
            /// already loaded, and if so binds to it.
            /// </summary>
            /// <param name="assemblyName"></param>
            /// <returns></returns>
            protected virtual Assembly GetAssemblyFor(String assemblyName)
            {
                // A name that does not parse returns null, so the caller falls back to a normal
                // load.
                String[] nameParts = this.ParseAssemblyName(assemblyName);

                if (nameParts == null)
                {
                    return null;
                }

                // A version that is not four numeric parts makes AssemblyVersion throw
                // ArgumentException, which escapes this method instead of giving null.
                AssemblyVersion suppliedAssemblyVersion = new AssemblyVersion(nameParts[1]);

                foreach (Assembly asm in m_assemblies)
                {
                    String[] asmParts = this.ParseAssemblyName(asm.FullName);

                    if (asmParts != null)
                    {
                        AssemblyVersion asmVersion = new AssemblyVersion(asmParts[1]);

                        if ((asmParts[0] == nameParts[0]) &&// check names are the same
                            (asmParts[2] == nameParts[2]) &&// same culture
                            (asmParts[3] == nameParts[3]) &&// same public key token
                            (asmVersion.CompareTo(suppliedAssemblyVersion) >= 0))
                        {
                            return asm;
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// Parses a fully specified assembly name into its components. 
            /// </summary>
            /// <param name="name">Fully specified assembly name that includes everything apart from
            /// the path to the file.</param>
            /// <returns></returns>
            private String[] ParseAssemblyName(String name)
            {

                // The name group is greedy, and Culture and PublicKeyToken may be empty. The array
                // order is name, version, culture, token, which GetAssemblyFor reads as indexes 0
                // to 3.
                Match result = Regex.Match(name, "^(?<name>.+), Version=(?<version>.+), Culture=(?<culture>.*), PublicKeyToken=(?<token>.*)$");

                if (false == result.Success)
                {
                    return null;
                }
                else
                {
                    return new String[]{result.Groups["name"].Value,
                                        result.Groups["version"].Value,
                                        result.Groups["culture"].Value,
                                        result.Groups["token"].Value};
                }
            }
            #endregion

            #region AssemblyVersion

            class AssemblyVersion : IComparable
            {
                Int32[] m_version = new Int32[4];

                internal AssemblyVersion(String version)
                {
                    // The version must be exactly four dot-separated decimal parts. A part beyond
                    // Int32 range makes Int32.Parse throw OverflowException.
                    Match result = Regex.Match(version, "^(?<v0>\\d+)\\.(?<v1>\\d+)\\.(?<v2>\\d+)\\.(?<v3>\\d+)$");

                    if (false == result.Success)
                    {
                        // Invalid version number or unexpected format
                        throw new ArgumentException();
                    }

                    for (Int32 i = 0; i < 4; i++)
                    {
                        m_version[i] = Int32.Parse(result.Groups["v" + i.ToString()].Value, NumberStyles.Integer);
                    }
                }

                #region IComparable Members

                public Int32 CompareTo(Object obj)
                {
                    // Only an AssemblyVersion can be compared; anything else, including null,
                    // throws ArgumentException.
                    if (false == obj is AssemblyVersion)
                    {
                        throw new ArgumentException();
                    }

                    AssemblyVersion version = obj as AssemblyVersion;

                    for (Int32 i = 0; i < 4; ++i)
                    {
                        if (m_version[i] < version.m_version[i]) { return -1; }

                        if (m_version[i] > version.m_version[i]) { return 1; }
                    }

                    return 0;
                }
                #endregion
            }
            #endregion
        }
        #endregion
    }
}
#pragma warning restore 162
