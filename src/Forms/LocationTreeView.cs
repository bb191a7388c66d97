using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;   // ArrayList class for node setting.
using Obrotro.PasswordManager.Admin.BusinessLayer ;
using Obrotro.PasswordManager.Admin.Entities ;
using Obrotro.PasswordManager.Admin.CommonUI;
using Obrotro.PasswordManager.Admin.CommonUI.Data ;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers ;
using Obrotro.PasswordManager.Admin.Utilities.Exceptions;
using Obrotro.PasswordManager.SyncPointClient.Exceptions;
using System.Collections.Generic;

namespace Obrotro.PasswordManager.UI.Forms
{
    /// <summary>
    /// Provides a location tree view like Windows Explorer on the left pane.
    /// </summary>
    internal class LocationTreeView : System.Windows.Forms.UserControl
    {
        #region Form Designer Controls Definition

        private System.Windows.Forms.ImageList imageList;
        private System.ComponentModel.IContainer components;

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the selection has been changed.
        /// </summary>
        [System.ComponentModel.Description("Occurs when the selection has been changed.")]
        public event System.EventHandler SelectChanged = null;

        #endregion

        #region Fields
        
        protected System.Windows.Forms.TreeView treeView;
        protected LocationManager m_manager = new LocationManager();
        private bool allowUserShown = true;

        #endregion

        #region General UserControl Functions

