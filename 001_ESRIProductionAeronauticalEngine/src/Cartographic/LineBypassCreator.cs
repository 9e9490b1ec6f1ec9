/*
 * Reshapes selected line features so that each one detours around nearby point features along a
 * circular arc, and can also put lines back to a straight or dateline-adjusted form. CreateBypass
 * must be called only after SelectionSet, PointLayerCollection, Display, BufferDistance,
 * MapProperties and the radius, offset and unit properties are set. It has LinePointIntersector
 * fill the two member dictionaries with line and point pairs, then CreatingBypass walks each entry
 * in distance order. ClearAndCreateBypass sizes a radius and calls ConstructBypass, which builds a
 * circle around the point in the map spatial reference, cuts line and circle against each other,
 * and passes the pieces to CreateBypassGeometry to splice and store. Counts of lines, points and
 * bypasses are added to the caller's tool result collection.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;

namespace ESRI.Production.Aeronautical.Engine.Cartographic
{
    /// <summary>
    /// No class interface is generated for COM clients, so the class is reachable only through its
    /// .NET members.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    internal sealed class LineBypassCreator
    {
        #region Member Variables
        /// <summary>
        /// Filled by LinePointIntersector during CreateBypass and read by CreatingBypass; each
        /// value is a list of line and point pairings that CreatingBypass treats as one group.
        /// </summary>
        private Dictionary<int, List<LineBypassProperties>> m_oPointDictionary;
        /// <summary>
        /// Passed by reference to the intersector together with the point dictionary so both are
        /// filled in the same pass.
        /// </summary>
        private Dictionary<int, List<PointProperties>> m_oLineDictionary;
        /// <summary>
        /// Converts BypassRadius and BypassOffset from UnitsType into the map units before they are
        /// multiplied by the map scale.
        /// </summary>
        private IUnitConverter m_ipUnitConverter;
        #endregion

        #region Constructor

        /// <summary>
        /// Default Constructor
        /// </summary>
        public LineBypassCreator()
        {
            // Starts empty so CreateBypass can iterate it even when no point layers were added.
            PointLayerCollection = new List<PointLayerProperties>();
            // Created only here, so pairs gathered by one CreateBypass call stay in the instance
            // for later calls on the same object.
            m_oPointDictionary = new Dictionary<int, List<LineBypassProperties>>();
            m_oLineDictionary = new Dictionary<int, List<PointProperties>>();
            m_ipUnitConverter = new UnitConverter();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the line feature class.
        /// </summary>
        /// <value>
        /// The line feature class.
        /// </value>
        public IFeatureClass LineFeatureClass { get; set; }

        /// <summary>
        /// Gets or sets the point layer collection.
        /// </summary>
        /// <value>
        /// The point layer collection.
        /// </value>
        public List<PointLayerProperties> PointLayerCollection { get; set; }

        /// <summary>
        /// Gets or sets the selection set.
        /// </summary>
        /// <value>
        /// The selection set.
        /// </value>
        public ISelectionSet SelectionSet { get; set; }

        /// <summary>
        /// Gets or sets the display.
        /// </summary>
        /// <value>
        /// The display.
        /// </value>
        public IDisplay Display { get; set; }

        /// <summary>
        /// Gets or sets the radius of bypasses.
        /// </summary>
        /// <value>
        /// The radius of bypasses.
        /// </value>
        public double BypassRadius { get; set; }

        /// <summary>
        /// Gets or sets the bypass distance offset for multiple bypasses.
        /// </summary>
        /// <value>
        /// The bypass distance offset.
        /// </value>
        public double BypassOffset { get; set; }

        /// <summary>
        /// Gets or sets the buffer distance.
        /// </summary>
        /// <value>
        /// The buffer distance.
        /// </value>
        public double BufferDistance { get; set; }

        /// <summary>
        /// Gets or sets the type of the units.
        /// </summary>
        /// <value>
        /// The type of the units.
        /// </value>
        public esriUnits UnitsType { get; set; }

        /// <summary>
        /// Gets or sets the map properties.
        /// </summary>
        /// <value>
        /// The map properties.
        /// </value>
        public MapProperties MapProperties { get; set; }
        #endregion

        #region Public Method

        /// <summary>
        /// Creates the bypass.
        /// </summary>
        public bool CreateBypass(ITrackCancel ipTrackCancel, bool blnFlipped, bool blnResetToMaster, IToolResultStatisticCollection ipToolResults)
        {
            // Starts true so that, with no cancel tracker, the loop is bounded only by the cursor.
            bool blnIsSuccess = true;

            try
            {
                double xScaleAdjust = 0.0;
                double dMinBufferDistance;

                // Derives the minimum buffer distance from the point layers and the display; it
                // becomes the lower bound in the buffer settings used for every intersection
                // below.
                LinePointIntersector.CalculateBufferDistanceFromCollection(PointLayerCollection, Display, out xScaleAdjust, out dMinBufferDistance);

                ICursor ipCursor;

                // A null filter with non-recycling set to false returns every selected line
                // through one recycled cursor, so each feature is used before NextFeature is
                // called again.
                SelectionSet.Search(null, false, out ipCursor);

                IFeatureCursor ipFeatureCursor = ipCursor as IFeatureCursor;

                IFeature ipLineFeature = ipFeatureCursor.NextFeature();

                BufferProperties oBufferProperties = new BufferProperties();
                oBufferProperties.BufferDistanceMin = dMinBufferDistance;
                oBufferProperties.BufferDistance = BufferDistance;

                // Stops either at the end of the selection or as soon as the user cancels; a
                // cancel also skips bypass creation below.
                while (ipLineFeature != null && blnIsSuccess)
                {
                    foreach (PointLayerProperties ipPointLayerProperties in PointLayerCollection)
                    {
                        // Each selected line is tested against every point layer with that layer's
                        // own query string, adding matches to both member dictionaries.
                        LinePointIntersector.IntersectLineFeatureWithPoints(ipLineFeature, ipPointLayerProperties.PointFeatureLayer, ipPointLayerProperties.QueryString, oBufferProperties, ref m_oPointDictionary, ref m_oLineDictionary, MapProperties, true);
                    }

                    ipLineFeature = ipFeatureCursor.NextFeature();

                    if (ipTrackCancel != null)
                    {
                        blnIsSuccess = ipTrackCancel.Continue();
                    }
                }

                // Geometry is only changed after the whole selection has been scanned, so sorting
                // in CreatingBypass sees all pairs at once.
                if (blnIsSuccess)
                {
                    blnIsSuccess = CreatingBypass(ipTrackCancel, blnFlipped, blnResetToMaster, ipToolResults);
                }

                ipFeatureCursor = null;
                // Releases the COM cursor at once rather than waiting for garbage collection,
                // which frees the underlying selection resources.
                System.Runtime.InteropServices.Marshal.FinalReleaseComObject(ipCursor);
            }
            catch (Exception ex)
            {
                // Errors are reported and swallowed; the method then returns whatever success
                // value it had reached.
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return blnIsSuccess;
        }

        /// <summary>
        /// Constructs the bypass.
        /// </summary>
        /// <param name="ipLineFeature">The ip line feature.</param>
        /// <param name="ipPointFeature">The ip point feature.</param>
        /// <param name="dRadius">The d radius.</param>
        /// <param name="ipMapSpatialReference">The ip map spatial reference.</param>
        /// <param name="blnFlipped">if set to <c>true</c> then left side is displayed as right side and vice versa.</param>
        public bool ConstructBypass(IFeature ipLineFeature, IFeature ipPointFeature, double dRadius, bool blnRightside, ISpatialReference ipMapSpatialReference, bool blnFlipped, bool blnResetToMaster)
        {
            // Stays false unless CreateBypassGeometry stores a new shape, so missing inputs or a
            // line that the circle does not split both return false.
            bool blnIsSuccess = false;

            try
            {
                if (ipLineFeature != null && ipPointFeature != null && ipMapSpatialReference != null)
                {
                    //Construct a clone of the Line and simplify
                    IPolyline ipSimpleLine = (IPolyline)ipLineFeature.ShapeCopy;
                    // Simplifying the copy gives the cut operations below a topologically valid
                    // polyline to work on.
                    ITopologicalOperator ipSimpleOp = (ITopologicalOperator)ipSimpleLine;
                    ipSimpleOp.Simplify();

                    //Project Clone
                    ProjectTo(ipSimpleLine, ipLineFeature.Shape.SpatialReference, ipMapSpatialReference);

                    //Construct Clone Point
                    IPoint ipClonePoint = (IPoint)ipPointFeature.ShapeCopy;
                    // Both line and point are brought into the map spatial reference so the
                    // radius, which was scaled to map units, is measured in the same space as the
                    // geometry.
                    ProjectTo(ipClonePoint, ipPointFeature.Shape.SpatialReference, ipMapSpatialReference);

                    //Initialize pointshape radius to radius parameter
                    double linedist = 0;
                    // The radius may be shrunk to the point's distance from the line's start or
                    // its remaining length; see CalcRadius for the rule.
                    linedist = CalcRadius(ipSimpleLine, ipClonePoint, dRadius);

                    //using segment constructor, circle to create bypass map spatial reference
                    ISegmentCollection ipCircle = new PolylineClass();
                    // The circle is a closed polyline centred on the point, so it can act both as
                    // a cutter and as a geometry to be cut.
                    ipCircle.SetCircle(ipClonePoint, linedist);
                    IPolyline ipCloneCirlce = (IPolyline)ipCircle;

                    //Project Clone Circle
                    ProjectTo(ipCloneCirlce, ipClonePoint.SpatialReference, ipMapSpatialReference);
                    ITopologicalOperator ipCloneCircleOp = ((ITopologicalOperator)ipCloneCirlce);
                    // The circle is simplified before the cuts because Cut works on simple
                    // geometries.
                    ipCloneCircleOp.Simplify();

                    //Cut Original Line
                    IGeometry ipLeftcut = new PolylineClass();
                    IGeometry ipRightcut = new PolylineClass();
                    // Cutting the circle by the line splits it into two arcs, one on each side of
                    // the line; either arc can become the bypass.
                    ipCloneCircleOp.Cut(ipSimpleLine, out ipLeftcut, out ipRightcut);

                    //Create Polylines
                    IPolyline ipLeftArcline = (IPolyline)ipLeftcut;
                    IPolyline ipRightArcline = (IPolyline)ipRightcut;
                    IGeometryCollection ipLeftArcCollection = (IGeometryCollection)ipLeftcut;
                    IGeometryCollection ipRightArcCollection = (IGeometryCollection)ipRightcut;

                    //Create remaining line geometry
                    IGeometry ipLeftRemain = new PolylineClass();
                    IGeometry ipRightRemain = new PolylineClass();
                    ipSimpleOp = (ITopologicalOperator)ipSimpleLine;
                    ipSimpleOp.Simplify();
                    // Cutting the line by the circle separates the line inside the circle from the
                    // line outside it; the outer side is expected to hold the two end pieces that
                    // are joined to an arc.
                    ipSimpleOp.Cut(ipCloneCirlce, out ipLeftRemain, out ipRightRemain);
                    IPolyline ipLeftLine = (IPolyline)ipLeftRemain;
                    IPolyline ipRightLine = (IPolyline)ipRightRemain;

                    // When either side is empty the circle did not split the line, so no bypass is
                    // attempted and the method returns false.
                    if (ipLeftLine.Length > 0 && ipRightLine.Length > 0)
                    {
                        blnIsSuccess = CreateBypassGeometry(ipLineFeature, ipMapSpatialReference, blnFlipped, ipLeftArcline, ipRightArcline, ipLeftArcCollection, ipRightArcCollection, ipLeftLine, ipRightLine);
                    }
                }
            }
            catch (Exception ex)
            {
                // COM errors are reported like any other error, except those whose error code
                // equals the one tested below, which are passed over silently.
                if (ex is COMException)
                {
                    // Only this single HRESULT is filtered; any other COM error code still reaches
                    // the handler.
                    if ((ex as COMException).ErrorCode != -2147220935)
                    {
                        ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                    }
                }
                else
                {
                    ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                }
            }

            return blnIsSuccess;
        }

        /// <summary>
        /// Clears the bypass.
        /// </summary>
        /// <param name="ipSelectionSet">The ip selection set.</param>
        /// <param name="ipTrackCancel">The ip track cancel.</param>
        public bool ClearBypass(ISelectionSet ipSelectionSet, ITrackCancel ipTrackCancel, IToolResultStatisticCollection ipToolResults)
        {
            // Starts true so that, with no cancel tracker, every selected line is processed.
            bool blnIsSuccess = true;

            try
            {
                if (ipSelectionSet != null)
                {
                    // Only ISelectionSet2 offers Update, which returns an update cursor; a
                    // selection set without it is left alone.
                    ISelectionSet2 ipSelectionSet2 = ipSelectionSet as ISelectionSet2;

                    if (ipSelectionSet2 != null)
                    {
                        ICursor ipCursor;
                        // An update cursor is needed because each changed feature is written back
                        // with UpdateFeature rather than Store.
                        ipSelectionSet2.Update(null, false, out ipCursor);
                        IFeatureCursor ipFeatureCursor = ipCursor as IFeatureCursor;

                        if (ipFeatureCursor != null)
                        {
                            long linesProcessed = 0;
                            IFeature ipLineFeature = ipFeatureCursor.NextFeature();

                            while (ipLineFeature != null && blnIsSuccess)
                            {
                                // Counts lines handled before any cancel, so the reported number
                                // matches the lines actually reset.
                                linesProcessed++;

                                //Clear Bypasses
                                ClearBypass(ipLineFeature);
                                // Writes the straightened shape back through the cursor;
                                // ClearBypass only changes the feature in memory.
                                ipFeatureCursor.UpdateFeature(ipLineFeature);

                                ipLineFeature = ipFeatureCursor.NextFeature();

                                if (ipTrackCancel != null)
                                {
                                    blnIsSuccess = ipTrackCancel.Continue();
                                }
                            }

                            // The statistic is added even after a cancel, reporting how many lines
                            // were cleared so far.
                            IToolResultStatistic resultItem = new ToolResultStatisticClass();
                            resultItem.GroupKeyword = AeronauticalEngine.LineBypassGroupKeyword;
                            resultItem.LayerName = AeronauticalEngine.LineBypassClearLines;
                            IPropertySet pResultProperties = new PropertySetClass();
                            pResultProperties.SetProperty(AeronauticalEngine.LineBypassLinesCleared, linesProcessed);
                            resultItem.PropertySet = pResultProperties;
                            ipToolResults.Add(resultItem);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            finally
            {
                //do nothing
            }

            return blnIsSuccess;
        }

        #endregion

        #region Functions

        /// <summary>
        /// Creates the bypass geometry.
        /// </summary>
        /// <param name="ipLineFeature">The ip line feature.</param>
        /// <param name="ipMapSpatialReference">The ip map spatial reference.</param>
        /// <param name="blnFlipped">Flipped flag for placement.</param>
        /// <param name="ipLeftArcline">The left arc line.</param>
        /// <param name="ipRightArcline">The right arc line.</param>
        /// <param name="ipLeftArcCollection">The left arc collection.</param>
        /// <param name="ipRightArcCollection">The right arc collection.</param>
        /// <param name="ipLeftLine">The left line.</param>
        /// <param name="ipRightLine">The right line.</param>
        /// <returns></returns>
        private bool CreateBypassGeometry(IFeature ipLineFeature, ISpatialReference ipMapSpatialReference, bool blnFlipped, IPolyline ipLeftArcline, IPolyline ipRightArcline, IGeometryCollection ipLeftArcCollection, IGeometryCollection ipRightArcCollection, IPolyline ipLeftLine, IPolyline ipRightLine)
        {

            // Stays false unless the spliced polyline has more than two parts and is stored.
            bool blnIsSuccess = false;
            //If either left or right arc is the remainder of the line than only one piece of the arc is needed other wise insert both arc pieces
            IGeometryCollection ipLineCollection = (IGeometryCollection)ipLeftLine;
            // If the left remainder has fewer than two parts, the right remainder is taken as the
            // line outside the circle.
            if (ipLineCollection.GeometryCount < 2)
            {
                ipLineCollection = (IGeometryCollection)ipRightLine;
            }
            IGeometryCollection ipGeoCollection = new PolylineClass();

            object emp = Type.Missing;
            object emptyparam = Type.Missing;
            // Splicing needs two outer pieces and non-empty arcs on both sides; otherwise nothing
            // is written.
            if (ipLineCollection.GeometryCount > 1 && ipLeftArcline.Length > 0 && ipRightArcline.Length > 0 && ipLeftLine.Length > 0 && ipRightLine.Length > 0)
            {
                // The first outer piece goes first so the result runs end piece, arc, end piece.
                ipGeoCollection.AddGeometry(ipLineCollection.get_Geometry(0), ref emp, ref emptyparam);

                // Unflipped, the shorter arc is used; flipped, the longer one. For example, with a
                // left arc of 3 and a right arc of 5, unflipped picks left and flipped picks
                // right.
                if (ipLeftArcline.Length < ipRightArcline.Length)
                {
                    //if flipped we want the right bypass
                    if (blnFlipped)
                    {
                        ipGeoCollection.AddGeometryCollection(ipRightArcCollection);
                    }
                    else
                    {
                        ipGeoCollection.AddGeometryCollection(ipLeftArcCollection);
                    }
                }
                else
                {
                    //if flipped we want the left bypass
                    if (blnFlipped)
                    {
                        ipGeoCollection.AddGeometryCollection(ipLeftArcCollection);
                    }
                    else
                    {
                        ipGeoCollection.AddGeometryCollection(ipRightArcCollection);
                    }
                }
                // The second outer piece closes the detour after the arc.
                ipGeoCollection.AddGeometry(ipLineCollection.get_Geometry(1), ref emp, ref emptyparam);

                // More than two parts means an arc really was added between the two end pieces.
                if (ipGeoCollection.GeometryCount > 2)
                {
                    IPolyline ipFormattedPolyLine = (IPolyline)ipGeoCollection;
                    ITopologicalOperator ipFinalformatOp = (ITopologicalOperator)ipFormattedPolyLine;

                    // Simplifying merges touching parts so the result is as continuous as the
                    // pieces allow.
                    ipFinalformatOp.Simplify();

                    //Project final bypassed polyline
                    ProjectTo(ipFormattedPolyLine, ipMapSpatialReference, ipLineFeature.Shape.SpatialReference);

                    blnIsSuccess = true;

                    //Insert final bypassed polyline
                    SetGeometry(ipLineFeature, ipFormattedPolyLine);
                    SetCartoModified(ipLineFeature);
                    // Store writes the feature directly, unlike the cursor-based update used when
                    // clearing.
                    ipLineFeature.Store();
                }
                else
                {
                    blnIsSuccess = false;
                }
            }
            else
            {
                blnIsSuccess = false;
            }
            return blnIsSuccess;
        }

        /// <summary>
        /// Calculates the point radius to the closest point on the lineFeature
        /// </summary>
        /// <param name="ipPolyLine">The clone line.</param>
        /// <param name="ipPoint">The clone point.</param>
        /// <param name="dRadius">The startup radius.</param>
        /// <returns>the radius to use for creating the bypass circle</returns>
        private double CalcRadius(IPolyline ipPolyLine, IPoint ipPoint, double dRadius)
        {
            double Ret;

            try
            {
                //retrieve the closest point on the linear feature
                IPoint ipClosestPoint = new PointClass();

                // The point read here is the polyline's start point, so plDist is the straight
                // distance from the line's start to the point.
                ipPolyLine.QueryFromPoint(ipClosestPoint);
                double plDist = 0;
                double plDist1 = 0;
                double dRadius2 = 0;

                //retrieve the distance between the ipPoint and the ipClosestPoint
                IProximityOperator ipProximityOp = ((IProximityOperator)ipClosestPoint);
                plDist = ipProximityOp.ReturnDistance(ipPoint);

                //the distance between ipPoint and linear end
                plDist1 = ipPolyLine.Length - plDist;

                //retrieve shortest distance
                if (plDist < plDist1)
                    dRadius2 = plDist;
                else
                    dRadius2 = plDist1;

                //prevent unreasonable results using division by large number
                double val = 0;
                // Guards the division; a zero-length line leaves val at 0.
                if (ipPolyLine.Length > 0)
                {
                    val = 1 / ipPolyLine.Length;
                }

                // The smaller distance replaces the requested radius only when it is smaller than
                // that radius, greater than 1, and the line is longer than 100 units (val below
                // 0.01). For example, length 500, start distance 120 and requested radius 200 give
                // plDist1 380, dRadius2 120, val 0.002, so the radius becomes 120.
                if (dRadius2 < dRadius && dRadius2 > 1 && val < 0.01)
                {
                    Ret = dRadius2;   //returns distance as radius
                }
                else
                {
                    Ret = dRadius; //returns initial radius
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                // A failure yields a zero radius, which ConstructBypass then uses for its circle.
                Ret = 0;
            }
            return Ret;
        }

        /// <summary>
        /// Sets the geometry.
        /// </summary>
        /// <param name="ipLineFeature">The feature to set the geometry.</param>
        /// <param name="ipPolyLine">The geometry to set.</param>
        private void SetGeometry(IFeature ipLineFeature, IPolyline ipPolyLine)
        {
            // The Z setting follows the feature class, not the polyline being assigned.
            bool hasZ = GeodatabaseUtilities.FeatureClass_IsZAware((ipLineFeature.Class as IFeatureClass));
            if (hasZ)
            {
                (ipPolyLine as IZAware).ZAware = true;
                (ipPolyLine as IZ).SetConstantZ(0);
            }

            ipLineFeature.Shape = ipPolyLine as IGeometry;
        }

        /// <summary>
        /// Creating a bypass polyline on a collection of linear Features
        /// </summary>
        /// <param name="ipTrackCancel">The ip track cancel.</param>
        /// <param name="blnFlipped">if set to <c>true</c> [is flipped].</param>
        private bool CreatingBypass(ITrackCancel ipTrackCancel, bool blnFlipped, bool blnResetToMaster, IToolResultStatisticCollection ipToolResults)
        {
            bool blnIsSuccess = true;
            try
            {
                // Holds OIDs of lines that already got a bypass in this run, so later pairs on the
                // same line do not reset it.
                HashSet<int> oProcessedLinesSet = new HashSet<int>();

                if (m_oPointDictionary != null)
                {
                    // Counts dictionary entries, reported below as points processed.
                    long linesProcessed = 0;
                    long bypassesCreated = 0;

                    System.Collections.IDictionaryEnumerator ipPtDicEnum = (System.Collections.IDictionaryEnumerator)m_oPointDictionary.GetEnumerator();
                    ipPtDicEnum.Reset();

                    // Each list is handled as one group; the left and right counters reset per
                    // group so offsets stack only among bypasses of the same group.
                    foreach (List<LineBypassProperties> oLineCollection in m_oPointDictionary.Values)
                    {
                        linesProcessed++;

                        int numRight = 0;
                        int numLeft = 0;

                        if (oLineCollection.Count > 0)
                        {
                            List<LineBypassProperties> oSortedLineCollection;

                            // A single pair needs no sorting.
                            if (oLineCollection.Count > 1)
                            {
                                oSortedLineCollection = SortLineCollection(oLineCollection);
                            }
                            else
                            {
                                oSortedLineCollection = oLineCollection;
                            }

                            foreach (LineBypassProperties ipBypassProperties in oSortedLineCollection)
                            {
                                // A cancel checked after the previous group stops work in the next
                                // group without leaving the outer loop early.
                                if (!blnIsSuccess)
                                {
                                    break;
                                }

                                // The counters are passed by reference so each successive bypass
                                // on the same side gets a larger radius.
                                bool currentBypasses = ClearAndCreateBypass(blnFlipped, blnResetToMaster, oProcessedLinesSet, ipBypassProperties, ref numRight, ref numLeft);
                                bypassesCreated += currentBypasses == true ? 1 : 0;
                            }
                        }

                        // Cancellation is checked once per group, not once per bypass.
                        if (ipTrackCancel != null)
                        {
                            blnIsSuccess = ipTrackCancel.Continue();
                        }
                    }

                    IToolResultStatistic resultItem = new ToolResultStatisticClass();
                    resultItem.GroupKeyword = AeronauticalEngine.LineBypassGroupKeyword;
                    resultItem.LayerName = AeronauticalEngine.LineBypassCreateBypasses;
                    IPropertySet pResultProperties = new PropertySetClass();
                    // Lines processed is the number of distinct lines that received a bypass, not
                    // the number of attempts.
                    pResultProperties.SetProperty(AeronauticalEngine.LineBypassLinesProcessed, oProcessedLinesSet.Count);
                    pResultProperties.SetProperty(AeronauticalEngine.LineBypassPointsProcessed, linesProcessed);
                    pResultProperties.SetProperty(AeronauticalEngine.LineBypassBypassesCreated, bypassesCreated);
                    resultItem.PropertySet = pResultProperties;
                    ipToolResults.Add(resultItem);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            finally
            {
                //do nothing
            }

            return blnIsSuccess;
        }

        private bool ClearAndCreateBypass(bool blnFlipped, bool blnResetToMaster, HashSet<int> oProcessedLinesSet, LineBypassProperties oBypassProperties, ref int numRight, ref int numLeft)
        {
            IFeature ipLineFeature = oBypassProperties.LineFeature;
            // A copy of the line's shape is compared with the master feature's shape to see if the
            // line has already been changed.
            IRelationalOperator ipLineRelationalOp = ipLineFeature.ShapeCopy as IRelationalOperator;

            // The master feature supplies the comparison shape and, when the line lacks it, the
            // direction field.
            IFeature ipMasterFeature = CartographicUtilities.GetAISMasterFeature(ipLineFeature);
            bool bChangeMade = false;

            try
            {
                IGeometry ipMasterGeom = ipMasterFeature.ShapeCopy;

                if (ipMasterGeom != null && ipLineRelationalOp != null)
                {
                    // Any difference from the master geometry counts as a change, for example a
                    // bypass added by an earlier run.
                    bChangeMade = !ipLineRelationalOp.Equals(ipMasterGeom);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            IFeature ipPointFeature = oBypassProperties.PointFeature;

            double dDistance = oBypassProperties.Distance;
            // The radius is converted into map units and multiplied by map scale. For example, 0.5
            // in the given units that converts to 0.0127 map units at scale 50000 gives 635.
            double dRadius = m_ipUnitConverter.ConvertUnits(BypassRadius, UnitsType, oBypassProperties.MapProperties.MapUnits) *
                oBypassProperties.MapProperties.MapScale;

            bool blnRightside = oBypassProperties.RightSide;
            MapProperties oMapProperties = oBypassProperties.MapProperties;

            // The offset is scaled in the same way and added once for each earlier bypass on the
            // same side.
            double dOffset = m_ipUnitConverter.ConvertUnits(BypassOffset, UnitsType, oMapProperties.MapUnits) *
                oMapProperties.MapScale;

            // The direction field name depends on the product type reported by
            // AeroReferenceUtilities.
            string sDirectionCode = AeroReferenceUtilities.AeroPDVersionInfo.Type == AeroPDType.Commercial ? "Direction" : "DIRECTION_CODE";

            int iIndex = ipLineFeature.Fields.FindField(sDirectionCode);
            string sDirection = "";
            // When the line has no direction field, the master feature's value is used instead.
            if (iIndex < 0)
            {
                iIndex = ipMasterFeature.Fields.FindField(sDirectionCode);
                if (iIndex >= 0)
                {
                    if (ipMasterFeature.get_Value(iIndex) != null)
                    {
                        sDirection = ipMasterFeature.get_Value(iIndex) as string;
                    }
                }
            }
            else
            {
                if (ipLineFeature.get_Value(iIndex) != null)
                {
                    sDirection = ipLineFeature.get_Value(iIndex) as string;
                }
            }

            // A direction of "W" swaps the side used to count stacked bypasses.
            if (!String.IsNullOrEmpty(sDirection) && sDirection == "W")
            {
                blnRightside = !blnRightside;
            }

            // Each bypass on a side widens the radius by one offset. For example, radius 1000 and
            // offset 200 give 1000, 1200, then 1400 for the first three right-side bypasses.
            if (blnRightside)
            {
                numRight += 1;
                dRadius = dRadius + (dOffset * (numRight - 1));
            }
            else
            {
                numLeft += 1;
                dRadius = dRadius + (dOffset * (numLeft - 1));
            }

            // Non-short-circuit and on two bools: the line is reset only when resetting is
            // requested and the line differs from its master.
            if (blnResetToMaster & bChangeMade)
            {
                // A line already bypassed in this run is not reset, so its earlier bypass survives
                // and the new one is added to it.
                if (!oProcessedLinesSet.Contains(ipLineFeature.OID))
                {
                    //Clear Bypasses
                    ClearBypass(ipLineFeature);
                }
            }

            // The side flag passed here is the one from the properties, before the "W" swap
            // applied above.
            if (!ConstructBypass(ipLineFeature, ipPointFeature, dRadius, oBypassProperties.RightSide,
                oMapProperties.MapSpatialReference, blnFlipped, blnResetToMaster))
            {
                // A failed bypass gives its slot back, so the next bypass on that side gets the
                // same radius.
                if (blnRightside) numRight -= 1;
                else numLeft -= 1;
                return false;
            }
            else
            {
                // Recording the OID both counts the line and blocks later resets of it in this
                // run.
                oProcessedLinesSet.Add(ipLineFeature.OID);
                return true;
            }

        }

        /// <summary>
        /// Sorts the line collection.  Orders by distance in acending order, and the bypasses that have the same distance follow the parent line
        /// </summary>
        /// <param name="oLineCollection">The o line collection.</param>
        /// <returns></returns>
        private List<LineBypassProperties> SortLineCollection(List<LineBypassProperties> oLineCollection)
        {
            // Stays null on a null input or an error; the caller only passes lists with more than
            // one entry.
            List<LineBypassProperties> oSortedCollection = null;

            try
            {
                if (oLineCollection != null)
                {
                    // SortedList keeps distances in ascending order and takes each distinct
                    // distance only once.
                    SortedList<double, LineBypassProperties> oDistance = new SortedList<double, LineBypassProperties>();
                    Dictionary<double, List<LineBypassProperties>> oRemainingProperties = new Dictionary<double, List<LineBypassProperties>>();

                    foreach (LineBypassProperties ipBypassProperties in oLineCollection)
                    {
                        // The first pair seen at a distance goes into the sorted list; later pairs
                        // at that distance are held aside in input order.
                        if (!oDistance.ContainsKey(ipBypassProperties.Distance))
                        {
                            oDistance.Add(ipBypassProperties.Distance, ipBypassProperties);
                        }
                        else
                        {
                            if (oRemainingProperties.ContainsKey(ipBypassProperties.Distance))
                            {
                                List<LineBypassProperties> ipList = oRemainingProperties[ipBypassProperties.Distance];
                                ipList.Add(ipBypassProperties);
                                oRemainingProperties[ipBypassProperties.Distance] = ipList;
                            }
                            else
                            {
                                List<LineBypassProperties> oBypassList = new List<LineBypassProperties>();
                                oBypassList.Add(ipBypassProperties);
                                oRemainingProperties.Add(ipBypassProperties.Distance, oBypassList);
                            }
                        }
                    }

                    // For example, distances 5, 2, 5 and 3 come out as 2, 3, 5, then the second 5
                    // placed right after the first.
                    oSortedCollection = new List<LineBypassProperties>();

                    foreach (LineBypassProperties oBypasspProperties in oDistance.Values)
                    {
                        oSortedCollection.Add(oBypasspProperties);

                        // Pairs held aside are appended right after the first pair at the same
                        // distance.
                        if (oRemainingProperties.ContainsKey(oBypasspProperties.Distance))
                        {
                            List<LineBypassProperties> oList = oRemainingProperties[oBypasspProperties.Distance];

                            if (oList != null)
                            {
                                foreach (LineBypassProperties oBypass in oList)
                                {
                                    oSortedCollection.Add(oBypass);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            finally
            {

            }

            return oSortedCollection;
        }

        /// <summary>
        /// Sets the CARTOMODIFIED_CODE value to 1.
        /// </summary>
        /// <param name="ipFeature">The ip feature.</param>
        private void SetCartoModified(IFeature ipFeature)
        {
            try
            {
                IRow ipRow = (IRow)ipFeature;
                ITable ipTable = ipRow.Table;

                //determine if the features needs to be updated.
                if (ipTable != null)
                {
                    // The field is looked up by name at run time; classes without it are left
                    // unchanged.
                    int iCartoModifiedCodeIndex = ipTable.FindField("CARTOMODIFIED_CODE");
                    if (iCartoModifiedCodeIndex > -1)
                    {
                        // Setting the code to 1 only changes the feature in memory; the caller's
                        // Store or UpdateFeature saves it.
                        ipFeature.set_Value(iCartoModifiedCodeIndex, 1);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Clears the bypass.
        /// </summary>
        /// <param name="ipLineFeature">The ip line feature.</param>
        private void ClearBypass(IFeature ipLineFeature)
        {
            try
            {
                if (ipLineFeature != null)
                {
                    // The shape copy is given the feature's spatial reference so the dateline test
                    // and rebuild work with the right coordinate system.
                    IPolyline ipPolyline = (IPolyline)ipLineFeature.ShapeCopy;
                    ipPolyline.SpatialReference = ipLineFeature.Shape.SpatialReference;

                    // Lines crossing the dateline are rebuilt by AdjustForDateline and then
                    // simplified; other lines are replaced by a straight line derived from the
                    // polyline.
                    if (AeroGeometryUtilities.CrossesDateline(ipPolyline))
                    {
                        IPolyline ipClearedPolyline = (IPolyline)AeroGeometryUtilities.AdjustForDateline(ipPolyline);
                        ITopologicalOperator ipStraightlineOp = (ITopologicalOperator)ipClearedPolyline;
                        ipStraightlineOp.Simplify();
                        SetGeometry(ipLineFeature, ipClearedPolyline);
                    }
                    else
                    {
                        IPolyline ipClearedPolyline = AeroGeometryUtilities.GetStraightLineFromPolyline(ipPolyline);
                        SetGeometry(ipLineFeature, ipClearedPolyline);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are reported and the feature keeps its current shape.
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Projects the specified geometry into the specified spatial reference.
        /// </summary>
        /// <param name="ipGeometry">The geometry to project.</param>
        /// <param name="ipFromSR">The spatial reference of the geometry.</param>
        /// <param name="ipToSR">The spatial reference to project the geometry to.</param>
        private void ProjectTo(IGeometry ipGeometry, ISpatialReference ipFromSR, ISpatialReference ipToSR)
        {
            // The given source reference replaces whatever reference the geometry had, so Project
            // converts from that reference even when the geometry was created without one.
            ipGeometry.SpatialReference = ipFromSR;
            // Project changes the geometry in place; callers rely on that rather than on a
            // returned value.
            ipGeometry.Project(ipToSR);
        }
        #endregion
    }
}
