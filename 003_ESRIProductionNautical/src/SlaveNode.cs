using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;

using ESRI.Production.Nautical;
using ESRI.Production.Engine;
using ESRI.Production.Desktop;
using Infragistics.Win;
using ESRI.Production.Nautical.Properties;
using Infragistics.Shared;

namespace ESRI.Production.Nautical
{
	#region SlaveNode Class
	/// <summary>
	/// Tree node for a feature that depends on a primary feature. Removal and tree repair expect
	/// the parent to be a MasterNode.
	/// </summary>
	[ComVisible(false)]	
	public class SlaveNode : FeatureRelationshipTreeNode
	{
		#region Public Members

		public bool IsAvailableOnly { get; set;}
		#endregion
        #region Constructor
        public SlaveNode(ESRI.ArcGIS.Framework.IApplication ipApplication, string sText, IFeatureInfo pFeatureInfo) :
		base(ipApplication, sText, pFeatureInfo)
		{
		}
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ipApplication"></param>
        /// <param name="pFeatureInfo"></param>
        public SlaveNode(ESRI.ArcGIS.Framework.IApplication ipApplication,IFeatureInfo pFeatureInfo):
            base(ipApplication,pFeatureInfo)
        {
           
        }
		#endregion

		#region Public Members
		/// <summary>
		/// Method to buils the node context menu
		/// </summary>
		/// <param name="pNodeContextMenu"></param>
		public override void BuildContextMenu(System.Windows.Forms.ContextMenu pNodeContextMenu)
		{
			try
			{
				
				bool bIsEditing = IsEditing;
				

				// The same menu object is rebuilt on each call, so old items are cleared first and
				// don't pile up.
				pNodeContextMenu.MenuItems.Clear();
				EventHandler oEvent = new EventHandler(ZoomTo);
				pNodeContextMenu.MenuItems.Add(Resources.ZoomTo, oEvent);

				
				// Selecting or removing needs the feature class's layer in the map. Without it,
				// only loading the layer is offered.
				if(!(IsFCInMap(FeatureInfo.FeatureClassName)))
				{
					 oEvent = new EventHandler(AddLayerToMap);
					pNodeContextMenu.MenuItems.Add(Resources.LoadLayers, oEvent);
				}
				else
				{
					oEvent = new EventHandler(Slave_AddtoSelected);
					pNodeContextMenu.MenuItems.Add(Resources.AddToSelected, oEvent);
					pNodeContextMenu.MenuItems.Add("-");
					oEvent = new EventHandler(Slave_Remove);
					// Remove is always listed when the layer is loaded, but it only works during
					// an edit session.
					pNodeContextMenu.MenuItems.Add(Resources.Remove, oEvent).Enabled = bIsEditing;
				}
			}
			catch(Exception ex)
			{
				ExceptionHandler.HandleException(Resources.RelationshipManagerProjectName,ex);
			}
		}
       
        /// <summary>
        /// Method to add the layer of this node's feature class to the map
        /// </summary>
        protected void AddLayerToMap(object sender, EventArgs e)
        {
            AddLayertoMap(FeatureInfo.FeatureClassName);
        }

        protected void ZoomTo(object sender, EventArgs e)
        {
            // Zoom only acts when this node is the selected one.
            if (Selected)
            {
                ZoomToFeature();
            }
        }
		/// <summary>
		/// Method to Zoom to the feature/node in map display
		/// </summary>
		protected void ZoomToFeature()
		{
			IFeature pFeat = null;

			try
			{
                pFeat = RelationManagerUtility.FeatureInfo_GetFeature(FeatureInfo, ProductConfig);

                DesktopUtilities.Display_ZoomToGeometry((ESRI.ArcGIS.Display.IDisplay)MxDocument.ActiveView.ScreenDisplay, pFeat.Shape);
				MxDocument.ActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeography | esriViewDrawPhase.esriViewGeoSelection, null, null);
			}
			catch(Exception ex)
			{
				ExceptionHandler.HandleException(Resources.RelationshipManagerProjectName,ex);
			}
		}

        /// <summary>
        /// Method to remove the selected relationship(both from GDB and Tree)
        /// </summary>
        private void Slave_Remove(object sender, EventArgs e)
        {
            MakeInEditSession(new System.Action(RemoveSlave), Resources.RemoveSlaveOperation, true);
        }
        /// <summary>
        /// Method to select the selected node at map display
        /// </summary>
        protected void Slave_AddtoSelected(object sender, EventArgs e)
        {
            SelectSlave();
        }
       
