using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;
using STM = System.Threading.Monitor;

namespace ESRI.Production.Aeronautical.Engine.Cartographic
{
    #region Class LineCutProcessor Definition

    [ClassInterface(ClassInterfaceType.None)]
    internal sealed class LineCutProcessor
    {
        #region Public Methods

        /// <summary>
        /// Walks every selected line once, trims it against points from each layer in order and
        /// stores the trimmed shape through the same update cursor. Returns false only when the
        /// user cancelled, so callers can stop further work.
        /// </summary>
        public bool CutLines(List<PointLayerProperties> oPointLayerCuttingCollection, ISelectionSet ipSelectSet, MapProperties oMapProperties, ITrackCancel ipTrackCancel,
                                    IScreenDisplay ipScreenDisplay, IToolResultStatisticCollection ipToolResults)
        {
            //Boolean for cancelling..
            Boolean blnContinue = true;

            try
            {
                ISelectionSet2 ipSelectSet2 = ipSelectSet as ISelectionSet2;
                if (oPointLayerCuttingCollection != null && ipSelectSet2 != null)
                {
                    //Keeps track of all the lines being cut.
                    Dictionary<int, List<LineBypassProperties>> oLineDictionary = new Dictionary<int, List<LineBypassProperties>>();
                    //Keeps track of all the points that intersect with these lines.
                    Dictionary<int, List<PointProperties>> oPointDictionary = new Dictionary<int, List<PointProperties>>();
                    // A zero buffer is passed together with a false bypass flag, so the search
                    // buffer is the line length instead of these values.
                    BufferProperties oBufferProperties = new BufferProperties(0, 0);

                    #region Multiple Points to One line
                    //Contains pointIDs.
                    HashSet<int> hsPointIds = new HashSet<int>();
                    //Gets an updateable cursor on the selection set.
                    ICursor ipCursor;
                    // The cursor must be an update cursor, because UpdateFeature below writes the
                    // trimmed shape through it.
                    ipSelectSet2.Update(null, false, out ipCursor);
                    IFeatureCursor ipFeatureCursor = ipCursor as IFeatureCursor;
                    IFeature ipLineFeature = ipFeatureCursor.NextFeature();
                    //Statistics....
                    long lngLinesProcessed = 0;
                    long lngLinesCut = 0;
                    // Cancel is checked after each line, so the line in progress is always
                    // finished and stored before the loop stops.
                    while (ipLineFeature != null && blnContinue)
                    {
                        lngLinesProcessed++;
                        Boolean bLineCut = false;
                        foreach (PointLayerProperties ePointLayerProperites in oPointLayerCuttingCollection)
                        {
                            #region Select all points that intersect the line.
                            //Create the buffer for selecting the points that intersect the line.
                            LinePointIntersector.IntersectLineFeatureWithPoints(ipLineFeature, ePointLayerProperites.PointFeatureLayer, ePointLayerProperites.QueryString, oBufferProperties,
                                    ref oLineDictionary, ref oPointDictionary, oMapProperties, false);
                            #endregion

                            #region Add all of the points from the Dictionary to the hashset.
                            // These keys are line OIDs, not point OIDs, so the "points processed"
                            // statistic counts distinct lines that had any point matched.
                            foreach (int lineID in oLineDictionary.Keys)
                                hsPointIds.Add(lineID);
                            #endregion

                            #region Calculate Radius and Cut the line.
                            // Both dictionaries grow across all lines and layers and are never
                            // cleared, so a later layer sees points gathered by earlier layers for
                            // the same line.
                            long lngLinesCut1 = CalculateAndCutRadius(ipLineFeature, oPointDictionary, oMapProperties, ipScreenDisplay);
                            lngLinesCut += lngLinesCut1;
                            // Any cut from any layer marks the line, so it is written back once,
                            // after all layers have been applied.
                            bLineCut = bLineCut || lngLinesCut1 > 0;
                            #endregion
                        }

                        if (bLineCut)
                            ipFeatureCursor.UpdateFeature(ipLineFeature);

                        #region Track Cancel
                        if (ipTrackCancel != null)
                            blnContinue = ipTrackCancel.Continue();
                        #endregion

                        //Get the next feature.
                        ipLineFeature = ipFeatureCursor.NextFeature();

                    }

                    //Add the results.
                    IToolResultStatistic oToolResult = new ToolResultStatisticClass();
                    oToolResult.GroupKeyword = AeronauticalEngine.LineBypassGroupKeyword;
                    oToolResult.LayerName = AeronauticalEngine.LineBypassCutLines;
                    IPropertySet oPropertySet = new PropertySetClass();
                    oPropertySet.SetProperty(AeronauticalEngine.LineBypassLinesProcessed, lngLinesProcessed);
                    oPropertySet.SetProperty(AeronauticalEngine.LineBypassPointsProcessed, hsPointIds.Count);
                    oPropertySet.SetProperty(AeronauticalEngine.LineBypassLinesCut, lngLinesCut);
                    oToolResult.PropertySet = oPropertySet;
                    ipToolResults.Add(oToolResult);
                    // The feature cursor and the cursor are one COM object, so both releases act
                    // on the same object and run only after the loop has finished with it.
                    Marshal.FinalReleaseComObject(ipFeatureCursor);
                    Marshal.FinalReleaseComObject(ipCursor);
                    #endregion

                }
            }
            catch (Exception exc)
            {
                // Errors are logged and swallowed; the method then returns the current cancel
                // state, not a failure flag.
                Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, exc);
            }

