/*
 * Shows a master feature as a node in the relationship tree, with its slave features as child
 * SlaveNode entries. It builds the right-click menu, and its handlers zoom, select, append, copy
 * or delete the master-slave relationship through ProductConfig.MasterSlaveManager.
 * AddPotentialSlave fills a PotentialSlaveGroupNode child with candidate slaves made by
 * ShowAvailableSlaves. Append and delete run inside edit sessions. Errors go to ExceptionHandler.
 */
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Engine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;

namespace ESRI.Production.Nautical
{
  [System.Runtime.InteropServices.ComVisible(false)]
  public class MasterNode : FeatureRelationshipTreeNode
  {
    public MasterNode(ESRI.ArcGIS.Framework.IApplication ipApplication, string sText, IFeatureInfo pFeatureInfo)
      : base(ipApplication, sText, pFeatureInfo)
    {
    }

    /// <summary>
    /// Plain settable flag; nothing in this class reads it.
    /// </summary>
    public bool IsPoint
    {
      get;
      set;
    }

    /// <summary>
    /// If the master's layer or any slave's layer is missing from the map, only Zoom To and Load
    /// Layers are offered. Otherwise the menu has selection and editing items. Append is enabled
    /// only while editing and when the focus map has at least one selected feature to append. Copy
    /// and Delete are enabled only while editing.
    /// </summary>
    public override void BuildContextMenu(ContextMenu pNodeContextMenu)
    {
      try
      {
        EventHandler eventHandler = this.ZoomTo;
        pNodeContextMenu.MenuItems.Add(ESRI.Production.Nautical.Properties.Resources.ZoomTo, eventHandler);

        if (false == AreChildLayersInMap())
        {
          eventHandler = this.AddLayerToMap;
          pNodeContextMenu.MenuItems.Add(ESRI.Production.Nautical.Properties.Resources.LoadLayers, eventHandler);
        }
        else
        {

          eventHandler = this.Master_AddtoSelected;
          pNodeContextMenu.MenuItems.Add(ESRI.Production.Nautical.Properties.Resources.AddToSelected, eventHandler);

          pNodeContextMenu.MenuItems.Add("-");

          eventHandler = this.Master_Append;
          MenuItem pMenuItem = pNodeContextMenu.MenuItems.Add(ESRI.Production.Nautical.Properties.Resources.Append, eventHandler);
          pMenuItem.Enabled = this.IsEditing && this.MxDocument.FocusMap.SelectionCount > 0;

          eventHandler = this.Master_Copy;
          pMenuItem = pNodeContextMenu.MenuItems.Add(ESRI.Production.Nautical.Properties.Resources.Copy, eventHandler);
          pMenuItem.Enabled = this.IsEditing;

          pNodeContextMenu.MenuItems.Add("-");

          eventHandler = this.Master_Delete;
          pMenuItem = pNodeContextMenu.MenuItems.Add(ESRI.Production.Nautical.Properties.Resources.DeleteRelationship, eventHandler);
          pMenuItem.Enabled = this.IsEditing;

        }
      }
      catch (System.Exception ex)
      {
        ExceptionHandler.HandleException(ESRI.Production.Nautical.Properties.Resources.RelationshipManagerProjectName, ex);
      }
    }

    /// <summary>
    /// Shows a busy cursor (2) while the candidate slaves are gathered, then restores cursor 0. The
    /// first PotentialSlaveGroupNode child has its old entries cleared and replaced by the new
    /// list. With no such child, the candidates are thrown away.
    /// </summary>
    public void AddPotentialSlave()
    {
      MouseCursor.SetCursor(2);

      PotentialSlaveNode[] slaveNodes = ShowAvailableSlaves().ToArray();

      PotentialSlaveGroupNode psgn = Nodes.ToEnumerable().FirstOrDefault(n => n is PotentialSlaveGroupNode) as PotentialSlaveGroupNode;
      if (psgn == null) return;

      psgn.Nodes.Clear();
      if (slaveNodes != null)
        psgn.Nodes.AddRange(slaveNodes);

      MouseCursor.SetCursor(0);
    }

