/*
 * Static helpers for the Relationship Manager. They cover display text, node colours and
 * collection labels, and turn qualified dataset names into bare table names. They build workspace
 * keys from the path and, for remote databases, the version name. Layer and table lookups in the
 * focus map match on both the unqualified class name and that key. Other helpers fetch a feature
 * by its UID, zoom the active view to an envelope, and compute the combined extent of a set of
 * features, recursing into collections.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Microsoft.VisualBasic;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Common;
using ESRI.Production.Nautical.Common.ArcObjectsSpace;
using ESRI.Production.Nautical.Engine;
using ESRI.Production.Nautical.Engine.Interop;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Output;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Catalog;
using ESRI.Production.Nautical.Common.ArcObjectsSpace.Desktop;
using ESRI.Production.Nautical.Common.ArcObjectsSpace.Engine;
using ESRI.Production.Nautical.Common.ArcObjectsSpace.GDB;
using ESRI.Production.Nautical.Desktop;
using ESRI.Production.Nautical.Properties;
using ESRI.Production.Solution.Desktop;
using Geodatabase = ESRI.ArcGIS.Geodatabase;
using SolutionEngine = ESRI.Production.Nautical.Engine;
using NauticalEngine = ESRI.Production.Nautical.Engine;
using System.Collections.Generic;

namespace ESRI.Production.Nautical
{
    // Contains all the helper functions for the Relationship Manager

    public static partial class RelationManagerUtility
    {
        /// <summary>
        /// Passed to GetCommonField, which returns the configured name of the UID field for the
        /// product.
        /// </summary>
        private const string c_sUIDFieldName = "UID";

        /// <summary>
        /// Cuts the text to intLen characters, so "ABCDEFG" with 3 gives "ABC". A negative length,
        /// or text no longer than intLen, is returned unchanged.
        /// </summary>
        public static string GetSecondaryFieldDisplayValue(string sSecondaryField, int intLen)
        {
            if (sSecondaryField.Length > intLen && intLen >= 0)
            {
                return sSecondaryField.Substring(0, intLen);
            }

            return sSecondaryField;
        }

        //setting the color of the nodes in nodesCollection
        public static void Node_SetColor(Infragistics.Win.UltraWinTree.UltraTreeNode pNode, System.Drawing.Color pColor)
        {
            // Setting all four appearances keeps the colour the same whether the node is
            // hot-tracked, active, selected or in its plain state.
            pNode.Override.HotTrackingNodeAppearance.ForeColor = pColor;
            pNode.Override.ActiveNodeAppearance.ForeColor = pColor;
            pNode.Override.SelectedNodeAppearance.ForeColor = pColor;
            pNode.Override.NodeAppearance.ForeColor = pColor;
        }

        public static string GetCollectionType(pltsCollectionType eCollType)
        {
            string sReturn;

            // Only aggregation and association have short labels; any other value yields an empty
            // string.
            switch (eCollType)
            {
                case pltsCollectionType.pltsCollectionAggregation:
                    sReturn = Resources.AggregationShortName;
                    break;
                case pltsCollectionType.pltsCollectionAssociation:
                    sReturn = Resources.AssociationShortName;
                    break;
                default:
                    sReturn = "";
                    break;
            }

            return sReturn;
        }

        public static string DatasetName_GetUnqualifiedName(IDatasetName ipDatasetName)
        {
            string sOwner;
            string sDatabaseName;
            string sUnqualifiedName;

            // The workspace is opened from its name to get ISQLSyntax. ParseTableName splits a
            // qualified name such as owner.Table into its parts, and only the table part is
            // returned.
            ISQLSyntax pSQLSyntax = (ipDatasetName.WorkspaceName as IName).Open() as ISQLSyntax;
            pSQLSyntax.ParseTableName(ipDatasetName.Name, out sOwner, out sDatabaseName, out sUnqualifiedName);

            return sUnqualifiedName;
        }


        public static string Dataset_GetUnqualifiedDatasetName(this IDataset pDataset)
        {
            return DatasetName_GetUnqualifiedName(pDataset.FullName as IDatasetName);
        }

        /// <summary>
        /// A file workspace is keyed by its path alone. A remote database gets path + "(" + version
        /// name + ")", so two connections to the same database on different versions get different
        /// keys.
        /// </summary>
        public static string GetKey(IWorkspace ipWorkspace)
        {
            string retKey = ipWorkspace.PathName.ToString() ;
            if (ipWorkspace.Type == esriWorkspaceType.esriRemoteDatabaseWorkspace)
            {
                IVersionedWorkspace ipVerWorkspace = (IVersionedWorkspace)ipWorkspace;
                if (ipVerWorkspace != null)
                {
                    IVersion v = (IVersion)ipVerWorkspace;
                    retKey = ipWorkspace.PathName.ToString() + "(" + v.VersionName + ")";
                }
            }
            return retKey;
        }

        public static string Feature_GetFeatureClassName(IFeature pFeature)
        {
            string sReturn;

            // If the row's class is not a feature class, an empty string is returned.
            var pFeatureClass = pFeature.Class as IFeatureClass;
            if (pFeatureClass != null)
            {
                sReturn = FeatureClass_GetUnqualifiedDatasetName(pFeatureClass);
            }
            else
                sReturn = "";

            return sReturn;
        }

        /// <summary>
        /// Returns the selection interface of every feature layer in the focus map whose class has
        /// this unqualified name and lives in the same workspace. Several layers can show one
        /// class, so the list may hold more than one entry; it is empty when nothing matches.
        /// </summary>
        public static List<IFeatureSelection> FeatureClassName_GetFeatureSelection(IMxDocument ipMxDocument, string sFeatureClassName, IWorkspace workspace)
        {
			List<IFeatureSelection> returnFeatSelectionList = new List<IFeatureSelection>();
            IMap pMap = ipMxDocument.FocusMap;

            if (pMap.LayerCount > 0)
            {
                UID lvUID = new UIDClass();
                lvUID.Value = "{E156D7E5-22AF-11D3-9F99-00C04F6BC78E}"; // Feature Layer
                // The second argument true makes the enumeration descend into group layers as well
                // as top-level ones.
                IEnumLayer layerEnumerator = pMap.get_Layers(lvUID, true);
                layerEnumerator.Reset();

                ILayer ipLayer;

                while ((ipLayer = layerEnumerator.Next()) != null)
                {
                    var pFeatureLayer = ipLayer as IFeatureLayer;
                    if (pFeatureLayer != null && pFeatureLayer.FeatureClass != null)
                    {
                        var pFeatureClass = pFeatureLayer.FeatureClass;
                        if (FeatureClass_GetUnqualifiedDatasetName(pFeatureClass) == sFeatureClassName
                            && IsSameWorkspaceAsSelected(pFeatureClass as ITable , workspace))
                        {
                            returnFeatSelectionList.Add(pFeatureLayer as IFeatureSelection);
                        }
                    }
                }
            }

            return returnFeatSelectionList;
        }

		/// <summary>
		/// Same matching as FeatureClassName_GetFeatureSelection, but over the map's standalone
		/// tables instead of its layers.
		/// </summary>
		public static List<ITableSelection> TableName_GetTableLayers(IMxDocument ipMxDocument, string sTableName, IWorkspace workspace)
        {
			List<ITableSelection> returnTableSelectionList = new List<ITableSelection>();
			IMap pMap = ipMxDocument.FocusMap;

			// Standalone tables are searched only when the map has at least one layer.
			if (pMap.LayerCount > 0)
			{
				IStandaloneTableCollection pStandaloneTableCollection = pMap as IStandaloneTableCollection;

				for (int i = 0; i < pStandaloneTableCollection.StandaloneTableCount; i++)
				{
					IStandaloneTable pStandAloneTab = pStandaloneTableCollection.get_StandaloneTable(i);
					IDataLayer pDataLayer = pStandAloneTab as IDataLayer;

					// get the class name of this table
					var class_name = (pStandAloneTab.Table as IDataset).Dataset_GetUnqualifiedDatasetName();

					if (class_name == sTableName)
                    {
                        if (IsSameWorkspaceAsSelected(pStandAloneTab.Table, workspace ))
                        {
                            returnTableSelectionList.Add(pDataLayer as ITableSelection);
                        }
					}
				}
            }

			return returnTableSelectionList;
        }


        /// <summary>
        /// Opens the feature class by name through the product workspace. Returns the first feature
        /// whose UID field equals the info's FeatureId, or null if the class cannot be opened or
        /// nothing matches.
        /// </summary>
        public static IFeature FeatureInfo_GetFeature(IFeatureInfo pFeatureInfo, WorkspaceProductConfig productConfig)
        {
            IFeature retFeature = null;

            IFeatureClass ipFeatureClass = productConfig.ProdWorkspace.OpenFeatureClass(pFeatureInfo.FeatureClassName);
            
            if (ipFeatureClass != null)
            {
                IQueryFilter ipQueryFilter = new QueryFilterClass();
                // Single quotes are doubled so the id fits inside a quoted SQL literal: O'Neil
                // becomes O''Neil.
                string sFeatureId = (Convert.ToString(pFeatureInfo.FeatureId) ?? string.Empty).Replace("'", "''");
                ipQueryFilter.WhereClause = productConfig.ProdConfig.GetCommonField(c_sUIDFieldName) + " = '" + sFeatureId + "'";
                IFeatureCursor ipFeatureCursor = ipFeatureClass.Search(ipQueryFilter, false);

                if (ipFeatureCursor != null)
                {
                    // Only the first matching feature is returned; any further matches are
                    // ignored.
                    retFeature = ipFeatureCursor.NextFeature();
                }
            }

            return retFeature;
        }

        /// <summary>
        /// Compares by workspace key rather than object identity, so two workspace objects with the
        /// same path and version count as the same. A null table, or one that is not a dataset,
        /// gives false.
        /// </summary>
        public static bool IsSameWorkspaceAsSelected(ITable pTable, IWorkspace workspace)
        {
            if (pTable == null)
                return false;

            IDataset workspaceDataset = pTable as IDataset;
            if (workspaceDataset == null)
                return false;

            return GetKey(workspaceDataset.Workspace) == GetKey(workspace);
        }

        /// <summary>
        /// Modifies the passed envelope in place, then sets it as the view extent and redraws.
        /// </summary>
        public static void ZoomToExtent(IActiveView ipActiveView, IEnvelope pSelectedExtent)
        {
            double mapRotationAngle = 0;
            
            //zoom to feature
            mapRotationAngle = ipActiveView.ScreenDisplay.DisplayTransformation.Rotation;
            // On a rotated map, the envelope becomes a polygon turned about its centre by the
            // display rotation. It is then replaced by that polygon's bounding box, so it covers
            // the area as drawn. The rotation is in degrees, so 90 becomes π/2 before Rotate.
            if (mapRotationAngle != 0)
            {
                IPolygon pDestPointCollection = new PolygonClass();
                ((ISegmentCollection)pDestPointCollection).SetRectangle(pSelectedExtent);
                IPoint ipRotationPoint = ((IArea)pSelectedExtent).Centroid;
                mapRotationAngle = mapRotationAngle * (Math.PI) / 180; //convert degree angle to radians
                ((ITransform2D)pDestPointCollection).Rotate(ipRotationPoint, mapRotationAngle);

                ((IGeometry)pDestPointCollection).QueryEnvelope(pSelectedExtent);
            }

            // A point extent becomes a square centred on the point. Its side is the smaller of the
            // current view width and one twentieth of the full extent width; for example, current
            // 500 and full 20000 give min(500, 1000) = 500.
            if ((pSelectedExtent.Width == 0) && (pSelectedExtent.Height == 0))
            {
                IPoint ipPoint = new ESRI.ArcGIS.Geometry.Point(); ;
                ipPoint.X = pSelectedExtent.XMin;
                ipPoint.Y = pSelectedExtent.YMin;

                IEnvelope ipCurrentViewExtent = ipActiveView.Extent.Envelope;
                IEnvelope ipInitialViewExtent = ipActiveView.FullExtent.Envelope;

                double dblExt = (ipCurrentViewExtent.Width < ipInitialViewExtent.Width / 20) ? ipCurrentViewExtent.Width : ipInitialViewExtent.Width / 20;
                // For a point extent the height is zero, so this step keeps dblExt unchanged.
                dblExt = dblExt > pSelectedExtent.Height ? dblExt : pSelectedExtent.Height;

                pSelectedExtent.Height = dblExt;
                pSelectedExtent.Width = dblExt;

                pSelectedExtent.CenterAt(ipPoint);
            }
            else if ((pSelectedExtent.Width == 0) || (pSelectedExtent.Height == 0))
            {
                // A flat extent (for example width 200, height 0) is made square from its longer
                // side, giving 200 by 200, and then grown by 10% to 220 by 220.
                double dblExt = pSelectedExtent.Width > pSelectedExtent.Height ? pSelectedExtent.Width : pSelectedExtent.Height;
                pSelectedExtent.Height = dblExt;
                pSelectedExtent.Width = dblExt;
                pSelectedExtent.Expand(1.1, 1.1, true);
            }
            else
            {
                // Expand with asRatio true scales the width and height by 1.1 about the centre,
                // leaving a 10% margin.
                pSelectedExtent.Expand(1.1, 1.1, true);
            }

            ipActiveView.Extent = pSelectedExtent;

            ipActiveView.Refresh();
        }

        /// <summary>
        /// Unions the envelopes of all features in the set, each projected to the given spatial
        /// reference. When bIsCollection is true, a non-feature row is read as a collection record,
        /// and its members' extent is computed recursively and merged in. Returns null for a null
        /// set or when nothing contributed an envelope.
        /// </summary>
        public static IEnvelope FeatureSet_GetExtent(ISpatialReference ipSpatialReference, ISet pSet, bool bIsCollection, WorkspaceProductConfig productConfig)
        {
            if (pSet == null)
            {
                return null;
            }

            IEnvelope pUnionEnvelope = null;
            IFeature pFeature = null;
            IRow ipRow = null;

            // Reset puts the set back at its start, so the Count calls to Next visit every member
            // once.
            pSet.Reset();

            for (int i = 0; i < pSet.Count; i++)
            {
                object obj = pSet.Next();

                pFeature = obj as IFeature;
                if (pFeature != null)
                {
                    // ShapeCopy is projected, so the feature's own stored shape is not changed.
                    IGeometry pGeometry = pFeature.ShapeCopy;
                    pGeometry.Project(ipSpatialReference);

                    if (pUnionEnvelope == null)
                    {
                        pUnionEnvelope = pGeometry.Envelope.Envelope;
                    }
                    else
                    {
                        pUnionEnvelope.Union(pGeometry.Envelope);
                    }
                }
                else
                {
                    ipRow = obj as IRow;
                    if (ipRow != null && bIsCollection == true)
                    {
                        // The row's UID value names the collection whose member features are
                        // fetched. bIsCollection is passed on, so collections nested in
                        // collections are expanded too.
                        Common.ArcObjectsSpace.GDB.IndexUtilities IndexUtility = new Common.ArcObjectsSpace.GDB.IndexUtilities(ipRow.Table as IObjectClass);
                        int index = IndexUtility.GetIndexForField(productConfig.ProdConfig.GetCommonField(c_sUIDFieldName));
                        ISet pMemberSet = productConfig.CollectionsManager.GetCollection(Convert.ToString(ipRow.get_Value(index))).GetFeatures();
                        if (pUnionEnvelope == null)
                        {
                            pUnionEnvelope = RelationManagerUtility.FeatureSet_GetExtent(ipSpatialReference, pMemberSet, bIsCollection, productConfig);
                        }
                        else
                        {
                            // If the recursive call finds nothing it returns null and the union
                            // is left as it is.
                            IEnvelope pMemberEnvelope = RelationManagerUtility.FeatureSet_GetExtent(ipSpatialReference, pMemberSet, bIsCollection, productConfig);
                            if (pMemberEnvelope != null)
                            {
                                pUnionEnvelope.Union(pMemberEnvelope);
                            }
                        }
                    }
                }
            }

            return pUnionEnvelope;
        }
    }
}