            return blnContinue;
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// This is the big one!!   This is the one that actually cuts the lines.
        /// </summary>
        /// <param name="ipLineFeature">Line that will be cut</param>
        /// <param name="oLineDictionary">Dictionary of points that the lines are going to be cut by (they should already be projected.</param>
        /// <param name="oMapProperties"></param>
        /// <param name="ipScreenDisplay"></param>
        /// <returns>Returns the number of lines that were cut.</returns>
        private long CalculateAndCutRadius(IFeature ipLineFeature, Dictionary<int, List<PointProperties>> oLineDictionary, MapProperties oMapProperties,
                                            IScreenDisplay ipScreenDisplay)
        {
            // Counts ends cut, so one line can add 0, 1 or 2.
            long lngLinesCut = 0;

            try
            {
                // Only points recorded under this line's OID are used. An empty or missing entry
                // cuts nothing and returns 0.
                if (ipLineFeature != null && oLineDictionary != null && oLineDictionary.Count > 0 && oMapProperties != null)
                {
                    #region Find the FromPoint and ToPoint.
                    //Get the list of points that are selected.
                    List<PointProperties> lstPoints = null;
                    //Try to get the list of point properties from the dictionary
                    if (oLineDictionary.TryGetValue(ipLineFeature.OID, out lstPoints) && lstPoints != null && lstPoints.Count > 0)
                    {
                        //Contains the point that we will query along the line to obtain the distance of the point along the line.
                        IPoint ipQueryPoint = new PointClass();
                        double dblSign = 0;  //Distance from the point to the line.
                        bool blnRightSide = false; //Will tell us if the distance from the point to the line is on the left or right side.

                        //A list of distances the cut point to the line will be.
                        List<double> lstDistance = new List<double>();

                        //A list of Cutlines and their distance to the beginning of the line. *
                        List<CutLinePoint> lstCutPointStart = new List<CutLinePoint>();
                        //A list of Cutlines and their distance to the end of the line. *
                        List<CutLinePoint> lstCutPointEnd = new List<CutLinePoint>();
                        foreach (PointProperties ePointProperties in lstPoints)
                        {
                            //Get information about the point feature so that we can calculate its buffer radius.
                            IFeature ipPointFeature = ePointProperties.PointFeature;
                            // The hard cast throws if the point layer is not a geo feature layer;
                            // the outer catch then abandons the whole line.
                            IGeoFeatureLayer ipPointGeoFeatureLayer = (IGeoFeatureLayer)ePointProperties.PointFeatureLayer;
                            IFeatureRenderer ipFeatureRenderer = ipPointGeoFeatureLayer.Renderer;
                            //Get the line geometry.
                            IPolyline ipLinePolyline = ipLineFeature.ShapeCopy as IPolyline;
                            ICurve ipLineCurve = ipLinePolyline;
                            double dblLength = ipLinePolyline.Length;
                            //Convert the point to an IPoint
                            IPoint ipPointGeom = ipPointFeature.ShapeCopy as IPoint;

                            double dblDistanceAlong = -1;
                            ISymbol ipSymbol = null;
                            try
                            {
                                ipSymbol = ipFeatureRenderer.get_SymbolByFeature(ipPointFeature);
                            }
                            catch (Exception)
                            { }
                            // A renderer that has no symbol for this feature, or throws, leaves
                            // the point out of the cut.
                            if (ipSymbol == null)
                                continue;

                            // The direct cast throws for a symbol that is not a marker rather than
                            // yielding null, so the null check below never skips anything.
                            IMarkerSymbol ipMarkerSymbol = (IMarkerSymbol)ipSymbol;
                            if (ipMarkerSymbol != null)
                            {
                                //Width of the symbol..
                                double dbl3508Width = GetSymbolSize(oMapProperties.MapSpatialReference, ipScreenDisplay, ipPointFeature, ipSymbol);
                                // Half the width puts the cut circle at the symbol's edge, e.g. a
                                // 0.02 wide symbol gives a 0.01 radius.
                                double dblCutRadius = dbl3508Width / 2.0;
                                //Small tolerance..
                                double dblTolerance = SystemUtilities.Units_ConvertUnits(7500, esriUnits.esriMeters, esriUnits.esriDecimalDegrees);
                                //Using 3508 Symbol instead and buffering the 10 Ft for 3 nm..
                                dblCutRadius = dblCutRadius * 1.0;
                                //the dblDistance along will tell us the distance from the beginning of the line that we have the point.
                                ipLineCurve.QueryPointAndDistance(esriSegmentExtension.esriExtendAtTo, ipPointGeom, false, ipQueryPoint, ref dblDistanceAlong, ref dblSign, ref blnRightSide);
                                lstDistance.Add(dblDistanceAlong);

                                //if the distance along the line is equal to zero or less than equal to the length of the /small tolerance
                                //Also as long as the actual point is within the length of the line.
                                if ((Math.Abs(dblDistanceAlong) <= dblTolerance || Math.Abs(dblDistanceAlong - dblLength) <= dblTolerance) && Math.Abs(dblSign) <= dblTolerance)
                                {
                                    // A point nearer the start goes to the start list; a tie goes
                                    // to the end list.
                                    if (Math.Abs(dblDistanceAlong) < Math.Abs(dblDistanceAlong - dblLength))
                                        lstCutPointStart.Add(new CutLinePoint(ipPointFeature, dblCutRadius));
                                    else
                                        lstCutPointEnd.Add(new CutLinePoint(ipPointFeature, dblCutRadius));
                                }
                            }
                        }
                        #endregion
                        #region Cut the line at the start and/or end points.
                        //For NOW we are just going to stick with one point per end for the line.
                        if (lstCutPointStart.Count > 0)
                        {
                            //This is how you get a max by specifying object property instead of looping through.
                            double dblStartCutRadius = lstCutPointStart.Max(o=>o.CutRadius);
                            // Only one point per end is used: the one with the largest radius. On
                            // equal radii the first in list order wins.
                            CutLinePoint oStartPointItem = lstCutPointStart.FirstOrDefault(o => o.CutRadius == dblStartCutRadius);
                            // Both ends may trim the same feature; the end cut reads the shape the
                            // start cut has just set.
                            bool bResult = CutLineAtPoint(ipLineFeature, oStartPointItem.PointFeature, oStartPointItem.CutRadius, oMapProperties.MapSpatialReference);
                            lngLinesCut += bResult ? 1 : 0;
                        }
                        if (lstCutPointEnd.Count > 0)
                        {
                            //This is how you get a max by specifying object property instead of looping through.
                            double dblEndCutRadius = lstCutPointEnd.Max(o => o.CutRadius);
                            CutLinePoint oEndPointItem = lstCutPointEnd.FirstOrDefault(o => o.CutRadius == dblEndCutRadius);
                            bool bResult = CutLineAtPoint(ipLineFeature, oEndPointItem.PointFeature, oEndPointItem.CutRadius, oMapProperties.MapSpatialReference);
                            lngLinesCut += bResult ? 1 : 0;
                        }
                        #endregion
                        
                    }
                }
            }
            catch (Exception exc)
            {
                Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, exc);
            }

