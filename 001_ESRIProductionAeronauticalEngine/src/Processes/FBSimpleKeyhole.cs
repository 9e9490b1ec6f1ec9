using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Aeronautical.Engine.Processes
{
    using Engine = ESRI.Production.Engine;

    /// <summary>
    /// 	 Summary description for ESRI.Production.Aeronautical.Engine.FBSimpleKeyhole. 
    /// </summary>
    [Guid("AF86D963-41E6-4009-982C-CB80B4652975"),
     ClassInterface(ClassInterfaceType.None),
     ComVisible(true)]
    public sealed class FBSimpleKeyhole : Engine.BaseFBFunction
    {
        #region private variables

        // shared because it is static
        private static readonly Engine.IFBParameterList m_ipParameterList;
        private static Engine.IGeodesyUtilities m_ipGeodesyUtilities;

        #endregion

        #region constructor/destructor

        /// <summary>
        /// Runs once per AppDomain, before first use of the type, so every instance shares this one
        /// parameter list and geodesy helper. If a step throws, the exception is handled and not
        /// rethrown, and the list keeps only the parameters added before the failure.
        /// </summary>
        static FBSimpleKeyhole()
        {
            //Setup parameters
            try
            {
                //Spatial Library
                m_ipGeodesyUtilities = new Engine.GeodesyUtilitiesClass();

                //Parameter array static, so only load once! (only one per instance anyways)
                m_ipParameterList = new Engine.FBParameterListClass();
                // Parameters are added in the order in which clients see them. Execute and
                // Validate look them up by name, not by position, so the order here does not
                // affect them.
                Engine.IFBParameter pParameter = new Engine.FBParameterClass();

                //Point Parameter property setup.
                pParameter.Initialize("Center Point",
                    ESRI.Production.Aeronautical.Engine.Processes.FBConstants.inPoint1Name,
                    "Center Point for Geodesic Circle", ESRI.Production.Aeronautical.Engine.Processes.FBConstants.inAzimuth1Name,
                    Engine.pltsFBMeasurementType.esriFBMTNoMeasurement, Engine.pltsFBParameterType.esriFBPTPoint,
                    esriDirectionUnits.esriDURadians, Engine.pltsFBLinearUnits.esriFBLUMeters,
                    false,
                    Engine.pltsFBValueType.esriFBVTInvalid,
                    null);

                //Add parameter to parameter list
                m_ipParameterList.Add(pParameter);

                //Keyhole distance property setup.  No Environment needs able to convert regardless
                pParameter = new Engine.FBParameterClass();
                // The value is stored in nautical miles. Execute passes it to the circle builder
                // with that unit, so the unit here and the unit there must match.
                pParameter.Initialize("Radius",
                    ESRI.Production.Aeronautical.Engine.Processes.FBConstants.inDistance1Name,
                    "Radius of Geodesic Circle.", ESRI.Production.Aeronautical.Engine.Processes.FBConstants.NullRefParameter,
                    Engine.pltsFBMeasurementType.esriFBMTDistance,
                    Engine.pltsFBParameterType.esriFBPTPoint,
                    esriDirectionUnits.esriDURadians,
                    Engine.pltsFBLinearUnits.esriFBLUNauticalMiles,
                    false,
                    Engine.pltsFBValueType.esriFBVTDouble,
                    0.0);

                m_ipParameterList.Add(pParameter);

                //Azimuth property setup.  No environment needs able to convert regardless.
                pParameter = new Engine.FBParameterClass();
                // The azimuth is held in radians. Execute subtracts the magnetic variation, also
                // in radians, before projecting the corridor end point.
                pParameter.Initialize("Azimuth",
                    ESRI.Production.Aeronautical.Engine.Processes.FBConstants.inAzimuth1Name,
                    "Azimuth from input point.", ESRI.Production.Aeronautical.Engine.Processes.FBConstants.NullRefParameter,
                    Engine.pltsFBMeasurementType.esriFBMTAzimuth,
                    Engine.pltsFBParameterType.esriFBPTPoint,
                    esriDirectionUnits.esriDURadians,
                    Engine.pltsFBLinearUnits.esriFBLUMeters,
                    false,
                    Engine.pltsFBValueType.esriFBVTDouble,
                    0.0);

                m_ipParameterList.Add(pParameter);

                //Buffer dist property setup.  No Environment needs able to convert regardless.
                pParameter = new Engine.FBParameterClass();
                // Length of the corridor from the centre point, in nautical miles. It is passed
                // directly to Forward with the same unit.
                pParameter.Initialize("Azimuth Distance",
                    ESRI.Production.Aeronautical.Engine.Processes.FBConstants.inDistance2Name,
                    "Distance on azimuth vector from point 1.",
                    ESRI.Production.Aeronautical.Engine.Processes.FBConstants.NullRefParameter,
                    Engine.pltsFBMeasurementType.esriFBMTDistance,
                    Engine.pltsFBParameterType.esriFBPTPoint,
                    esriDirectionUnits.esriDURadians,
                    Engine.pltsFBLinearUnits.esriFBLUNauticalMiles,
                    false,
                    Engine.pltsFBValueType.esriFBVTDouble,
                    0.0);

                m_ipParameterList.Add(pParameter);

                //Left Buffer dist property setup.  No Environment needs able to convert regardless.
                pParameter = new Engine.FBParameterClass();
                // The left and right buffers are the corridor half-widths on each side of the
                // centre line. Validate rejects the pair when one is the negative of the other.
                pParameter.Initialize("Left Buffer",
                    ESRI.Production.Aeronautical.Engine.Processes.FBConstants.inDistance3Name,
                    "Left buffer distance.",
                    ESRI.Production.Aeronautical.Engine.Processes.FBConstants.NullRefParameter,
                    Engine.pltsFBMeasurementType.esriFBMTDistance,
                    Engine.pltsFBParameterType.esriFBPTPoint,
                    esriDirectionUnits.esriDURadians,
                    Engine.pltsFBLinearUnits.esriFBLUNauticalMiles,
                    false,
                    Engine.pltsFBValueType.esriFBVTDouble,
                    0.0);

                m_ipParameterList.Add(pParameter);

                //Right Buffer dist property setup.  No Environment needs able to convert regardless.
                pParameter = new Engine.FBParameterClass();
                pParameter.Initialize("Right Buffer",
                    ESRI.Production.Aeronautical.Engine.Processes.FBConstants.inDistance4Name,
                    "Right buffer distance.",
                    ESRI.Production.Aeronautical.Engine.Processes.FBConstants.NullRefParameter,
                    Engine.pltsFBMeasurementType.esriFBMTDistance,
                    Engine.pltsFBParameterType.esriFBPTPoint,
                    esriDirectionUnits.esriDURadians,
                    Engine.pltsFBLinearUnits.esriFBLUNauticalMiles,
                    false,
                    Engine.pltsFBValueType.esriFBVTDouble,
                    0.0);

                m_ipParameterList.Add(pParameter);

                //Mag Var property setup.  No environment needed able to convert regardless.
                pParameter = new Engine.FBParameterClass();
                // Declared as an environment parameter tied to the centre point, so the magnetic
                // variation can be resolved at that location. The value is in radians.
                pParameter.InitializeMagVar("MagVar Value",
                    ESRI.Production.Aeronautical.Engine.Processes.FBConstants.inMagVarValue1, "MagVar value for azimuth.",
                    ESRI.Production.Aeronautical.Engine.Processes.FBConstants.inPoint1Name,
                    Engine.pltsFBMeasurementType.esriFBMTAzimuth,
                    Engine.pltsFBParameterType.esriFBPTEnvironment,
                    esriDirectionUnits.esriDURadians,
                    Engine.pltsFBLinearUnits.esriFBLUMeters,
                    false,
                    Engine.pltsFBValueType.esriFBVTDouble,
                    0.0);

                m_ipParameterList.Add(pParameter);

                //MagVar Source property setup.  No environment needs able to convert regardless.
                pParameter = new Engine.FBParameterClass();
                // The default source is the declination at the point. Reset restores this value.
                pParameter.InitializeEnum("MagVar Source",
                    ESRI.Production.Aeronautical.Engine.Processes.FBConstants.inMagVarSource, "Source for MagVar value.",
                    ESRI.Production.Aeronautical.Engine.Processes.FBConstants.NullRefParameter,
                    Engine.pltsFBMeasurementType.esriFBMTNone,
                    Engine.pltsFBParameterType.esriFBPTEnvironment,
                    esriDirectionUnits.esriDURadians,
                    Engine.pltsFBLinearUnits.esriFBLUMeters,
                    false,
                    Engine.pltsFBParameterListEnumerations.esriFBPLEMagVarSource,
                    Engine.pltsFBMagVarSource.esriFBMVSDeclinationAtPoint);

                m_ipParameterList.Add(pParameter);

                //Year property setup. No environment needed able to convert regardless.
                pParameter = new Engine.FBParameterClass();
                // The default year is the current year.
                pParameter.InitializeEnum("MagVar Year",
                    ESRI.Production.Aeronautical.Engine.Processes.FBConstants.inMagVarYear,
                    "MagVar Year.",
                    ESRI.Production.Aeronautical.Engine.Processes.FBConstants.NullRefParameter,
                    Engine.pltsFBMeasurementType.esriFBMTNone,
                    Engine.pltsFBParameterType.esriFBPTEnvironment,
                    esriDirectionUnits.esriDURadians,
                    Engine.pltsFBLinearUnits.esriFBLUMeters,
                    false,
                    Engine.pltsFBParameterListEnumerations.esriFBPLEMagVarYear,
                    Engine.pltsFBMagVarYear.esriFBMVYearCurrent);

                m_ipParameterList.Add(pParameter);
            }
        catch (Exception exc)
        {
            // Any failure during static setup is reported here instead of being thrown from a type
            // initializer.
            Engine.ExceptionHandler.HandleException(typeof (FBSimpleKeyhole).Namespace, exc);
        }
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public FBSimpleKeyhole()
            : base("FBAeroSimpleKeyholeAirspace", AeronauticalEngine.FBAeroSimpleKeyholeAirspaceDispName, "", 0)
    {
            //Note that this base constructor has to be called right away.

            //Warning: Accessing variables or properties that are defined outside of this object will most likely
            //cause this function to become non-reentrant. BaseFBFunction is not shared across instances!

            // All static initialization performed in static constructor...nothing to do here. Redefine m_strDescription as needed.
            m_strDescription = AeronauticalEngine.FBKeyholeOnePointDescription;
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// In the derived class, you can assume that the base functionality for ParameterInfo, SourceFeatureCount, get_Parameter, SetParameterValue, ValidateAndEdit, and SourceFeature was implemented correctly so that 
        /// you do not have to modify this function.
        /// </summary>
        public override ESRI.Production.Engine.IFBParameterList ParameterInfo
        {
            // Returns a clone, so each caller edits its own copy while the shared static list
            // keeps the defaults.
            get
            {
                //IMPORTANT: This returns a reference!  Therefore, the user meta-data will be available,
                //but the values in the parameter list (and user meta-data as well) will be instance based!
                //This is much safer since this function can not maintain state so long as it is called in 
                //the following order atleast once per instance from outside.  However, with the Reset
                //function, the clients should be able maintain sensible state (i.e. their instance copy will
                //be equal to a Reset instance).

                //Pitfalls:
                //The fine point is getting both copies in sync at the exact moments when necessary!

                //Called once for each instance in the array of type FBParameterFunction to reconstruct the
                //Parameter array list and param descriptors. First called using the shared constructors to populate
                //data and then clones the results for safety to instances...
                return m_ipParameterList.Clone() as Engine.IFBParameterList;
            }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// In the derived class, you can assume that the base functionality for the parameters, paramInfo, and messages were set correctly so that you do not have to modify 
        /// these objects inside the function. Use the local methods: AddProperties and AddMessage to set properties on FBGeometries and create new messages respectively. Environments will have already been set on objects you 
        /// return before they are returned from this function.Below is how you might call this function.
        /// 
        /// public IEnumerable<FFFeatureGenerator> GenerateFeatures(IFBFunctionSettings settings, ref IFBParameterList parameters, IGPMessages messages) 
        /// {
        ///     IEnumerable<FFFeatureGenerator> fbGeometryCollection = null;
        ///     settings.DefineSystemEnvironment(settings.GetCurrentFieldEnvironment());
        ///     bool bSucceded = base.Execute(settings, ref parameters, messages);
        ///     if (bSucceded == true)
        ///         fbGeometryCollection = CreateFeatures(settings, ref parameters, ref messages);
        ///     return fbGeometryCollection;
        ///  }
        /// </summary>
        /// <param name="ipFBFunctionSettings">Inputs. </param>
        /// <param name="ipParameterList">Outputs. </param>
        /// <param name="ipMessages">Messages to report to user.</param>
        /// <returns></returns>
        public override bool Execute(ESRI.Production.Engine.IFBFunctionSettings ipFBFunctionSettings,
                            ref ESRI.Production.Engine.IFBParameterList ipParameterList, ref IGPMessages ipMessages)
        {
            // Set up default return value.
            bool bSuccessful = false;
            // The outer catch covers failures in base.Execute and in the setup before the inner
            // try. Both catches report code 5002 and return false.
            try
            {
                // Always call the base first.
                bSuccessful = base.Execute(ipFBFunctionSettings, ref ipParameterList, ref ipMessages);

                // Make sure everything checks out. Use bresults.
                if (bSuccessful)
                {
                    // Get the FB Spatial library
                    Engine.IFBSpatialLibrary fSpatialLibrary = ipFBFunctionSettings.GetSpatialLibrary();
                    // This library object is fetched but not used in the steps below.
                    Engine.IFBGeometryLibrary fGeometryLibrary = ipFBFunctionSettings.GetGeometryLibrary();

                    // Get the environment.
                    Engine.IFBEnvironment ipEnv = m_ipFBEnvironment;

                    // The topology operator must have the environment set before Union is called,
                    // so both inputs are merged under the same settings.
                    Engine.IFBTopologyOperator oTopoOperator = new Engine.FBTopologyOperatorClass();
                    oTopoOperator.Environment = m_ipFBEnvironment;

                    //Remove all existing FBGeometry from the collection if any exists.
                    m_ipFBGeometryCollection.RemoveAll();

                    // Process accordingly
                    try
                    {

                        // Get the input Point
                        Engine.IFBParameter pFBParameter = ipParameterList.GetParameterByName(FBConstants.inPoint1Name);
                        // A null result covers two cases: a missing value, or a value that is not
                        // point properties.
                        Engine.IFBPointProperties oPntProps = pFBParameter.Value as Engine.IFBPointProperties;

                        // This check must stop execution before the point is dereferenced in
                        // Forward and the dateline checks below.
                        if (oPntProps == null)
                        {
                            // Code 5001 marks a bad input point; 5002 is used for exceptions.
                            ipMessages.AddError(FBConstants.PointErrorCode,
                                                String.Format("({0}) {1}", pFBParameter.DisplayName, "Point was null or not of type IPoint!"));
                            // Returns false early without reaching the geometry steps, so the
                            // collection emptied above stays empty.
                            return false;
                        }

                        //Get parameter values to get buffered geometry
                        double dRadiusOfGeodesicCircle =
                            (double)ipParameterList.GetParameterByName(FBConstants.inDistance1Name).Value;
                        // Each cast requires the parameter Value to hold a boxed double. Any other
                        // type throws InvalidCastException, which the inner catch reports as 5002.
                        double dAzimuthDistance =
                            (double)ipParameterList.GetParameterByName(FBConstants.inDistance2Name).Value;
                        double dLeftBuffer =
                            (double)ipParameterList.GetParameterByName(FBConstants.inDistance3Name).Value;
                        double dRightBuffer =
                            (double)ipParameterList.GetParameterByName(FBConstants.inDistance4Name).Value;
                        double dMagVar =
                            (double)ipParameterList.GetParameterByName(FBConstants.inMagVarValue1).Value;
                        double dAzimuth =
                            (double)ipParameterList.GetParameterByName(FBConstants.inAzimuth1Name).Value;
                        // Converts the azimuth to a magnetic-corrected bearing and wraps it into
                        // the range 0 to 2π. Example: azimuth 0.1 rad with variation 0.2 rad gives
                        // -0.1, which wraps to about 6.183 rad. The dateline tests below depend on
                        // this range.
                        dAzimuth = m_ipGeodesyUtilities.NormalizeRadians0To2pi(dAzimuth - dMagVar);

                        //need to check user dateline, figure out what the geometries dateline situation is.  Here lets just
                        //compute out the destination point below
                        IPoint pPointTo = fSpatialLibrary.Forward(oPntProps.Point, dAzimuth, dAzimuthDistance, esriDirectionUnits.esriDURadians, Engine.pltsFBLinearUnits.esriFBLUNauticalMiles);

                        // Take care of crossing dateline
                        if (dAzimuth > 0 && dAzimuth < Math.PI)
                        {
                            // For a bearing that points east, a destination X smaller than the
                            // start X means the path crossed 180°. Example: start 170, destination
                            // -175 becomes 185, so the corridor stays continuous instead of
                            // spanning the globe.
                            if (oPntProps.Point.X > pPointTo.X)
                            {
                                // This assumes X is in degrees of longitude.
                                pPointTo.X = 360 + pPointTo.X;
                            }
                        }
                        else if (dAzimuth > Math.PI && dAzimuth < (2 * Math.PI))
                        {
                            // This is the westward mirror case. Example: start -170, destination
                            // 175 becomes -185.
                            if (oPntProps.Point.X < pPointTo.X)
                            {
                                // Bearings of exactly 0 or π run due north or south and fall
                                // outside both branches, so they are never shifted.
                                pPointTo.X = -360 + pPointTo.X;
                            }
                        }
                        // The destination gets the input point's spatial reference, so the segment
                        // and the circle are built and unioned in the same coordinate system.
                        pPointTo.SpatialReference = oPntProps.Point.SpatialReference;

                        //Create a Significant Point for Segment
                        Engine.IFBPointProperties pSigPoint = new Engine.FBPointPropertiesClass();
                        // The environment must be set before the point is handed to the helper,
                        // which builds parameters from it.
                        pSigPoint.Environment = m_ipFBEnvironment;
                        pSigPoint.Point = pPointTo;
                        // The source and point types are fixed values for this function. They are
                        // not taken from the parameters.
                        pSigPoint.SourceType = Engine.pltsFBSignificantPointSourceType.esriFBSPSTEnRouteVOR;
                        pSigPoint.Type = Engine.pltsFBSignificantPointType.esriFBSPTFlyOverPoint;

                        //Helper for parameters creation and buffering
                        Engine.IFBGeometryPropertiesHelper oHelper = new Engine.FBGeometryPropertiesHelperClass();
                        // The helper needs the environment to convert the buffer distances given
                        // in nautical miles.
                        oHelper.Environment = m_ipFBEnvironment;

                        //Create params for segment to send to client function
                        Engine.IFBParameterList ipSegParams = oHelper.CreateBufferedSegmentParameters2(oPntProps, pSigPoint,
                                                                                     dLeftBuffer, dRightBuffer,
                                                                                     Engine.pltsFBBufferEndType.esriFBBEGeodesicPoint,
                                                                                     esriDirectionUnits.esriDURadians,
                                                                                     Engine.pltsFBLinearUnits.esriFBLUNauticalMiles);

                        //Call to build Geodesic Buffered Segment
                        Engine.IFBFunctionUtilities oUtil = new Engine.FBFunctionUtilitiesClass();
                        // The builders on this utility use its environment, so it must be set
                        // before either call.
                        oUtil.Environment = m_ipFBEnvironment;
                        // A null result here is allowed. The branches below still output the
                        // circle alone.
                        Engine.IFBGeometry pGeodesicBufferedSegment = oUtil.FBGeodesicBufferSegment(fSpatialLibrary, ref ipSegParams,
                                                                                   oPntProps.Point.SpatialReference, "", "", "");

                        //Call to build keyhole.
                        Engine.IFBParameterList ipParams = oHelper.CreateFBGeodesicCircleParameters(oPntProps, dRadiusOfGeodesicCircle,
                                                  esriDirectionUnits.esriDURadians, Engine.pltsFBLinearUnits.esriFBLUNauticalMiles);

                        // The circle uses the uncorrected centre point and the radius, so magnetic
                        // variation affects only the corridor.
                        Engine.IFBGeometry pGeodesicCircle = oUtil.BuildGeodesicCircle(fSpatialLibrary, ref ipParams,
                                                                 oPntProps.Point.SpatialReference, "", "", "");

                        // If Keyhole and Segment created then union otherwise just add the one that was created.
                        if ((pGeodesicBufferedSegment != null) && (pGeodesicCircle != null))
                        {
                            // The union needs both parts in one collection. The false flag is
                            // passed through to the topology operator unchanged.
                            Engine.IFBGeometryCollection fGeoCollection = new Engine.FBGeometryCollectionClass();
                            fGeoCollection.Add(pGeodesicBufferedSegment);
                            fGeoCollection.Add(pGeodesicCircle);

                            // Unioning the two parts yields one keyhole outline instead of two
                            // overlapping shapes.
                            Engine.IFBGeometry pUnifedGeometry = oTopoOperator.Union(fGeoCollection, false);
                            m_ipFBGeometryCollection.Add(pUnifedGeometry);
                        }
                        else if ((pGeodesicBufferedSegment == null) && (pGeodesicCircle != null))
                        {
                            // Only the circle was built, so it is output alone.
                            m_ipFBGeometryCollection.Add(pGeodesicCircle);
                        }
                        else if ((pGeodesicBufferedSegment != null) && (pGeodesicCircle == null))
                        {
                            // Only the corridor was built, so it is output alone.
                            m_ipFBGeometryCollection.Add(pGeodesicBufferedSegment);
                        }

                        //  see if the shared envelope x,y units or binsizes need to be changed (largest bins to be safe..., projected precision to be safe...)
                        Engine.ICoordinateMask2 fCoordinateMask = null; ;

                        //We have the envelop, now lets figure out what we need to set resolution on down below
                        Engine.IFBSpatialReferenceSettings pFBSpatialReference = m_ipFBEnvironment as Engine.IFBSpatialReferenceSettings;

                        // The coordinate format is chosen to match whether the environment
                        // reference is projected or geographic.
                        if (pFBSpatialReference.SpatialReference is ProjectedCoordinateSystem)
                        {
                            fCoordinateMask = pFBSpatialReference.ProjectedCoordinateFormat;
                        }
                        else
                        {
                            fCoordinateMask = pFBSpatialReference.GeographicCoordinateFormat;
                        }

                        // Add properties to geometry collection
                        for (int iIndex = 0; iIndex < m_ipFBGeometryCollection.Count; iIndex++)
                        {
                            // Properties are added after all geometry is collected, so the unioned
                            // shape or the single part gets the metadata.
                            Engine.IFBGeometry fFBGeometry = m_ipFBGeometryCollection.GetFBGeometry(iIndex);
                            AddProperties(ref fFBGeometry, ipParameterList);
                        }
                    }
                    catch (Exception exc)
                    {
                        // An error here reports only the exception message under code 5002 and
                        // makes the function return false.
                        ipMessages.AddError(FBConstants.FunctionExceptionErrorCode, exc.Message);
                        bSuccessful = false;
                    }
                }
            }
            catch (Exception exc)
            {
                ipMessages.AddError(FBConstants.FunctionExceptionErrorCode, exc.Message);
                bSuccessful = false;
            }

            // Returns true only if base.Execute succeeded and no exception was caught.
            return bSuccessful;
        }

        /// <summary>
        /// Add these extra FBGeometry properties to the FBGeometry I requested. Specific to this function and must be over ridden.
        /// </summary>
        /// <param name="ipFBGeometry">Input/Output feature.  New feature will have standard metadata created for it.</param>
        /// <param name="ipParameterList">What parameters the caller wants for metadata.  Only those supported will be added to
        /// the feature.</param>
        public override void AddProperties(ref Engine.IFBGeometry ipFBGeometry, Engine.IFBParameterList ipParameterList)
        {
            // Make sure to add the default metadata to the feature.
            base.AddProperties(ref ipFBGeometry, ipParameterList);

            // Every output uses the same keyhole name. The label adds the function name after it.
            ipFBGeometry.Name = AeronauticalEngine.FBKeyHole;
            ipFBGeometry.Label = ipFBGeometry.Name + ": " + ipFBGeometry.FunctionName;
            
        }

        /// <summary>
        /// Reset acts on the static list, so it restores defaults for the shared copy used by all
        /// instances. Clones already handed out are not changed.
        /// </summary>
        public override void Reset()
        {
            try
            {
                //// We can assume that the parameter list will have been initialized in all constructors before
                //// getting to this function. But just in case...
                if (m_ipParameterList != null)
                {
                    // You call reset to reset parameters back to their factory defaults.
                    m_ipParameterList.Reset();
                }
            }
            catch (Exception exc)
            {
                // Exceptions are reported here and not rethrown, so Reset never throws to the
                // caller.
                ESRI.Production.Engine.ExceptionHandler.HandleException(GetType().Namespace, exc);
            }
        }

        /// <summary>
        /// For example, you can simply call m_ipParameterList.Validate which will check each 
        /// of the parameters using the parameter property that was set in the constructor.
        /// Then, call the base Validate function and see if it succeeds. Or you can call each 
        /// parameter by name and personally check the values. This function takes in the current 
        /// values of the IFBParameterList and ensures that all parameters are valid to proceed with 
        /// execution. If the parameter passed in is bad, create an IGPMessage and append the invalid 
        /// parameter to that message. It is possible that one or more parameters are not valid so return 
        /// true when all parameters are good to move on. Otherwise, return false. Below is how you might 
        /// call this function. 
        ///            
        /// public bool Validate(FBParameterList parameters, IGPMessages message)
        /// {
        ///     // call base validate and lot of other logic here.
        /// }
        /// </summary>
        /// <param name="ipParameterList"></param>
        /// <param name="ipMessages"></param>
        /// <returns></returns>
        public override bool Validate(ESRI.Production.Engine.IFBParameterList ipParameterList,
           ref IGPMessages ipMessages)
        {
            // Initialize default return value.
            bool bIsValid = false;
            try
            {
                // Clearing first ensures that only messages from this run are returned.
                ipMessages.Clear();

                // The buffer and radius checks run only after the base checks pass, so the
                // parameter values exist before they are cast.
                if (base.Validate(ipParameterList, ref ipMessages))
                {
                    // Both values must be boxed doubles. Otherwise the cast throws and the catch
                    // returns false.
                    double dLeftBuffer =
                        (double)ipParameterList.GetParameterByName(FBConstants.inDistance3Name).Value;
                    double dRightBuffer =
                        (double)ipParameterList.GetParameterByName(FBConstants.inDistance4Name).Value;

                    // Rejects pairs that cancel each other, such as left 2 and right -2. Exact
                    // double equality is used, so 2 and -2.0000001 pass.
                    if (dLeftBuffer == (dRightBuffer * -1))
                    {
                        ipMessages.AddError(FBConstants.ValidationFailedCode, "Cannot accept buffer distances corresponding to the same space.");
                        return false;
                    }

                    // Next do function specific validation: guard against invalid parameters getting to Execute function.
                    // Usually we accept values less than zero then display a message.
                    if (
                        !ValidateParamsLessThanZero(ipParameterList, ref ipMessages,
                           ESRI.Production.Engine.Constants.RadiusZeroErrorString, new string[] { FBConstants.inDistance1Name }))
                    {
                        // Display error log containing detailed list of whats wrong, etc.
                        return false;
                    }

                    // Other times we do not accept zero.
                    if (
                        !ValidateParamsForZero(ipParameterList, ref ipMessages,
                           ESRI.Production.Engine.Constants.RadiusZeroErrorString, new string[] { FBConstants.inDistance1Name }))
                    {
                        // Display error log containing detailed list of whats wrong, etc.
                        return false;
                    }

                    // We made it through all checks. Great!
                    // Validation worked, so return success to the Validate caller.
                    return true;
                }
            }
            catch (Exception exc)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(GetType().Namespace, exc);
            }
            // Reached only when base validation fails or an exception is caught. In both cases the
            // result is false.
            return bIsValid;
        }

        /// <summary>
        /// You should use the ipSpatialLibrary object that defines the IFBSpatialLibrary interface and check for any operators 
        ///you find necessary for your function. This function is designed to tell the user what operators you 
        ///will use as well as notify the user if their Spatial Library is not capable of performing your calculations. 
        ///See below as an example of how to use this function.
        ///  
        /// public bool IsSpatialLibrarySupported(FBSpatialLibrary ipSpatialLibrary, FBEnvironment ipEnvironment, bool bFeedback)
        /// {
        ///     bool bSAC = false;
        ///     if(ipFBSpatialLibrary != null)
        ///         if(ipSpatialLibrary.SupportsMethod(pltsFBSpatialLibraryMethods.esriFBSLMForward))
        ///         {
        /// If you do not need feedback to the client about missing libraries you may leave out the ipEnvironment and bFeedback parameters.
        /// </summary>
        /// <param name="ipFBSpatialLibrary"></param>
        /// <returns></returns>
        public override bool IsSpatialLibrarySupported(ESRI.Production.Engine.IFBSpatialLibrary ipFBSpatialLibrary)
        {
            // Set up default result.
            bool bResult = false;

            // A null library is treated as unsupported.
            if (ipFBSpatialLibrary != null)
            {
                // Both Forward and Inverse must be supported. Execute calls Forward directly to
                // place the corridor end point.
                if (ipFBSpatialLibrary.SupportsMethod(Engine.pltsFBSpatialLibraryMethods.esriFBSLMForward) &&
                    ipFBSpatialLibrary.SupportsMethod(Engine.pltsFBSpatialLibraryMethods.esriFBSLMInverse))
                {
                    //Supports Inverse and Forward
                    bResult = true;
                }
            }

            // Default result indicates failure, error logic handled by caller since we don't have an ArcGIS IGPMessages object.
            return bResult;
        }

        /// <summary>
        /// You should use the ipGeometryLibrary object that defines the IFBGeometryLibrary interface and check for any operators 
        /// you find necessary for your function. This function is designed to tell the user what operators you will use as well 
        /// as notify the user if their geometry library is not capable of performing your calculations. On the FBTopologyOperator,
        /// check SupportsEnvironment to see if it will work with the given target environment. 
        /// 
        /// Scenario #1: Specify inputs to your function and the required outputs for evaluating a SupportsMethod query.
        ///   i.e. dTopoQuery.ContainsOutputs = Contains | FromSideContains... or igpGeodesicBuffLib.SupportsMethod(esriFBGMBuffer)
        /// 
        /// Scenario #2: Specify inputs (indirectly) to impose requirements supported by your library.
        ///   i.e. From a FBFunction, User Selected Spatial and Geometry Library. Spatial must support Forward, Inverse, GeodesicBuffer. 
        ///                                                                      Geometry must support Segmentation, Contains, Intersects.
        ///  If they do not then you should exit with bresult = false and provide for the caller a helpful message to that effect.
        ///  Alternatively, inform the caller of the FBMetaData for their IPinDef and validate the FBMetaData for that environment.
        ///  See below as an example of how to use this function.
        ///  
        /// public bool IsGeometryLibrarySupported(FBGeometryLibrary ipGeometryLibrary, FBEnvironment ipEnvironment, bool bFeedback)
        /// {
        ///    //Perform Scenario #1 and check the SupportsMethod for topological geometryop outputs
        ///    //Perform Scenario #2 and Validate the FBMetaData to the Environment.
        ///    bool bSAC = false;
        ///    if(ipFBGeometryLibrary != null)
        ///        if(ipFBGeometryLibrary.SupportsMethodOutput(esriFBTOTOutputs.esriFBGMATOintersect,esripltsFBTOGeometryOperators.esriFBGOTOGT_Intersects))
        ///        {
        /// If you do not need feedback to the client about missing libraries you may leave out the ipEnvironment and bFeedback parameters.
        /// </summary>
        /// <param name="ipFBGeometryLibrary"></param>
        /// <returns></returns>
        public override bool IsGeometryLibrarySupported(ESRI.Production.Engine.IFBGeometryLibrary ipFBGeometryLibrary)
        {
            // Set up default result.
            bool bResult = true;
            // Always reports support, whatever library is passed, including null.
            return bResult;
        }

        #endregion

    }
}
