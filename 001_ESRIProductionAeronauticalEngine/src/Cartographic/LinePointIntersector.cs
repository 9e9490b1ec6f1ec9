using System;
using System.Collections.Generic;
using System.Linq;

using System.Runtime.InteropServices;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Carto;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.ArcGIS.Display;


namespace ESRI.Production.Aeronautical.Engine.Cartographic
{
    [ClassInterface(ClassInterfaceType.None)]
    internal sealed class LinePointIntersector
    {
        #region Internal Methods

        /// <summary>
        /// The third and fourth parameter names are swapped against what they hold: the point
        /// dictionary is keyed by point OID and the line dictionary by line OID. Callers pass them
        /// by position.
        /// </summary>
        internal static void IntersectLineFeatureWithPoints(IFeature ipLineFeature, IFeatureLayer ipPointFeatureLayer, string strPointLayerQuery, BufferProperties oBufferProperties, 
                                            ref Dictionary<int, List<LineBypassProperties>> oPointDictionary, ref Dictionary<int, List<PointProperties>> oLineDictionary, 
                                            MapProperties oMapProperties, bool blnIsLineBypass)
        {
            // The guard returns only if every part is null at once; the && chain would also
            // dereference a null layer.
            if (ipLineFeature == null && ipPointFeatureLayer == null && ipPointFeatureLayer.FeatureClass == null && oBufferProperties == null && oMapProperties == null)
                return;

            try
            {
                IPolyline ipLinePolyline = (IPolyline)ipLineFeature.ShapeCopy;
                IFeatureClass ipPointFeatureClass = ipPointFeatureLayer.FeatureClass;

                ISpatialFilter ipSpatialFilter = new SpatialFilterClass();
                // Outside bypass mode, the buffer is the line's own length, so points up to one
                // line-length away are searched.
                double dblBufferDistance = ipLinePolyline.Length;
                if (blnIsLineBypass)
                    dblBufferDistance = oBufferProperties.BufferDistance < oBufferProperties.BufferDistanceMin ? oBufferProperties.BufferDistanceMin : oBufferProperties.BufferDistance;
                ITopologicalOperator ipTopologicalOperator = (ITopologicalOperator)ipLinePolyline;
                IGeometry bufferPolygon = ipTopologicalOperator.Buffer(dblBufferDistance);
                if (bufferPolygon != null && !bufferPolygon.IsEmpty)
                {
                    bufferPolygon.SpatialReference = ipLineFeature.Shape.SpatialReference;
                    bufferPolygon.Project(ipLineFeature.Shape.SpatialReference);
                }
                ipSpatialFilter.Geometry = bufferPolygon;
                // Contains keeps only points lying inside the buffer polygon.
                ipSpatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelContains;
                ipSpatialFilter.GeometryField = ipPointFeatureClass.ShapeFieldName;
                ipSpatialFilter.WhereClause = strPointLayerQuery;

                IFeatureCursor ipPointCursor = ipPointFeatureClass.Search(ipSpatialFilter, false);
                if (ipPointCursor != null)
                {
                    IntersectLineFeatureWithPointCursor(ipLineFeature, ipLinePolyline, ipPointCursor, ipPointFeatureLayer, ref oPointDictionary, ref oLineDictionary,
                                               oMapProperties, blnIsLineBypass);
                    Marshal.FinalReleaseComObject(ipPointCursor);
                }
            }
            catch (Exception exc)
            {
                Production.Engine.ExceptionHandler.HandleException(typeof(LinePointIntersector).Namespace, exc);
            }
        }
        #endregion

        #region Private Methods

