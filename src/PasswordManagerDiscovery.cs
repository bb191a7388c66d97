using System;
using System.Collections.Specialized;

using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.Admin.BusinessLayer;

using Obrotro.PasswordManager.Admin.Utilities;
using Obrotro.PasswordManager.UI.CmoTypes.Deployment;
using Obrotro.PasswordManager.UI.CmoTypes.DeploymentFolder;
using Obrotro.PasswordManager.UI.CmoTypes.ApplicationGroup;
using Obrotro.PasswordManager.UI.CmoTypes.Application;
using Obrotro.PasswordManager.UI.CmoTypes.ApplicationFolder;
using Obrotro.PasswordManager.UI.CmoTypes.Policy;
using Obrotro.PasswordManager.UI.CmoTypes.PolicyFolder;

using Obrotro.PasswordManager.UI.CmoTypes.IdentityVerificationFolder;
using Obrotro.PasswordManager.UI.CmoTypes.QuestionBasedAuthentication;

namespace Obrotro.PasswordManager.UI
{
    /// <summary>
    /// A class that performs discovery
    /// </summary>
    public class PasswordManagerDiscovery
    {
        /// <summary>
        /// Callback receiving the discovered cmo trees
        /// </summary>
        private PasswordManagerDiscoveryCallback m_callback;

        /// <summary>
        /// The path being discovered
        /// </summary>
        private StringCollection m_path;

        /// <summary>
        /// Progress callback
        /// </summary>
        private DiscoveryProgressCallback m_discoProCallback;

        /// <summary>
        /// Discovery callback
        /// </summary>
        private DiscoveryCallback m_discoCallback;

        /// <summary>
        /// Discovery complete callback
        /// </summary>
        private DiscoveryCompleteCallback m_discoCompleteCallback;

        /// <summary>
        /// Number of objects discovered
        /// </summary>
        private int m_numberObjectsDiscovered;

        /// <summary>
        /// Abort the discovery?
        /// </summary>
        private bool m_abortRequested;

        /// <summary>
        /// The discovered cmo trees, keyed by cmo name
        /// </summary>
        private HybridDictionary m_cmoTrees = new HybridDictionary();

        /// <summary>
        /// Constructor
        /// </summary>
        public PasswordManagerDiscovery(DiscoveryProgressCallback discoveryProgressCallBack, DiscoveryCallback discoveryCallBack, DiscoveryCompleteCallback discoveryCompleteCallBack, PasswordManagerDiscoveryCallback PasswordManagerCallback)
        {
            // None of the callbacks is checked for null. The completion and tree callbacks are
            // always invoked at the end of DiscoveryThread, so they must be set.
            m_discoProCallback = discoveryProgressCallBack;
            m_discoCallback = discoveryCallBack;
            m_discoCompleteCallback = discoveryCompleteCallBack;
            m_callback = PasswordManagerCallback;
        }

        /// <summary>
        /// Get or set current discovery path
        /// </summary>
        public StringCollection Path
        {
            // Null means the whole store. Otherwise the last element names the target as
            // "ATTRIB:guid".
            get
            {
                return m_path;

            }

            set
            {
                m_path = value;

            }

        } // Path

        /// <summary>
        /// get or set the CmoTrees instance
        /// </summary>
        public HybridDictionary CmoTrees
        {
            get
            {
                return m_cmoTrees;

            }

            set
            {
                m_cmoTrees = value;

            }

        } // CmoTrees

        /// <summary>
        /// Called when the whole store is to be discovered
        /// </summary>
        private void DiscoverPasswordManagerData()
        {

            // Order: deployments, applications, policies, identity verification. Each folder
            // method catches its own read errors, so one failing store read does not stop the
            // rest. This catch handles what escapes, such as callback or upgrade-check exceptions,
            // and skips the remaining steps.
            try
            {
                // deployable application folder
                DiscoverDeploymentFolder();

                // applications
                if (!m_abortRequested) DiscoverApplicationFolder();

                // policies
                if (!m_abortRequested) DiscoverPolicyFolder();

                //Question Based Authentication cmo.
                if (!m_abortRequested) DiscoverIdentityVerificationFolder();

                // Runs after the trees are built. An outdated store only produces a warning; the
                // discovered trees are still delivered.
                IUpgradeManager upgradeManager =
                    UpgradeManager.GetUpgradeManager(ValueData.StoreInfo);
                if (null != upgradeManager &&
                    upgradeManager.IsCentralStoreNeedsUpgrade(ValueData.StoreInfo))
                {
                    Display.Warning("CentralStoreNeedsUpgrade");
                }
            }
            catch (Exception e)
            {
                Obrotro.PasswordManager.Admin.CommonUI.Helpers.Helper.ProcessGeneralException(e);
            }
        }