    /// <summary>
    /// True only when the master's class and every SlaveNode child's class have a layer in the map.
    /// The check stops at the first missing one. Children of other node types, such as
    /// potential-slave groups, are ignored.
    /// </summary>
    protected bool AreChildLayersInMap()
    {
      string sFCName = this.FeatureInfo.FeatureClassName;

      if (!this.IsFCInMap(sFCName))
        return false;

      int iTotal = this.Nodes.Count;
      SlaveNode m_pNode;
      for (int i = 0; i < iTotal; i++)
      {
        m_pNode = this.Nodes.GetItem(i) as SlaveNode;
        if (m_pNode != null)
        {
          sFCName = m_pNode.FeatureInfo.FeatureClassName;
          if (!this.IsFCInMap(sFCName))
            return false;
        }
      }

      return true;
    }

    private void ZoomTo(object sender, System.EventArgs e)
    {
      if (this.Selected)
      {
        ZoomToFeature();
      }
    }

    private void Master_AddtoSelected(object sender, System.EventArgs e)
    {
      SelectMasterSlave();
    }

    /// <summary>
    /// The true flag passed here differs from the delete and remove handlers, which pass false.
    /// </summary>
    private void Master_Append(object sender, System.EventArgs e)
    {
      this.MakeInEditSession(new System.Action(this.AddSelectedtoMaster),
       ESRI.Production.Nautical.Properties.Resources.AppendToMasterOperation, true);
    }

    /// <summary>
    /// Walks the same nodes as AreChildLayersInMap and loads only the classes that have no layer
    /// yet, so no layer is added twice.
    /// </summary>
    private void AddLayerToMap(object sender, System.EventArgs e)
    {
      string sFCName = this.FeatureInfo.FeatureClassName;

      if (!this.IsFCInMap(sFCName))
      {
        this.AddLayertoMap(sFCName);
      }

      int iTotal = this.Nodes.Count;
      SlaveNode m_pNode;
      for (int i = 0; i < iTotal; i++)
      {
        m_pNode = this.Nodes.GetItem(i) as SlaveNode;
        if (null != m_pNode)
        {
          sFCName = m_pNode.FeatureInfo.FeatureClassName;
          if (!this.IsFCInMap(sFCName))
          {
            this.AddLayertoMap(sFCName);
          }
        }
      }

    }

    private void Master_Copy(object sender, System.EventArgs e)
    {
      CopyMaster();
    }

    private void Master_Delete(object sender, System.EventArgs e)
    {
      this.MakeInEditSession(new System.Action(this.DeleteMaster),
      ESRI.Production.Nautical.Properties.Resources.DeleteMasterOperation, false);
    }

    #region Tool functions

    /// <summary>
    /// Zooms to the combined extent of the master and all its slaves. The master feature is added
    /// to the slave set and the extent of the whole set is taken in the focus map's spatial
    /// reference. With no MasterSlaveManager, no slave set or no master feature, the view is left
    /// as it is.
    /// </summary>
    public void ZoomToFeature()
    {
      ESRI.ArcGIS.Geodatabase.IFeature pFeature = null;
      ESRI.ArcGIS.Geometry.IEnvelope pEnvelope = null;
      try
      {
        ESRI.ArcGIS.esriSystem.ISet pFeatureSet = null;
        if (null != ProductConfig.MasterSlaveManager)
        {
          pFeatureSet = ProductConfig.MasterSlaveManager.GetSlaveFeatures(this.FeatureInfo.FeatureClassName, this.FeatureInfo.FeatureId);
          if (null == pFeatureSet)
            return;

          pFeature = RelationManagerUtility.FeatureInfo_GetFeature(this.FeatureInfo, ProductConfig);
          if (null == pFeature)
            return;

          // The master is added to the set so the extent covers it as well as its slaves.
          pFeatureSet.Add(pFeature);

          pEnvelope = RelationManagerUtility.FeatureSet_GetExtent(this.MxDocument.FocusMap.SpatialReference, pFeatureSet, false, ProductConfig);
        }

        if (null == pEnvelope)
          return;

        RelationManagerUtility.ZoomToExtent(this.MxDocument.ActiveView, pEnvelope);
      }
      catch (System.Exception ex)
      {
        ExceptionHandler.HandleException(ESRI.Production.Nautical.Properties.Resources.RelationshipManagerProjectName, ex);
      }
    }

