/*
 * Two COM-visible BaseFBFunction subclasses turn a filled, named parameter list into output
 * geometry. FBKeyhole unions a geodesic circle around one point with a buffered corridor that runs
 * from a second point along an azimuth. FBAeroProLegCA delegates to AeroFBFunctionUtilities for a
 * rhumbline arc and also emits the arc's end point as a separate point geometry. Each class builds
 * one static parameter template in its static constructor, hands callers clones of it through
 * ParameterInfo, and resets the shared template in Reset. Execute always runs base.Execute first,
 * reads parameters only by FBConstants name, and refills the inherited m_ipFBGeometryCollection.
 * Failures come back as IGPMessages errors with a false return.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Aeronautical.Engine.Processes
{
    /// <summary>
    /// Output is a single polygon: the union of a geodesic circle around the center point and a
    /// square-ended corridor from the azimuth point. Every distance is in nautical miles and every
    /// angle is in radians.
    /// </summary>
    [ComVisible(true)]
    [Guid("7CD914D4-9B94-4274-BADD-91CFAA90D426")]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class FBKeyhole : BaseFBFunction
    {
        /// <summary>
        /// One template shared by all instances. Readonly fixes only the reference; Add and Reset
        /// still change its contents. Callers never receive it directly, because ParameterInfo
        /// returns a clone.
        /// </summary>
        private static readonly IFBParameterList m_ipParameterList = null;
        /// <summary>
        /// Shared by every instance. Execute assigns its Environment before each use, so it keeps
        /// whatever environment the most recent Execute set.
        /// </summary>
        private static IFBFunctionUtilities m_ipFBFunctionUtilities = null;
        /// <summary>
        /// Shared like m_ipFBFunctionUtilities. Execute sets its Environment just before it builds
        /// the circle parameters.
        /// </summary>
        private static IFBGeometryPropertiesHelper m_ipFBGeometryPropertiesHelper = null;
        
        /// <summary>
        /// Runs once, before the type is first used. The order of the Add calls is the order of the
        /// parameters in every cloned list. If any call throws, the template keeps only the
        /// parameters added before the failure.
        /// </summary>
        static FBKeyhole()
        {
            try
            {
                m_ipFBFunctionUtilities = new FBFunctionUtilitiesClass();
                m_ipParameterList = new FBParameterListClass();
                m_ipFBGeometryPropertiesHelper = new FBGeometryPropertiesHelperClass();

                IFBParameter l_ipParameter = null;

                l_ipParameter = new FBParameterClass();
                // Circle center: an array-valued point in meters with a null default and no
                // reference parameter.
                l_ipParameter.Initialize(
                    AeronauticalEngine.FBKeyholeCPName,
                    FBConstants.inPoint1Name,
                    AeronauticalEngine.FBKeyholeCPDesc,
                    FBConstants.NullRefParameter,
                    pltsFBMeasurementType.pltsFBMeasurementTypePoint,
                    pltsFBParameterType.pltsFBParameterTypeUserInput,
                    esriDirectionUnits.esriDURadians,
                    pltsFBLinearUnits.pltsFBLinearUnitsMeters, 
                    false, 
                    pltsFBValueType.pltsFBValueTypeArray, 
                    null);
                m_ipParameterList.Add(l_ipParameter);

                l_ipParameter = new FBParameterClass();
                // Circle radius, a double in nautical miles that defaults to 0. Validate rejects
                // both zero and negative values, so the default alone never passes.
                l_ipParameter.Initialize(
                    AeronauticalEngine.FBKeyholeRadiusName,
                    FBConstants.inDistance1Name,
                    AeronauticalEngine.FBKeyholeRadiusDesc,
                    FBConstants.NullRefParameter,
                    pltsFBMeasurementType.pltsFBMeasurementTypeDistance,
                    pltsFBParameterType.pltsFBParameterTypeUserInput,
                    esriDirectionUnits.esriDURadians,
                    pltsFBLinearUnits.pltsFBLinearUnitsNauticalMiles, 
                    false, 
                    pltsFBValueType.pltsFBValueTypeDouble, 
                    0d);
                m_ipParameterList.Add(l_ipParameter);

                l_ipParameter = new FBParameterClass();
                // Corridor start point. It passes inAzimuth1Name where every other parameter in
                // this list passes NullRefParameter, tying it to the azimuth parameter.
                l_ipParameter.Initialize(
                    AeronauticalEngine.FBKeyholeAzPtName,
                    FBConstants.inPoint2Name,
                    AeronauticalEngine.FBKeyholeAzPtDesc,
                    FBConstants.inAzimuth1Name,
                    pltsFBMeasurementType.pltsFBMeasurementTypePoint,
                    pltsFBParameterType.pltsFBParameterTypeUserInput,
                    esriDirectionUnits.esriDURadians,
                    pltsFBLinearUnits.pltsFBLinearUnitsMeters, 
                    false, 
                    pltsFBValueType.pltsFBValueTypeArray, 
                    null);
                m_ipParameterList.Add(l_ipParameter);

                l_ipParameter = new FBParameterClass();
                // Azimuth in radians. Execute hands it unchanged to Forward as the direction from
                // the corridor start point.
                l_ipParameter.Initialize(
                    AeronauticalEngine.FBKeyholeAzName,
                    FBConstants.inAzimuth1Name,
                    AeronauticalEngine.FBKeyholeAzDesc,
                    FBConstants.NullRefParameter,
                    pltsFBMeasurementType.pltsFBMeasurementTypeAngle,
                    pltsFBParameterType.pltsFBParameterTypeUserInput,
                    esriDirectionUnits.esriDURadians,
                    pltsFBLinearUnits.pltsFBLinearUnitsMeters, 
                    false, 
                    pltsFBValueType.pltsFBValueTypeDouble, 
                    0d);
                m_ipParameterList.Add(l_ipParameter);

                l_ipParameter = new FBParameterClass();
                // Corridor length in nautical miles, measured from the azimuth point to the far
                // end that Forward computes.
                l_ipParameter.Initialize(
                    AeronauticalEngine.FBKeyholeAzDistName,
                    FBConstants.inDistance2Name,
                    AeronauticalEngine.FBKeyholeAzDistDesc,
                    FBConstants.NullRefParameter,
                    pltsFBMeasurementType.pltsFBMeasurementTypeDistance,
                    pltsFBParameterType.pltsFBParameterTypeUserInput,
                    esriDirectionUnits.esriDURadians,
                    pltsFBLinearUnits.pltsFBLinearUnitsNauticalMiles, 
                    false, 
                    pltsFBValueType.pltsFBValueTypeDouble, 
                    0d);
                m_ipParameterList.Add(l_ipParameter);

                l_ipParameter = new FBParameterClass();
                // Left corridor width in nautical miles. Together with the right width it drives
                // the opposite-values check in Validate.
                l_ipParameter.Initialize(
                    AeronauticalEngine.FBKeyholeLBName,
                    FBConstants.inDistance3Name,
                    AeronauticalEngine.FBKeyholeLBDesc,
                    FBConstants.NullRefParameter,
                    pltsFBMeasurementType.pltsFBMeasurementTypeDistance,
                    pltsFBParameterType.pltsFBParameterTypeUserInput,
                    esriDirectionUnits.esriDURadians,
                    pltsFBLinearUnits.pltsFBLinearUnitsNauticalMiles, 
                    false, 
                    pltsFBValueType.pltsFBValueTypeDouble, 
                    0d);
                m_ipParameterList.Add(l_ipParameter);

                l_ipParameter = new FBParameterClass();
                // Right corridor width in nautical miles. Execute passes it to FBBufferSegment
                // ahead of the left width.
                l_ipParameter.Initialize(
                    AeronauticalEngine.FBKeyholeRBName,
                    FBConstants.inDistance4Name,
                    AeronauticalEngine.FBKeyholeRBDesc,
                    FBConstants.NullRefParameter,
                    pltsFBMeasurementType.pltsFBMeasurementTypeDistance,
                    pltsFBParameterType.pltsFBParameterTypeUserInput,
                    esriDirectionUnits.esriDURadians,
                    pltsFBLinearUnits.pltsFBLinearUnitsNauticalMiles, 
                    false, 
                    pltsFBValueType.pltsFBValueTypeDouble, 
                    0d);
                m_ipParameterList.Add(l_ipParameter);

                l_ipParameter = new FBParameterClass();
                // Magnetic variation value, set up through InitializeMagVar and referencing
                // inPoint2Name (the azimuth point) rather than the circle center. Execute here
                // does not read it.
                l_ipParameter.InitializeMagVar(
                    AeronauticalEngine.FBMVVName,
                    FBConstants.inMagVarValue1,
                    AeronauticalEngine.FBMVVDesc,
                    FBConstants.inPoint2Name,
                    pltsFBMeasurementType.pltsFBMeasurementTypeAngle,
                    pltsFBParameterType.pltsFBParameterTypeMagVar,
                    esriDirectionUnits.esriDURadians,
                    pltsFBLinearUnits.pltsFBLinearUnitsMeters,
                    false, 
                    pltsFBValueType.pltsFBValueTypeDouble, 
                    0d);
                m_ipParameterList.Add(l_ipParameter);

                l_ipParameter = new FBParameterClass();
                // Enumerated magnetic variation source, defaulting to the World Magnetic Model
                // entry.
                l_ipParameter.InitializeEnum(
                    AeronauticalEngine.FBMVSName,
                    FBConstants.inMagVarSource,
                    AeronauticalEngine.FBMVSDesc,
                    FBConstants.NullRefParameter,
                    pltsFBMeasurementType.pltsFBMeasurementTypeOther,
                    pltsFBParameterType.pltsFBParameterTypeMagVar,
                    esriDirectionUnits.esriDURadians,
                    pltsFBLinearUnits.pltsFBLinearUnitsMeters, 
                    false,
                    pltsFBParameterListEnumerations.pltsFBParameterListEnumerationsMagVarSource,
                    pltsFBMagVarSource.pltsFBMagVarSourceWorldMagneticModel);
                m_ipParameterList.Add(l_ipParameter);

                l_ipParameter = new FBParameterClass();
                // Enumerated magnetic variation year, defaulting to the 2015 entry of
                // pltsFBMagVarYear.
                l_ipParameter.InitializeEnum(
                    AeronauticalEngine.FBMVYName,
                    FBConstants.inMagVarYear,
                    AeronauticalEngine.FBMVYDesc,
                    FBConstants.NullRefParameter,
                    pltsFBMeasurementType.pltsFBMeasurementTypeOther,
                    pltsFBParameterType.pltsFBParameterTypeMagVar,
                    esriDirectionUnits.esriDURadians,
                    pltsFBLinearUnits.pltsFBLinearUnitsMeters, 
                    false,
                    pltsFBParameterListEnumerations.pltsFBParameterListEnumerationsMagVarYear,
                    pltsFBMagVarYear.pltsFBMagVarYear2015);
                m_ipParameterList.Add(l_ipParameter);
            }
            catch (Exception ex)
            {
                // The failure is reported under this type's namespace, and the template is left
                // with whatever was added before it.
                ExceptionHandler.HandleException(typeof(FBKeyhole).Namespace, ex);
            }
        }

        public FBKeyhole()
            : base("FBKeyhole", AeronauticalEngine.FBKeyholeDispName, "", 0)
        {
            // The description comes from the AeronauticalEngine resources and overrides the empty
            // string passed to the base constructor.
            m_strDescription = AeronauticalEngine.FBKeyholeTwoPointsDescription;
        }

        public override IFBParameterList ParameterInfo
        {
            get
            {
                // Each get returns a fresh clone, so values a caller fills in do not reach the
                // shared static template.
                return m_ipParameterList.Clone() as IFBParameterList;
            }
        }

        /// <summary>
        /// The circle is built around inPoint1Name and the corridor from inPoint2Name. The union is
        /// rejected if it is multipart, otherwise it is stored as the single output. Every failure
        /// path returns false with an error added to ipMessages.
        /// </summary>
        public override bool Execute(IFBFunctionSettings ipFBFunctionSettings, ref IFBParameterList ipParameterList, ref IGPMessages ipMessages)
        {
            bool l_bResult = false;
            try
            {
                // The keyhole work runs only when the base implementation succeeds; otherwise its
                // false result is returned unchanged.
                l_bResult = base.Execute(ipFBFunctionSettings, ref ipParameterList, ref ipMessages);
                if (l_bResult)
                {
		            IFBSpatialLibrary l_ipSpatialLibrary = ipFBFunctionSettings.GetSpatialLibrary();
                    IFBGeometryLibrary l_ipGeomLibrary = ipFBFunctionSettings.GetGeometryLibrary();
                    IFBEnvironment l_ipEnvironment = m_ipFBEnvironment;
                    // The operator needs the same environment as the geometries it will union.
                    IFBTopologyOperator l_ipTopologyOperator = new FBTopologyOperatorClass();
                    l_ipTopologyOperator.Environment = l_ipEnvironment;
                    // Clearing here means any later failure leaves the collection empty instead of
                    // holding results from an earlier call.
                    m_ipFBGeometryCollection.RemoveAll();
                    try
                    {
                        IFBParameter l_ipFBCP1Parameter = ipParameterList.GetParameterByName(FBConstants.inPoint1Name);
                        // The 'as' cast yields null both when the value is missing and when it is
                        // some other type, and one check handles both cases.
                        IFBPointProperties l_ipCP1PointProp = l_ipFBCP1Parameter.Value as IFBPointProperties;
                        if (l_ipCP1PointProp == null)
                        {
                            ipMessages.AddError(Convert.ToInt32(PDEErrorCodes.ERRORCODE_PARAMETERS), 
                                                String.Format("({0}) {1}", l_ipFBCP1Parameter.DisplayName, "Point was null or not of type IPoint!"));
                            return false;
                        }
                        IFBParameter l_ipFBAzPtParameter = ipParameterList.GetParameterByName(FBConstants.inPoint2Name);
                        // Same null-or-wrong-type check for the corridor start point.
                        IFBPointProperties l_ipAzPtPointProp = l_ipFBAzPtParameter.Value as IFBPointProperties;
                        if (l_ipAzPtPointProp == null)
                        {
                            ipMessages.AddError(Convert.ToInt32(PDEErrorCodes.ERRORCODE_PARAMETERS), 
                                                String.Format("({0}) {1}", l_ipFBAzPtParameter.DisplayName, "Point was null or not of type IPoint!"));
                            return false;
                        }
                        // These are direct unboxing casts. A missing parameter or a non-double
                        // value throws, and the inner catch reports it as an ERRORCODE_BUFFER
                        // error.
                        double l_dblCPRadiusDist = (double)ipParameterList.GetParameterByName(FBConstants.inDistance1Name).Value;
                        double l_dblAzAngle = (double)ipParameterList.GetParameterByName(FBConstants.inAzimuth1Name).Value;
                        double l_dblAzDist = (double)ipParameterList.GetParameterByName(FBConstants.inDistance2Name).Value;
                        double l_dblLeftBuffer = (double)ipParameterList.GetParameterByName(FBConstants.inDistance3Name).Value;
                        double l_dblRightBuffer = (double)ipParameterList.GetParameterByName(FBConstants.inDistance4Name).Value;

                        // This gives the corridor's far end. For example, with azimuth 1.5708 and
                        // distance 10, the point lies 10 nautical miles from the azimuth point
                        // along that bearing.
                        IPoint l_ipGeodesicPoint = l_ipSpatialLibrary.Forward(
                            l_ipAzPtPointProp.Point, 
                            l_dblAzAngle,
                            l_dblAzDist,
                            esriDirectionUnits.esriDURadians,
                            pltsFBLinearUnits.pltsFBLinearUnitsNauticalMiles);

                        // FBBufferSegment takes point properties, so the computed point is wrapped
                        // with the same environment as the inputs.
                        IFBPointProperties l_ipFBPointProperties = new FBPointPropertiesClass();
                        l_ipFBPointProperties.Environment = l_ipEnvironment;
                        l_ipFBPointProperties.Point = l_ipGeodesicPoint;

                        m_ipFBFunctionUtilities.Environment = l_ipEnvironment;
                        // Buffers the segment from the azimuth point to the far end, right width
                        // first and then left, with square ends; this produces the corridor
                        // polygon.
                        IFBGeometry l_ipFBLine = m_ipFBFunctionUtilities.FBBufferSegment(l_ipAzPtPointProp, l_ipFBPointProperties, l_dblRightBuffer, l_dblLeftBuffer, pltsFBBufferEndType.pltsFBBufferEndTypeSquare);
                        
                        m_ipFBGeometryPropertiesHelper.Environment = l_ipEnvironment;
                        // The helper packs center, radius and units into a parameter list.
                        // BuildGeodesicCircle receives that list by reference.
                        IFBParameterList l_ipFBParameterList = m_ipFBGeometryPropertiesHelper.CreateFBGeodesicCircleParameters(
                            l_ipCP1PointProp,
                            l_dblCPRadiusDist,
                            esriDirectionUnits.esriDURadians,
                            pltsFBLinearUnits.pltsFBLinearUnitsNauticalMiles);
                        // The circle is built in the center point's spatial reference and receives
                        // three empty strings.
                        IFBGeometry l_ipFBCircle =  m_ipFBFunctionUtilities.BuildGeodesicCircle(
                            l_ipSpatialLibrary, 
                            ref l_ipFBParameterList,
                            l_ipCP1PointProp.Point.SpatialReference, 
                            "", "", "");
                        // A fresh local collection holds only the two pieces to merge. It is
                        // separate from m_ipFBGeometryCollection, which receives only the result.
                        IFBGeometryCollection l_ipFBGeometryCollecton = new FBGeometryCollectionClass();
                        l_ipFBGeometryCollecton.Add(l_ipFBLine);
                        l_ipFBGeometryCollecton.Add(l_ipFBCircle);
                        // Merges corridor and circle into one geometry.
                        IFBGeometry l_ipFBFinalPolygon = l_ipTopologyOperator.Union(l_ipFBGeometryCollecton, false);
					
                        // The union's shape is read as an ISegmentCollection, and its segment
                        // enumeration is what HasMultiParts inspects.
                        bool l_bIsMultipart = AeroFBFunctionUtilities.HasMultiParts((l_ipFBFinalPolygon.Shape as ISegmentCollection).EnumSegments);
                        if (l_bIsMultipart)
                        {
                            // A multipart union is rejected with the keyhole-specific message.
                            // Nothing has been added since the clear, so the caller gets no
                            // geometry.
                            l_bResult = false;
                            ipMessages.AddError(Convert.ToInt32(PDEErrorCodes.ERRORCODE_BUFFER), AeronauticalEngine.KeyholeCircleAzMultipartFeatureError);
                            return l_bResult;
                        }

                        // At most one geometry, the union, is ever stored by this method.
                        m_ipFBGeometryCollection.Add(l_ipFBFinalPolygon);

					    for (int i = 0; i < m_ipFBGeometryCollection.Count; i++)
					    {
						    IFBGeometry geom = m_ipFBGeometryCollection.GetFBGeometry(i);
                            // AddProperties takes the geometry by reference, so the local variable
                            // is passed rather than the collection slot.
                            AddProperties(ref geom, ipParameterList);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception while reading parameters or building geometry becomes an
                        // ERRORCODE_BUFFER error carrying the exception's own message.
                        ipMessages.AddError(Convert.ToInt32(PDEErrorCodes.ERRORCODE_BUFFER), ex.Message);
                        l_bResult = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Covers failures in base.Execute and in the library lookups, with the same error
                // code.
                ipMessages.AddError(Convert.ToInt32(PDEErrorCodes.ERRORCODE_BUFFER), ex.Message);
                l_bResult = false;
            }
            return l_bResult;
        }

        /// <summary>
        /// Base properties are applied first. The name is then forced to the FBKeyHole resource,
        /// and the label becomes that name, a colon and a space, then the function name.
        /// </summary>
        public override void AddProperties(ref IFBGeometry ipFBGeometry, IFBParameterList ipParameterList)
        {
		    base.AddProperties(ref ipFBGeometry, ipParameterList);
		    ipFBGeometry.Name = AeronauticalEngine.FBKeyHole;
		    ipFBGeometry.Label = ipFBGeometry.Name + ": " + ipFBGeometry.FunctionName;
        }

        public override void Reset()
        {
            try
            {
                // The template is static, so resetting it from any instance resets it for all
                // instances.
                if (m_ipParameterList != null) { m_ipParameterList.Reset(); }
            }
            catch (Exception ex)
            {
                // Exceptions go to ExceptionHandler under this type's namespace.
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Earlier messages are cleared first. After base validation it checks three things in
        /// order: the buffer widths must not be exact opposites, and the radius must be neither
        /// zero nor negative.
        /// </summary>
        public override bool Validate(IFBParameterList ipParameterList, ref IGPMessages ipMessages)
        {
            bool l_bResult = false;
		    try
		    {
                ipMessages.Clear();
                // When base validation fails, none of the keyhole checks run and the method
                // returns false.
                if (base.Validate(ipParameterList, ref ipMessages))
                {
                    double dLeftBuffer = (double)ipParameterList.GetParameterByName(FBConstants.inDistance3Name).Value;
                    double dRightBuffer = (double)ipParameterList.GetParameterByName(FBConstants.inDistance4Name).Value;

		            // Exact equality only. Left 2 with right -2 is rejected, and left 0 with right
		            // 0 is rejected too because 0 equals -0. Left 2 with right -1.9 passes.
		            if (dLeftBuffer == dRightBuffer * -1)
		            {
				        ipMessages.AddError(FBConstants.ValidationFailedCode, "Cannot accept buffer distances corresponding to the same space.");
				        return false;
		            }

                    // Zero radius is checked first, so a radius of 0 stops here with the radius
                    // error string.
                    if (!base.ValidateParamsForZero(ipParameterList, ref ipMessages, ESRI.Production.Engine.Constants.RadiusZeroErrorString, new string[] { FBConstants.inDistance1Name }))
                        return false;

                    // The negative-radius check reuses the radius error string from the zero
                    // check.
                    if (!base.ValidateParamsLessThanZero(ipParameterList, ref ipMessages, ESRI.Production.Engine.Constants.RadiusZeroErrorString, new string[] { FBConstants.inDistance1Name }))
                        return false;

                    // This is the only path that yields true. l_bResult is never assigned, so
                    // every other path returns false.
                    return true;
                }
		    }
		    catch (Exception ex)
		    {
                // After an exception, the exception is handled and the initial false is returned.
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
		    }
            return l_bResult;
        }

        /// <summary>
        /// Execute's Forward call is the only spatial library call this class makes, yet support
        /// needs both Forward and Inverse. A null library is unsupported.
        /// </summary>
        public override bool IsSpatialLibrarySupported(IFBSpatialLibrary ipFBSpatialLibrary)
        {
            bool isSupported = false;
            if (ipFBSpatialLibrary != null)
            {
                if (ipFBSpatialLibrary.SupportsMethod(pltsFBSpatialLibraryMethods.pltsFBSpatialLibraryMethodsForward) &&
                    ipFBSpatialLibrary.SupportsMethod(pltsFBSpatialLibraryMethods.pltsFBSpatialLibraryMethodsInverse))
                {
                    isSupported = true;
                }
            }
            return isSupported;
        }

        public override bool IsGeometryLibrarySupported(IFBGeometryLibrary ipFBGeometryLibrary)
        {
            // Any geometry library is accepted, including null.
            return true;
        }

    }

    /// <summary>
    /// FBAeroProLegCA 
    /// 
    /// FB Function that creates a rhumbline arc given a climb rate, starting
    /// altitude and ending altitude.
    /// </summary>
    [ComVisible(true)]
    [Guid("059E625A-13F7-4d8c-B715-3C48DFA51D95")]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class FBAeroProLegCA : BaseFBFunction
    {
        /// <summary>
        /// Same shared static template pattern as FBKeyhole. There are no helper fields because
        /// Execute calls static AeroFBFunctionUtilities methods.
        /// </summary>
        private static readonly IFBParameterList m_ipParameterList = null;

        /// <summary>
        /// static constructor
        /// </summary>
        static FBAeroProLegCA()
        {
            try
            {
                m_ipParameterList = new FBParameterListClass();
                // The start point is named as the magnetic variation reference point before any
                // parameters are added.
                m_ipParameterList.MVReferencePointParameterName = FBConstants.inPoint1Name;

                IFBParameter l_ipParameter = null;

                l_ipParameter = new FBParameterClass();
                // Start point: array-valued with a null default and inAzimuth1Name as its
                // reference parameter.
                l_ipParameter.Initialize(
                    AeronauticalEngine.FBProLegCASPName,
                    FBConstants.inPoint1Name,
                    AeronauticalEngine.FBProLegCASPDesc,
                    FBConstants.inAzimuth1Name,
                    pltsFBMeasurementType.pltsFBMeasurementTypePoint,
                    pltsFBParameterType.pltsFBParameterTypeUserInput,
                    esriDirectionUnits.esriDURadians,
                    pltsFBLinearUnits.pltsFBLinearUnitsMeters, 
                    false, 
                    pltsFBValueType.pltsFBValueTypeArray, 
                    null);
                m_ipParameterList.Add(l_ipParameter);

                l_ipParameter = new FBParameterClass();
                // Azimuth in radians. Its reference argument is an empty string rather than
                // NullRefParameter.
                l_ipParameter.Initialize(
                    AeronauticalEngine.FBProLegCAAzName,
                    FBConstants.inAzimuth1Name,
                    AeronauticalEngine.FBProLegCAAzDesc,
                    "",
                    pltsFBMeasurementType.pltsFBMeasurementTypeAngle,
                    pltsFBParameterType.pltsFBParameterTypeUserInput,
                    esriDirectionUnits.esriDURadians,
                    pltsFBLinearUnits.pltsFBLinearUnitsMeters,
                    false, 
                    pltsFBValueType.pltsFBValueTypeDouble, 
                    0d);
                m_ipParameterList.Add(l_ipParameter);

                l_ipParameter = new FBParameterClass();
                // Start altitude, declared with distance measurement type in nautical miles and
                // defaulting to 0. Validate rejects zero.
                l_ipParameter.Initialize(
                    AeronauticalEngine.FBProLegCASAltName,
                    FBConstants.inDistance1Name,
                    AeronauticalEngine.FBProLegCASAltDesc,
                    FBConstants.NullRefParameter,
                    pltsFBMeasurementType.pltsFBMeasurementTypeDistance, 
                    pltsFBParameterType.pltsFBParameterTypeUserInput,
                    esriDirectionUnits.esriDURadians,
                    pltsFBLinearUnits.pltsFBLinearUnitsNauticalMiles, 
                    false, 
                    pltsFBValueType.pltsFBValueTypeDouble, 
                    0d);
                m_ipParameterList.Add(l_ipParameter);

                l_ipParameter = new FBParameterClass();
                // End altitude, with the same distance type and units. Validate also rejects zero
                // here.
                l_ipParameter.Initialize(
                    AeronauticalEngine.FBProLegCAEAltName,
                    FBConstants.inDistance2Name,
                    AeronauticalEngine.FBProLegCAEAltDesc,
                    FBConstants.NullRefParameter,
                    pltsFBMeasurementType.pltsFBMeasurementTypeDistance, 
                    pltsFBParameterType.pltsFBParameterTypeUserInput,
                    esriDirectionUnits.esriDURadians,
                    pltsFBLinearUnits.pltsFBLinearUnitsNauticalMiles, 
                    false, 
                    pltsFBValueType.pltsFBValueTypeDouble, 
                    0d);
                m_ipParameterList.Add(l_ipParameter);

                l_ipParameter = new FBParameterClass();
                // Climb rate, declared as a nautical-mile distance with a default of 0. Validate
                // applies no zero check to it.
                l_ipParameter.Initialize(
                    AeronauticalEngine.FBProLegCACRName,
                    FBConstants.inDistance3Name,
                    AeronauticalEngine.FBProLegCACRDesc,
                    FBConstants.NullRefParameter,
                    pltsFBMeasurementType.pltsFBMeasurementTypeDistance, 
                    pltsFBParameterType.pltsFBParameterTypeUserInput,
                    esriDirectionUnits.esriDURadians,
                    pltsFBLinearUnits.pltsFBLinearUnitsNauticalMiles, 
                    false, 
                    pltsFBValueType.pltsFBValueTypeDouble, 
                    0d);
                m_ipParameterList.Add(l_ipParameter);

                l_ipParameter = new FBParameterClass();
                // Magnetic variation value, referencing the start point in line with
                // MVReferencePointParameterName.
                l_ipParameter.InitializeMagVar(
                    AeronauticalEngine.FBMVVName,
                    FBConstants.inMagVarValue1,
                    AeronauticalEngine.FBMVVDesc,
                    FBConstants.inPoint1Name,
                    pltsFBMeasurementType.pltsFBMeasurementTypeAngle, 
                    pltsFBParameterType.pltsFBParameterTypeMagVar,
                    esriDirectionUnits.esriDURadians,
                    pltsFBLinearUnits.pltsFBLinearUnitsMeters, 
                    false, 
                    pltsFBValueType.pltsFBValueTypeDouble, 
                    0d);
                m_ipParameterList.Add(l_ipParameter);

                l_ipParameter = new FBParameterClass();
                l_ipParameter.InitializeEnum(
                    AeronauticalEngine.FBMVSName,
                    FBConstants.inMagVarSource,
                    AeronauticalEngine.FBMVSDesc,
                    FBConstants.NullRefParameter,
                    pltsFBMeasurementType.pltsFBMeasurementTypeOther,
                    pltsFBParameterType.pltsFBParameterTypeMagVar,
                    esriDirectionUnits.esriDURadians,
                    pltsFBLinearUnits.pltsFBLinearUnitsMeters, 
                    false,
                    pltsFBParameterListEnumerations.pltsFBParameterListEnumerationsMagVarSource,
                    pltsFBMagVarSource.pltsFBMagVarSourceWorldMagneticModel);
                m_ipParameterList.Add(l_ipParameter);

                l_ipParameter = new FBParameterClass();
                l_ipParameter.InitializeEnum(
                    AeronauticalEngine.FBMVYName,
                    FBConstants.inMagVarYear,
                    AeronauticalEngine.FBMVYDesc,
                    FBConstants.NullRefParameter,
                    pltsFBMeasurementType.pltsFBMeasurementTypeOther,
                    pltsFBParameterType.pltsFBParameterTypeMagVar,
                    esriDirectionUnits.esriDURadians,
                    pltsFBLinearUnits.pltsFBLinearUnitsMeters, 
                    false,
                    pltsFBParameterListEnumerations.pltsFBParameterListEnumerationsMagVarYear,
                    pltsFBMagVarYear.pltsFBMagVarYear2015);
                m_ipParameterList.Add(l_ipParameter);

                l_ipParameter = new FBParameterClass();
                // Output-type point parameter with a null default. Execute here neither reads nor
                // writes it directly.
                l_ipParameter.Initialize(
                    AeronauticalEngine.FBProLegCAEPName,
                    FBConstants.outPoint1Name,
                    AeronauticalEngine.FBProLegCAEPDesc,
                    FBConstants.NullRefParameter,
                    pltsFBMeasurementType.pltsFBMeasurementTypePoint,
                    pltsFBParameterType.pltsFBParameterTypeOutput,
                    esriDirectionUnits.esriDURadians,
                    pltsFBLinearUnits.pltsFBLinearUnitsMeters, 
                    false, 
                    pltsFBValueType.pltsFBValueTypeArray, 
                    null);
                m_ipParameterList.Add(l_ipParameter);
            }
            catch (Exception ex)
            {
                // As in FBKeyhole, a failure leaves the template holding only the parameters added
                // before it.
                ExceptionHandler.HandleException(typeof(FBAeroProLegCA).Namespace, ex);
            }
        }

        public FBAeroProLegCA()
            : base("FBAeroProLegCA", AeronauticalEngine.FBProcedureLegCAVAFAName, "", 0)
        {
            // The description comes from the AeronauticalEngine resources.
            m_strDescription = AeronauticalEngine.FBProcedureLegCAVAFADescription;
        }

        /// <summary>
        /// IFBFunction implementation
        /// </summary>
        public override IFBParameterList ParameterInfo
        {
            get
            {
                return (m_ipParameterList.Clone() as IFBParameterList);
            }
        }

       /// <summary>
        /// IFBFunction implementation
        /// Execute
        /// </summary>
        public override bool Execute(IFBFunctionSettings ipFBFunctionSettings, ref IFBParameterList ipParameterList, ref IGPMessages ipMessages)
        {
            // Starts false, so a false from base.Execute is returned as is.
            bool l_bResult = false;
            try
            {
                l_bResult = base.Execute(ipFBFunctionSettings, ref ipParameterList, ref ipMessages);
                if (l_bResult)
                {
		            IFBSpatialLibrary l_ipSpatialLibrary = ipFBFunctionSettings.GetSpatialLibrary();
                    IFBGeometryLibrary l_ipGeomLibrary = ipFBFunctionSettings.GetGeometryLibrary();
                    IFBEnvironment l_ipEnvironment = m_ipFBEnvironment;

                    // Cleared first, so a failed run never leaves results from a previous call.
                    m_ipFBGeometryCollection.RemoveAll();

                    try
                    {
                        IFBParameter l_ipCP1Parameter = ipParameterList.GetParameterByName(FBConstants.inPoint1Name);
                        IFBPointProperties l_ipCP1PointProp = l_ipCP1Parameter.Value as IFBPointProperties;
                        // Only the start point is checked here. The remaining inputs are read
                        // inside the rhumbline helper.
                        if (l_ipCP1PointProp == null)
                        {
                            ipMessages.AddError(Convert.ToInt32(PDEErrorCodes.ERRORCODE_PARAMETERS), 
                                                String.Format("({0}) {1}", l_ipCP1Parameter.DisplayName, "Point was null or not of type IPoint!"));
                            return false;
                        }

                        // The whole parameter list goes to the helper by reference, and the helper
                        // reads azimuth, altitudes and climb rate from it. The spatial reference
                        // comes from the start point.
                        IFBGeometry l_ipFBResultShape = AeroFBFunctionUtilities.BuildRhumblineArcUsingClimbRate(
                                                                                                    m_ipFBEnvironment, 
                                                                                                    l_ipSpatialLibrary, 
                                                                                                    ref ipParameterList, 
                                                                                                    l_ipCP1PointProp.Point.SpatialReference,
                                                                                                    "",
                                                                                                    "");

                        // A null shape is reported under the geodesic error code, and nothing is
                        // added to the collection.
                        if (l_ipFBResultShape == null)
                        {
                            ipMessages.AddError(Convert.ToInt32(PDEErrorCodes.ERRORCODE_GEODESIC), "Output is null!");
                            return false;
                        }
                        IFBGeometry l_ipFBPoint = new FBGeometryClass();
                        l_ipFBPoint.Environment = l_ipEnvironment;

                        // The arc's point properties must have at least two entries. Index 1
                        // supplies the new point's location, and its name is copied on the next
                        // lines.
                        IFBPointProperties l_ipFBPointProperties = l_ipFBResultShape.PointProperties.GetProperties(1);
                        l_ipFBPoint.Shape = l_ipFBPointProperties.Point;
                        // Copying Source gives the point and the arc the same source.
                        l_ipFBPoint.Source = l_ipFBResultShape.Source;

                        l_ipFBPoint.GeometryType = pltsFBGeometryType.pltsFBGeometryTypePoint;
                        l_ipFBPoint.Name = l_ipFBResultShape.PointProperties.GetProperties(1).Name;
                        // Entry 0 of the arc's point properties is attached to the point geometry
                        // as its own point properties.
                        l_ipFBPoint.PointProperties.Add(l_ipFBResultShape.PointProperties.GetProperties(0));
                        
                        // Both geometries get properties before they are stored. The point keeps
                        // its copied name; the arc is renamed.
                        AddProperties(ref l_ipFBPoint, ipParameterList);
                        AddProperties(ref l_ipFBResultShape, ipParameterList);

                        // Order is fixed: the point is at index 0 and the arc at index 1.
                        m_ipFBGeometryCollection.Add(l_ipFBPoint);
                        m_ipFBGeometryCollection.Add(l_ipFBResultShape);
                    }
                    catch (Exception ex)
                    {
                        // Any exception after the point check, including a short point-property
                        // list, becomes an ERRORCODE_BUFFER error.
                        ipMessages.AddError(Convert.ToInt32(PDEErrorCodes.ERRORCODE_BUFFER), ex.Message);
                        l_bResult = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures from base.Execute and the library lookups, with the same error
                // code.
                ipMessages.AddError(Convert.ToInt32(PDEErrorCodes.ERRORCODE_BUFFER), ex.Message);
                l_bResult = false;
            }

        return l_bResult;
        }

        public override void AddProperties(ref IFBGeometry ipFBGeometry, IFBParameterList ipParameterList)
        {
            base.AddProperties(ref ipFBGeometry, ipParameterList);
            // Branches on the shape's ESRI geometry type, not on the FB GeometryType property. A
            // point keeps its name, and every other shape is renamed to FBProcedureLeg before the
            // label is built.
            if (ipFBGeometry.Shape.GeometryType == esriGeometryType.esriGeometryPoint)
            {
                ipFBGeometry.Label = ipFBGeometry.Name + ": " + ipFBGeometry.FunctionName;
            }
            else
            {
                ipFBGeometry.Name = AeronauticalEngine.FBProcedureLeg;
                ipFBGeometry.Label = ipFBGeometry.Name + ": " + ipFBGeometry.FunctionName;
            }
        }

        /// <summary>
        /// Unlike FBKeyhole, earlier messages are kept. Because '&amp;=' evaluates both sides, all
        /// three checks run and report even after one fails. For example, start and end altitude
        /// both 0 add two zero-distance errors, and the method returns false.
        /// </summary>
        public override bool Validate(IFBParameterList ipParameterList, ref IGPMessages ipMessages)
        {
            bool l_bResult = base.Validate(ipParameterList, ref ipMessages);
            if (l_bResult)
            {
                l_bResult = base.ValidateParamsForZero(ipParameterList, ref ipMessages, ESRI.Production.Engine.Constants.DistanceZeroErrorString, new string[] { FBConstants.inDistance1Name });
                l_bResult &= base.ValidateParamsForZero(ipParameterList, ref ipMessages, ESRI.Production.Engine.Constants.DistanceZeroErrorString, new string[] { FBConstants.inDistance2Name });
                l_bResult &= base.ValidatePointsForNull(ipParameterList, ref ipMessages, new string[] { FBConstants.inPoint1Name });
            }
            return l_bResult;

        }

        public override void Reset()
        {
            try
            {
                // Resetting the static template affects every instance of this class.
                if (m_ipParameterList != null) { m_ipParameterList.Reset(); }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Needs the azimuth-and-distance Forward and Inverse methods rather than the plain ones
        /// FBKeyhole requires. A null library is unsupported.
        /// </summary>
        public override bool IsSpatialLibrarySupported(IFBSpatialLibrary ipFBSpatialLibrary)
        {
            bool isSupported = false;
            if (ipFBSpatialLibrary != null)
            {
                if (ipFBSpatialLibrary.SupportsMethod(pltsFBSpatialLibraryMethods.pltsFBSpatialLibraryMethodsForwardAzimuthAndDistance) &&
                    ipFBSpatialLibrary.SupportsMethod(pltsFBSpatialLibraryMethods.pltsFBSpatialLibraryMethodsInverseAzimuthAndDistance))
                {
                    isSupported = true;
                }
            }
            return isSupported;
        }

        public override bool IsGeometryLibrarySupported(IFBGeometryLibrary ipFBGeometryLibrary)
        {
            // Any geometry library, including null, is accepted.
            return true;
        }

    }
}