        /// <summary>
        /// split a cmoName into attribute and guid components
        /// </summary>
        /// <param name="cmoName"></param>
        /// <param name="attrib"></param>
        /// <param name="guid"></param>
        private void GetCmoInfo(String cmoName, out String attrib, out String guid)
        {
            // Splits at the first colon only. "PM_DEPLOYMENT:1234" gives attrib "PM_DEPLOYMENT"
            // and guid "1234". Without a colon, IndexOf returns -1 and Substring throws
            // ArgumentOutOfRangeException.
            int mid = cmoName.IndexOf(":");
            attrib = cmoName.Substring(0, mid);
            guid = cmoName.Substring(mid + 1);
        }

        /// <summary>
        /// Called for special discover requests,
        /// for example discovering a single deployment
        /// </summary>
        private void DiscoverLocalPasswordManagerData()
        {
            // The requested node itself is counted before the switch, so a local discovery reports
            // at least 1 even if the attribute is unrecognised.
            m_numberObjectsDiscovered++;
            String attrib = null;
            String guid = null;

            // obtain last path component
            GetCmoInfo(m_path[m_path.Count - 1], out attrib, out guid);

            // An unrecognised attribute discovers nothing.
            switch (attrib)
            {
                case "PM_POLICIES":
                    DiscoverPolicyFolder();
                    break;

                case "PM_APPLICATIONS":
                    DiscoverApplicationFolder();
                    break;

                case "PM_DEPLOYMENTS":
                    DiscoverDeploymentFolder();
                    break;

                // A single deployment replaces its node in the cached deployment folder of m_cmoTrees.
                case "PM_DEPLOYMENT":
                    DiscoverDeploymentByGuid(guid);
                    break;

                // The root (Import Data, Manage Templates): everything below it.
                case "CMIEXT":
                    DiscoverPasswordManagerData();
                    break;

            } // switch

        } // DiscoverLocalPasswordManagerData       

        /// <summary>
        /// update CmoTree information
        /// </summary>
        /// <param name="treeNode"></param>
        private void UpdateCmoTrees(CmoTreeNode treeNode)
        {
            // Keyed by cmo name, so a second tree with the same name replaces the first. Each
            // callback can set m_abortRequested.
            m_cmoTrees[treeNode.Cmo.Name] = treeNode;
            bool abort;
            m_discoCallback(treeNode, null, out abort);
            m_abortRequested |= abort;
        }

        /// <summary>
        /// Discover main deployments folder
        /// </summary>
        private void DiscoverDeploymentFolder()
        {
            // Build the Deployment Folder
            DeploymentFolderCmo deploymentFolderCmo = new DeploymentFolderCmo();
            // Children are attached before the tree is published, so the callback receives the
            // complete subtree.
            CmoTreeNode deploymentFolder = new CmoTreeNode(deploymentFolderCmo);
            DiscoverAllDeployments(deploymentFolder);
            UpdateCmoTrees(deploymentFolder);
        }

