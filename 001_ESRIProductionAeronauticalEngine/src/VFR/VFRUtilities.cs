/*
 * Static helpers for geodatabase and geoprocessing work. They build intersect filters, run a
 * geoprocessing tool with temporary settings, and honor cancel requests. They also read a feature
 * class's spatial reference, union the shapes from a cursor, and load table rows into typed lists
 * through a caller-supplied factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.DataManagementTools;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.Geoprocessor;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.VFR
{
    class VFRUtilities
    {
        /// <summary>
        /// The STARTPOINTTYPE_CODE/ENDPOINTTYPE_CODE values of an airway floor's end points.
        /// </summary>
        internal static class CODE_DESIGNATEDPOINT_TYPE
        {
            public const int DesignatedPoint = 1;
        }

        #region Internal methods
        
        /// <summary>
        /// Builds an intersects filter over the given geometry and requests spatial search order.
        /// The where clause is set only when it is non-empty.
        /// </summary>
        internal static ISpatialFilter GetSpatialQueryFilter(IGeometry ipAOIGeometry, string sQuery = "")
        {
            ISpatialFilter ipFilter = new SpatialFilterClass();
            ipFilter.Geometry = ipAOIGeometry;
            ipFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
            if (!string.IsNullOrEmpty(sQuery))
                ipFilter.WhereClause = sQuery;
            ipFilter.SearchOrder = esriSearchOrder.esriSearchOrderSpatial;
            return ipFilter;
        }

        /// <summary>
        /// Runs one tool through a new geoprocessor, using the tool name ToolName_Alias. For the
        /// run it forces overwrite on, turns map outputs off and sets results from bAddResults,
        /// then restores the three earlier settings. Parameters are copied in order from the tool's
        /// ParameterInfo array.
        /// </summary>
        internal static void RunGP(IGPProcess oProcess, ITrackCancel ipTrackCancel = null, bool bAddResults = false)
        {
            IGeoProcessor2 ipGeoProcedssor2 = new GeoProcessorClass();
            bool bOverwrite = ipGeoProcedssor2.OverwriteOutput;
            bool bAddOutputs = ipGeoProcedssor2.AddOutputsToMap;
            bool bAddToResults = ipGeoProcedssor2.AddToResults;
            ipGeoProcedssor2.OverwriteOutput = true;
            ipGeoProcedssor2.AddOutputsToMap = false;
            ipGeoProcedssor2.AddToResults = bAddResults;
            IVariantArray parameters = new VarArrayClass();
            foreach (var parameter in (object[])oProcess.ParameterInfo)
            {
                parameters.Add(parameter);
            }
            ipGeoProcedssor2.Execute(oProcess.ToolName + "_" + oProcess.Alias, parameters, null);
            ipGeoProcedssor2.OverwriteOutput = bOverwrite;
            ipGeoProcedssor2.AddOutputsToMap = bAddOutputs;
            ipGeoProcedssor2.AddToResults = bAddToResults;
        }

        /// <summary>
        /// Does nothing for a null tracker. Otherwise it throws an Exception carrying the canceled
        /// message when Continue returns false. It updates the progressor text only for a non-empty
        /// message and an existing progressor.
        /// </summary>
        internal static void CheckContinue(ITrackCancel ipTrackCancel, string sMessage = "")
        {
            if (ipTrackCancel != null)
            {
                if (!ipTrackCancel.Continue())
                    throw new Exception(AeronauticalEngine.ChangeoverPointEngineCanceled);
                if (!string.IsNullOrEmpty(sMessage) && ipTrackCancel.Progressor != null)
                {
                    ipTrackCancel.Progressor.Message = sMessage;
                }
            }
        }

        /// <summary>
        /// Reads the spatial reference from the shape field's geometry definition. A null feature
        /// class gives null.
        /// </summary>
        internal static ISpatialReference GetSpatialReference(IFeatureClass ipFeatureClass)
        {
            if (ipFeatureClass != null)
            {
                //Assume the IFeatureClass has only one geometry field.
                IField shapeFld = ipFeatureClass.Fields.get_Field(ipFeatureClass.FindField(ipFeatureClass.ShapeFieldName));
                return shapeFld.GeometryDef.SpatialReference;
            }
            return null;
        }

        /// <summary>
        /// Copies each feature's shape so the source features are not changed, and projects it into
        /// ipSpatialReference when one is given. Two or more shapes are merged with the topology
        /// union, a single shape returns a copy of itself, and an empty cursor returns null.
        /// </summary>
        internal static IGeometry ConstructUnion(IFeatureCursor ipFeatureCursor, ISpatialReference ipSpatialReference = null)
        {
            IGeometry ipUnionGeometry = null;
            IFBTopologyOperator topOperator = new FBTopologyOperatorClass();
            ESRI.Production.Engine.IFBGeometryCollection ipTempGeometryColl = new FBGeometryCollectionClass();
            for (IFeature ipFeatureBase = ipFeatureCursor.NextFeature(); ipFeatureBase != null; ipFeatureBase = ipFeatureCursor.NextFeature())
            {
                ipUnionGeometry = ipFeatureBase.ShapeCopy;
                if (ipSpatialReference != null)
                {
                    ipUnionGeometry.Project(ipSpatialReference);
                }
                ESRI.Production.Engine.IFBGeometry ipGeometry = new FBGeometryClass();
                ipGeometry.Shape = ipUnionGeometry;
                ipTempGeometryColl.Add(ipGeometry);
            }
            if (ipTempGeometryColl.Count > 1)
            {
                var ipTopUnion = topOperator.Union(ipTempGeometryColl, false);
                ipUnionGeometry = ipTopUnion.ShapeCopy;
            }
            else if (ipTempGeometryColl.Count > 0)
            {
                ipUnionGeometry = ipTempGeometryColl.GetFBGeometry(0).ShapeCopy;
            }
            return ipUnionGeometry;
        }

        /// <summary>
        /// Calls construct once per row with the same field-index dictionary and returns the
        /// results in cursor order. The cursor is recycling, so construct must copy values out of
        /// the row rather than keep the IRow, because that object is reused for the next record.
        /// </summary>
        public static List<T> GetDataList<T>(ITable ipTable, Dictionary<string, int> ipFieldIndices, string strWhereClause, Func<IRow, Dictionary<String, Int32>, T> construct)
        {
            List<T> ipDataList = new List<T>();
            ICursor ipCursor = GetCursor(ipTable, strWhereClause);
            IRow ipRow = ipCursor.NextRow();

            while (ipRow != null)
            {
                ipDataList.Add(construct(ipRow, ipFieldIndices));
                ipRow = ipCursor.NextRow();
            }
            return ipDataList;
        }

        /// <summary>
        /// An empty where clause searches with a null filter, which returns every row. Any
        /// exception from the search is caught, and the method then returns null.
        /// </summary>
        private static ICursor GetCursor(ITable ipTable, string strWhereClause, bool blnRecycling = true)
        {
            ICursor ipCursor = null;
            try
            {
                if (string.IsNullOrEmpty(strWhereClause))
                    ipCursor = ipTable.Search(null, blnRecycling);
                else
                {
                    IQueryFilter ipQueryFilter = new QueryFilterClass();
                    ipQueryFilter.WhereClause = strWhereClause;
                    ipCursor = ipTable.Search(ipQueryFilter, blnRecycling);
                }
            }
            catch(Exception ex)
            {
                ipCursor = null;
            }
            return ipCursor;
        }
        #endregion
    }
}