            return lngLinesCut;
        }


        /// <summary>
        /// Returns the symbol's drawn width in map units. It is 0 when drawing or projecting fails,
        /// and a zero width then gives a zero cut radius.
        /// </summary>
        private double GetSymbolSize(ISpatialReference ipSpatialReference, IScreenDisplay ipScreenDisplay,
                                        IFeature ipPointFeature, ISymbol ipPointSymbol)
        {
            try
            {
                double dblRotation = 0;
                IPolygon outPolygon = new PolygonClass();
                outPolygon.SpatialReference = ipScreenDisplay.DisplayTransformation.SpatialReference;
                IGeometry pointShape = ipPointFeature.ShapeCopy;

                dblRotation = ipScreenDisplay.DisplayTransformation.Rotation;
                // Rotation is cleared so the boundary envelope is measured on an unrotated symbol.
                // It is restored afterwards, but only if no exception occurs first.
                ipScreenDisplay.DisplayTransformation.Rotation = 0;
                ipScreenDisplay.StartDrawing(0, (Int16)esriScreenCache.esriNoScreenCache);
                // QueryBoundary needs an open device context, hence the StartDrawing/FinishDrawing
                // bracket around it.
                ipPointSymbol.QueryBoundary(ipScreenDisplay.hDC, ipScreenDisplay.DisplayTransformation, pointShape, outPolygon);
                ipScreenDisplay.FinishDrawing();
                ipScreenDisplay.DisplayTransformation.Rotation = dblRotation;

                // Projected into the map reference so the width matches the units CutLineAtPoint
                // uses for the circle.
                outPolygon.Project(ipSpatialReference);
                return outPolygon.Envelope.Width;
            }
            catch (Exception exc)
            {
                Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, exc);
            }