        /// <summary>
        /// Creates a new instance of the <B>LocationTreeView</B> object
        /// </summary>
        public LocationTreeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        // This code is required by the Forms Designer
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocationTreeView));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.treeView = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "010_ADDomain_h256_16.bmp");
            this.imageList.Images.SetKeyName(1, "");
            this.imageList.Images.SetKeyName(2, "");
            this.imageList.Images.SetKeyName(3, "");
            this.imageList.Images.SetKeyName(4, "");
            this.imageList.Images.SetKeyName(5, "");
            this.imageList.Images.SetKeyName(6, "015_UsersAndGroups_All.bmp");
            this.imageList.Images.SetKeyName(7, "");
            this.imageList.Images.SetKeyName(8, "000_ADGroup_Invalid_h256_16.ico");
            // 
            // treeView
            // 
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.HideSelection = false;
            this.treeView.ImageIndex = 0;
            this.treeView.ImageList = this.imageList;
            this.treeView.Location = new System.Drawing.Point(0, 0);
            this.treeView.Name = "treeView";
            this.treeView.SelectedImageIndex = 0;
            this.treeView.Size = new System.Drawing.Size(232, 280);
            this.treeView.TabIndex = 0;
            this.treeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView_BeforeExpand);
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            // 
            // LocationTreeView
            // 
            this.Controls.Add(this.treeView);
            this.Name = "LocationTreeView";
            this.Size = new System.Drawing.Size(232, 280);
            this.ResumeLayout(false);

        }
        #endregion

        #region Virtual methods

        /// <summary>
        /// Loads one root node per deployment group. uniqueId is passed as null, so a null or empty
        /// group list falls back to listing the root domains.
        /// </summary>
        public virtual void LoadTreeViewForGroupDeployment(IDeployment deployment)
        {
            LoadTreeView(null, deployment.GroupList);
        }

        /// <summary>
        /// Rebuilds the tree from scratch. A non-empty group list takes precedence over uniqueId.
        /// Otherwise a null uniqueId lists all root locations, and a non-null one shows only that
        /// location as the single root. Any failure goes to the general exception handler, and
        /// EndUpdate and the cursor reset run in every case.
        /// </summary>
        private void LoadTreeView(string uniqueId, List<IGroup> adGroups)
        {
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;                
                treeView.BeginUpdate();
                // reset the tree view
                treeView.Nodes.Clear();
                // FillTreeView
                if (adGroups != null && adGroups.Count > 0)
                {
                    foreach (IGroup group in adGroups)
                    {
                        try
                        {
                            // The lookup is by name, so a group that is no longer in storage lands
                            // in the catch below for that group alone, and the remaining groups
                            // still load.
                            ILocation location = m_manager.ReadLocationByName(ValueData.StoreInfo, group.Name, true);
                            // Make sure that the name of the group is properly sized and not all uppercase.                            
                            location.Name = group.Name;
                            AddRootNode(location);
                        }
                        catch (SPLocationNotFoundException)
                        {
                            // Means that the group has been deleted.
                            // We need to add the group in the list with a warning error sign
                            ILocation location = new Location(true);
                            location.Name = group.Name;
                            location.Type = LocationType.Group;
                            LocationTreeNode node = AddRootNode(location);
                            // add here an invalid icon for this node.
                            node.ImageIndex = 8;
                            // Both indexes are set because SetIconByLocationType already gave this
                            // Group node image 6 for both states, and the node would switch back
                            // to it when selected.
                            node.SelectedImageIndex = 8;                            
                        }
                    }
                }
                else
                {
                    if (uniqueId == null)
                    {
                        // by default list the root domains
                        ILocationList locationList = ReadRootLocations(ValueData.StoreInfo, true);
                        foreach (ILocation location in locationList)
                            AddRootNode(location);
                    }
                    else
                    {
                        // specify one; list the root is that container
                        ILocation location = ReadLocationByUniqueId(ValueData.StoreInfo, uniqueId, true);
                        AddRootNode(location);                    
                    }
                }
                // select the first root and expand it
                treeView.SelectedNode = treeView.Nodes[0];
                // Expanding raises BeforeExpand, which reads the first root's children from
                // storage.
                treeView.SelectedNode.Expand();
            }
            catch (Exception objException)
            {
                Helper.ProcessGeneralException(objException);
            }
            finally
            {
                treeView.EndUpdate();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;                
            }
        }

        /// <summary>
        /// Loads the interaction location list.
        /// </summary>
        public virtual void LoadTreeView(string uniqueId)
        {
            LoadTreeView(uniqueId, null);
        }

        /// <summary>
        /// Reads the domain list from the actual storage.  This function can be replaced by the use.
        /// </summary>        
        protected virtual ILocationList ReadRootLocations(IStorageReference storageRef, bool bShallow)
        {
            return m_manager.ReadRootLocations(storageRef, bShallow);
        }

        /// <summary>
        /// Reads the child location list from the actual storage.  This function can be replaced by the use.
        /// </summary>        
        protected virtual ILocationList ReadChildLocations(IStorageReference storageRef, string locationPathName, bool bShallow, bool showUsers)
        {
            return m_manager.ReadChildLocations(storageRef, locationPathName, bShallow, allowUserShown);
        }

        /// <summary>
        /// Reads the specific location from the actual storage.  This function can be replaced by the user.
        /// </summary>
        protected virtual ILocation ReadLocationByUniqueId(IStorageReference storageRef, string uniqueId, bool bShallow)
        {
            return m_manager.ReadLocationByUniqueId(storageRef, uniqueId, bShallow);
        }

        /// <summary>
        /// Adds a root tree node with a location.
        /// </summary>        
        protected virtual LocationTreeNode AddRootNode(ILocation root)
        {
            // The LocationTreeNode constructor adds a placeholder child, so the root shows an
            // expand button before its children are read.
            LocationTreeNode node = new LocationTreeNode(root);
            treeView.Nodes.Add(node);
            return node;
        }

        /// <summary>
        /// Handles the adding of the child nodes.
        /// </summary>        
        protected virtual void PopulateLocationTreeView(LocationTreeNode node)
        {            
            // Children are read at most once per node. Populated is set only after the read
            // succeeds, so a failed read is tried again on the next expand.
            if (node.Populated) return;

            try
            {            
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                treeView.BeginUpdate();
                // Removes the placeholder child added by the LocationTreeNode constructor before
                // the real children are added.
                node.Nodes.Clear();
                // A location without a path name gets no children but is still marked populated,
                // so it stays empty.
                if (!string.IsNullOrEmpty(node.Location.PathName))
                {
                    ILocationList locationList = ReadChildLocations(ValueData.StoreInfo, node.Location.PathName, true, allowUserShown);
                    // add the nodes one by one
                    foreach (ILocation location in locationList)
                    {
                        // check if this is a user and is supposed to show the user
                        if (location.Type != LocationType.User || AllowUserShown)
                        {
                            // Each child carries its own placeholder, so the tree loads from
                            // storage one level per expand.
                            LocationTreeNode childNode = new LocationTreeNode(location);
                            node.Nodes.Add(childNode);
                        }
                    }
                }
                node.Populated = true;
            }
            finally
            {
                // Runs in finally so BeginUpdate and EndUpdate stay paired even when the read
                // throws; an unpaired BeginUpdate leaves the tree not redrawing.
                treeView.EndUpdate();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }
        #endregion

        #region Events handling

        /// <summary>
        /// General selection changed event.
        /// </summary>        
        protected virtual void treeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            LocationTreeNode node = (LocationTreeNode)e.Node;
            OnSelectChanged(e);
        }

        /// <summary>
        /// Handles the tree container expanding the sub-locations.
        /// </summary>        
        protected virtual void treeView_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            try
            {
                // Both catch blocks cancel the expansion, so on failure the node stays collapsed
                // and unpopulated and can be expanded again.
                PopulateLocationTreeView((LocationTreeNode) e.Node);
            }
            catch (ArgumentException argException)
            {
                // Only an ArgumentException for the "parentType" parameter is reported as bad user
                // config data. Any other ArgumentException is rethrown, and the general catch
                // below does not see it, because a sibling catch of the same try does not catch
                // exceptions thrown from another catch.
                if ("parentType"== argException.ParamName)
                {
                    //an error has occured while processing the user config data
                    Display.Error("Deployment.BadUserConfigDataLocation");
                    e.Cancel = true ;
                }
                else
                    throw argException;
            }
            catch (Exception exception)
            {
                Helper.ProcessGeneralException(exception);
                e.Cancel = true ;
            }
        }

        /// <summary>
        /// Raise the <see cref="SelectChanged"/> event.
        /// </summary>        
        protected virtual void OnSelectChanged(System.EventArgs e)
        {
            // The null check covers the case of no subscribers.
            if (SelectChanged!=null)
                SelectChanged(this, e);
        }        

        #endregion 

        #region Public Properties

        /// <summary>
        /// Flag which determines whether or not a user name will be included in the location tree
        /// </summary>
        public bool AllowUserShown
        {
            get
            {
                return allowUserShown;
            }
            set
            {
                allowUserShown = value;
            }
        }
        /// <summary>
        ///  Provides an easy way to access the current location path name.
        /// </summary>
        public string LocationPath
        {
            get
            {
                // A node must be selected; with none, SelectedNode is null and this throws.
                LocationTreeNode node = (LocationTreeNode)treeView.SelectedNode;
                return node.Location.PathName;
            }
        }

        /// <summary>
        /// Provides an easy way to access the current location type
        /// </summary>
        public LocationType LocationType
        {   
            get
            {   
                // Same precondition as LocationPath: a node must be selected.
                LocationTreeNode node = (LocationTreeNode)treeView.SelectedNode;
                return node.Location.Type;
            }
        }

        /// <summary>
        /// Provides an easy way to check if the domain is available (i.e. is the first root level node present)
        /// </summary>
        public bool IsDomainAvailable
        {
            get
            {
                // Only need to check the first node
                if (treeView.Nodes.Count == 0 || GetDomainNode((LocationTreeNode) treeView.Nodes[0]) == false)
                    return false;
                
                return true;
                        
            }
        }

        /// <summary>
        /// Recursively goes thru the Location tree looking for a Location of type Domain
        /// If at any point Domain is found then return true
        /// otherwise if the tree is exhausted without finding Domain then return false
        /// </summary>
        /// <param name="parentNode"></param>
        /// <returns></returns>
        public bool GetDomainNode(LocationTreeNode parentNode)
        {
            // Depth-first search that stops at the first Domain. It walks only nodes already in
            // the tree and never reads unexpanded levels from storage.
            bool result = false;
            
            //end of recursion: if this location is the domain type then return true
            if (parentNode.Location.Type == LocationType.Domain)
                return true;
                
            // recurse thru child nodes
            if (parentNode.Nodes != null)
            {
                foreach (TreeNode child in parentNode.Nodes)
                {
                    LocationTreeNode node = child as LocationTreeNode;
                    if (node == null) continue;
                    result = GetDomainNode(node);
                    if (result) break;
                }
            }
            
            return result;
            
        }
        #endregion

        #region LocationTreeNode Implementation

        /// <summary>
        /// The location tree node for the interaction location window.
        /// </summary>
        internal class LocationTreeNode : System.Windows.Forms.TreeNode
        {
            #region Standard defines and local variables

            /// <summary>
            /// The location of this node
            /// </summary>
            private ILocation m_location;

            /// <summary>
            /// The flag to indicate that the sub-nodes have been populated.
            /// </summary>
            private bool m_bPopulated;

            #endregion

            #region LocationTreeNode Constructors

            /// <summary>
            /// Creates a location tree node with the specified location.
            /// </summary>
            public LocationTreeNode(ILocation location)
            {
                // location must not be null, since Name and Type are read immediately.
                m_location = location;
                this.Text = location.Name;
                SetIconByLocationType();
                // refer to KB article Q252972 - we use a dummy node to indicate there are additional child nodes
                Nodes.Add(new System.Windows.Forms.TreeNode(""));
            }
            #endregion
            #region LocationTreeNode Public Properties

            /// <summary>
            /// The location bound to the current tree node
            /// </summary>
            public ILocation Location
            {
                get
                {   
                    return m_location;
                }
            }

            /// <summary>
            /// Flag to indicate the sub-nodes have been populated.
            /// </summary>
            public bool Populated
            {
                get
                {
                    return m_bPopulated;
                }
                set
                {
                    m_bPopulated = value;
                }
            }
            #endregion

            #region LocationTreeNode Private Methods

            /// <summary>
            /// Indexes are positions in imageList. Index 8 is not used here; LoadTreeView sets it
            /// for groups that could not be found. Types without a case keep the tree view's
            /// default image, index 0.
            /// </summary>
            private void SetIconByLocationType()
            {
                switch (m_location.Type)
                {
                    case LocationType.Domain:
                        ImageIndex = 0;
                        SelectedImageIndex = 0;
                        break;

                    case LocationType.Microsoft_Organization:
                        ImageIndex = 1;
                        SelectedImageIndex = 1;
                        break;

                    case LocationType.Microsoft_Container:
                        ImageIndex = 2;
                        SelectedImageIndex = 2;
                        break;

                    case LocationType.Organization:
                        ImageIndex = 3;
                        SelectedImageIndex = 3;
                        break;

                    case LocationType.Container:
                        ImageIndex = 4;
                        SelectedImageIndex = 4;
                        break;

                    case LocationType.User:
                        ImageIndex = 5;
                        SelectedImageIndex = 5;
                        break;

                    case LocationType.Group:
                        ImageIndex = 6;
                        SelectedImageIndex = 6;
                        break;

                    case LocationType.Machine:
                        ImageIndex = 7;
                        SelectedImageIndex = 7;
                        break;

                    default:
                        break;
                }
            }
            #endregion        
        }
        #endregion
    }
}