        /// <summary>
        /// Discover /Deployments folder contents
        /// </summary>
        /// <param name="deploymentFolder">parent node to add children</param>
        private void DiscoverAllDeployments(CmoTreeNode deploymentFolder)
        {
            DeploymentManager deploymentManager = new DeploymentManager();

            try
            {
                IDeploymentList deploymentList = null;
                try
                {
                    // The two true arguments are passed the same way to every ReadAll call in this
                    // class.
                    deploymentList = deploymentManager.ReadAllDeployments(ValueData.StoreInfo, true, true);
                }
                catch (EntityEnumerationException e)
                {
                    Helper.ProcessGeneralException(e);
                    // A partial failure is reported, then discovery continues with the entities
                    // that were read.
                    deploymentList = (IDeploymentList)e.ValidEntities;
                }

                // A null list throws here and is handled by the outer catch. The caller still
                // publishes the folder, empty.
                foreach (IDeployment deployment in deploymentList)
                {
                    // Create deployment 
                    DeploymentCmo deploymentCmo = new DeploymentCmo(deployment);
                    CmoTreeNode deploymentNode = new CmoTreeNode(deploymentCmo);
                    // Deployments keep store order; unlike groups and policies, they are not
                    // sorted.
                    deploymentFolder.AddChild(deploymentNode);
                    m_numberObjectsDiscovered++;

                    // Update progress
                    m_discoProCallback(m_numberObjectsDiscovered, m_numberObjectsDiscovered, out m_abortRequested);
                    if (m_abortRequested) break;

                    // Get Application groups of each deployment
                    DiscoverAllApplicationGroups(deploymentNode, deployment);
                    if (m_abortRequested) break;
                }
            }
            catch (Exception generalException)
            {
                Obrotro.PasswordManager.Admin.CommonUI.Helpers.Helper.ProcessGeneralException(generalException);
            }
        }

        /// <summary>
        /// Discover an single deployment guid
        /// </summary>
        /// <param name="guid">deployment guid</param>
        private void DiscoverDeploymentByGuid(String guid)
        {
            DeploymentManager deploymentManager = new DeploymentManager();

            try
            {
                IDeployment deployment = deploymentManager.ReadDeploymentByGuid(ValueData.StoreInfo, guid, true);

                // Null means no match; nothing is reported to the user.
                if (null != deployment)
                {
                    // Create deployment 
                    DeploymentCmo deploymentCmo = new DeploymentCmo(deployment);
                    CmoTreeNode deploymentNode = new CmoTreeNode(deploymentCmo);

                    // Get Application groups of each deployment
                    DiscoverAllApplicationGroups(deploymentNode, deployment);
                    // The cached deployment folder takes the new node in place of the old one, so
                    // the extension's lookups see the deployment's current application groups.
                    CmoTreeNode deploymentFolder = (CmoTreeNode)m_cmoTrees[Localisation.LocalisedString.Load("PasswordManager_NodeName_", "DeploymentFolder")];
                    for (int i = 0; null != deploymentFolder && i < deploymentFolder.Children.Count; i++)
                    {
                        if (deploymentFolder.Children[i].Cmo.GlobalObjectIdentifier == deploymentCmo.GlobalObjectIdentifier)
                        {
                            deploymentFolder.Children[i] = deploymentNode;
                        }
                    }
                    m_discoCallback(deploymentNode, null, out m_abortRequested);
                }
            }
            catch (Exception generalException)
            {
                Obrotro.PasswordManager.Admin.CommonUI.Helpers.Helper.ProcessGeneralException(generalException);
            }
        }

        /// <summary>
        /// Discover all Application Groups and add CmoTreeNodes corresponding to each found
        /// Application Group into the given node
        /// </summary>
        /// <param name="node">Parent node to add children</param>
        /// <param name="deployment"> deployment obj</param>
        private void DiscoverAllApplicationGroups(CmoTreeNode node, IDeployment deployment)
        {
            ApplicationGroupManager appGroupManager = new ApplicationGroupManager();

            try
            {
                IApplicationGroupList appGroupList = null;
                try
                {
                    appGroupList = appGroupManager.ReadAllApplicationGroups(ValueData.StoreInfo
                                                , deployment, true, true);
                }
                catch (EntityEnumerationException e)
                {
                    Helper.ProcessGeneralException(e);
                    appGroupList = (IApplicationGroupList)e.ValidEntities;
                }

                // Unlike the deployment, policy and application loops, a null group list is
                // skipped instead of throwing.
                if (null != appGroupList)
                {
                    foreach (ApplicationGroup appGroup in appGroupList)
                    {
                        ApplicationGroupCmo appGroupCmo;
                        appGroupCmo = new ApplicationGroupCmo(appGroup.Name, appGroup.Guid, appGroup.Description);
                        CmoTreeNode appGroupNode = new CmoTreeNode(appGroupCmo);
                        node.AddChild(appGroupNode);
                        m_numberObjectsDiscovered++;

                        // Update progress
                        m_discoProCallback(m_numberObjectsDiscovered, m_numberObjectsDiscovered, out m_abortRequested);
                        if (m_abortRequested) break;
                    }

                    // Sorted once, after all groups are added.
                    node.SortChildren();
                }
            }
            catch (Exception generalException)
            {
                Obrotro.PasswordManager.Admin.CommonUI.Helpers.Helper.ProcessGeneralException(generalException);
            }
        }

