/*
 * Shows one member of a collection as a node in the relationship tree and builds the right-click
 * menu for it. Menu handlers call the public actions: zoom, select, copy and remove. Selecting a
 * collections-table row also selects the whole collection: its table rows and its member features.
 * Removal runs inside an edit session and keeps the collection, its parent CollectionNode and the
 * tree in step. Errors in each action go to ExceptionHandler and are not rethrown.
 */
using System;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Desktop;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Engine;
using System.Windows.Forms;

namespace ESRI.Production.Nautical
{

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CollectionMemberNode : FeatureRelationshipTreeNode
  {
    public CollectionMemberNode(ESRI.ArcGIS.Framework.IApplication ipApplication, string sText, IFeatureInfo pFeatureInfo)
      : base(ipApplication, sText, pFeatureInfo)
    {
    }

    /// <summary>
    /// Key used to look up the collection in CollectionsManager and to match the NOID column when
    /// collection rows are selected.
    /// </summary>
    public string CollectionName
    {
      get;
      set;
    }

    /// <summary>
    /// A member whose class is neither the collections table nor loaded in the map gets only Zoom
    /// To and Load Layers. Every other member, and the collections table itself, gets the selection
    /// and editing items. Remove is greyed out unless an edit session is open.
    /// </summary>
    public override void BuildContextMenu(ContextMenu pNodeContextMenu)
    {
      try
      {
        EventHandler eventHandler = this.ZoomTo;
        pNodeContextMenu.MenuItems.Add(ESRI.Production.Nautical.Properties.Resources.ZoomTo, eventHandler);

        if (ProductConfig.CollectionsTableName != this.FeatureInfo.FeatureClassName &&
          !this.IsFCInMap(this.FeatureInfo.FeatureClassName))
        {
          eventHandler = this.AddLayerToMap;
          pNodeContextMenu.MenuItems.Add(ESRI.Production.Nautical.Properties.Resources.LoadLayers, eventHandler);
        }
        else
        {
          eventHandler = this.Component_AddtoSelected;
          pNodeContextMenu.MenuItems.Add(ESRI.Production.Nautical.Properties.Resources.AddToSelected, eventHandler);

          eventHandler = this.Component_Copy;
          pNodeContextMenu.MenuItems.Add(ESRI.Production.Nautical.Properties.Resources.Copy, eventHandler);

          pNodeContextMenu.MenuItems.Add("-");

          eventHandler = this.Component_Remove;
          MenuItem pMenuItem = pNodeContextMenu.MenuItems.Add(ESRI.Production.Nautical.Properties.Resources.Remove, eventHandler);
          pMenuItem.Enabled = this.IsEditing;
        }
      }
      catch (System.Exception ex)
      {
        ExceptionHandler.HandleException(ESRI.Production.Nautical.Properties.Resources.RelationshipManagerProjectName, ex);
      }
    }

    /// <summary>
    /// Loads the layer for this member's feature class; the menu offers this only when that class
    /// is not already in the map.
    /// </summary>
    private void AddLayerToMap(object sender, System.EventArgs e)
    {
      this.AddLayertoMap(this.FeatureInfo.FeatureClassName);
    }

    /// <summary>
    /// Acts only when this node is the selected tree node. A right-click on some other node leaves
    /// the view unchanged.
    /// </summary>
    private void ZoomTo(object sender, System.EventArgs e)
    {
      if (this.Selected)
      {
        ZoomToFeature();
      }
    }

    private void Component_Copy(object sender, System.EventArgs e)
    {
      CopyComponent();
    }

    private void Component_AddtoSelected(object sender, System.EventArgs e)
    {
      SelectComponent();
    }

    /// <summary>
    /// Removal is wrapped in an edit operation named by the resource string, so it is part of the
    /// edit session rather than a bare geodatabase change.
    /// </summary>
    private void Component_Remove(object sender, System.EventArgs e)
    {
      this.MakeInEditSession(new System.Action(this.RemoveComponent),
        ESRI.Production.Nautical.Properties.Resources.RemoveCollectionMemberOperation, false);
    }

    /// <summary>
    /// Fetches the feature for this node's FeatureInfo and zooms the screen display to its shape.
    /// It then redraws the geography and selection phases so the new extent and any highlight both
    /// show.
    /// </summary>
    public void ZoomToFeature()
    {
      ESRI.ArcGIS.Geodatabase.IFeature pFeature = null;

      try
      {
        pFeature = RelationManagerUtility.FeatureInfo_GetFeature(this.FeatureInfo, ProductConfig);

        DesktopUtilities.Display_ZoomToGeometry(this.MxDocument.ActiveView.ScreenDisplay, pFeature.Shape);
        this.MxDocument.ActiveView.PartialRefresh(ESRI.ArcGIS.Carto.esriViewDrawPhase.esriViewGeography | ESRI.ArcGIS.Carto.esriViewDrawPhase.esriViewGeoSelection, null, null);
      }
      catch (System.Exception ex)
      {
        ExceptionHandler.HandleException(ESRI.Production.Nautical.Properties.Resources.RelationshipManagerProjectName, ex);
      }
    }

    /// <summary>
    /// Stores only a reference to this node on the parent workspace node; nothing is copied. A
    /// later call that reads m_pCopiedComponentNode gets this live node.
    /// </summary>
    public void CopyComponent()
    {
      this.ParentWorkspaceNode.m_pCopiedComponentNode = this;
    }

    /// <summary>
    /// Adds this member to the map selection by matching its UID field. Collections-table rows
    /// first pull in their whole collection.
    /// </summary>
    public void SelectComponent()
    {
      try
      {
        // No return follows, so a collection row also goes on to the UID select below.
        if (this.FeatureInfo.FeatureClassName == ProductConfig.CollectionsTableName)
        {
          this.SelectCollection();
        }

        System.Collections.Generic.List<IFeatureSelection> listFeatureSelection =
          RelationManagerUtility.FeatureClassName_GetFeatureSelection(
          this.MxDocument, this.FeatureInfo.FeatureClassName,
          ProductConfig.Workspace);
        // If no layer in the map shows this feature class, nothing is selected and the view is not
        // refreshed.
        if (listFeatureSelection.Count == 0)
          return;

        ESRI.ArcGIS.Geodatabase.IQueryFilter pQueryFilter = new ESRI.ArcGIS.Geodatabase.QueryFilterClass();
        // The UID value is quoted as a SQL string literal with its quotes doubled. For example,
        // the id A'1 becomes the clause <uid field>= 'A''1'.
        pQueryFilter.WhereClause = ProductConfig.ProdConfig.GetCommonField(ESRI.Production.Nautical.Engine.ProductConstants.c_sUIDFieldName) +
          "= '" + EscapeSqlValue(this.FeatureInfo.FeatureId) + "'";

        foreach (ESRI.ArcGIS.Carto.IFeatureSelection featureSelection in listFeatureSelection)
        {
          featureSelection.SelectFeatures(pQueryFilter, ESRI.ArcGIS.Carto.esriSelectionResultEnum.esriSelectionResultAdd, false);          
        }
        ((ESRI.ArcGIS.Carto.ISelectionEvents)MxDocument.FocusMap).SelectionChanged();

        this.MxDocument.ActiveView.PartialRefresh(ESRI.ArcGIS.Carto.esriViewDrawPhase.esriViewGeoSelection, null, null);
      }
      catch (System.Exception ex)
      {
        ExceptionHandler.HandleException(ESRI.Production.Nautical.Properties.Resources.RelationshipManagerProjectName, ex);
      }
    }

    /// <summary>
    /// Selects the collection named by CollectionName in three steps. It selects its row in every
    /// collections table layer, then adds each member feature to the selections of the layers for
    /// that feature's class. Last, it passes the collection's cursor to FeatureManager. An unknown
    /// collection name ends the call with no change.
    /// </summary>
    public void SelectCollection()
    {
      try
      {
        System.Collections.Generic.List<IFeatureSelection> listFeatureSelection;
        ESRI.ArcGIS.Geodatabase.ICursor pCursor = null;

        ICollection pCollection = ProductConfig.CollectionsManager.GetCollection(this.CollectionName);
        if (null == pCollection)
          return;

        System.Collections.Generic.List<ITableSelection> listTableSelection =
          RelationManagerUtility.TableName_GetTableLayers(this.MxDocument, ProductConfig.CollectionsTableName,
          ProductConfig.Workspace);
        if (null != listTableSelection && listTableSelection.Count > 0)
        {
          foreach (ITableSelection tableSelection in listTableSelection)
          {
            ESRI.ArcGIS.Geodatabase.IQueryFilter pQueryFilter = new ESRI.ArcGIS.Geodatabase.QueryFilterClass();
            pQueryFilter.WhereClause = "NOID = '" + EscapeSqlValue(this.CollectionName) + "'";
            tableSelection.SelectRows(pQueryFilter, ESRI.ArcGIS.Carto.esriSelectionResultEnum.esriSelectionResultAdd, true);
          }
        }

        // The set is reset before the Next loop so that reading starts from the first member.
        ESRI.ArcGIS.esriSystem.ISet pSet = pCollection.GetFeatures();
        pSet.Reset();
        ESRI.ArcGIS.Geodatabase.IRow pRow = null;
        ESRI.ArcGIS.Geodatabase.IFeature pFeature = null;

        while ((pRow = pSet.Next() as ESRI.ArcGIS.Geodatabase.IRow) != null)
        {
          // Only members that are features can go into a layer selection; other rows in the set
          // are skipped.
          if (pRow is ESRI.ArcGIS.Geodatabase.IFeature)
          {
            pFeature = pRow as ESRI.ArcGIS.Geodatabase.IFeature;

            listFeatureSelection =
              RelationManagerUtility.FeatureClassName_GetFeatureSelection(this.MxDocument,
              RelationManagerUtility.Feature_GetFeatureClassName(pFeature),
              ProductConfig.Workspace);
            if (listFeatureSelection.Count != 0)
            {
              foreach (ESRI.ArcGIS.Carto.IFeatureSelection featureSelection in listFeatureSelection)
              {
                featureSelection.Add(pFeature);
              }
            }
          }
        }
        ((ESRI.ArcGIS.Carto.ISelectionEvents)MxDocument.FocusMap).SelectionChanged();
        // The cursor is fetched after the map selection has changed and the SelectionChanged event
        // has been raised. It is then passed to FeatureManager after the redraw.
        pCursor = ProductConfig.CollectionsManager.GetCollectionCursor(this.CollectionName);

        this.MxDocument.ActiveView.PartialRefresh(ESRI.ArcGIS.Carto.esriViewDrawPhase.esriViewGeoSelection, null, null);
        FeatureManager.AddSelectedRows(pCursor);
      }
      catch (System.Exception ex)
      {
        ExceptionHandler.HandleException(ESRI.Production.Nautical.Properties.Resources.RelationshipManagerProjectName, ex);
      }
    }

    /// <summary>
    /// Needs a CollectionNode parent; otherwise it does nothing. If the collection no longer
    /// exists, the whole collection node is deleted. If this is the only member left, the user is
    /// warned and the collection is deleted, so no collection is left empty. In all other cases
    /// just this feature and its node are removed, and the collection is marked unverified.
    /// </summary>
    public void RemoveComponent()
    {
      // Taken before the try block so the warning box is owned by the tree's window.
      System.Windows.Forms.NativeWindow pWindow = System.Windows.Forms.NativeWindow.FromHandle(this.Handle);

      try
      {

        CollectionNode pCollectionNode = this.Parent as CollectionNode;
        if (null == pCollectionNode)
          return;

        ICollection pCollection = ProductConfig.CollectionsManager.GetCollection(pCollectionNode.CollectionName);
        if (null == pCollection)
        {
          pCollectionNode.DeleteCollection();
        }
        else if (pCollection.Count == 1)
        {
          MessageBox.Show(pWindow, ESRI.Production.Nautical.Properties.Resources.DeleteCollectionWarning,
            ESRI.Production.Nautical.Properties.Resources.RelationshipManagerCommandCaption,
            MessageBoxButtons.OK, MessageBoxIcon.Warning);
          pCollectionNode.DeleteCollection();
        }
        else
        {
          pCollection.RemoveFeature(this.FeatureInfo.FeatureClassName, this.FeatureInfo.FeatureId);
          this.Remove();
          pCollectionNode.MarkCollectionUnverified();
        }

      }
      catch (System.Exception ex)
      {
        ExceptionHandler.HandleException(ESRI.Production.Nautical.Properties.Resources.RelationshipManagerProjectName, ex);
      }
    }

    /// <summary>
    /// Doubles each single quote so the value stays inside one SQL string literal. For example,
    /// O'Hara becomes O''Hara. A null value stays null.
    /// </summary>
    private static string EscapeSqlValue(string value)
    {
      return value == null ? null : value.Replace("'", "''");
    }

    protected override void OnDispose()
    {
      // Note the indexer is used, not the foreach, because the foreach uses an iterator
      // which gets thrown off if you add remove an item from the iterating collection.
      for (int i = 0; i < this.Nodes.Count; ++i)
        this.Nodes[i].Dispose();

      // Disposes the node's override appearance after the children and before the base cleanup.
      this.Override.Dispose();

      base.OnDispose();
    }
  }
}