        private static void IntersectLineFeatureWithPointCursor(IFeature ipLineFeature, IPolyline ipLineShape, IFeatureCursor ipPointCursor, IFeatureLayer ipPointFeatureLayer,
                                            ref Dictionary<int, List<LineBypassProperties>> oPointDictionary, ref Dictionary<int, List<PointProperties>> oLineDictionary, 
                                            MapProperties oMapProperties, bool blnIsLineByPass)
        {
            if (ipLineFeature == null && ipLineShape == null && ipPointCursor == null && ipPointFeatureLayer == null && ipPointFeatureLayer.FeatureClass == null && oMapProperties == null)
                return;

            try
            {
                #region Get the Master ID route attributes
                //Get AIS Route
                IFeature ipAISMaster = CartographicUtilities.GetAISMasterFeature(ipLineFeature);
                if (ipAISMaster == null)
                    return;

                //Get the master field IDs
                String strMasterId = AeroReferenceUtilities.AeroPDVersionInfo.Type == AeroPDType.ProductionDB ? "client_key" : "MASTER_ID";
                String strWpt1KeyFieldName = AeroReferenceUtilities.AeroPDVersionInfo.Type == AeroPDType.ProductionDB ? "wpt1_key" : "STARTPOINT_ID";
                String strWpt2KeyFieldName = AeroReferenceUtilities.AeroPDVersionInfo.Type == AeroPDType.ProductionDB ? "wpt2_key" : "ENDPOINT_ID";

                int pointMasterIDFieldIdx = ipAISMaster.Fields.FindField(strWpt1KeyFieldName);
                int pointWpt2Key = ipAISMaster.Fields.FindField(strWpt2KeyFieldName);
                int routeMasterIDFieldIdx = ipPointCursor.Fields.FindField(strMasterId);

                string wpt1Key = "";
                string wpt2Key = "";
                if (pointMasterIDFieldIdx != -1)
                    wpt1Key = (String)ipAISMaster.get_Value(pointMasterIDFieldIdx);
                if (pointWpt2Key != -1)
                    wpt2Key = (String)ipAISMaster.get_Value(pointWpt2Key);
                #endregion
                for (IFeature ipPointFeature = ipPointCursor.NextFeature(); ipPointFeature != null; ipPointFeature = ipPointCursor.NextFeature())
                {
                    // Points that are the route's own waypoints are skipped only in bypass mode;
                    // otherwise every found point is recorded.
                    if (!(CheckIfPointOnRoute(routeMasterIDFieldIdx, wpt1Key, wpt2Key, ipAISMaster, ipPointFeature)  && blnIsLineByPass))
                        AddLineToDictionary(ipLineFeature, ipPointFeatureLayer, ref oPointDictionary, ref oLineDictionary, oMapProperties, ipPointFeature);
                }

                return;
            }
            catch (Exception exc)
            {
                Production.Engine.ExceptionHandler.HandleException(typeof(LinePointIntersector).Namespace, exc);
            }
        }