        /// <summary>
        /// Discover the policy folder
        /// </summary>
        private void DiscoverPolicyFolder()
        {
            PolicyFolderCmo policyFolderCmo = new PolicyFolderCmo();
            CmoTreeNode policyFolder = new CmoTreeNode(policyFolderCmo);

            try
            {
                // Collect Policies
                PolicyManager policyManager = new PolicyManager();
                IPolicyList policyList = null;
                try
                {
                    policyList = policyManager.ReadAllPolicies(ValueData.StoreInfo, true, true);
                }
                catch (EntityEnumerationException e)
                {
                    Helper.ProcessGeneralException(e);
                    policyList = (IPolicyList)e.ValidEntities;
                }

                foreach (Policy policy in policyList)
                {
                    // Policies are shown with the stored name, guid and description.
                    PolicyCmo policyCmo = new PolicyCmo(policy.Name, policy.Guid, policy.Description);
                    CmoTreeNode policyNode = new CmoTreeNode(policyCmo);
                    policyFolder.AddChild(policyNode);
                    m_numberObjectsDiscovered++;

                    // Update the progress.
                    m_discoProCallback(m_numberObjectsDiscovered, m_numberObjectsDiscovered, out m_abortRequested);
                    if (m_abortRequested) break;
                }

                policyFolder.SortChildren();
            }
            catch (Exception generalException)
            {
                Obrotro.PasswordManager.Admin.CommonUI.Helpers.Helper.ProcessGeneralException(generalException);
            }

            // Outside the try, so the policy folder is published even when reading fails, possibly
            // with no children.
            UpdateCmoTrees(policyFolder);
        }

        /// <summary>
        /// discover a particular policy given its guid
        /// </summary>
        /// <param name="guid">policy guid</param>
        private void DiscoverPolicyByGuid(String guid)
        {
            PolicyManager policyManager = new PolicyManager();
            try
            {
                IPolicy policy = policyManager.ReadPolicyByGuid(ValueData.StoreInfo, guid, true);

                if (null != policy)
                {
                    // Uses the requested guid, not the one read back.
                    PolicyCmo policyCmo = new PolicyCmo(policy.Name, guid, policy.Description);
                    CmoTreeNode policyNode = new CmoTreeNode(policyCmo);
                    m_discoCallback(policyNode, null, out m_abortRequested);
                }
            }
            catch (Exception generalException)
            {
                Obrotro.PasswordManager.Admin.CommonUI.Helpers.Helper.ProcessGeneralException(generalException);
            }
        }

        /// <summary>
        /// Discover the application folder
        /// </summary>
        private void DiscoverApplicationFolder()
        {
            // Create the Folder
            ApplicationFolderCmo appFolderCmo = new ApplicationFolderCmo();
            CmoTreeNode appFolder = new CmoTreeNode(appFolderCmo);
            try
            {
                // Collect Applications
                ApplicationManager appManager = new ApplicationManager();
                IApplicationList appList = null;
                try
                {
                    appList = appManager.ReadAllApplications(ValueData.StoreInfo, true, true);
                }
                catch (EntityEnumerationException e)
                {
                    Helper.ProcessGeneralException(e);
                    appList = (IApplicationList)e.ValidEntities;
                }

                foreach (Application app in appList)
                {
                    ApplicationCmo appCmo = new ApplicationCmo(app.Name, app.Guid, app.Description);
                    // The application type is kept as a string on the cmo.
                    appCmo.ApplicationType = app.Type.ToString();
                    CmoTreeNode appNode = new CmoTreeNode(appCmo);
                    appFolder.AddChild(appNode);
                    m_numberObjectsDiscovered++;

                    // Applications are not sorted, so they keep store order.
                    m_discoProCallback(m_numberObjectsDiscovered, m_numberObjectsDiscovered, out m_abortRequested);
                    if (m_abortRequested) break;

                } // foreach(Application...					
            }
            catch (Exception generalException)
            {
                Obrotro.PasswordManager.Admin.CommonUI.Helpers.Helper.ProcessGeneralException(generalException);
            }

            // Update the TreeNodes hierarchy
            UpdateCmoTrees(appFolder);
        } // DiscoverApplicationFolder()