            return 0;
        }
        /// <summary>
        /// Cuts the line at the given cut radius from the given point.
        /// </summary>
        /// <param name="ipLineFeature">Line that is being cut.  Its geometry is replaced by the part of the line that lies farther from the point.</param>
        /// <param name="ipPointFeature">Point that we are cutting from.</param>
        /// <param name="dCutRadius">Radius at which we are cutting the line from.</param>
        /// <param name="ipMapSpatialReference"></param>
        /// <returns></returns>
        private bool CutLineAtPoint(IFeature ipLineFeature, IFeature ipPointFeature, double dCutRadius, ISpatialReference ipMapSpatialReference)
        {
            // The guard only returns when every condition holds at once, so a single null argument
            // still reaches the body.
            if (ipLineFeature == null && ipPointFeature == null && 0 > dCutRadius && ipMapSpatialReference == null)
                return false;

            try
            {
                //Cast the line feature into a polyline.
                IPolyline ipPolyline = (IPolyline)ipLineFeature.ShapeCopy;
                // Line and point are both projected into the map reference so the radius from
                // GetSymbolSize is in their units.
                ipPolyline.Project(ipMapSpatialReference);
                //Get the Point and set the SR.
                IPoint ipPoint = (IPoint)ipPointFeature.ShapeCopy;
                ipPoint.Project(ipMapSpatialReference);
                //Creat the circle.
                ISegmentCollection ipSegmentCollection = new PolylineClass();
                (ipSegmentCollection as IPolyline).SpatialReference = ipPoint.SpatialReference;
                // The circle is a closed polyline, not a polygon, so Cut splits the line where it
                // crosses the circle's edge.
                ipSegmentCollection.SetCircle(ipPoint, dCutRadius);
                IPolyline ipCirclePolyline = (IPolyline)ipSegmentCollection;

                ITopologicalOperator ipTopoOperator = (ITopologicalOperator)ipPolyline;
                //Simplify the line feature if it is marked as not simple.
                if (!ipTopoOperator.IsSimple)
                    ipTopoOperator.Simplify();

                //Cut the Polyline
                IGeometry ipPartOne = new GeometryBagClass();
                IGeometry ipPartTwo = new GeometryBagClass();
                // Cut needs a simple polyline, which is why Simplify runs first.
                ipTopoOperator.Cut(ipCirclePolyline, out ipPartOne, out ipPartTwo);
                IPolyline ipPartOnePolyline = (IPolyline)ipPartOne;
                IPolyline ipPartTwoPolyline = (IPolyline)ipPartTwo;

                // If the circle does not cross the line, one side is empty and the feature stays
                // unchanged.
                if (ipPartOnePolyline.Length > 0 && ipPartTwoPolyline.Length > 0)
                {
                    //Calculate whether or not new line was created on the outer start of the line or the outer end of the line.
                    // the inner parts of the line are going to be closer to the midpoint of the line than the outerparts of the line.
                    IProximityOperator ipPOpartOne = (IProximityOperator)ipPartOnePolyline;
                    IProximityOperator ipPOpartTwo = (IProximityOperator)ipPartTwoPolyline;
                    double dblPointOneDist = ipPOpartOne.ReturnDistance(ipPoint);
                    double dblPointTwoDist = ipPOpartTwo.ReturnDistance(ipPoint);
                    // we want to negate the inner line ( that will be closer to the cutting point) and keep the outerline ( that will be farther away from the cutting point)
                    if (dblPointOneDist > dblPointTwoDist)
                        SetGeometry(ipLineFeature, ipPartOnePolyline);
                    else
                        SetGeometry(ipLineFeature, ipPartTwoPolyline);

                    // Sets CARTOMODIFIED_CODE only when that field exists; a class without it is
                    // cut silently.
                    SetCartoModified(ipLineFeature);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception exc)
            {
                // After an error this still returns true, so the caller counts the line as cut.
                Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, exc);
            }

            return true;
        }

        private void SetCartoModified(IFeature ipFeature)
        {
            if (ipFeature != null)
            {
                int iIdx = ipFeature.Fields.FindField("CARTOMODIFIED_CODE");
                if (iIdx > -1)
                    ipFeature.set_Value(iIdx, 1);
            }
        }

        private void SetGeometry(IFeature ipLineFeature, IPolyline ipPolyLine)
        {
            // A Z-aware class needs a Z-aware shape; constant Z 0 supplies the missing values the
            // projected cut shape lacks.
            Boolean zAware = Production.Engine.GeodatabaseUtilities.FeatureClass_IsZAware(ipLineFeature.Class as IFeatureClass);
            if (zAware)
            {
                (ipPolyLine as IZAware).ZAware = true;
                (ipPolyLine as IZ).SetConstantZ(0);
            }
            ipLineFeature.Shape = ipPolyLine;
        }

        #endregion
    }

    #endregion
}
