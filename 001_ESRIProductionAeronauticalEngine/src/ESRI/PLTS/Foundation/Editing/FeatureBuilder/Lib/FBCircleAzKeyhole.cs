/*
 * Builds one keyhole polygon: a geodesic circle around a center point joined with a round-ended
 * buffer laid along an azimuth through a second point. A static constructor fills one shared
 * template of ten parameters: center point, radius, azimuth point, azimuth, reference radius, two
 * side depths and three magnetic variation settings. ParameterInfo hands out clones of that
 * template, and Reset resets the template itself. Execute reads the filled-in list and intersects
 * the azimuth line with a circle of the reference radius. It buffers the segment ending at that
 * intersection, unions the buffer with the radius circle and stores the single result in the
 * inherited geometry collection. Validate rejects side depths that cancel each other and radii
 * that are zero or negative.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Processes;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.PLTS.Foundation.Editing.FeatureBuilder.Lib
{
    /// <summary>
    /// Builds a keyhole from a circle and an azimuth buffer.
    /// </summary>
    [Guid("c4d03e17-f475-4c3d-9f8d-c79c3d70640c")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class FBCircleAzKeyhole : BaseFBFunction
    {
        #region Private Variables

        /// <summary>
        /// Static, so every instance shares one parameter template; callers receive clones of it
        /// through ParameterInfo.
        /// </summary>
        static private IFBParameterList m_ipParameterList;
        /// <summary>
        /// Shared helper whose Environment is reassigned from the current function environment on
        /// each Execute before it builds circle parameters.
        /// </summary>
        static private IFBGeometryPropertiesHelper m_ipFBGeometryPropertiesHelper;
        /// <summary>
        /// Shared utilities object; Execute sets its Environment before building the buffer and the
        /// circle.
        /// </summary>
        static private IFBFunctionUtilities m_ipFBFunctionUtilities;

        #endregion Private Variables

        #region Constructors

        /// <summary>
        /// Runs once per type and builds the parameter template in a fixed order. Execute looks
        /// parameters up by the FBConstants names, not by position.
        /// </summary>
        static FBCircleAzKeyhole()
        {
            // Any exception here goes to ExceptionHandler and is not rethrown, so the template can
            // be left holding only the parameters added before the failure.
            try
            {
                m_ipParameterList = new FBParameterListClass();

                m_ipFBGeometryPropertiesHelper = new FBGeometryPropertiesHelperClass();
                m_ipFBFunctionUtilities = new FBFunctionUtilitiesClass();

                //FBParameter Point Parameter
                IFBParameter pPoint = new FBParameterClass();
                // Required center point, nullable with no default value; the radius circle is
                // drawn around it.
                pPoint.Initialize(AeronauticalEngine.FBKeyholeCPName, FBConstants.inPoint1Name, AeronauticalEngine.FBKeyholeCPDesc, FBConstants.NullRefParameter, pltsFBMeasurementType.pltsFBMtPoint, pltsFBParameterType.pltsFBPtRequired, esriDirectionUnits.esriDURadians, pltsFBLinearUnits.pltsFBLuMeters, false, pltsFBValueType.pltsFBNullable, null);
                m_ipParameterList.Add(pPoint);

                //FBParameter Radius
                IFBParameter pRadius = new FBParameterClass();
                // Required radius, distance in meters with a default of 0.0. Validate rejects zero
                // and negative values for this parameter.
                pRadius.Initialize(AeronauticalEngine.FBKeyholeRadiusName, FBConstants.inDistance1Name, AeronauticalEngine.FBKeyholeRadiusDesc, FBConstants.NullRefParameter, pltsFBMeasurementType.pltsFBMtDistance, pltsFBParameterType.pltsFBPtRequired, esriDirectionUnits.esriDURadians, pltsFBLinearUnits.pltsFBLuMeters, false, pltsFBValueType.pltsFBPositive, 0.0);
                m_ipParameterList.Add(pRadius);

                //FBParameter Point Tangent
                IFBParameter pPointTan = new FBParameterClass();
                // The azimuth point names inAzimuth1Name as its reference parameter, tying it to
                // the azimuth entry defined next.
                pPointTan.Initialize(AeronauticalEngine.FBKeyholeAzPtName, FBConstants.inPoint2Name, AeronauticalEngine.FBKeyholeAzPtDesc, FBConstants.inAzimuth1Name, pltsFBMeasurementType.pltsFBMtPoint, pltsFBParameterType.pltsFBPtRequired, esriDirectionUnits.esriDURadians, pltsFBLinearUnits.pltsFBLuMeters, false, pltsFBValueType.pltsFBNullable, null);
                m_ipParameterList.Add(pPointTan);

                //FBParameter Azimuth
                IFBParameter pAzimuth = new FBParameterClass();
                // Required azimuth in radians. Execute passes it to the intersection, and its
                // reverse (azimuth plus π) to the forward step.
                pAzimuth.Initialize(AeronauticalEngine.FBKeyholeAzName, FBConstants.inAzimuth1Name, AeronauticalEngine.FBKeyholeAzDesc, FBConstants.NullRefParameter, pltsFBMeasurementType.pltsFBMtAzimuth, pltsFBParameterType.pltsFBPtRequired, esriDirectionUnits.esriDURadians, pltsFBLinearUnits.pltsFBLuMeters, false, pltsFBValueType.pltsFBPositive, 0.0);
                m_ipParameterList.Add(pAzimuth);

                //FBParameter Corresponding Space Reference Radius
                IFBParameter pCASpaceSizeOffLine = new FBParameterClass();
                // Reference radius of the circle that the azimuth line is intersected with; it is
                // separate from the keyhole circle's own radius.
                pCASpaceSizeOffLine.Initialize(AeronauticalEngine.FBCAKeyholeRefRadName, FBConstants.inDistance2Name, AeronauticalEngine.FBCAKeyholeRefRadDesc, FBConstants.NullRefParameter, pltsFBMeasurementType.pltsFBMtDistance, pltsFBParameterType.pltsFBPtRequired, esriDirectionUnits.esriDURadians, pltsFBLinearUnits.pltsFBLuMeters, false, pltsFBValueType.pltsFBPositive, 0.0);
                m_ipParameterList.Add(pCASpaceSizeOffLine);

                //FBParameter Circle A Depth Off Line
                IFBParameter pDepthOffLineCircleA = new FBParameterClass();
                // Side depth A, passed as the second offset of the buffer segment.
                pDepthOffLineCircleA.Initialize(AeronauticalEngine.FBKeyholeLBName, FBConstants.inDistance3Name, AeronauticalEngine.FBKeyholeLBDesc, FBConstants.NullRefParameter, pltsFBMeasurementType.pltsFBMtDistance, pltsFBParameterType.pltsFBPtRequired, esriDirectionUnits.esriDURadians, pltsFBLinearUnits.pltsFBLuMeters, false, pltsFBValueType.pltsFBPositive, 0.0);
                m_ipParameterList.Add(pDepthOffLineCircleA);

                //FBParameter Circle B Depth Off Line
                IFBParameter pDepthOffLineCircleB = new FBParameterClass();
                // Side depth B, passed as the first offset of the buffer segment.
                pDepthOffLineCircleB.Initialize(AeronauticalEngine.FBKeyholeRBName, FBConstants.inDistance4Name, AeronauticalEngine.FBKeyholeRBDesc, FBConstants.NullRefParameter, pltsFBMeasurementType.pltsFBMtDistance, pltsFBParameterType.pltsFBPtRequired, esriDirectionUnits.esriDURadians, pltsFBLinearUnits.pltsFBLuMeters, false, pltsFBValueType.pltsFBPositive, 0.0);
                m_ipParameterList.Add(pDepthOffLineCircleB);

                //FBParameter Magnetic Variation
                IFBParameter pMagVar = new FBParameterClass();
                // Optional magnetic variation, referencing the azimuth point parameter. Execute
                // reads neither this entry nor the two that follow.
                pMagVar.InitializeMagVar(AeronauticalEngine.FBMVVName, FBConstants.inMagVarValue1,
                    AeronauticalEngine.FBMVVDesc, FBConstants.inPoint2Name,
                    pltsFBMeasurementType.pltsFBMtAzimuth, pltsFBParameterType.pltsFBPtOptional,
                    esriDirectionUnits.esriDURadians, pltsFBLinearUnits.pltsFBLuMeters,
                    false, pltsFBValueType.pltsFBPositive, 0.0);
                m_ipParameterList.Add(pMagVar);

                //FBParameter Magnetic Variation Source
                IFBParameter pMagVarSource = new FBParameterClass();
                // Optional enumeration parameter whose default source is a user-entered value.
                pMagVarSource.InitializeEnum(AeronauticalEngine.FBMVSName, FBConstants.inMagVarSource, AeronauticalEngine.FBMVSDesc, FBConstants.NullRefParameter, pltsFBMeasurementType.pltsFBMtNone, pltsFBParameterType.pltsFBPtOptional, esriDirectionUnits.esriDURadians, pltsFBLinearUnits.pltsFBLuMeters, false, pltsFBParameterListEnumerations.pltsFBpleMagVarSource, pltsFBMagVarSource.pltsFBMVSUserValue);
                m_ipParameterList.Add(pMagVarSource);
                //FBParameter Magnetic Variation Year
                IFBParameter pMagVarYear = new FBParameterClass();
                // Optional enumeration parameter defaulting to a custom year.
                pMagVarYear.InitializeEnum(AeronauticalEngine.FBMVYName, FBConstants.inMagVarYear, AeronauticalEngine.FBMVYDesc, FBConstants.NullRefParameter, pltsFBMeasurementType.pltsFBMtNone, pltsFBParameterType.pltsFBPtOptional, esriDirectionUnits.esriDURadians, pltsFBLinearUnits.pltsFBLuMeters, false, pltsFBParameterListEnumerations.pltsFBpleMagVarYear, pltsFBMagVarYear.pltsFBMVYearCustom);
                m_ipParameterList.Add(pMagVarYear);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException((typeof(FBCircleAzKeyhole)).Namespace, ex);
            }
        }

        #endregion Constructors

        /// <summary>
        /// Passes the internal name and the display name to the base class; the description is set
        /// separately below.
        /// </summary>
        public FBCircleAzKeyhole() : base("FBCircleAzKeyhole", AeronauticalEngine.FBCircleAzKeyholeDispName, "", 0)
        {
            m_strDescription = AeronauticalEngine.FBCircleAzKeyholeDescription;
        }

        #region BaseFBFunction Overrides

        /// <summary>
        /// Function parameter info 
        /// </summary>
        public override IFBParameterList ParameterInfo
        {
            // Returns a clone so that callers fill in a copy and never change the shared static
            // template.
            get { return m_ipParameterList.Clone() as IFBParameterList; }
        }

        /// <summary>
        /// Executes the function based on the input FBFunctionSettings
        /// </summary>
        /// <param name="ipFBFunctionSettings">Function settings</param>
        /// <param name="ipParameterList">Parameters list</param>
        /// <param name="ipMessages">Messages and Log</param>
        /// <returns>Success/Failure</returns>
        public override bool Execute(IFBFunctionSettings ipFBFunctionSettings, ref IFBParameterList ipParameterList, ref IGPMessages ipMessages)
        {
            // Stays false unless base.Execute succeeds and no later step fails.
            bool retVal = false;
            try
            {
                // Later steps run only when the base execution succeeds, and they use the
                // inherited environment field.
                retVal = base.Execute(ipFBFunctionSettings, ref ipParameterList, ref ipMessages);
                if (retVal)
                {
                    IFBSpatialLibrary pSpatialLib = ipFBFunctionSettings.GetSpatialLibrary();
                    IFBGeometryLibrary pGeomLib = ipFBFunctionSettings.GetGeometryLibrary();
                    IFBEnvironment pFBEnv = m_ipFBEnvironment;

                    // A new topology operator is made per call and bound to the current
                    // environment before the union.
                    IFBTopologyOperator pFBTopologyOperator = new FBTopologyOperatorClass();
                    pFBTopologyOperator.Environment = pFBEnv;

                    // Remove any existing geometry in the collection to prevent adding additive geometries.
                    // This only occurs in batch mode where each run of the function does not create a new instance of the FB Geometry Collection
                    m_ipFBGeometryCollection.RemoveAll();
                    // The inner try turns any failure while building geometry into an error
                    // message and a false result, while the collection emptied above stays as it
                    // is.
                    try
                    {
                        // Both points must arrive as IFBPointProperties. Otherwise the error names
                        // the parameter's display name and the method returns before building any
                        // geometry.
                        IFBParameter pFBPoint = ipParameterList.GetParameterByName(FBConstants.inPoint1Name);
                        IFBPointProperties pPoint = pFBPoint.Value as IFBPointProperties;
                        if (pPoint == null)
                        {
                            ipMessages.AddError(FBConstants.PointErrorCode, String.Format("({0}) {1}", pFBPoint.DisplayName, "Point was null or not of type IPoint!"));
                            return false;
                        }

                        IFBParameter pFBPointTan = ipParameterList.GetParameterByName(FBConstants.inPoint2Name);
                        IFBPointProperties pPointTan = pFBPointTan.Value as IFBPointProperties;
                        if (pPointTan == null)
                        {
                            ipMessages.AddError(FBConstants.PointErrorCode, String.Format("({0}) {1}", pFBPointTan.DisplayName, "Point was null or not of type IPoint!"));
                            return false;
                        }

                        // Direct unboxing casts: a null value throws NullReferenceException and a
                        // non-double throws InvalidCastException, both caught by the inner catch.
                        double dRadius = (double)ipParameterList.GetParameterByName(FBConstants.inDistance1Name).Value;
                        double dAzimuth = (double)ipParameterList.GetParameterByName(FBConstants.inAzimuth1Name).Value;
                        double dRefKholeRad = (double)ipParameterList.GetParameterByName(FBConstants.inDistance2Name).Value;
                        double dDepthOffLineCircleA = (double)ipParameterList.GetParameterByName(FBConstants.inDistance3Name).Value;
                        double dDepthOffLineCircleB = (double)ipParameterList.GetParameterByName(FBConstants.inDistance4Name).Value;

                        //Define a point in the ownship area to start the construction of the keyhole
                        double dDirectionAngle;
                        double dSuppDirectionAngle;
                        double dGeoDetLength;
                        // Geodesic inverse from the center to the azimuth point, in radians and
                        // meters. Only the returned length is used below.
                        pSpatialLib.Inverse(pPoint.Point, pPointTan.Point, out dSuppDirectionAngle, out dDirectionAngle, out dGeoDetLength, esriDirectionUnits.esriDURadians, pltsFBLinearUnits.pltsFBLuMeters);
                        // Search length for the intersection: the center-to-point distance plus
                        // five radii. For example, 10,000 m apart with a 2,000 m radius gives
                        // 20,000 m.
                        double dExpanedGeoDetLen = dGeoDetLength + (dRadius * 5);

                        // The environment must also be IFBGeometrySettings to supply the
                        // densification segment length. If it is not, the null reference throws
                        // and is caught.
                        IFBGeometrySettings pFBGeoSetting = m_ipFBEnvironment as IFBGeometrySettings;

                        // Intersects the geodesic line from the azimuth point along dAzimuth with
                        // a circle of the reference radius around the center. The expanded length
                        // and segment length are passed along with it.
                        IPointCollection pResPC = pSpatialLib.CircleAzimuthIntersect(pPoint.Point, pPointTan.Point, dAzimuth, dRefKholeRad, pFBGeoSetting.SegmentLength, dExpanedGeoDetLen, pltsFBArcType.pltsFBAtGeodesic, esriDirectionUnits.esriDURadians, pltsFBLinearUnits.pltsFBLuMeters);
                        // The point collection is cast to IGeometryCollection only to count
                        // results. With no intersection, an error is reported and nothing is
                        // added.
                        if (((ESRI.ArcGIS.Geometry.IGeometryCollection)pResPC).GeometryCount == 0)
                        {
                            retVal = false;
                            ipMessages.AddError(FBConstants.FunctionExceptionErrorCode, AeronauticalEngine.FBErrorNoIntersectionFound);
                        }
                        else
                        {
                            //Get the intersection for the reference keyhole circle
                            IPoint pKarcIntersecPt = pResPC.get_Point(0);
                            // Only the first intersection point (index 0) is used. This step moves
                            // zero meters along the reversed azimuth from the azimuth point, and
                            // the result becomes the start of the buffer segment.
                            IPoint pPntOppAz = pSpatialLib.Forward(pPointTan.Point, Math.PI + dAzimuth, 0, esriDirectionUnits.esriDURadians, pltsFBLinearUnits.pltsFBLuMeters);

                            // Both buffer endpoints are wrapped in point properties bound to the
                            // same environment, as FBBufferSegment takes properties rather than
                            // raw points.
                            IFBPointProperties pFBPtTanOpp = new FBPointPropertiesClass();
                            pFBPtTanOpp.Environment = pFBEnv;
                            pFBPtTanOpp.Point = pPntOppAz;

                            IFBPointProperties pFBKarcOpp = new FBPointPropertiesClass();
                            pFBKarcOpp.Environment = pFBEnv;
                            pFBKarcOpp.Point = pKarcIntersecPt;

                            //Build buffer segment
                            m_ipFBFunctionUtilities.Environment = pFBEnv;
                            // Buffers from the azimuth point to the circle intersection with round
                            // end caps, passing depth B before depth A.
                            IFBGeometry pFBBufGeom = m_ipFBFunctionUtilities.FBBufferSegment(pFBPtTanOpp, pFBKarcOpp, dDepthOffLineCircleB, dDepthOffLineCircleA, pltsFBBufferEndType.pltsFBetRound);

                            //Build the reference space circle
                            m_ipFBGeometryPropertiesHelper.Environment = pFBEnv;
                            // Builds geodesic circle parameters from the center point properties
                            // and the user radius, in radians and meters.
                            IFBParameterList pParList = m_ipFBGeometryPropertiesHelper.CreateFBGeodesicCircleParameters(pPoint, dRadius, esriDirectionUnits.esriDURadians, pltsFBLinearUnits.pltsFBLuMeters);

                            // Create the geometry
                            IFBGeometry pFBGeomRefSpaceCir = m_ipFBFunctionUtilities.BuildGeodesicCircle(pSpatialLib, ref pParList, pPoint.Point.SpatialReference, "", "", "");

                            // A temporary collection holds exactly two pieces, the buffer and the
                            // circle, so they can be unioned in one call.
                            IFBGeometryCollection pFBGeomCol = new FBGeometryCollectionClass();
                            pFBGeomCol.Add(pFBBufGeom);
                            pFBGeomCol.Add(pFBGeomRefSpaceCir);

                            // The union gives the keyhole outline as one geometry.
                            IFBGeometry pFBGeom = pFBTopologyOperator.Union(pFBGeomCol, false);
                            // A union that has more than one part is reported as an error and is
                            // not stored.
                            if (AeroFBFunctionUtilities.HasMultiParts((pFBGeom.Shape as ISegmentCollection).EnumSegments))
                            {
                                retVal = false;
                                ipMessages.AddError(FBConstants.FunctionExceptionErrorCode, AeronauticalEngine.KeyholeCircleAzMultipartFeatureError);
                            }
                            else
                            {
                                // After RemoveAll above, this is the only geometry in the
                                // collection, so the loop that follows labels just this one.
                                m_ipFBGeometryCollection.Add(pFBGeom);

                                //Add the attributes to the new geometry
                                for (int i = 0; i < m_ipFBGeometryCollection.Count; i++)
                                {
                                    IFBGeometry ipGeometry = m_ipFBGeometryCollection.GetFBGeometry(i);
                                    // Each stored geometry gets the base properties plus the
                                    // keyhole name and label.
                                    AddProperties(ref ipGeometry, ipParameterList);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Reports the exception message from the geometry build and marks the run
                        // as failed.
                        ipMessages.AddError(FBConstants.FunctionExceptionErrorCode, (ex).Message);
                        retVal = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // The outer catch covers base.Execute and the setup before the inner try.
                ipMessages.AddError(FBConstants.FunctionExceptionErrorCode, (ex.Message));
                retVal = false;
            }
            return retVal;
        }//Execute

        /// <summary>
        /// Add properties to the geometry.
        /// </summary>
        /// <param name="ipFBGeometry">FBGeometry </param>
        /// <param name="ipParameterList">Parameters</param>
        public override void AddProperties(ref IFBGeometry ipFBGeometry, IFBParameterList ipParameterList)
        {
            // Base properties are applied first, and the name and label set here then overwrite
            // any base values.
            base.AddProperties(ref ipFBGeometry, ipParameterList);

            ipFBGeometry.Name = AeronauticalEngine.FBKeyHole;
            // The label is the name, a colon and the function name, e.g. "<name>:
            // FBCircleAzKeyhole" when FunctionName holds the internal name.
            ipFBGeometry.Label = ipFBGeometry.Name + ": " + ipFBGeometry.FunctionName;
        }//AddProperties

        /// <summary>
        /// Reset the function and its parameter properties
        /// </summary>
        public override void Reset()
        {
            try
            {
                if (m_ipParameterList != null)
                {
                    // Resets the shared static template, which affects every instance of this
                    // function.
                    m_ipParameterList.Reset();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }//Reset

        /// <summary>
        /// Checks the parameter list is valid for the function. 
        /// If not, returns error messages will be returned.
        /// </summary>
        /// <param name="ipParameterList">Parameters list</param>
        /// <param name="ipMessages">Messages object</param>
        public override bool Validate(IFBParameterList ipParameterList, ref IGPMessages ipMessages)
        {
            bool retVal = false;
            try
            {
                // Messages are cleared first, so only errors from this validation remain
                // afterward.
                ipMessages.Clear();

                // Generic FB Parameter validation for FBPoints
                if (base.Validate(ipParameterList, ref ipMessages))
                {
                    // Direct casts to double, so a null or non-double depth throws and lands in
                    // the catch below, which returns false.
                    double dLBLength = (double)ipParameterList.GetParameterByName(FBConstants.inDistance3Name).Value;
                    double dRBLength = (double)ipParameterList.GetParameterByName(FBConstants.inDistance4Name).Value;
                    // Rejects depths that are exact opposites, e.g. 500 and -500. It also rejects
                    // 0 and 0, since 0.0 equals -0.0.
                    if (dLBLength == (dRBLength * (-1.0)))
                    {
                        ipMessages.AddError(FBConstants.ValidationFailedCode, "Cannot accept buffer distances corresponding to the same space.");
                        return false;
                    }

                    // Do not allow features to be built with zero (0.0) Radius.
                    //  Example: Point feature with zero radius.
                    if (!ValidateParamsForZero(ipParameterList, ref ipMessages, ESRI.Production.Engine.Constants.RadiusZeroErrorString, new string[] { FBConstants.inDistance1Name }))
                    {
                        // The zero check runs before the negative check, and both report the same
                        // radius error string.
                        return false;
                    }

                    // Do not allow features to be built with 'negative' Radius.
                    //  Example: Point feature with -10.0 radius.
                    if (!ValidateParamsLessThanZero(ipParameterList, ref ipMessages, ESRI.Production.Engine.Constants.RadiusZeroErrorString, new string[] { FBConstants.inDistance1Name }))
                    {
                        return false;
                    }
                    // All checks on the two depths and the radius have passed.
                    return true;
                }
                // Reached only when base.Validate fails, and retVal is still false here.
                return retVal;
            }
            catch (Exception ex)
            {
                // Exceptions are handed to ExceptionHandler and not rethrown, and the method then
                // returns false.
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return retVal;
        }//Validate

        /// <summary>
        /// Returns if the given Spatial library is supported
        /// </summary>
        /// <param name="ipFBSpatialLibrary">Spatial library</param>
        /// <returns></returns>
        public override bool IsSpatialLibrarySupported(IFBSpatialLibrary ipFBSpatialLibrary)
        {
            // A null library, or one lacking either of the two methods, is reported as
            // unsupported.
            bool bSupported = false;
            if (ipFBSpatialLibrary != null)
            {
                // Both crossing pairing and geodesic circle support are required before the
                // library is accepted.
                if (ipFBSpatialLibrary.SupportsMethod(pltsFBSpatialLibraryMethods.pltsFBsmFindCrossingPairing))
                {
                    if (ipFBSpatialLibrary.SupportsMethod(pltsFBSpatialLibraryMethods.pltsFBsmGeodesicCircle))
                    {
                        bSupported = true;
                    }
                }
            }
            return bSupported;
        }//IsSpatialLibrarySupported

        /// <summary>
        /// Returns if the given Geometry library is supported
        /// </summary>
        /// <param name="ipFBGeometryLibrary">Geometry library</param>
        /// <returns></returns>
        public override bool IsGeometryLibrarySupported(IFBGeometryLibrary ipFBGeometryLibrary)
        {
            // Every geometry library, including null, is accepted.
            return true;
        }//IsGeometryLibrarySupported

        #endregion BaseFBFunction Overrides
    }//FBCircleAzKeyhole

}//namespace