        /// <summary>
        /// discover an application given its guid
        /// </summary>
        /// <param name="guid">application guid</param>
        private void DiscoverApplicationByGuid(String guid)
        {
            ApplicationManager appManager = new ApplicationManager();
            try
            {
                IApplication app = appManager.ReadApplicationByGuid(ValueData.StoreInfo, guid, true);

                if (null != app)
                {
                    ApplicationCmo appCmo = new ApplicationCmo(app.Name, guid, app.Description);
                    appCmo.ApplicationType = app.Type.ToString();
                    CmoTreeNode appNode = new CmoTreeNode(appCmo);
                    m_discoCallback(appNode, null, out m_abortRequested);
                }
            }
            catch (Exception generalException)
            {
                Obrotro.PasswordManager.Admin.CommonUI.Helpers.Helper.ProcessGeneralException(generalException);
            }
        }

        /// <summary>
        /// discover an application group given its guid
        /// </summary>
        /// <param name="guid">application group guid</param>
        /// <param name="parent">guid path of the parent deployment</param>
        private void DiscoverApplicationGroupByGuid(String guid, String parent)
        {
            ApplicationGroupManager appGroupManager = new ApplicationGroupManager();
            try
            {
                // parent is the guid path of the owning deployment, and the group is read within
                // that deployment.
                IDeployment deployment =
                    DataObject.DeploymentData.GetDeploymentByGuidPath(parent);
                IApplicationGroup applicationGroup =
                    appGroupManager.ReadApplicationGroupByGuid(ValueData.StoreInfo, deployment, guid, true);
                if (null != applicationGroup)
                {
                    ApplicationGroupCmo appGroupCmo = new ApplicationGroupCmo(applicationGroup.Name, guid, applicationGroup.Description);
                    CmoTreeNode appGroupNode = new CmoTreeNode(appGroupCmo);
                    m_discoCallback(appGroupNode, null, out m_abortRequested);
                }
            }
            catch (Exception generalException)
            {
                Obrotro.PasswordManager.Admin.CommonUI.Helpers.Helper.ProcessGeneralException(generalException);
            }
        }
        #region QUESTION BASED AUTHENTICATION
        /// <summary>
        /// This method returns QuestionBasedAuthentication cmo with its attributes. 
        /// Also draws the tree expansion structure.
        /// </summary>
        private void DiscoverIdentityVerificationFolder()
        {
            // Built without any store read. The folder always has exactly one question-based
            // authentication child.
            IdentityVerificationFolderCmo identityVerificationCmo = new IdentityVerificationFolderCmo();
            CmoTreeNode treeNode= new CmoTreeNode(identityVerificationCmo);
            CmoTreeNode questionBaseAuthenticationNode = new CmoTreeNode(DiscoveryQuestionBasedAuthenticationCmo());
            treeNode.AddChild(questionBaseAuthenticationNode);
            UpdateCmoTrees(treeNode);
            
        }

        /// <summary>
        /// creates Question based Authentication CMO 
        /// </summary>
        /// <returns></returns>
        private QuestionBasedAuthenticationCmo DiscoveryQuestionBasedAuthenticationCmo()
        {
            // there is only one instance of Question Base Authentication cmo.
            return new QuestionBasedAuthenticationCmo();
        }
        #endregion QUESTION BASED AUTHENTICATION
        /// <summary>
        /// Discovery thread function
        /// </summary>
        public void DiscoveryThread()
        {
            // Reset on each run, so the same instance can be run again. m_cmoTrees is not cleared,
            // so its earlier entries remain.
            m_numberObjectsDiscovered = 0;
            m_abortRequested = false;

            // if path is null, the entire store needs to be discovered
            if (null == m_path)
            {
                DiscoverPasswordManagerData();
            }
            else
            {
                DiscoverLocalPasswordManagerData();
            }

            // The second argument is always false. Completion is reported before the trees are
            // handed over.
            m_discoCompleteCallback(m_numberObjectsDiscovered, false);
            m_callback(m_cmoTrees);
        }
    }
}
