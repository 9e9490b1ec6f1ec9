/*
 * Shows the geodatabase relationships of the current map as an Infragistics tree, with one node
 * per workspace and, under it, collection and master-slave group nodes chosen by the
 * RRelationNodeType flags. SetupApplicationParameters must run first, since PopulateTree reads the
 * application and editor wrapper it stores. PopulateTree picks the workspaces to show, drops,
 * rebuilds or adds workspace nodes, then fills them through PopulateRelationships from either the
 * map selection or the visible extent. Expansion state is saved to m_expandedNodes before the
 * rebuild and reapplied afterwards. Each workspace node owns a WorkspaceProductConfig, which is
 * disposed whenever that node is removed, cleared or the control is disposed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using Infragistics.Win.UltraWinTree;
using ESRI.ArcGIS.Geodatabase;
using System.Windows.Forms;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Nautical.Common.ArcObjectsSpace.Desktop;
using ESRI.Production.Nautical.Common.Utilities;
using ESRI.Production.Nautical;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
	[ComVisible(false)]
	internal class RelationshipTree : UltraTree
	{
		/// <summary>
		/// Host application, used to reach the map document; stays null until
		/// SetupApplicationParameters runs, and PopulateTree then fails inside its catch.
		/// </summary>
		IApplication m_pApp;
		/// <summary>
		/// Its EditWorkspace decides whether PopulateTree shows just the workspace being edited or
		/// every workspace in the document.
		/// </summary>
		EditorWrapper m_oEditorWrapper;
        /// <summary>
        /// Bit flags tested with a bitwise AND throughout, so group nodes are built, saved and
        /// updated only for the kinds whose flag is set; the constructor defaults it to both kinds.
        /// </summary>
        public pltsRelationshipType RRelationNodeType { get; set; }
        /// <summary>
        /// When true, PopulateRelationships reads relationships from the map's feature selection
        /// instead of from the visible layers within the current extent.
        /// </summary>
        public bool UseSelection { get; set; }
        public IEnumerable<WorkspaceNode> WorkspaceNodes
        {
            get { return UltraTreeNodeUtility.EnumerableNodes(this).OfType<WorkspaceNode>(); }
        }

		public RelationshipTree()
		{
			try
			{
				InitializeComponent();

				// The menu starts empty and is cleared and refilled on each mouse down by
				// RelationshipTree_MouseDown.
				ContextMenu = new ContextMenu();

                RRelationNodeType = pltsRelationshipType.pltsBOTH_RELATIONSHIPS;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(Properties.Resources.RelationshipManagerProjectName, ex);
			}
		}

		public void ClearTree()
		{
			// Each workspace node's product configuration is disposed here before the nodes are
			// dropped from the tree.
			foreach (var workspaceNode in UltraTreeNodeUtility.ToEnumerable(this.Nodes).OfType<WorkspaceNode>())
			{
				workspaceNode.ProductConfig.Dispose();
			}

			this.Nodes.Clear();
		}


		public void SetupApplicationParameters(IApplication pApp)
		{
			try
			{
				m_pApp = pApp;
				m_oEditorWrapper = EditorWrapper.GetInstance( pApp );
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(Properties.Resources.RelationshipManagerProjectName, ex);
			}
		}

		public void PopulateTree()
		{
			IMouseCursor pCursor = new MouseCursor();
			try
			{
				pCursor.SetCursor(2);

				// Saved before the group nodes are cleared below, because their rebuilt children
				// come back collapsed.
				SaveExpandedNodes();

                // While an edit session has a workspace only that one is shown; otherwise every
                // workspace found in the map document is a candidate.
                var currentWorkspaces = m_oEditorWrapper.EditWorkspace == null
                    ? ArcDesktopUtility.GetWorkspaces( m_pApp.Document as IMxDocument )
                    : new List<IWorkspace>() { m_oEditorWrapper.EditWorkspace };

				var workspaceNodes = UltraTreeNodeUtility.ToEnumerable(this.Nodes).OfType<WorkspaceNode>().ToArray();
				// Workspaces are matched by the equality List.Contains uses, so an existing node
				// survives only if its configured workspace is still in the candidate list.
				var validWorkspaceNodes = workspaceNodes.Where( wn => currentWorkspaces.Contains( wn.ProductConfig.Workspace ) ).ToArray();

				//Remove workspace nodes that don't exist anymore.
				foreach ( var deletedWsNode in workspaceNodes.Except( validWorkspaceNodes ) )
				{
					deletedWsNode.ProductConfig.Dispose();
					this.Nodes.Remove( deletedWsNode );
				}

				//Update valid workspaces
				foreach ( var workspaceNode in validWorkspaceNodes )
				{
					// Kept workspace nodes lose their whole subtree and get fresh empty group
					// nodes; their relationships are filled again by PopulateRelationships.
					workspaceNode.Nodes.Clear();
					AddGroupNodes(workspaceNode);
				}

				//Add workspace nodes
				foreach ( var workspace in currentWorkspaces.Where( cw => !validWorkspaceNodes.Select( wn => wn.ProductConfig.Workspace ).Contains( cw ) ) )
				{
					// Candidates failing the nautical check get no node and are tested again on
					// each refresh.
					if (IsNauticalDatabase(workspace))
					{
						//workspace is nautical database
						AddWorkspaceNode(workspace);
					}
				}

				// Fills both the kept nodes and the newly added ones.
				PopulateRelationships(UseSelection);

				// Runs after population so the child nodes whose expansion was recorded exist
				// again.
				RestoreExpandedNodes();
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(Properties.Resources.RelationshipManagerProjectName, ex);
			}
			finally
			{
				// PopulateRelationships begins an update per workspace; this ends any update still
				// open if an exception left one behind.
				if (this.IsUpdating)
					this.EndUpdate();
				pCursor.SetCursor(0);
			}
		}

        /// <summary>
        /// Keys are backslash-joined paths; group entries hold the group node's saved Expanded
        /// value, child entries are only added for expanded nodes and always hold true.
        /// </summary>
        SortedDictionary<string, bool> m_expandedNodes = new SortedDictionary<string, bool>();
        private void SaveExpandedNodes()
        {
            try
            {
                m_expandedNodes.Clear();

                foreach (var wsNode in this.WorkspaceNodes)
                {
                    // SortedDictionary.Add throws on a duplicate key; the catch below then stops
                    // saving for the remaining nodes.
                    if ((RRelationNodeType & pltsRelationshipType.pltsMASTER_SLAVE) == pltsRelationshipType.pltsMASTER_SLAVE && wsNode.MasterSlaveGroupNode != null)
                    {
                        m_expandedNodes.Add(MasterSlaveNodeKey(wsNode), wsNode.MasterSlaveGroupNode.Expanded);
                        SaveExpandedChildren(wsNode.FullPath, wsNode.MasterSlaveGroupNode);
                    }

                    if ((RRelationNodeType & pltsRelationshipType.pltsCOLLECTION) == pltsRelationshipType.pltsCOLLECTION && wsNode.CollectionGroupNode != null)
                    {
                        m_expandedNodes.Add(CollectionNodeKey(wsNode), wsNode.CollectionGroupNode.Expanded);
                        SaveExpandedChildren(wsNode.FullPath, wsNode.CollectionGroupNode);
                    }
                }
            }
            catch ( Exception ex )
            {
                ExceptionHandler.HandleException( Properties.Resources.RelationshipManagerProjectName, ex );
            }
        }
        /// <summary>
        /// For a workspace node whose FullPath is "WS" this gives "WS\MasterSlave", distinct from
        /// the "WS\Collection" key below.
        /// </summary>
        string MasterSlaveNodeKey(WorkspaceNode workspaceNode) { return workspaceNode.FullPath + "\\MasterSlave"; }
        string CollectionNodeKey(WorkspaceNode workspaceNode) { return workspaceNode.FullPath + "\\Collection"; }

        /// <summary>
        /// Reads the group nodes without null checks, relying on AddGroupNodes having built one for
        /// each flag set in RRelationNodeType.
        /// </summary>
        private void RestoreExpandedNodes()
        {
            try
            {
                foreach (var wsNode in this.WorkspaceNodes)
                {
                    if ((RRelationNodeType & pltsRelationshipType.pltsMASTER_SLAVE) == pltsRelationshipType.pltsMASTER_SLAVE)
                    {
                        if (m_expandedNodes.ContainsKey(MasterSlaveNodeKey(wsNode)))
                        {
                            // Group nodes get back their saved state, which may be false, unlike
                            // child nodes which are only ever set to expanded.
                            wsNode.MasterSlaveGroupNode.Expanded = m_expandedNodes[MasterSlaveNodeKey(wsNode)];
                        }

                        // Children are restored even when the group itself had no saved entry,
                        // such as for a newly added workspace.
                        RestoreExpandedChildren(wsNode.FullPath, wsNode.MasterSlaveGroupNode);
                    }
                    if ((RRelationNodeType & pltsRelationshipType.pltsCOLLECTION) == pltsRelationshipType.pltsCOLLECTION)
                    {
                        if (m_expandedNodes.ContainsKey(CollectionNodeKey(wsNode)))
                        {
                            wsNode.CollectionGroupNode.Expanded = m_expandedNodes[CollectionNodeKey(wsNode)];
                        }

                        RestoreExpandedChildren(wsNode.FullPath, wsNode.CollectionGroupNode);
                    }
                }
            }
            catch ( Exception ex )
            {
                ExceptionHandler.HandleException( Properties.Resources.RelationshipManagerProjectName, ex );
            }
        }
        /// <summary>
        /// Only the first level is prefixed with the workspace path; deeper levels use the parent
        /// node's text as prefix. With prefix "WS", an expanded child "A" stores "WS\A" and its
        /// expanded child "B" stores "A\B".
        /// </summary>
        private void SaveExpandedChildren( String sPrefix, UltraTreeNode groupNode )
        {
            foreach ( UltraTreeNode childNode in groupNode.Nodes )
            {
                if ( childNode.Expanded )
                {
                    m_expandedNodes.Add( sPrefix + "\\" + childNode, true );
                    SaveExpandedChildren( childNode.ToString(), childNode );
                }
            }
        }
        private void RestoreExpandedChildren( String sPrefix, UltraTreeNode groupNode )
        {
            foreach ( UltraTreeNode childNode in groupNode.Nodes )
            {
                // Mirrors the keys built by SaveExpandedChildren; nodes without a key are left in
                // their default state and their subtrees are not visited.
                if ( m_expandedNodes.ContainsKey( sPrefix + "\\" + childNode ) )
                {
                    childNode.Expanded = true;
                    RestoreExpandedChildren( childNode.ToString(), childNode );
                }
            }
        }

		/// <summary>
		/// The collection group is added before the master-slave group, which fixes their order
		/// under the workspace node.
		/// </summary>
		private void AddGroupNodes(WorkspaceNode workspaceNode)
		{
			if ((RRelationNodeType & pltsRelationshipType.pltsCOLLECTION) == pltsRelationshipType.pltsCOLLECTION)
			{
				CollectionGroupNode collectionGroupNode = new CollectionGroupNode(m_pApp);
				workspaceNode.Nodes.Add(collectionGroupNode);
			}

			if ((RRelationNodeType & pltsRelationshipType.pltsMASTER_SLAVE) == pltsRelationshipType.pltsMASTER_SLAVE)
			{
				MasterSlaveGroupNode masterSlaveGroupNode = new MasterSlaveGroupNode(m_pApp);
				workspaceNode.Nodes.Add(masterSlaveGroupNode);
			}			
		}

		private void AddWorkspaceNode(IWorkspace ipWorkspace)
		{
			WorkspaceProductConfig productConfig = new WorkspaceProductConfig();
			// The configuration belongs to the new workspace node from here on and is disposed by
			// ClearTree, PopulateTree or Dispose.
			productConfig.SetupProductConfiguration(ipWorkspace);

			WorkspaceNode wsNode = new WorkspaceNode(m_pApp, productConfig);

			AddGroupNodes(wsNode);

			// New workspace nodes open expanded; expansion restore does not touch workspace-level
			// nodes.
			wsNode.Expanded = true;

			this.Nodes.Add(wsNode);
		}

		private void PopulateRelationships(bool bSelection)
		{
			IEnvelope pExtent = null;
			ILayer pLayer = null;
			try
			{
				int iLayerCounter;
				foreach (WorkspaceNode workspaceNode in this.WorkspaceNodes)
				{
					WorkspaceProductConfig productConfig = workspaceNode.ProductConfig;

					// Every workspace queries against the same focus map of the current document.
					IMap pMap = (m_pApp.Document as IMxDocument).FocusMap;

					IRelationshipSet pRelationshipSet; 

					#region Get Relationships
					if ( bSelection )
					{
						// The selection path hands the selected features straight to the
						// relationship manager; AllFields is set so the enumerated features carry
						// all their fields.
						IEnumFeature pEnumFeature = pMap.FeatureSelection as IEnumFeature;
						(pEnumFeature as IEnumFeatureSetup).AllFields = true;
						
						pRelationshipSet = productConfig.RelationshipManager.GetRelationships(pEnumFeature, (int)RRelationNodeType);
					}
					else
					{
						IActiveView pActiveView = (m_pApp.Document as IMxDocument).ActiveView;

						// In layout view the active view's extent is the page, so the focus map's
						// own extent is used instead.
						pExtent = pActiveView.Extent;
						if ( pActiveView is IPageLayout )
							pExtent = ((m_pApp.Document as IMxDocument).FocusMap as IActiveView).Extent;

						iLayerCounter = 0;
						IPropertySetArray pFeatureClassQuerySet = new PropertySetArrayClass();
						// Each top-level layer is offered to both helpers; the "as" casts yield
						// null for the wrong layer type, and each helper returns at once on null.
						while (iLayerCounter < pMap.LayerCount)
						{
							pLayer = pMap.get_Layer(iLayerCounter++);
							AddGroupLayer(pFeatureClassQuerySet, pLayer as IGroupLayer, productConfig);
							AddFeatureLayer(pFeatureClassQuerySet, pLayer as IFeatureLayer, productConfig);
						}
						// The query set pairs each qualifying dataset name with its layer
						// definition expression, letting the manager apply those filters within
						// the extent.
						pRelationshipSet = productConfig.RelationshipManager.GetRelationshipsFromExtentWithDefQuery(pFeatureClassQuerySet, pExtent, (int)RRelationNodeType);
					}

					// A null set from a workspace skips only that workspace, which keeps the group
					// nodes rebuilt by PopulateTree but gets no relationships on this refresh.
					if ( pRelationshipSet == null )
						continue;
					#endregion 

					#region Update Tree
					workspaceNode.AddToCollectionsTree( pRelationshipSet.EnumCollection, false, true, true );
					workspaceNode.AddToMasterSlaveTree( pRelationshipSet.EnumMaster );

					// Group nodes exist only for flags that are set, so each UpdateText call is
					// guarded by the same flag test.
					this.BeginUpdate();
					if ((RRelationNodeType & pltsRelationshipType.pltsMASTER_SLAVE) == pltsRelationshipType.pltsMASTER_SLAVE)
					{
						workspaceNode.MasterSlaveGroupNode.UpdateText();
					}
					if ((RRelationNodeType & pltsRelationshipType.pltsCOLLECTION) == pltsRelationshipType.pltsCOLLECTION)
					{
						workspaceNode.CollectionGroupNode.UpdateText();
					}
					#endregion
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(Properties.Resources.RelationshipManagerProjectName, ex);
			}
			finally
			{
				if (this.IsUpdating)
					this.EndUpdate();
			}
		}

		private void AddGroupLayer(IPropertySetArray pFeatureClassQuerySet, IGroupLayer pGroupLayer, WorkspaceProductConfig oProductConfig)
		{
			// A hidden group layer contributes none of its sublayers, even visible ones.
			if (pGroupLayer == null || (pGroupLayer.Visible == false))
				return;

			ICompositeLayer pCompositeLayer = pGroupLayer as ICompositeLayer;

			// Nested group layers are walked recursively, so feature layers at any depth under
			// visible groups are considered.
			for (int v = 0; v < pCompositeLayer.Count; v++)
			{
				ILayer pLayer = pCompositeLayer.get_Layer(v);
				AddGroupLayer(pFeatureClassQuerySet, pLayer as IGroupLayer, oProductConfig);
				AddFeatureLayer(pFeatureClassQuerySet, pLayer as IFeatureLayer, oProductConfig);
			}
		}
		private void AddFeatureLayer(IPropertySetArray pFeatureClassQuerySet, IFeatureLayer pFeatureLayer, WorkspaceProductConfig oProductConfig)
		{
			if (pFeatureLayer == null || (pFeatureLayer.Visible == false))
				return;

			// Layers without a feature class and annotation layers add no query definition.
			if (pFeatureLayer.FeatureClass == null)
				return;

			//Exclude layers with esriFTAnnotation feature type
			if (pFeatureLayer.FeatureClass.FeatureType == esriFeatureType.esriFTAnnotation)
				return;

			IDataLayer2 pDataLayer = pFeatureLayer as IDataLayer2;
			// Restricts the query set to layers whose data comes from this workspace, since the
			// set is built per workspace node.
			if ( !pDataLayer.InWorkspace( oProductConfig.Workspace ) )
				return;

            IFeatureClass fc = pFeatureLayer.FeatureClass;
            // FindField returns -1 when the configured primary display field is absent from this
            // class.
            int iPrimaryFieldPosition = fc.FindField( oProductConfig.PrimaryDisplayField );
            if ( iPrimaryFieldPosition < 0 )
            {
                // Skip adding the query definition for this layer so that relationships
                // which it might exclude continue to be found.
                return;
            }
			// The unqualified dataset name is the key the relationship manager receives for this
			// layer's definition expression.
			String sDatasetName = RelationManagerUtility.FeatureClass_GetUnqualifiedDatasetName(pFeatureLayer.FeatureClass );
			IFeatureLayerDefinition pFeatureLayerDef = pFeatureLayer as IFeatureLayerDefinition;
			if ( pFeatureLayerDef != null )
			{
				IPropertySet pPropertySet = new PropertySetClass();
				// The expression is stored even when it is empty.
				pPropertySet.SetProperty( sDatasetName, pFeatureLayerDef.DefinitionExpression );
				pFeatureClassQuerySet.Add( pPropertySet );
			}
		}

		/// <summary>
		/// Removes every tree node for the given row in the workspace node matching the row's table
		/// workspace; a row from another workspace changes nothing.
		/// </summary>
		public void DeleteNode(IRow ipRow)
		{
			if (ipRow == null)
				return;		// Nothing to do

			try
			{
				var workspaceNode = this.WorkspaceNodes.FirstOrDefault( wn => wn.ProductConfig.Workspace == ( ipRow.Table as IDataset ).Workspace );
				if ( workspaceNode == null )
					return;

				String strFeatureClassName = RelationManagerUtility.Dataset_GetUnqualifiedDatasetName(ipRow.Table as IDataset);
				int intOID = ipRow.OID;

				// First pass removes matching feature nodes directly under the group nodes, such
				// as a master or collection feature.
				UltraTreeNodeUtility.ToEnumerable( workspaceNode.Nodes )
					.SelectMany( n => UltraTreeNodeUtility.ToEnumerable( n.Nodes ) )
					.OfType<FeatureRelationshipTreeNode>()
					.Where( cn => ( string.Equals( cn.FeatureInfo.FeatureClassName, strFeatureClassName ) && cn.FeatureInfo.OID == intOID ) )
                    .ForEach( cn => cn.Remove() );

				// Second pass removes matching feature nodes one level deeper, such as a slave or
				// collection member.
				UltraTreeNodeUtility.ToEnumerable( workspaceNode.Nodes )
					.SelectMany( n => UltraTreeNodeUtility.ToEnumerable( n.Nodes ) )
					.SelectMany( n => UltraTreeNodeUtility.ToEnumerable( n.Nodes ) )
					.OfType<FeatureRelationshipTreeNode>()
					.Where( cn => ( string.Equals( cn.FeatureInfo.FeatureClassName, strFeatureClassName ) && cn.FeatureInfo.OID == intOID ) )
					.ForEach( cn => cn.Remove() );

				// Last pass removes second-level feature nodes left with no children after the
				// member removal above, so a master whose only slave was deleted disappears too.
				UltraTreeNodeUtility.ToEnumerable( workspaceNode.Nodes )
					.SelectMany( n => UltraTreeNodeUtility.ToEnumerable( n.Nodes ) )
					.OfType<FeatureRelationshipTreeNode>()
					.Where( n => n.Nodes.Count == 0 )
                    .ForEach( n => n.Remove() );

				// Group nodes are checked for null here because they only exist for the flags set
				// when the tree was built.
				if ( workspaceNode.CollectionGroupNode != null )
				{
					workspaceNode.CollectionGroupNode.UpdateText();
				}

				if ( workspaceNode.MasterSlaveGroupNode != null )
				{
					workspaceNode.MasterSlaveGroupNode.UpdateText();
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(Properties.Resources.RelationshipManagerProjectName, ex);
			}
		}

        #region Events
		protected override void OnAfterExpand(NodeEventArgs e)
		{
            // Expanding a potential-slave group asks its parent, cast to MasterNode, to add its
            // potential slaves.
            if ( ( e.TreeNode != null ) && ( e.TreeNode is PotentialSlaveGroupNode ) )
			{
				( e.TreeNode.Parent as MasterNode ).AddPotentialSlave();
			}
		}

		private void InitializeComponent()
        {
            ( ( System.ComponentModel.ISupportInitialize )( this ) ).BeginInit( );
            this.SuspendLayout( );
            // 
            // RelationshipTree
            // 
            this.MouseDown += new System.Windows.Forms.MouseEventHandler( this.RelationshipTree_MouseDown );
            ( ( System.ComponentModel.ISupportInitialize )( this ) ).EndInit( );
            this.ResumeLayout( false );

        }

        private void RelationshipTree_MouseDown( object sender, MouseEventArgs e )
        {
            // Cleared on every button, so only a right click over a node can leave entries in the
            // menu.
            this.ContextMenu.MenuItems.Clear( );
            if ( e.Button == MouseButtons.Right )
            {
                UltraTreeNode oNode = GetNodeFromPoint( e.X, e.Y );
                if ( oNode != null )
                {
                    // A right click replaces the selection with just the clicked node before the
                    // menu is built.
                    SelectedNodes.Clear();
                    oNode.Selected = true;
                    RelationshipTreeNode oRelationshipNode = oNode as RelationshipTreeNode;
                    // Only relationship nodes supply menu items; other nodes leave the menu empty.
                    if ( SelectedNodes.Count == 1 && oRelationshipNode != null )
                        oRelationshipNode.BuildContextMenu( this.ContextMenu );
                }
            }
    }
        #endregion

        bool IsNauticalDatabase(IWorkspace ipWorkspace)
        {
			// A workspace counts as nautical when it has the S-57 product table and that table has
			// the DSID_FIELD_PRSP field.
			String sTableLayoutFile = new S57ProductTableManager().ProductTableName;
			ITable aTable = null;
            try
            {
				// Any failure to open the table is treated as a non-nautical workspace rather than
				// an error.
				aTable = GeodatabaseUtilities.Workspace_OpenTable(ipWorkspace, sTableLayoutFile);
            }
            catch (Exception ex)
            {
                ex.ToString();
                return false;
            }
            if (aTable == null)
                return false;

            int iFieldPosition = -1;
            iFieldPosition = aTable.FindField(Constants.DSID_FIELD_PRSP);
            if (-1 == iFieldPosition)
                return false;

            return true;
        }

        protected override void Dispose( bool disposing )
		{
			// Product configurations are disposed before the base control disposes the nodes.
			this.ClearTree();

			base.Dispose( disposing );
		}
	}
}