    /// <summary>
    /// Builds one PotentialSlaveNode for each feature the manager lists as available for this
    /// master. It skips the master itself and any feature that is already a slave. Each node is
    /// labelled "&lt;primary field value&gt; {&lt;secondary&gt;}". The secondary part is the
    /// subtype name from the secondary display field or, if the feature lacks that field, its class
    /// name, formatted to SecondaryFieldLength. An empty set returns an empty list before the tree
    /// update starts. On an error, the nodes made so far are returned.
    /// </summary>
    public System.Collections.Generic.List<PotentialSlaveNode> ShowAvailableSlaves()
    {
      System.Collections.Generic.List<PotentialSlaveNode> PotentialSlaveList = new System.Collections.Generic.List<PotentialSlaveNode>();
      NativeWindow pNativeWindow = NativeWindow.FromHandle(this.Handle);

      try
      {
        WorkspaceProductConfig pProductConfig = this.ProductConfig;

        ESRI.ArcGIS.esriSystem.ISet pSet = pProductConfig.MasterSlaveManager.AvailableSlaves(this.FeatureInfo.FeatureClassName, this.FeatureInfo.FeatureId);
        if (pSet.Count == 0)
          return PotentialSlaveList;

        Tree.BeginUpdate();
        pSet.Reset();

        ESRI.ArcGIS.Geodatabase.IFeature pSlaveFeature = null;

        while ((pSlaveFeature = pSet.Next() as ESRI.ArcGIS.Geodatabase.IFeature) != null)
        {
          string sFieldName = pProductConfig.ProdConfig.GetCommonField(ESRI.Production.Nautical.Engine.ProductConstants.c_sUIDFieldName);
          string sUID = System.Convert.ToString(pSlaveFeature.get_Value(pSlaveFeature.Fields.FindField(sFieldName)));
          string sFCName = RelationManagerUtility.FeatureClass_GetUnqualifiedDatasetName(pSlaveFeature.Class as IFeatureClass);

          // A feature matching both this master's class and UID is the master itself and can't be
          // its own slave.
          if ((sFCName == this.FeatureInfo.FeatureClassName) && (sUID == this.FeatureInfo.FeatureId))
          {
            continue;
          }

          if (pProductConfig.MasterSlaveManager.IsSlaveFeature(sFCName, sUID))
            continue;

          int iIndex = -1;
          string sPrimaryText = pProductConfig.RelationshipConfig.PrimaryDisplayField;
          string sDisplayText = System.Convert.ToString(pSlaveFeature.get_Value(pSlaveFeature.Fields.FindField(sPrimaryText)));

          sPrimaryText = pProductConfig.RelationshipConfig.SecondaryDisplayField;
          ISubtypes pSubtypes = pSlaveFeature.Table as ISubtypes;
          int iSubtypePrecisionDigits = pProductConfig.RelationshipConfig.SecondaryFieldLength;

          // Assigns iIndex and tests it in one step. A negative index means the feature has no
          // secondary field.
          if ((iIndex = pSlaveFeature.Fields.FindField(sPrimaryText)) < 0)
          {
            sDisplayText = sDisplayText + " {" + RelationManagerUtility.GetSecondaryFieldDisplayValue(sFCName, iSubtypePrecisionDigits) + "}";
          }
          else
          {
            // The field's stored value is read as an integer subtype code and shown as its subtype
            // name.
            sDisplayText = sDisplayText + " {" + RelationManagerUtility.GetSecondaryFieldDisplayValue(pSubtypes.get_SubtypeName(System.Convert.ToInt32(pSlaveFeature.get_Value(iIndex))), iSubtypePrecisionDigits) + "}";
          }

          IFeatureInfo info = new FeatureInfo(sUID, sFCName, pSlaveFeature.OID);
          PotentialSlaveNode potentialSlaveNode = new PotentialSlaveNode(this.Application, sDisplayText, info);
          PotentialSlaveList.Add(potentialSlaveNode);
        }
      }
      catch (System.Exception ex)
      {
        ExceptionHandler.HandleException(ESRI.Production.Nautical.Properties.Resources.RelationshipManagerProjectName, ex);
      }
      finally
      {
        // The check makes sure EndUpdate runs only when BeginUpdate ran, since the early return
        // for an empty set skips it.
        if (Tree.IsUpdating)
          Tree.EndUpdate();
      }
      return PotentialSlaveList;
    }

