/*
 * Builds a leg from a start point, an azimuth with magnetic variation, a turn direction, two
 * distances and a turn radius. The shared parameter list is created once in the static
 * constructor, and callers get clones through ParameterInfo. Validate requires all three distances
 * to be nonzero and the second distance to exceed twice the radius. Execute hands the whole list
 * to AeroFBFunctionUtilities.ProLegPI, which returns the leg as a collection of pieces. Execute
 * then unions those pieces into one geometry, names and labels it, and stores it as the only entry
 * in the inherited geometry collection, which it empties first.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Processes
{
    /// <summary>
    /// Exposed to COM with a fixed class identifier and no generated class interface.
    /// </summary>
    [Guid("566731D3-2425-4e77-9A25-B25B037E6DDE")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public sealed class FBAeroProLegPI : BaseFBFunction
    {
        /// <summary>
        /// Built once and shared by every instance. Entries are found by their FBConstants names,
        /// not by position.
        /// </summary>
        private static readonly IFBParameterList m_ipParameterList;
        /// <summary>
        /// Runs once for the type. An exception is passed to ExceptionHandler instead of escaping,
        /// which can leave the list null or only partly filled.
        /// </summary>
        static FBAeroProLegPI()
        {
          
            try
            {
        
                m_ipParameterList = new FBParameterListClass();

                //Add parameters to the list. 
                IFBParameter ipFBParameter = new FBParameterClass();
                // The only point-valued input, with no default. Both Execute and Validate reject
                // it when it is empty.
                ipFBParameter.Initialize("Start Point", FBConstants.inPoint1Name, "Segment Start Point", FBConstants.inAzimuth1Name,
                    pltsFBMeasurementType.pltsFBMeasurementTypeNA, pltsFBParameterType.pltsFBParameterTypeNA, esriDirectionUnits.esriDURadians,
                    pltsFBLinearUnits.pltsFBLUNA, false, pltsFBValueType.pltsFBValueTypePoint, null);
                m_ipParameterList.Add(ipFBParameter);

                ipFBParameter = new FBParameterClass();
                // This class reads this value only in Validate, which rejects zero. Execute passes
                // the whole list on to ProLegPI.
                ipFBParameter.Initialize("Distance For First Turn", FBConstants.inDistance1Name, "Distance from starting point to First Turn.",
                    string.Empty, pltsFBMeasurementType.pltsFBMeasurementTypeLinear, pltsFBParameterType.pltsFBParameterTypeNA, esriDirectionUnits.esriDURadians,
                    pltsFBLinearUnits.pltsFBLUNM, false, pltsFBValueType.pltsFBValueTypeDouble,
                    0.00);
                m_ipParameterList.Add(ipFBParameter);

                ipFBParameter = new FBParameterClass();
                ipFBParameter.Initialize("Azimuth", FBConstants.inAzimuth1Name, "Azimuth from starting point.", 
                    string.Empty, pltsFBMeasurementType.pltsFBMeasurementTypeAngular, pltsFBParameterType.pltsFBParameterTypeNA, esriDirectionUnits.esriDURadians,
                    pltsFBLinearUnits.pltsFBLUNA, false, pltsFBValueType.pltsFBValueTypeDouble,
                    0.00);
                m_ipParameterList.Add(ipFBParameter);

                ipFBParameter = new FBParameterClass();
                ipFBParameter.InitializeMagVar("MagVar Value", FBConstants.inMagVarValue1, "MagVar value.",
                                                FBConstants.inPoint1Name, pltsFBMeasurementType.pltsFBMeasurementTypeAngular, pltsFBParameterType.pltsFBParameterTypeMagVar, esriDirectionUnits.esriDURadians,
                                                pltsFBLinearUnits.pltsFBLUNA, false, pltsFBValueType.pltsFBValueTypeDouble,
                                                0.00);
                m_ipParameterList.Add(ipFBParameter);

                ipFBParameter = new FBParameterClass();
                ipFBParameter.InitializeEnum("MagVar Source", FBConstants.inMagVarSource, "Source for MagVar value.",
                                                string.Empty, pltsFBMeasurementType.pltsFBMeasurementTypeNotApplicable, pltsFBParameterType.pltsFBParameterTypeMagVar, esriDirectionUnits.esriDURadians,
                                                pltsFBLinearUnits.pltsFBLUNA, false, pltsFBParameterListEnumerations.pltsFBPLEMagVarSource, pltsFBMagVarSource.pltsFBMagVarSourceWMM);
                m_ipParameterList.Add(ipFBParameter);

                ipFBParameter = new FBParameterClass();
                ipFBParameter.InitializeEnum("MagVar Year", FBConstants.inMagVarYear, "MagVar Year.",
                                                string.Empty, pltsFBMeasurementType.pltsFBMeasurementTypeNotApplicable, pltsFBParameterType.pltsFBParameterTypeMagVar, esriDirectionUnits.esriDURadians,
                                                pltsFBLinearUnits.pltsFBLUNA, false, pltsFBParameterListEnumerations.pltsFBPLEMagVarYear, pltsFBMagVarYear.pltsFBMagVarYearCurrent);
                m_ipParameterList.Add(ipFBParameter);

                ipFBParameter = new FBParameterClass();
                // Defaults to true. Execute passes it on inside the list without reading it.
                ipFBParameter.Initialize("Clockwise", FBConstants.inBool1Name, "Determines arc orientation.",
                    string.Empty, pltsFBMeasurementType.pltsFBMeasurementTypeNotApplicable, pltsFBParameterType.pltsFBParameterTypeNA, esriDirectionUnits.esriDURadians,
                    pltsFBLinearUnits.pltsFBLUNA, false, pltsFBValueType.pltsFBValueTypeBoolean, true);
                m_ipParameterList.Add(ipFBParameter);

                ipFBParameter = new FBParameterClass();
                // Must be nonzero and, as CheckPIInputs requires, strictly greater than twice the
                // Turn Radius.
                ipFBParameter.Initialize("Distance After 45 Turn to 180 Turn", FBConstants.inDistance2Name, "Distance from starting point After Turn to 180 Turn.",
                    string.Empty, pltsFBMeasurementType.pltsFBMeasurementTypeLinear, pltsFBParameterType.pltsFBParameterTypeNA, esriDirectionUnits.esriDURadians,
                    pltsFBLinearUnits.pltsFBLUNM, false, pltsFBValueType.pltsFBValueTypeDouble,
                    0.00);
                m_ipParameterList.Add(ipFBParameter);

                ipFBParameter = new FBParameterClass();
                // Must be nonzero. CheckPIInputs compares it with the second distance.
                ipFBParameter.Initialize("Turn Radius", FBConstants.inDistance3Name, "Radius of the Turn",
                    string.Empty, pltsFBMeasurementType.pltsFBMeasurementTypeLinear, pltsFBParameterType.pltsFBParameterTypeNA, esriDirectionUnits.esriDURadians,
                    pltsFBLinearUnits.pltsFBLUNM, false, pltsFBValueType.pltsFBValueTypeDouble, 0.00);
                m_ipParameterList.Add(ipFBParameter);

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof (FBAeroProLegPI).Namespace, ex);
            }
        }

        /// <summary>
        /// Process constructor
        /// </summary>
        public FBAeroProLegPI()
            : base("FBAeroProLegPI", AeronauticalEngine.FBProcedureLegPIName, "", 0)
        {
            //Set FB description
            m_strDescription = AeronauticalEngine.FBProcedureLegPIDescription;
        }

        /// <summary>
        /// This readonly property gets the present value. COPY of the 
        /// information to avoid accidental modification or corruption of the data as part of the IFBFunction Interface implementation.
        /// </summary>
        public override IFBParameterList ParameterInfo
        {
            // The as cast yields null rather than throwing if the clone is not an
            // IFBParameterList.
            get { return m_ipParameterList.Clone() as IFBParameterList; }
        }

        /// <summary>
        /// This process generates proc leg geometry 
        /// </summary>
        /// <param name="ipFBFunctionSettings">IFBFunctionSettings</param>
        /// <param name="ipParameterList">IFBParameterList</param>
        /// <param name="ipMessages">IGPMessages</param>
        /// <returns></returns>
        public override bool Execute(IFBFunctionSettings ipFBFunctionSettings, ref IFBParameterList ipParameterList, 
                                                                                                    ref IGPMessages ipMessages)
        {
            // Stays false unless base.Execute succeeds and no later step fails. Each failure path
            // in this method adds a message to ipMessages.
            bool bRetStatus = false;
         
            try
            {
                // The leg is built only after the base run reports success. Otherwise its false
                // result is returned unchanged.
                bRetStatus = base.Execute(ipFBFunctionSettings, ref ipParameterList, ref ipMessages);
                if (bRetStatus)
                {
                    IFBGeometryCollection multiGeom;

                    //Get FB environment. It has all the common environment settings.
                    IFBSpatialLibrary ipFBSpatialLibrary = ipFBFunctionSettings.GetSpatialLibrary();

                    //Get Geometry library. This object has all the geometry building functions from GA Library.  
                    IFBGeometryLibrary ipFBGeometryLibrary = ipFBFunctionSettings.GetGeometryLibrary();

                    //Get environment from Private variable.
                    IFBEnvironment ipFBEnvironment = m_ipFBEnvironment;

                    //Delete all the Geoms from the Collection first. We can't modify collection afterwards.
                    m_ipFBGeometryCollection.RemoveAll();

                    //Create a FBGeometryresult object which will onbe ther final result. 
                    IFBGeometry ipFBGeometryResult = new FBGeometryClass();

                    //Set env.
                    ipFBGeometryResult.Environment = ipFBEnvironment;

                    //Wrap the code in try - Catch.
                    try
                    {
                        //Get Starting Point from Parameter list.
                        IFBParameter ipArcCenterPointparam = ipParameterList.GetParameterByName(FBConstants.inPoint1Name);
                        // The as cast gives null both for a missing value and for a value of
                        // another type, so both cases lead to the point error.
                        IFBPointProperties ipStartingPointProp = ipArcCenterPointparam.Value as IFBPointProperties;
                        if (ipStartingPointProp == null)
                        {
                            //Add error message and return.
                            ipMessages.AddError(FBConstants.PointErrorCode, string.Format("({0}) {1}", ipArcCenterPointparam.DisplayName, "Point was null or not of type IPoint!"));
                            // Returns before anything is added, so the geometry collection stays
                            // empty.
                            return false;
                        }
                        // Receives the parameter list by ref, together with the start point's
                        // spatial reference, and returns the leg as separate geometries rather
                        // than one shape.
                        multiGeom = ESRI.Production.Aeronautical.Engine.Utilities.AeroFBFunctionUtilities.ProLegPI(m_ipFBEnvironment, ipFBSpatialLibrary,ref ipParameterList,
                                                                                                    ipStartingPointProp.Point.SpatialReference,"", "", "");

                        // Only null is rejected here. A non-null collection goes on to the union
                        // whatever its count.
                        if (multiGeom == null)
                        {
                            ipMessages.AddError(FBConstants.NullPolylineErrorCode, "Output is null!");
                            return false;
                        }

                        ITopologicalOperator3 geometry = new PolylineClass();
                        ((IGeometry)geometry).SpatialReference= ipStartingPointProp.Point.SpatialReference;
                        object missing = Type.Missing;
                        IGeometryCollection geometryCollection = new GeometryBagClass();
                        ((IGeometry)geometryCollection).SpatialReference = ipStartingPointProp.Point.SpatialReference;
                        for (int i = 0; i < multiGeom.Count; i++)
                        {
                            geometryCollection.AddGeometry(multiGeom.GetFBGeometry(i).Shape, ref missing, ref missing);
                        }

                        //Union geoms to generate final procleg.
                        IFBTopologyOperator ipFBTopOp = new FBTopologyOperatorClass();
                        // The topology operator shares the process environment, so the union runs
                        // under the same settings as the pieces.
                        ipFBTopOp.Environment = ipFBEnvironment;
                        // Merges every piece of multiGeom into one geometry and replaces the
                        // object created before the try. That union result is what gets named and
                        // stored.
                        ipFBGeometryResult = ipFBTopOp.Union(multiGeom, false);

                        //Add parameters and Properties to this geometry
                        AddProperties(ref ipFBGeometryResult, ipParameterList);

                        //Add the constructed geom to the FBGomCollection for FB to return to the framework which will do all the database operations.
                        m_ipFBGeometryCollection.Add(ipFBGeometryResult);
                    }
                    catch (Exception ex)
                    {
                        // Reports failures from building or merging the pieces. Because the
                        // collection was already cleared, it is left empty.
                        ipMessages.AddError(FBConstants.FunctionExceptionErrorCode, ex.Message);
                        bRetStatus = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures in base.Execute or the library lookups, which sit outside the
                // inner try.
                ipMessages.AddError(FBConstants.FunctionExceptionErrorCode, ex.Message);
                bRetStatus = false;
            }
            return bRetStatus;
        }

        /// <summary>
        /// Add name, description, and label for the FBGeom.
        /// </summary>
        /// <param name="ipFBGeometry">IFBGeometry</param>
        /// <param name="ipParameterList"> IFBParameterList</param>
        public override void AddProperties(ref IFBGeometry ipFBGeometry, IFBParameterList ipParameterList)
        {
            // Unlike the HA process, this one takes no description from the parameter list. Name
            // and Label are set after the base call, so they take precedence over it.
            base.AddProperties(ref ipFBGeometry, ipParameterList);
            ipFBGeometry.Name = AeronauticalEngine.FBProcedureLeg;
            ipFBGeometry.Label = ipFBGeometry.Name + ": " + ipFBGeometry.FunctionName;
        }

        /// <summary>
        /// Overridden to validate the process parameters
        /// </summary>
        /// <param name="ipParameterList"></param>
        /// <param name="ipMessages"></param>
        /// <returns></returns>
        public override bool Validate(IFBParameterList ipParameterList, ref IGPMessages ipMessages)
        {
            // The extra checks run only when the base validation passes.
            bool bSucceeded = base.Validate(ipParameterList, ref ipMessages);
            if (bSucceeded)
            {
                // All three distances must be nonzero. The later checks use &=, so each one runs
                // and can add its own message even after an earlier one fails.
                bSucceeded = base.ValidateParamsForZero(ipParameterList, ref ipMessages, ESRI.Production.Engine.Constants.DistanceZeroErrorString, FBConstants.inDistance1Name,
                                                                                                        FBConstants.inDistance2Name, FBConstants.inDistance3Name);
                bSucceeded &= base.ValidatePointsForNull(ipParameterList, ref ipMessages, FBConstants.inPoint1Name);
                // Runs even when an earlier check failed. An exception from its casts is not
                // caught here or in CheckPIInputs, so it reaches the caller of Validate.
                bSucceeded &= CheckPIInputs(ipParameterList, ref ipMessages);
            }
            return bSucceeded;
        }

        /// <summary>
        /// Check Radii range for First and Final
        /// </summary>
        /// <param name="ipParameterList"></param>
        /// <param name="ipMessages"></param>
        /// <returns></returns>
        public bool CheckPIInputs(IFBParameterList ipParameterList, ref IGPMessages ipMessages)
        {
            // Unboxing casts: a null or non-double value throws.
            double dDist2 = (double)ipParameterList.GetParameterByName(FBConstants.inDistance2Name).Value;
            double dRadius = (double)ipParameterList.GetParameterByName(FBConstants.inDistance3Name).Value;

            // Fails when the second distance is at most twice the radius, and equality counts as
            // failure. With a radius of 2, a distance of 4 fails and 4.1 passes.
            if (dDist2 <= 2 * dRadius)
            {
                //Add error message and fail.
                ipMessages.AddError(Convert.ToInt32("7000"), string.Format("({0}) {1} ({2})", ipParameterList.GetParameterByName(FBConstants.inDistance2Name).DisplayName,
                                                                                            " Should be greater than double of ",
                                                                                            ipParameterList.GetParameterByName(FBConstants.inDistance3Name).DisplayName));
                // The error is added under code 7000 with both parameters' display names, then the
                // check fails.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reset all data
        /// </summary>
        public override void Reset()
        {
            try
            {
                // Acts on the static list shared by every instance. A null list, left by a failed
                // static constructor, is skipped.
                if (m_ipParameterList != null)
                {
                    m_ipParameterList.Reset();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Indicates if the cartographic details are supported by this spatial library
        /// </summary>
        /// <param name="ipFBSpatialLibrary"></param>
        /// <returns></returns>
        public override bool IsSpatialLibrarySupported(IFBSpatialLibrary ipFBSpatialLibrary)
        {
            bool bSupported = false;
            if (ipFBSpatialLibrary != null)
            {
                // Needs both multi-geodesic methods and the single geodesic circle. A null library
                // counts as unsupported.
                if (ipFBSpatialLibrary.SupportsMethod(pltsFBSpatialLibraryMethods.pltsFBSplMultiGeodesicCircle) &&
                    ipFBSpatialLibrary.SupportsMethod(pltsFBSpatialLibraryMethods.pltsFBSplMultiGeodesicSegment) &&
                    ipFBSpatialLibrary.SupportsMethod(pltsFBSpatialLibraryMethods.pltsFBSplSingleGeodesicCircle))
                    
                {
                    bSupported = true;
                }
            }
            return bSupported;
        }

        /// <summary>
        /// Indicates if the cartographic details are supported by this geometry library
        /// </summary>
        /// <param name="ipFBGeometryLibrary"></param>
        /// <returns></returns>
        public override bool IsGeometryLibrarySupported(IFBGeometryLibrary ipFBGeometryLibrary)
        {
            // Returns true for any library, including null.
            return true;
        }
    }
}