        /// <summary>
        /// Method to remove the relationship
        /// </summary>
		public void RemoveSlave()
		{
			MasterNode pMasterNode = Parent as MasterNode;
			if (pMasterNode ==null)
				return;

            // Taken while this node is still in the tree. It is the owner of the message box shown
            // after the removal.
            NativeWindow win32Window = NativeWindow.FromHandle(this.Handle);

			try
			{
                // Read before the master can be removed, because it is still needed afterwards to
                // refresh the group text.
                WorkspaceNode pPerantWorkspaceNode = pMasterNode.ParentWorkspaceNode;
                
                pMasterNode.ProductConfig.MasterSlaveManager.RemoveMasterSlaveRelationship(
					pMasterNode.FeatureInfo.FeatureClassName,
					pMasterNode.FeatureInfo.FeatureId,
					this.FeatureInfo.FeatureClassName,
					this.FeatureInfo.FeatureId);
				
				//Remove the slave node from the treeview
				this.Remove();

				//If no slaves are left for a master in the treeview
				//Remove the master also
				if (pMasterNode.Nodes.Count == 0 || pMasterNode.Nodes.Count == 1 && pMasterNode.Nodes[0] is PotentialSlaveGroupNode)
				{
					// Only a potential group node, or nothing, is left. It is cleared so the
					// master leaves the tree empty.
					pMasterNode.Nodes.Clear();
					
					//Then Remove the master
					pMasterNode.Remove();

                    System.Windows.Forms.MessageBox.Show(win32Window,Resources.DeleteMasterWarning,Resources.RelationshipManagerCommandCaption,MessageBoxButtons.OK,MessageBoxIcon.Information);
					
					pPerantWorkspaceNode.MasterSlaveGroupNode.UpdateText();
				}


				//otherwise recreate the potential node as the last node in the master		
				else if (pMasterNode.Tree != null)
				{
					// The master keeps other dependents, so its last child is replaced with a new
					// PotentialSlaveGroupNode. The old node's expanded state carries over.
					pMasterNode.Tree.BeginUpdate();

					//save the expanded state of the last node
					bool bExpanded = pMasterNode.Nodes[pMasterNode.Nodes.Count-1].Expanded;
					
					//remove the last node
                    pMasterNode.Nodes.RemoveAt(pMasterNode.Nodes.Count - 1);
					
					//insert a new potentiall node as the last node
					pMasterNode.Nodes.Insert(pMasterNode.Nodes.Count, new PotentialSlaveGroupNode(this.Application));

					//Reset the expanded state of the last node to what it was before
					if (bExpanded)
                        pMasterNode.Nodes[pMasterNode.Nodes.Count - 1].Expanded = true;
				}
			}
			catch(Exception ex)
			{
				ExceptionHandler.HandleException(Resources.RelationshipManagerProjectName,ex);
			}
			finally
			{
				// EndUpdate is called only if BeginUpdate ran. The path that removes the master,
				// and failures before BeginUpdate, never open an update.
				if (pMasterNode.Tree != null && pMasterNode.Tree.IsUpdating)
					pMasterNode.Tree.EndUpdate();
			}
		}
		public void SelectSlave()
		{
			try
			{
				// One selection per layer of this class. No layers means nothing is selected.
				System.Collections.Generic.List<IFeatureSelection> pFeatSelectionCol = RelationManagerUtility.FeatureClassName_GetFeatureSelection(MxDocument, FeatureInfo.FeatureClassName, ProductConfig.Workspace);
				if (pFeatSelectionCol == null || pFeatSelectionCol.Count == 0)
					return;

				IQueryFilter pFilter = new QueryFilterClass();
				// Single quotes are doubled for SQL. For example, the id ab'1 becomes the clause
				// UID= 'ab''1'.
				pFilter.WhereClause = ProductConfig.ProdConfig.GetCommonField(c_sUIDFieldName) + "= '" + string.Concat(FeatureInfo.FeatureId).Replace("'", "''") + "'";

				foreach(IFeatureSelection pFeatureSelection in pFeatSelectionCol)
				{
					// Add mode keeps the existing selection and adds every matching feature, not
					// just the first.
					pFeatureSelection.SelectFeatures(pFilter, esriSelectionResultEnum.esriSelectionResultAdd, false);
				}
				(MxDocument.FocusMap as ISelectionEvents).SelectionChanged();
				MxDocument.ActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeoSelection,null,null);
			}
			catch(Exception ex)
			{
				ExceptionHandler.HandleException(Resources.RelationshipManagerProjectName,ex);
			}
		}
		#endregion
		#region Overrides
		/// <summary>
		/// Children are disposed before this node's own resources and the base cleanup.
		/// </summary>
		protected override void OnDispose()
		{
			for (int i = 0; i < Nodes.Count; i++)
				Nodes[i].Dispose();

			Override.Dispose();
			base.OnDispose ();
		}
		#endregion


	}
	#endregion
}
