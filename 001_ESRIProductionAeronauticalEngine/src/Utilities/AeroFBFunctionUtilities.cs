/*
 * Builds procedure-turn geometry from a start point, an azimuth and three distances, and builds a
 * single rhumbline leg whose length is a distance difference divided by a conversion constant.
 * ProLegPI chains geodesic Forward calls through four points, turning the heading with
 * AdjustAzimuth0_360 and then AdjustAzimuth. It densifies the two straight legs as loxodromes,
 * builds a turn arc around the third point and appends the output of an azimuth-azimuth
 * calculation. After each Forward call, CalculateOffset checks whether the new X moved against the
 * heading; if so, AdjustGeometry shifts the start point, reruns ProLegPI recursively and
 * translates the result back. Both builders read inputs by constant names from an IFBParameterList
 * and hand failures to ExceptionHandler, still returning what they built.
 */
using System;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;



namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    /// <summary>
    /// Only static members and no fields; the one piece of state that outlives a call is the start
    /// point in the caller's parameter list, whose X AdjustGeometry shifts and then restores around
    /// a recursive ProLegPI call.
    /// </summary>
    internal class AeroFBFunctionUtilities
    {
        #region PROCEDURE TURN FUNCTIONS
        /// <summary>
        /// ProcedureTurn function returns a geometry collection that makes up the shape
        /// of the procedure turn. The straight legs are densified as rhumblines and the
        /// turn is built as a densified arc.
        /// </summary>
        public static IFBGeometryCollection ProLegPI(IFBEnvironment ipFBEnvironment,
            IFBSpatialLibrary ipFBLibrary, ref IFBParameterList ipFBParameterList,
            ISpatialReference ipOutputSpatialReference, string strName, string strLabelFormat, string strDescriptionFormat)
        {
            // new geometry collection to add the fbgeoms that are a part of the formula
            IFBGeometryCollection myFBGeometryCollection = new FBGeometryCollectionClass();
            // Any exception goes to ExceptionHandler and the collection is still returned; it
            // holds nothing unless the failure came while the final geometries were being added.
            try
            {

                //Get the basic geometry settings
                IFBGeometrySettings ipFBGeometrySettings = ipFBEnvironment as IFBGeometrySettings;


                // Get the starting Point Properties
                IFBPointProperties ipFBStartPointProperties = null;
                // Only a point-properties value is taken as the start; for any other value type
                // ipFBStartPointProperties stays null, the first Forward call throws, and the
                // caller gets the empty collection.
                if (ipFBParameterList.GetParameterByName(Engine.Processes.FBConstants.inPoint1Name).ValueType == pltsFBValueType.esriFBVTPointProperties)
                {
                    // Get the properties
                    ipFBStartPointProperties = (IFBPointProperties)ipFBParameterList.GetParameterByName(Engine.Processes.FBConstants.inPoint1Name).Value;

                    ipFBStartPointProperties.Label = FoundationEngine.StartPoint;
                }
                //Get the parameters
                double dStartDistance = (double)ipFBParameterList.GetParameterByName(Engine.Processes.FBConstants.inDistance1Name).Value;
                // bDirection sets the turn side: false adds about 45° for the second leg and
                // subtracts 90° for later headings, true does the opposite; it also decides which
                // point types the arc ends get.
                bool bDirection = (bool)ipFBParameterList.GetParameterByName(Engine.Processes.FBConstants.inBool1Name).Value;
                // All three distances are later passed to Forward as metres, and every azimuth as
                // radians.
                double dEndingDistance = (double)ipFBParameterList.GetParameterByName(Engine.Processes.FBConstants.inDistance2Name).Value;
                double dDistanceAfterEnd = (double)ipFBParameterList.GetParameterByName(Engine.Processes.FBConstants.inDistance3Name).Value;
                // This raw value is replaced below, either by the adjusted azimuth or by the
                // magnetic-variation-corrected one.
                double dCurrentAzimuth = (double)ipFBParameterList.GetParameterByName(Engine.Processes.FBConstants.inAzimuth1Name).Value;

                // Get the adjusted azimuths
                IFBFunctionUtilities ipFunctionUtils = new FBFunctionUtilitiesClass();
                ipFunctionUtils.Environment = ipFBEnvironment;
                IPropertySet ipPropertySet;
                // GetAdjustedAzimuths fills a property set keyed by parameter name; only the
                // inAzimuth1 entry is consulted here.
                ipFunctionUtils.GetAdjustedAzimuths(ipFBParameterList, out ipPropertySet);

                //Do the first leg

                // Check for an adjusted value
                ESRI.ArcGIS.Geodatabase.IProperty ipProp = ipPropertySet.GetProperty(Engine.Processes.FBConstants.inAzimuth1Name) as ESRI.ArcGIS.Geodatabase.IProperty;
                // An adjusted azimuth is used as is; TryConvertToDouble turns an unparsable value
                // into 0, which is then a heading of zero.
                if (ipProp != null)
                    // Convert the property to a double
                    dCurrentAzimuth = AeroMathUtilities.TryConvertToDouble(ipProp.Value);
                else
                {
                    // Get the magnetic variance and current azimuth and calculate the new azimuth
                    double dGeoMagDecl = (double)ipFBParameterList.GetParameterByName(Engine.Processes.FBConstants.inMagVarValue1).Value;
                    // Convert back to a double to set 
                    dCurrentAzimuth = (double)ipFBParameterList.GetParameterByName(Engine.Processes.FBConstants.inAzimuth1Name).Value;

                    IGeodesyUtilities ipGeodesyUtils = new GeodesyUtilitiesClass();
                    // Without an adjusted value, the heading is stored azimuth plus magnetic
                    // variation, wrapped into [0, 2π); e.g. 6.2 + 0.2 = 6.4 becomes about 0.117.
                    dCurrentAzimuth = ipGeodesyUtils.NormalizeRadians0To2pi(dCurrentAzimuth + dGeoMagDecl);

                }

                // Do the forward calc
                IPoint ipHoldingPoint = ipFBLibrary.Forward(ipFBStartPointProperties.Point, dCurrentAzimuth,
                    dStartDistance, esriDirectionUnits.esriDURadians, pltsFBLinearUnits.esriFBLUMeters);

                /*******************************************************************************/
                /************************Offset adjustment**************************************/
                double dblXAdjustment;
                double dblStartPoint = ipFBStartPointProperties.Point.X;
                double dblEndPoint = ipHoldingPoint.X;

                // A nonzero offset means the first leg's end X lies on the wrong side of the start
                // for this heading, so the whole turn is rebuilt from a shifted start instead of
                // continuing.
                dblXAdjustment = CalculateOffset(dblStartPoint, dblEndPoint, dCurrentAzimuth);

                if (dblXAdjustment != 0)
                {
                    // The rebuilt result is returned in place of everything computed so far in
                    // this call.
                    return AdjustGeometry(dblXAdjustment, ref ipFBStartPointProperties, ipFBEnvironment, ipFBLibrary,
                        ref ipFBParameterList, ipOutputSpatialReference, strName, strLabelFormat, strDescriptionFormat);
                }
                /*******************************************************************************/
                /*******************************************************************************/
                ipHoldingPoint.SpatialReference = ipFBStartPointProperties.Point.SpatialReference;

                // Get the ending FB point properties
                IFBPointProperties ipFBEndPointProperties = AssignValuestoFBPointProperties(ipFBEnvironment,
                    ipHoldingPoint, pltsFBSignificantPointSourceType.esriFBSPSTRouteDensifyBuilder,
                    pltsFBSignificantPointType.esriPointEnd);
                // Densify this line segment.
                IPolyline ipStartToEndPolyline = FBLibraryUtilities.LoxodromicDensifyLine(ipFBLibrary,
                    (ipFBStartPointProperties.Point as IClone).Clone() as IPoint,
                    (ipFBEndPointProperties.Point as IClone).Clone() as IPoint,
                    ipFBGeometrySettings.SegmentLength) as IPolyline;

                // Densifying runs on clones of the points before projecting to the output
                // reference, so the leg is built in the start point's own reference.
                ipStartToEndPolyline = FBLibraryUtilities.MatchProjection(ipStartToEndPolyline as IGeometry,
                    ipOutputSpatialReference) as IPolyline;

                //adjust the azimuth based on the direction
                double dNewAzimuth = AdjustAzimuth0_360(bDirection, dCurrentAzimuth);

                // Do the forward calc
                IPoint ipCNLPoint = ipFBLibrary.Forward(ipFBEndPointProperties.Point, dNewAzimuth,
                    dEndingDistance, esriDirectionUnits.esriDURadians, pltsFBLinearUnits.esriFBLUMeters);

                /*******************************************************************************/
                /************************Offset adjustment**************************************/
                dblStartPoint = ipFBEndPointProperties.Point.X;
                dblEndPoint = ipCNLPoint.X;

                // Same check for the second leg, using the heading turned by AdjustAzimuth0_360.
                dblXAdjustment = CalculateOffset(dblStartPoint, dblEndPoint, dNewAzimuth);

                if (dblXAdjustment != 0)
                {
                    return AdjustGeometry(dblXAdjustment, ref ipFBStartPointProperties, ipFBEnvironment, ipFBLibrary,
                        ref ipFBParameterList, ipOutputSpatialReference, strName, strLabelFormat, strDescriptionFormat);
                }
                /*******************************************************************************/
                /*******************************************************************************/
                //Set the spatial reference for trig lookup
                ipCNLPoint.SpatialReference = ipFBEndPointProperties.Point.SpatialReference;

                // Set the next step properties
                IFBPointProperties ipFBCNLPointProperties = AssignValuestoFBPointProperties(ipFBEnvironment,
                    ipCNLPoint, pltsFBSignificantPointSourceType.esriFBSPSTRouteDensifyBuilder,
                    pltsFBSignificantPointType.esriPointEnd);

                // Densify this line segment.
                IPolyline ipEndToCNLPolyline = FBLibraryUtilities.LoxodromicDensifyLine(ipFBLibrary,
                    (ipFBEndPointProperties.Point as IClone).Clone() as IPoint,
                    (ipFBCNLPointProperties.Point as IClone).Clone() as IPoint,
                    ipFBGeometrySettings.SegmentLength) as IPolyline;

                ipEndToCNLPolyline = FBLibraryUtilities.MatchProjection(ipEndToCNLPolyline as IGeometry,
                    ipOutputSpatialReference) as IPolyline;

                // get the geom for the output fbparameter
                IFBGeometry ipFBEndGeometry = new FBGeometryClass();
                // Created here but filled only after the arc, with the second leg's polyline.
                ipFBEndGeometry.Environment = ipFBEnvironment;


                //adjust the azimuth based on the direction for the outazimuth2
                double dOutAzimuth2 = AdjustAzimuth(bDirection, dNewAzimuth);
                // Get the point at Ending Distance;
                IPoint ipOut2Point = ipFBLibrary.Forward(ipFBCNLPointProperties.Point, dOutAzimuth2,
                    dDistanceAfterEnd, esriDirectionUnits.esriDURadians, pltsFBLinearUnits.esriFBLUMeters);

                //adjustments for the offset calculations above 90 degrees
                IPoint ipOutPt2Point = null;
                // The probe for the offset check goes due east (π/2) when the outbound heading
                // lies in (0, π) and due west (3π/2) otherwise, not along the heading itself;
                // ipOutPt2Point serves only this check.
                if ((dOutAzimuth2 > 0) && (dOutAzimuth2 < Math.PI))
                {
                    ipOutPt2Point = ipFBLibrary.Forward(ipFBCNLPointProperties.Point, (Math.PI / 2),
                        dDistanceAfterEnd, esriDirectionUnits.esriDURadians, pltsFBLinearUnits.esriFBLUMeters);
                }
                else
                {
                    ipOutPt2Point = ipFBLibrary.Forward(ipFBCNLPointProperties.Point, (3 * Math.PI / 2),
                        dDistanceAfterEnd, esriDirectionUnits.esriDURadians, pltsFBLinearUnits.esriFBLUMeters);
                }


                /*******************************************************************************/
                /************************Offset adjustment**************************************/
                dblStartPoint = ipFBCNLPointProperties.Point.X;
                dblEndPoint = ipOutPt2Point.X;

                // dOutAzimuth2 decides which side of the start X counts as wrong for the probe.
                dblXAdjustment = CalculateOffset(dblStartPoint, dblEndPoint, dOutAzimuth2);

                if (dblXAdjustment != 0)
                {
                    return AdjustGeometry(dblXAdjustment, ref ipFBStartPointProperties, ipFBEnvironment, ipFBLibrary,
                        ref ipFBParameterList, ipOutputSpatialReference, strName, strLabelFormat, strDescriptionFormat);
                }
                /*******************************************************************************/
                /*******************************************************************************/
                //Set the spatial reference for trig lookup
                ipOut2Point.SpatialReference = ipFBCNLPointProperties.Point.SpatialReference;

                // Get the point propertes
                IFBPointProperties ipFBEndPoint2Properties = AssignValuestoFBPointProperties(ipFBEnvironment,
                    ipOut2Point, pltsFBSignificantPointSourceType.esriFBSPSTRouteDensifyBuilder,
                   pltsFBSignificantPointType.esriPointEnd);



                // Get the point at Ending Distance;
                IPoint ipOutPoint = ipFBLibrary.Forward(ipFBEndPoint2Properties.Point, dOutAzimuth2,
                    dDistanceAfterEnd, esriDirectionUnits.esriDURadians, pltsFBLinearUnits.esriFBLUMeters);

                /*******************************************************************************/
                /************************Offset adjustment**************************************/
                dblStartPoint = ipFBEndPoint2Properties.Point.X;
                dblEndPoint = ipOutPoint.X;

                // Last check, on the far point of the third leg, which becomes one end of the arc.
                dblXAdjustment = CalculateOffset(dblStartPoint, dblEndPoint, dOutAzimuth2);

                if (dblXAdjustment != 0)
                {
                    return AdjustGeometry(dblXAdjustment, ref ipFBStartPointProperties, ipFBEnvironment, ipFBLibrary,
                        ref ipFBParameterList, ipOutputSpatialReference, strName, strLabelFormat, strDescriptionFormat);
                }
                /*******************************************************************************/
                /*******************************************************************************/
                //Set the spatial reference for trig lookup
                ipOutPoint.SpatialReference = ipFBEndPoint2Properties.Point.SpatialReference;
                // Get the point properties
                IFBPointProperties ipFBEndPoint3Properties = AssignValuestoFBPointProperties(ipFBEnvironment,
                    ipOutPoint, pltsFBSignificantPointSourceType.esriFBSPSTRouteDensifyBuilder,
                   pltsFBSignificantPointType.esriPointEnd);

                //set the none value
                IFBPointProperties ipNonePointProps = new FBPointPropertiesClass();
                // Both placeholders are replaced in either branch below. The circle point is the
                // third leg's midpoint: CNL lies DistanceAfterEnd behind it and the far point the
                // same distance ahead on the same heading, so the two are opposite ends of a half
                // circle around it.
                IFBPointProperties ipDualEndPointProps = new FBPointPropertiesClass();
                IFBPointProperties ipCircleEndPointProps = AssignValuestoFBPointProperties(ipFBEnvironment,
                    ipFBEndPoint2Properties.Point, pltsFBSignificantPointSourceType.esriFBSPSTRouteDensifyBuilder,
                  pltsFBSignificantPointType.esriPointFAF);


                //set the arc end points based on the direction
                if (!(bDirection))
                {
                    // For bDirection false, the first arc end is the far point, typed FAF, and the
                    // second is CNL, typed IAF.
                    ipNonePointProps = AssignValuestoFBPointProperties(ipFBEnvironment,
                        ipFBEndPoint3Properties.Point, pltsFBSignificantPointSourceType.esriFBSPSTRouteDensifyBuilder,
                        pltsFBSignificantPointType.esriPointFAF);

                    ipDualEndPointProps = AssignValuestoFBPointProperties(ipFBEnvironment,
                       ipFBCNLPointProperties.Point, pltsFBSignificantPointSourceType.esriFBSPSTRouteDensifyBuilder,
                      pltsFBSignificantPointType.esriPointIAF);

                }
                else
                {
                    // For bDirection true, the ends trade places: CNL becomes the first end, typed
                    // End, and the far point the second, typed IAF.
                    ipNonePointProps = AssignValuestoFBPointProperties(ipFBEnvironment,
                       ipFBCNLPointProperties.Point, pltsFBSignificantPointSourceType.esriFBSPSTRouteDensifyBuilder,
                       pltsFBSignificantPointType.esriPointEnd);

                    ipDualEndPointProps = AssignValuestoFBPointProperties(ipFBEnvironment,
                 ipFBEndPoint3Properties.Point, pltsFBSignificantPointSourceType.esriFBSPSTRouteDensifyBuilder,
                 pltsFBSignificantPointType.esriPointIAF);
                }

                // Calculate this subtended angle.
                double dSubArcFirstEndPoint, dSubArcSecondEndPoint, dSubArcOriginToProtractionPoint, dTheta;
                // Only the first output of each Inverse call is kept per end; the second call
                // overwrites the other two outputs, so dTheta is the value measured toward
                // ipDualEndPointProps.
                ipFBLibrary.Inverse(ipCircleEndPointProps.Point, ipNonePointProps.Point,
                    out dSubArcFirstEndPoint, out dSubArcOriginToProtractionPoint, out dTheta,
                    esriDirectionUnits.esriDURadians, pltsFBLinearUnits.esriFBLUMeters);

                ipFBLibrary.Inverse(ipCircleEndPointProps.Point, ipDualEndPointProps.Point,
                    out dSubArcSecondEndPoint, out dSubArcOriginToProtractionPoint, out dTheta,
                    esriDirectionUnits.esriDURadians, pltsFBLinearUnits.esriFBLUMeters);


                double dTempValue = 0.0;
                // The subtended angle is taken before the swap below and is never swapped itself.
                double dSubTendedAngle = dTheta;
                if (bDirection)
                {

                    // Combined with the branch above, the swap makes the first value always the
                    // one measured to the far point and the second the one measured to CNL; only
                    // dTheta still follows bDirection, coming from CNL when false and from the far
                    // point when true.
                    dTempValue = dSubArcFirstEndPoint;
                    dSubArcFirstEndPoint = dSubArcSecondEndPoint;
                    dSubArcSecondEndPoint = dTempValue;

                }

                //get the geometry and set it to the properties
                IPolyline ipArcPolyline = ipFunctionUtils.BuildArc(!(bDirection), dSubArcFirstEndPoint,
                    dSubArcSecondEndPoint, dSubTendedAngle, ipCircleEndPointProps.Point, ipFBLibrary);

                // The same object viewed as IPolycurve, so Densify changes the arc polyline in
                // place.
                IPolycurve ipArcPolycurve = ipArcPolyline as IPolycurve;

                if (ipArcPolyline.SpatialReference is GeographicCoordinateSystem)
                //This is done to fix a problem in ArcMap where GCS geoms are
                //not displayed properly without this densification before final
                //projection into the GDB (BIG:327293).
                {
                    IGeodesyUtilities ipGeodesyUtilities = new GeodesyUtilitiesClass();
                    // SegmentLength is in metres, so it is converted to degrees to match
                    // geographic coordinates before it is used as the maximum segment length.
                    double dbTemp = ipGeodesyUtilities.ConvertDistance(
                        ipFBGeometrySettings.SegmentLength,
                        pltsFBLinearUnits.esriFBLUMeters,
                        pltsFBLinearUnits.esriFBLUDegrees);
                    ipArcPolycurve.Densify(dbTemp, 0.0);
                }
                else
                {
                    // In a projected reference, the metre value is used directly as the maximum
                    // segment length, with zero deviation.
                    ipArcPolycurve.Densify(ipFBGeometrySettings.SegmentLength, 0);
                }

                // Set after densifying, to the circle point's reference, before the arc is
                // projected to the output reference.
                ipArcPolyline.SpatialReference = ipCircleEndPointProps.Point.SpatialReference;
                ipArcPolyline = FBLibraryUtilities.MatchProjection(ipArcPolyline as IGeometry,
                   ipOutputSpatialReference) as IPolyline4;

                //Convert the final azimuth
                double dOutAzimuth1 = AdjustAzimuth(bDirection, dOutAzimuth2);

                // Set up the outparameters
                IFBFunction ipFBFunction = new FBAzimuthAzimuthClass();
                // This function object only supplies its ParameterInfo template; the calculation
                // itself is done by ipFunctionUtils.AzimuthAzimuth.
                ipFBFunction.Environment = ipFBEnvironment;
                // This new list is dropped as soon as ParameterInfo is assigned below.
                IFBParameterList ipFBParameterInfo = new FBParameterListClass();
                // A cutoff of 1852000 metres is passed as the SpatialCutoff parameter.
                double dblSpatialCutOff = 1852000; // Set in Meters

                // Do the function calcs

                ipFBParameterInfo = ipFBFunction.ParameterInfo;
                // The far point is paired with dOutAzimuth1, which is turned 90° beyond the
                // outbound heading and so about 180° from the second leg. E.g. with false and
                // heading 0: second leg π/4, outbound 7π/4, dOutAzimuth1 5π/4. The first leg's end
                // is paired with the original heading.
                ipFBParameterInfo.GetParameterByName(Engine.Processes.FBConstants.inPoint1Name).Value = ipFBEndPoint3Properties;
                ipFBParameterInfo.GetParameterByName(Engine.Processes.FBConstants.inPoint2Name).Value = ipFBEndPointProperties;
                ipFBParameterInfo.GetParameterByName(Engine.Processes.FBConstants.inAzimuth1Name).Value = dOutAzimuth1;
                ipFBParameterInfo.GetParameterByName(Engine.Processes.FBConstants.inAzimuth2Name).Value = dCurrentAzimuth;
                ipFBParameterInfo.GetParameterByName(ESRI.Production.Engine.Constants.SpatialCutoff).Value = dblSpatialCutOff;

                // Built in the first leg end's reference with empty name, label and description
                // formats; its geometries are appended after the three built here.
                IFBGeometryCollection ipFBGeomCollection =
                    ipFunctionUtils.AzimuthAzimuth(ipFBLibrary, ref ipFBParameterInfo,
                    ipFBEndPointProperties.Point.SpatialReference, "", "", "");

                // set out parameters back to parameter list
                IFBGeometry ipFBGeometry = new FBGeometryClass();
                ipFBGeometry.Environment = ipFBEnvironment;
                // First item of the result: the densified start-to-end rhumbline.
                ipFBGeometry.Shape = ipStartToEndPolyline;
                ipFBGeometry.GeometryType = pltsFBGeometryType.esriFBGTPolyline;
                ipFBGeometry.Name = ESRI.Production.Engine.Constants.RhumblineArcName;
                ipFBGeometry.FunctionName = FoundationEngine.BearingDistanceRhumbline;

                // Add the geometry to the Geometry Collection
                myFBGeometryCollection.Add(ipFBGeometry);

                // Create a geometry collection and set the value
                ipFBEndGeometry.Shape = ipEndToCNLPolyline;
                // Second item: the densified second leg, tagged the same way as the first.
                ipFBEndGeometry.GeometryType = pltsFBGeometryType.esriFBGTPolyline;
                ipFBEndGeometry.Name = ESRI.Production.Engine.Constants.RhumblineArcName;
                ipFBEndGeometry.FunctionName = FoundationEngine.BearingDistanceRhumbline;

                //Add the geometry to the geometry collection.
                myFBGeometryCollection.Add(ipFBEndGeometry);

                //arc
                IFBGeometry ipFBGeom = new FBGeometryClass();
                ipFBGeom.Environment = ipFBEnvironment;
                //Set the newly created geometry into the pblGeometry
                ipFBGeom.Shape = ipArcPolyline;
                // The arc is tagged as a polycurve and named as a geodesic arc, unlike the two
                // rhumbline legs.
                ipFBGeom.GeometryType = pltsFBGeometryType.esriFBGTPolycurve;
                ipFBGeom.Name = ESRI.Production.Engine.Constants.GeodesicArcName;
                ipFBGeom.FunctionName = FoundationEngine.PiLeg;

                //Add the geometry to the geometry collection.
                myFBGeometryCollection.Add(ipFBGeom);

                // Result order is first leg, second leg, arc, then each AzimuthAzimuth geometry in
                // its own order; AdjustGeometry treats any item that is not a polyline as a point.
                for (int i = 0; i < ipFBGeomCollection.Count; i++)
                {
                    myFBGeometryCollection.Add(ipFBGeomCollection.GetFBGeometry(i));
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(AeroFBFunctionUtilities).Namespace, exc);
            }
            return myFBGeometryCollection;
        }
        #endregion


        #region RHUMBLINE
        /// <summary>
        /// Builds a rhumbline from the start point along the adjusted azimuth, with a
        /// length derived from the distances and the conversion constant.
        /// </summary>
        public static IFBGeometry BuildRhumblineArcUsingClimbRate(IFBEnvironment ipFBEnvironment,
            IFBSpatialLibrary ipFBLibrary, ref IFBParameterList ipFBParameterList,
            ISpatialReference ipOutputSpatialReference,
            string strLabelFormat, string strDescriptionFormat)
        {
            // Created before the try, so a geometry is returned even when reading or computing
            // fails, possibly without a shape.
            IFBGeometry ipFBGeometry = new FBGeometryClass();
            ipFBGeometry.Environment = ipFBEnvironment;

            try
            {

                // Get the starting Point Properties
                IFBPointProperties ipFBStartPointProperties = new FBPointPropertiesClass();
                // This default is kept only when inPoint1 holds some value type other than point
                // properties.
                ipFBStartPointProperties.Environment = ipFBEnvironment;

                if (ipFBParameterList.GetParameterByName(Engine.Processes.FBConstants.inPoint1Name).ValueType
                    == pltsFBValueType.esriFBVTPointProperties)
                    // Get the properties
                    ipFBStartPointProperties = (IFBPointProperties)ipFBParameterList.GetParameterByName(
                        Engine.Processes.FBConstants.inPoint1Name).Value;

                IPoint ipFBStartPoint = ipFBStartPointProperties.Point as IPoint;
                // Cloned, so setting the spatial reference and densifying below work on a copy
                // rather than the point held in the parameter list.
                ipFBStartPoint = (ipFBStartPoint as IClone).Clone() as IPoint;

                // Get the adjusted azimuths
                IFBFunctionUtilities ipFunctionUtils = new FBFunctionUtilitiesClass();
                ipFunctionUtils.Environment = ipFBEnvironment;
                IPropertySet ipPropertySet;
                ipFunctionUtils.GetAdjustedAzimuths(ipFBParameterList, out ipPropertySet);

                double dCurrentAzimuth;
                // check for an adjusted value
                ESRI.ArcGIS.Geodatabase.IProperty ipProp = ipPropertySet.GetProperty(Engine.Processes.FBConstants.inAzimuth1Name) as ESRI.ArcGIS.Geodatabase.IProperty;

                if (ipProp != null)
                {
                    // convert the property to a double
                    dCurrentAzimuth = LTKUtilities.ToDouble(ipProp.Value.ToString());
                }
                else
                {
                    // Get the magnetic variance and current azimuth and calculate the new azimuth
                    double dGeoMagDecl = (double)ipFBParameterList.GetParameterByName(Engine.Processes.FBConstants.inMagVarValue1).Value;

                    // Convert back to a double to set 
                    dCurrentAzimuth = (double)ipFBParameterList.GetParameterByName(Engine.Processes.FBConstants.inAzimuth1Name).Value;

                    IGeodesyUtilities ipGeodesyUtils = new GeodesyUtilitiesClass();
                    // Heading is azimuth plus magnetic variation, wrapped into [0, 2π), as in
                    // ProLegPI.
                    dCurrentAzimuth = ipGeodesyUtils.NormalizeRadians0To2pi(dCurrentAzimuth + dGeoMagDecl);

                }

                //Get the parameters
                double dStartDistance = (double)ipFBParameterList.GetParameterByName(Engine.Processes.FBConstants.inDistance1Name).Value;
                double dEndingDistance = (double)ipFBParameterList.GetParameterByName(Engine.Processes.FBConstants.inDistance2Name).Value;
                // inDistance3 is used as a divisor here, not as a distance.
                double dConversionConstant = (double)ipFBParameterList.GetParameterByName(Engine.Processes.FBConstants.inDistance3Name).Value;

                //Check to see if we have a constant and set the value accordingly
                if (dConversionConstant == 0)
                {
                    // A zero constant becomes 926000, so the division below never divides by zero.
                    // E.g. (20000 − 1500) / 926000 ≈ 0.01998, which Forward treats as nautical
                    // miles. Any other value, negative included, is used as read.
                    dConversionConstant = 926000;
                }
                else
                {
                    // Reads the same parameter again, so the value is unchanged.
                    dConversionConstant = (double)ipFBParameterList.GetParameterByName(Engine.Processes.FBConstants.inDistance3Name).Value;
                }

                // Set the final distance
                double dSecondDistance = (dEndingDistance - dStartDistance) / dConversionConstant;

                // Do the forward calc
                IPoint ipCNLPoint = ipFBLibrary.Forward(ipFBStartPoint, dCurrentAzimuth,
                    dSecondDistance, esriDirectionUnits.esriDURadians, pltsFBLinearUnits.esriFBLUNauticalMiles);

                // Get the point properties
                IFBPointProperties ipFBEndPoint = new FBPointPropertiesClass();
                // The end point gets a source type but, unlike AssignValuestoFBPointProperties, no
                // point type, label or description until the end of the method.
                ipFBEndPoint.Environment = ipFBEnvironment;
                ipFBEndPoint.SourceType = pltsFBSignificantPointSourceType.esriFBSPSTRouteDensifyBuilder;
                ipFBEndPoint.Point = ipCNLPoint;

                //Set the spatial reference for trig lookup
                ipFBStartPoint.SpatialReference = ipFBStartPointProperties.Point.SpatialReference;
                ipCNLPoint.SpatialReference = ipFBEndPoint.Point.SpatialReference;

                // Densified as a loxodrome between the cloned start and the computed end, using
                // the environment's segment length.
                IPolyline ipStartToEndPolyline =
                    FBLibraryUtilities.LoxodromicDensifyLine(
                    ipFBLibrary, ipFBStartPoint,
                    ipCNLPoint,
                    (ipFBEnvironment as IFBGeometrySettings).SegmentLength)
                    as IPolyline;

                ipStartToEndPolyline = FBLibraryUtilities.MatchProjection(
                  ipStartToEndPolyline as IGeometry,
                    ipOutputSpatialReference) as IPolyline;


                ipFBGeometry.Shape = ipStartToEndPolyline;
                ipFBGeometry.GeometryType = pltsFBGeometryType.esriFBGTPolyline;

                // Written before the list is cloned into the geometry, so the clone carries the
                // end point as outPoint1; the caller also sees it through the ref list.
                ipFBParameterList.GetParameterByName(Engine.Processes.FBConstants.outPoint1Name).Value = ipFBEndPoint;

                ipFBGeometry.Parameters = ipFBParameterList.Clone() as IFBParameterList;

                // Add the propoertieis for the descriptions
                ipFBGeometry.PointProperties.Add(ipFBStartPointProperties);
                ipFBGeometry.PointProperties.Add(ipFBEndPoint);

                string strDescription, strLabel;

                //gets the descriptions for the start and end points of this leg
                if ((String.IsNullOrEmpty(strDescriptionFormat)) ||
                   (strDescriptionFormat.Length == 0))
                {
                    // IsNullOrEmpty already covers the Length test; a null or empty format falls
                    // back to the default from-point description format.
                    strDescriptionFormat = AeronauticalEngine.RumblineDescriptionFormatFromPointPart1 +
                                            AeronauticalEngine.RumblineDescriptionFormatPart2 +
                                           AeronauticalEngine.RumblineDescriptionFormatPart3;
                }
                strDescription = ipFBGeometry.GetDescription(ipFBStartPointProperties.Point.SpatialReference,
                      strDescriptionFormat, true, 2);

                if ((String.IsNullOrEmpty(strLabelFormat)) ||
                        (strLabelFormat.Length == 0))
                {
                    // A null or empty label format falls back to the default rhumbline label
                    // format.
                    strLabelFormat = AeronauticalEngine.RumblineLabelFormat;
                }
                strLabel = ipFBGeometry.GetDescription(ipFBStartPointProperties.Point.SpatialReference,
                       strLabelFormat, true, 2);

                //set the description and label
                ipFBGeometry.Description = strDescription;
                ipFBGeometry.Label = strLabel;


                //string for the points along the rhumbline
                strDescriptionFormat = AeronauticalEngine.RumblineDescriptionFormatToPointPart1 +
                                        AeronauticalEngine.RumblineDescriptionFormatPart2 +
                                       AeronauticalEngine.RumblineDescriptionFormatPart3;
                // The end point's own description and label always use the to-point formats,
                // computed from the same geometry; caller-supplied formats apply only to the
                // geometry itself.
                strDescription = ipFBGeometry.GetDescription(ipFBStartPointProperties.Point.SpatialReference,
                      strDescriptionFormat, true, 2);


                strLabelFormat = AeronauticalEngine.RumblineLabelToPointFormat;
                strLabel = ipFBGeometry.GetDescription(ipFBStartPointProperties.Point.SpatialReference,
                       strLabelFormat, true, 2);

                ipFBEndPoint.Description = strDescription;
                ipFBEndPoint.Label = strLabel;


            }
            catch (Exception exc)
            {
                // On failure, the geometry is returned as far as it got, and the end point may
                // have no description or label.
                ExceptionHandler.HandleException(typeof(AeroFBFunctionUtilities).Namespace, exc);
            }
            return ipFBGeometry;

        }
        #endregion

        #region HELPER FUNCTIONS

        /// <summary> Does the given IEnumSegment have mulitple parts.
        /// </summary>
        /// <param name="ipEnumSeg">A IEnumSegment</param>
        /// <returns></returns>
        public static bool HasMultiParts(ESRI.ArcGIS.Geometry.IEnumSegment ipEnumSeg)
        {
            bool bHasMultipart = false;
            try
            {
                //set up the off value being returned
                int iPartIndex = 0, iSegmentIndex = 0;
                ISegment ipSegment = null;
                // Reads from the enumerator's current position without resetting it, and leaves it
                // advanced.
                ipEnumSeg.Next(out ipSegment, ref iPartIndex, ref iSegmentIndex);
                while (ipSegment != null)
                {
                    // Part indexes start at zero, so any segment reported in part 1 or later
                    // proves a second part; the scan stops at the first such segment.
                    if (iPartIndex > 0)
                    {
                        bHasMultipart = true;
                        break;
                    }
                    ipEnumSeg.Next(out ipSegment, ref iPartIndex, ref iSegmentIndex);
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(AeroFBFunctionUtilities).Namespace, exc);
            }
            // False for an empty enumeration, for a single-part one, or when enumeration throws.
            return bHasMultipart;
        }

        /// <summary>
        /// Passes the given point straight to the Point property and sets the source and point
        /// types; label and description are left unset.
        /// </summary>
        private static IFBPointProperties AssignValuestoFBPointProperties(IFBEnvironment ipFBEnvironment, IPoint ipGeometryPoint,
           pltsFBSignificantPointSourceType PointSourceType, pltsFBSignificantPointType PointType)
        {
            IFBPointProperties ipFBPointProperties = new FBPointPropertiesClass();
            ipFBPointProperties.Environment = ipFBEnvironment;
            ipFBPointProperties.Point = ipGeometryPoint;
            ipFBPointProperties.SourceType = PointSourceType;
            ipFBPointProperties.Type = PointType;

            return ipFBPointProperties;
        }

        /// <summary>
        /// Turns a radian heading by about π/4 and keeps it in [0, 2π): bDirection false adds, true
        /// subtracts. The constants are π/4, 7π/4 and 2π, truncated to a few decimals.
        /// </summary>
        private static double AdjustAzimuth0_360(bool bDirection, double CurrentAzimuth)
        {
            double dOutAzimuth = 0.0;

            if (!(bDirection))
            {
                // Headings at or above 7π/4 would pass 2π, so they wrap; e.g. 6.0 → 0.7854 −
                // (6.2832 − 6.0) ≈ 0.502.
                if (CurrentAzimuth >= 5.4977871375)
                {
                    dOutAzimuth =
                        0.7853981625 - (6.2831853 - CurrentAzimuth);
                }
                else
                {
                    // E.g. 1.0 → 1.7854.
                    dOutAzimuth = CurrentAzimuth + 0.7853981625;
                }
            }
            else
            {
                // At or below π/4, subtracting would go negative, so the result wraps; e.g. 0.5 →
                // 6.2832 − (0.7854 − 0.5) ≈ 5.998.
                if (CurrentAzimuth <= 0.7853981625)
                {
                    dOutAzimuth =
                        6.2831853 - (0.7853981625 -
                        CurrentAzimuth);

                }
                else
                {
                    dOutAzimuth = CurrentAzimuth - 0.7853981625;
                }
            }

            return dOutAzimuth;
        }

        /// <summary>
        /// Turns a radian heading by about π/2, the opposite way to AdjustAzimuth0_360 for the same
        /// bDirection: false subtracts, true adds, wrapping into [0, 2π). ProLegPI applies it
        /// twice, once for the outbound heading and once more for dOutAzimuth1.
        /// </summary>
        private static double AdjustAzimuth(bool bDirection, double CurrentAzimuth)
        {
            double dOutAzimuth1 = 0.0;
            if (!(bDirection))
            {
                // At or below π/2, the result wraps; e.g. 1.0 → 6.2832 − (1.5708 − 1.0) ≈ 5.712.
                if (CurrentAzimuth <= 1.570796325)
                {
                    dOutAzimuth1 = 6.2831853 -
                        (1.570796325 -
                                       CurrentAzimuth);
                }
                else
                {
                    dOutAzimuth1 = CurrentAzimuth - 1.570796325;
                }
            }
            else
            {
                // At or above 3π/2, the result wraps; e.g. 5.0 → 1.5708 − (6.2832 − 5.0) ≈ 0.288.
                if (CurrentAzimuth >= 4.712388975)
                {
                    dOutAzimuth1 =
                        1.570796325 -
                        (6.2831853 -
                                       CurrentAzimuth);
                }
                else
                {
                    dOutAzimuth1 =
                        CurrentAzimuth + 1.570796325;
                }
            }

            return dOutAzimuth1;
        }

        /// <summary>
        /// Shifts the start point's X by the offset, reruns ProLegPI, which reads its start point
        /// from the same parameter list, then moves every result geometry back by the same amount.
        /// E.g. offset −2: start X 179 becomes 177, and the result is translated by +2. The shift
        /// is undone before returning.
        /// </summary>
        private static IFBGeometryCollection AdjustGeometry(double dblXAdjustment, ref IFBPointProperties ipFBStartPointProperties, IFBEnvironment ipFBEnvironment, 
           IFBSpatialLibrary ipFBLibrary, ref IFBParameterList ipFBParameterList, 
           ISpatialReference ipOutputSpatialReference, string strName, string strLabelFormat, string strDescriptionFormat)
        {
            //shift the center point by the estimated offset before calculating.
            ipFBStartPointProperties.Point.X = ipFBStartPointProperties.Point.X + dblXAdjustment;

            //Make a recursive call to bring back a shifted object, which is
            //then translated back into the shifted position.
            IFBGeometryCollection ipFBGeomCollection = AeroFBFunctionUtilities.ProLegPI(ipFBEnvironment, ipFBLibrary,
                ref ipFBParameterList, ipOutputSpatialReference, strName, strLabelFormat, strDescriptionFormat);

            //check if it is a point or polyline
            for (int i = 0; i < ipFBGeomCollection.Count; i++)
            {
                // Polylines are moved back by the negative offset; anything else is treated as a
                // point whose location comes from its first point properties, and that translated
                // point becomes the shape.
                IPolyline ipNewPolyline = ipFBGeomCollection.GetFBGeometry(i).Shape as IPolyline;
                //if it is a point
                if (ipNewPolyline == null)
                {
                    IPoint ipTempPoint = ipFBGeomCollection.GetFBGeometry(i).PointProperties.GetProperties(0).Point;
                    ipTempPoint = ESRI.Production.Engine.GeometryUtilities.Geometry_TranslatePoint(ipTempPoint, -dblXAdjustment, 0);
                    ipFBGeomCollection.GetFBGeometry(i).Shape = ipTempPoint;
                }
                else
                {
                    ipNewPolyline = ESRI.Production.Engine.GeometryUtilities.Geometry_TranslatePolyline(ipNewPolyline, -dblXAdjustment, 0);
                    ipFBGeomCollection.GetFBGeometry(i).Shape = ipNewPolyline;
                }
            }

            //bring the center point back to it's original position
            ipFBStartPointProperties.Point.X = ipFBStartPointProperties.Point.X - dblXAdjustment;

            // Returns the collection from the recursive call, after every item has been translated
            // back.
            return ipFBGeomCollection;
        }

        /// <summary>
        /// Returns zero unless X moved against the heading: for a heading strictly between 0 and π
        /// the end X must not be less than the start X, and for one strictly between π and 2π it
        /// must not be greater. Headings of exactly 0 or π never produce an offset.
        /// </summary>
        private static double CalculateOffset(double dStartX, double dEndX, double dAzimuth)
        {
            double dblOffset = 0;

            if (((dAzimuth > 0) && (dAzimuth < Math.PI)) )
            {
                if (dEndX < dStartX)
                {
                    // E.g. heading π/2, start X 179, end X −179: offset = −180 + 179 − 1 = −2.
                    dblOffset = -180 - dEndX - 1;
                }
            }
            else if (((dAzimuth > Math.PI) && (dAzimuth < 2 * Math.PI)))
            { 
                if (dEndX > dStartX)
                {
                    // E.g. heading 3π/2, start X −179, end X 179: offset = 180 − 179 + 1 = 2.
                    dblOffset = 180 - dEndX + 1;
                }
            }

            return dblOffset;
        }
      
        #endregion
    }
}