        private static void AddLineToDictionary(IFeature ipLineFeature, IFeatureLayer ipPointFeatureLayer, ref Dictionary<int, List<LineBypassProperties>> oPointDictionary,
                                                ref Dictionary<int, List<PointProperties>> oLineDictionary, MapProperties oMapProperties, IFeature ipPointFeature)
        {
            #region Add Lines to Dictionary segmented by Point
            //Get Start Point.
            IPoint ipFromPoint = new PointClass();
            IPolyline ipLinePolyline = ipLineFeature.ShapeCopy as IPolyline;
            ipLinePolyline.QueryFromPoint(ipFromPoint);

            //Get End Point.
            IPoint ipToPoint = new PointClass();
            ipLinePolyline.QueryToPoint(ipToPoint);

            //Which point comes first?  
            IPoint ipStartPoint = ipFromPoint.X <= ipToPoint.X && ipFromPoint.Y <= ipToPoint.Y ? ipFromPoint : ipToPoint;
            IPoint ipEndPoint = ipStartPoint == ipFromPoint ? ipToPoint : ipFromPoint;
            //Finds the slope from the start of the line through the end of the line.
            double dblclSlope = (ipStartPoint.Y - ipEndPoint.Y) / (ipStartPoint.X - ipEndPoint.X);
            //Rounds the slope to three decimals.
            dblclSlope = LTKUtilities.ToDouble(dblclSlope.ToString("N3"));
            //Find the slope of the line from the start of the line to the center point.
            IPoint ipPointCenter = (IPoint)ipPointFeature.ShapeCopy;
            ipPointCenter.Project(ipStartPoint.SpatialReference);
            double dblClPointSlope = (ipStartPoint.Y - ipPointCenter.Y) / (ipStartPoint.X - ipPointCenter.X);
            //again the .ToDouble
            dblClPointSlope = LTKUtilities.ToDouble(dblClPointSlope.ToString("N3"));

            // The side is decided by comparing rounded slopes, without regard to line direction.
            Boolean blnRightSide = dblClPointSlope < dblclSlope;

            LineBypassProperties oLineBypassModel = new LineBypassProperties();
            oLineBypassModel.LineFeature = ipLineFeature;
            oLineBypassModel.PointFeature = ipPointFeature;
            oLineBypassModel.RightSide = blnRightSide;
            oLineBypassModel.MapProperties = oMapProperties;
            //Becuase we are dealing with a line feature class that has been projected to the representations spatial reference system we need to project the Line back to the Master data's sr, as the
            // The final distance will be used to create the point on curve so it must be in the Master Data's SR.

            IPolyline ipMasterLineFeature = (IPolyline)ipLineFeature.ShapeCopy;
            // The distance is measured in the map reference so later geometry built from it uses
            // the same units.
            ipMasterLineFeature.Project(oMapProperties.MapSpatialReference);
            IProximityOperator ipProxOper = (IProximityOperator)ipMasterLineFeature;
            IGeometry ipMasterPointFeature = ipPointFeature.ShapeCopy;
            ipMasterPointFeature.Project(oMapProperties.MapSpatialReference);
            double dblDistance = ipProxOper.ReturnDistance(ipMasterPointFeature);
            oLineBypassModel.Distance = dblDistance;

            //Create a line dictionary of Points and the lines they cut.  lines are multi-part and segmented by points as well.
            if (!oPointDictionary.ContainsKey(ipPointFeature.OID))
                oPointDictionary.Add(ipPointFeature.OID, new List<LineBypassProperties>());
            oPointDictionary[ipPointFeature.OID].Add(oLineBypassModel);

            #region addingPointsToLineDictionary
            PointProperties oPointProperties = new PointProperties();
            oPointProperties.RightSide = blnRightSide;
            oPointProperties.PointFeature = ipPointFeature;
            oPointProperties.LineFeature = ipLineFeature;
            oPointProperties.PointFeatureLayer = ipPointFeatureLayer;
            //Create a point dictionary of lines that cut the points.
            if (!oLineDictionary.ContainsKey(ipLineFeature.OID))
                oLineDictionary.Add(ipLineFeature.OID, new List<PointProperties>());
            // Repeated calls for the same line and point append duplicates; nothing removes or
            // checks them.
            oLineDictionary[ipLineFeature.OID].Add(oPointProperties);
            #endregion
            #endregion
        }
        /// <summary>
        /// Used to search through the feature's matching ID against the route's ID
        /// </summary>
        /// <param name="pointMasterIDFieldIdx"></param>
        /// <param name="wpt1Key"></param>
        /// <param name="wpt2Key"></param>
        /// <param name="ipAISMaster"></param>
        /// <param name="ipPointFeature"></param>
        /// <returns></returns>
        private static bool CheckIfPointOnRoute(int pointMasterIDFieldIdx, string wpt1Key, string wpt2Key, IFeature ipAISMaster, IFeature ipPointFeature)
        {
            // Without both route keys or the point's ID field, no point counts as on the route.
            if (String.IsNullOrEmpty(wpt1Key) || String.IsNullOrEmpty(wpt2Key) || pointMasterIDFieldIdx < 0)
            return false;

            if (ipPointFeature.get_Value(pointMasterIDFieldIdx) != null && !(ipPointFeature.get_Value(pointMasterIDFieldIdx) is DBNull))
            {
                String pointMasterID = ipPointFeature.get_Value(pointMasterIDFieldIdx) as String;
                // Compared without regard to case against either route endpoint key.
                if (pointMasterID.ToUpper() == wpt1Key.ToUpper() || pointMasterID.ToUpper() == wpt2Key.ToUpper())
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Calculates the buffer distance to be used when expanding the line for its point intersection.
        /// </summary>
        /// <param name="oPointLayers">Collection of Point Layers.</param>
        /// <param name="ipDisplay">Used to find the distance from the highest left point to its center.</param>
        /// <param name="dBufferDistance">Distance of the last point layer.</param>
        /// <param name="dBufferDistanceMin">Smallest Distance.</param>
        internal static void CalculateBufferDistanceFromCollection(List<PointLayerProperties> oPointLayers, IDisplay ipDisplay, out double dBufferDistance, out double dBufferDistanceMin)
        {
            // The minimum treats 0 as unset, so layers that yield 0 never replace a set minimum.
            // dBufferDistance ends up as the last layer's value, not the largest.
            dBufferDistance = dBufferDistanceMin = 0;
            //Go through all the point layers that will be used to cut the line with and find the distances from
            // the highest left point of the symbol to the center of the symbol.  We are going to use these values to expand the line
            // slightly so we can get all the points that will be able to cut it. (as we will be getting a window not a circle).
            foreach (PointLayerProperties ePointLayer in oPointLayers)
            {
                IFeatureLayer ipFeatureLayer = ePointLayer.PointFeatureLayer;
                dBufferDistance = CalculateBufferDistance(ipFeatureLayer, ipDisplay);
                dBufferDistanceMin = dBufferDistance < dBufferDistanceMin || dBufferDistanceMin == 0 ? dBufferDistance : dBufferDistanceMin;
            }
        }
        /// <summary>
        /// Finds the distance from the highest left corner of the buffer graphic and the center of the point.
        /// </summary>
        /// <param name="ipFeatureLayer">The Point Feature Layer</param>
        /// <param name="ipDisplay">The display</param>
        /// <returns>Distance from the highest left point of symbol to its center.</returns>
        private static double CalculateBufferDistance(IFeatureLayer ipFeatureLayer, IDisplay ipDisplay)
        {
            double dBufferDistance = 0;
            try
            {
                if (ipFeatureLayer != null && ipDisplay != null && ipFeatureLayer.FeatureClass.ShapeType == esriGeometryType.esriGeometryPoint)
                {
                    //if none found, use this...
                    ISimpleMarkerSymbol ipMarkerSymbol = new SimpleMarkerSymbolClass();
                    ipMarkerSymbol.Color.RGB = 0;
                    ipMarkerSymbol.Style = esriSimpleMarkerStyle.esriSMSSquare;
                    ipMarkerSymbol.Size = 10;

                    ILegendInfo ipLegendInfo;

                    IGeoFeatureLayer ipGeoFeatureLayer = (IGeoFeatureLayer)ipFeatureLayer;
                    if (ipGeoFeatureLayer != null)
                    {
                        ipLegendInfo = (ILegendInfo)ipGeoFeatureLayer.Renderer;
                        if (ipLegendInfo != null)
                        {
                            ISymbol pointSymbol;
                            // The DC is created here and freed only on the normal path; an
                            // exception in QueryBoundary skips DeleteDC.
                            int iHDC = NTKernel.CreateCompatibleDC(0);
                            // Only the first legend class symbol is measured; other classes in the
                            // renderer are ignored.
                            if (ipLegendInfo.LegendGroupCount > 0 && ipLegendInfo.get_LegendGroup(0).ClassCount > 0)
                                pointSymbol = ipLegendInfo.get_LegendGroup(0).get_Class(0).Symbol;
                            else
                                pointSymbol = (ISymbol)ipMarkerSymbol;

                            //obtain boundary of marker symbol to use
                            IPolygon ipBoundary = new PolygonClass(); ;
                            IPoint pointShape = new PointClass();
                            pointShape.X = 0;
                            pointShape.Y = 0;
                            pointSymbol.QueryBoundary(iHDC, ipDisplay.DisplayTransformation, pointShape, ipBoundary);
                            int lResult = NTKernel.DeleteDC(iHDC);
                            IEnvelope ipEnvelope = ipBoundary.Envelope;
                            // Half the diagonal of the symbol envelope, which reaches the symbol's
                            // corners; e.g. 6 by 8 gives 5.
                            dBufferDistance = Math.Sqrt((ipEnvelope.Width / 2) * (ipEnvelope.Width / 2) + (ipEnvelope.Height / 2) * (ipEnvelope.Height / 2));
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Production.Engine.ExceptionHandler.HandleException(typeof(LinePointIntersector).Namespace, exc);
            }

            return dBufferDistance;
        }
        #endregion
    }
}