    /// <summary>
    /// Assumes the parent is a MasterSlaveGroupNode and passes it this master's FeatureInfo, so the
    /// currently selected features are added as slaves of this master.
    /// </summary>
    private void AddSelectedtoMaster()
    {
      MasterSlaveGroupNode pMasterSlaveNode = this.Parent as MasterSlaveGroupNode;
      pMasterSlaveNode.AddSelectedtoMaster(false, this.FeatureInfo);
    }

    /// <summary>
    /// Stores only a reference to this node on the workspace node; no relationship data is copied.
    /// </summary>
    public void CopyMaster()
    {
      this.ParentWorkspaceNode.m_pCopiedMasterNode = this;
    }

    /// <summary>
    /// Adds the master and then each SlaveNode child to the map selection, matching each one's UID.
    /// If the master's class has no layer in the map, the method returns before any slave is
    /// selected.
    /// </summary>
    public void SelectMasterSlave()
    {

      try
      {
        System.Collections.Generic.List<IFeatureSelection> listFeatureSelection =
        RelationManagerUtility.FeatureClassName_GetFeatureSelection(MxDocument, FeatureInfo.FeatureClassName, ProductConfig.Workspace);
        if (null == listFeatureSelection || listFeatureSelection.Count == 0)
          return;

        ESRI.ArcGIS.Geodatabase.IQueryFilter pQueryFilter = new ESRI.ArcGIS.Geodatabase.QueryFilterClass();
        pQueryFilter.WhereClause = ProductConfig.ProdConfig.GetCommonField(ESRI.Production.Nautical.Engine.ProductConstants.c_sUIDFieldName) +
        " = '" + EscapeSqlValue(this.FeatureInfo.FeatureId) + "'";

        int iTotal;
        SlaveNode m_pNode;
        foreach (ESRI.ArcGIS.Carto.IFeatureSelection featureSelection in listFeatureSelection)
        {
          featureSelection.SelectFeatures(pQueryFilter, ESRI.ArcGIS.Carto.esriSelectionResultEnum.esriSelectionResultAdd, false);
        }
        iTotal = this.Nodes.Count;
        for (int i = 0; i < iTotal; i++)
        {
          m_pNode = this.Nodes.GetItem(i) as SlaveNode;
          if (null != m_pNode)
          {
            // Layers are looked up again for each slave because slaves can belong to different
            // feature classes than the master.
            listFeatureSelection = RelationManagerUtility.FeatureClassName_GetFeatureSelection(this.MxDocument, m_pNode.FeatureInfo.FeatureClassName, ProductConfig.Workspace);
            if (null != listFeatureSelection && listFeatureSelection.Count != 0)
            {
              pQueryFilter = new ESRI.ArcGIS.Geodatabase.QueryFilterClass();
              pQueryFilter.WhereClause = ProductConfig.ProdConfig.GetCommonField(ESRI.Production.Nautical.Engine.ProductConstants.c_sUIDFieldName) +
                " = '" + EscapeSqlValue(m_pNode.FeatureInfo.FeatureId) + "'";

              foreach (ESRI.ArcGIS.Carto.IFeatureSelection featureSelection in listFeatureSelection)
              {
                featureSelection.SelectFeatures(pQueryFilter, ESRI.ArcGIS.Carto.esriSelectionResultEnum.esriSelectionResultAdd, false);
              }
            }
          }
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
    /// Removes all slave links for this master from the manager, then clears and removes this node.
    /// Last, it updates the text of the master-slave group node.
    /// </summary>
    public void DeleteMaster()
    {
      try
      {
        // Read before Remove, because once the node is detached from the tree it no longer sits
        // under its workspace node.
        WorkspaceNode pWorkspaceNode = this.ParentWorkspaceNode;

        ProductConfig.MasterSlaveManager.RemoveAllSlaves(this.FeatureInfo.FeatureClassName, this.FeatureInfo.FeatureId);
        this.Nodes.Clear();
        this.Remove();
        pWorkspaceNode.MasterSlaveGroupNode.UpdateText();
      }
      catch (System.Exception ex)
      {
        ExceptionHandler.HandleException(ESRI.Production.Nautical.Properties.Resources.RelationshipManagerProjectName, ex);
      }
    }
    #endregion Tool functions  

    /// <summary>
    /// Doubles each single quote so the UID stays one SQL literal. For example, K'9 becomes K''9.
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

      // Disposed after the child nodes and before base.OnDispose runs.
      this.Override.Dispose();

      base.OnDispose();
    }
  }
}
