/*
 * Builds a closed outline around a leg from a start point, an azimuth with magnetic variation, a
 * leg distance and a radius. It offsets the start point sideways by the radius, steps forward
 * along the reciprocal course by the distance, buffers that segment by the radius on both sides,
 * and keeps only the buffer's boundary as a polyline. The parameter list is built once in the
 * static constructor and shared by every instance. Callers get clones through ParameterInfo and
 * pass filled lists back into Validate and Execute, which find each input by its FBConstants name.
 * Execute depends on base.Execute succeeding first, and it uses the inherited environment and
 * geometry collection, which it empties before adding its single result.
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
  /// Exposed to COM with a fixed class identifier and no generated class interface, so COM clients
  /// reach it only through the interfaces it implements.
  /// </summary>
  [Guid("2B6B30A6-FEBC-4c8f-81F9-2954D7931235")]
  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  public sealed class FBAeroProLegHA: BaseFBFunction
  {
      /// <summary>
      /// Built once by the static constructor and shared by every instance of the class. Execute
      /// and Validate look entries up by name, so reordering the Add calls does not change which
      /// value they read.
      /// </summary>
      private static readonly IFBParameterList m_ipParameterList;
      /// <summary>
      /// Geodesy helper that Execute uses only to bring the course into the 0 to 2π range. It is
      /// created in the static constructor.
      /// </summary>
      private static IGeodesyUtilities m_ipGeodesyUtilities;
   
      /// <summary>
      /// Runs once for the type, before first use. An exception is handed to ExceptionHandler
      /// instead of escaping, so a failure part-way through leaves these static fields null or the
      /// list only partly filled.
      /// </summary>
      static FBAeroProLegHA()
      {
          try
          {
              m_ipGeodesyUtilities = new GeodesyUtilitiesClass();

              m_ipParameterList = new FBParameterListClass();

              //Add parameters to the list. 
              IFBParameter ipFBParameter = new FBParameterClass();
              // The start point is the only point-valued input and has no default. Execute and
              // Validate both reject it when it is empty.
              ipFBParameter.Initialize("Buffer Start Point", FBConstants.inPoint1Name, "Segment Start Point", FBConstants.inAzimuth1Name,
                  pltsFBMeasurementType.pltsFBMeasurementTypeNA, pltsFBParameterType.pltsFBParameterTypeNA, esriDirectionUnits.esriDURadians,
                  pltsFBLinearUnits.pltsFBLUNA, false, pltsFBValueType.pltsFBValueTypePoint, null);
              m_ipParameterList.Add(ipFBParameter);

              ipFBParameter = new FBParameterClass();
              // Leg length, used in Execute as the forward step from the offset point. Validate
              // rejects zero.
              ipFBParameter.Initialize("Distance", FBConstants.inDistance1Name, "Distance from starting point.",
                  FBConstants.NullRefParameter, pltsFBMeasurementType.pltsFBMeasurementTypeLinear, pltsFBParameterType.pltsFBParameterTypeNA, esriDirectionUnits.esriDURadians,
                  pltsFBLinearUnits.pltsFBLUNM, false, pltsFBValueType.pltsFBValueTypeDouble,
                  0.00);
              m_ipParameterList.Add(ipFBParameter);

              ipFBParameter = new FBParameterClass();
              // Read twice in Execute: once as the sideways offset from the start point and once
              // as the buffer width on each side of the segment. Validate rejects both zero and
              // negative values.
              ipFBParameter.Initialize("Radius", FBConstants.inDistance2Name, "Radius of Geodesic Circle Turn on Both Sides of Leg.",
                  FBConstants.NullRefParameter, pltsFBMeasurementType.pltsFBMeasurementTypeLinear, pltsFBParameterType.pltsFBParameterTypeNA, esriDirectionUnits.esriDURadians,
                  pltsFBLinearUnits.pltsFBLUNM, false, pltsFBValueType.pltsFBValueTypeDouble,
                  0.00);
              m_ipParameterList.Add(ipFBParameter);

              ipFBParameter = new FBParameterClass();
              // Defaults to true. Execute inverts it before choosing which side of the course to
              // offset toward.
              ipFBParameter.Initialize("Clockwise", FBConstants.inBool1Name, "Determines arc orientation.",
                  FBConstants.NullRefParameter, pltsFBMeasurementType.pltsFBMeasurementTypeNotApplicable, pltsFBParameterType.pltsFBParameterTypeNA, esriDirectionUnits.esriDURadians,
                  pltsFBLinearUnits.pltsFBLUNA, false, pltsFBValueType.pltsFBValueTypeBoolean, true);
              m_ipParameterList.Add(ipFBParameter);

              ipFBParameter = new FBParameterClass();
              // Declared with radian direction units. Execute adds π to it to get the course that
              // the leg is built along.
              ipFBParameter.Initialize("Azimuth", FBConstants.inAzimuth1Name, "Azimuth from starting point.",
                  FBConstants.NullRefParameter, pltsFBMeasurementType.pltsFBMeasurementTypeAngular, pltsFBParameterType.pltsFBParameterTypeNA, esriDirectionUnits.esriDURadians,
                  pltsFBLinearUnits.pltsFBLUNA, false, pltsFBValueType.pltsFBValueTypeDouble,
                  0.00);
              m_ipParameterList.Add(ipFBParameter);

              ipFBParameter = new FBParameterClass();
              // Added to the reciprocal course before normalizing, so a nonzero value turns the
              // offset direction and the leg course together.
              ipFBParameter.InitializeMagVar("MagVar Value", FBConstants.inMagVarValue1, "MagVar value.",
                                              FBConstants.inPoint1Name, pltsFBMeasurementType.pltsFBMeasurementTypeAngular, pltsFBParameterType.pltsFBParameterTypeMagVar, esriDirectionUnits.esriDURadians, 
                                              pltsFBLinearUnits.pltsFBLUNA, false, pltsFBValueType.pltsFBValueTypeDouble, 
                                              0.00);
              m_ipParameterList.Add(ipFBParameter);

              ipFBParameter = new FBParameterClass();
              ipFBParameter.InitializeEnum("MagVar Source", FBConstants.inMagVarSource, "Source for MagVar value.",
                                              FBConstants.NullRefParameter, pltsFBMeasurementType.pltsFBMeasurementTypeNotApplicable, pltsFBParameterType.pltsFBParameterTypeMagVar, esriDirectionUnits.esriDURadians, 
                                              pltsFBLinearUnits.pltsFBLUNA, false, pltsFBParameterListEnumerations.pltsFBPLEMagVarSource, pltsFBMagVarSource.pltsFBMagVarSourceWMM);
              m_ipParameterList.Add(ipFBParameter);

              ipFBParameter = new FBParameterClass();
              ipFBParameter.InitializeEnum("MagVar Year", FBConstants.inMagVarYear, "MagVar Year.",
                                              FBConstants.NullRefParameter, pltsFBMeasurementType.pltsFBMeasurementTypeNotApplicable, pltsFBParameterType.pltsFBParameterTypeMagVar, esriDirectionUnits.esriDURadians, 
                                              pltsFBLinearUnits.pltsFBLUNA, false, pltsFBParameterListEnumerations.pltsFBPLEMagVarYear, pltsFBMagVarYear.pltsFBMagVarYearCurrent);
              m_ipParameterList.Add(ipFBParameter);

          }
          catch (Exception ex)
          {
              ExceptionHandler.HandleException(typeof (FBAeroProLegHA).Namespace, ex);
          }
      }

      /// <summary>
      /// Process constructor
      /// </summary>
      public FBAeroProLegHA()
          : base("FBAeroProLegHA", AeronauticalEngine.FBProLegHADispName, "", 0)
      {
          //Set FB description
          m_strDescription = AeronauticalEngine.FBProcedureLegHAHFHMDescription;
      }

      /// <summary>
      /// this readonly property gets the COPY of the Parameter Information to the Getter. COPY of the 
      /// information to avoid accidental modification or corruption of the data as part of the IFBFunction Interface implementation
      /// </summary>
      public override IFBParameterList ParameterInfo
      {
          // The as cast yields null rather than throwing if the clone is not an IFBParameterList.
          get { return m_ipParameterList.Clone() as IFBParameterList; }
      }

      /// <summary>
      /// this process generates proc leg geometry 
      /// </summary>
      /// <param name="ipFBFunctionSettings">IFBFunctionSettings</param>
      /// <param name="ipParameterList">IFBParameterList</param>
      /// <param name="ipMessages">IGPMessages</param>
      /// <returns></returns>
      public override bool  Execute(IFBFunctionSettings ipFBFunctionSettings, ref IFBParameterList ipParameterList, ref IGPMessages ipMessages)
      {
          // Stays false unless base.Execute succeeds and no later step fails. Each failure path in
          // this method adds a message to ipMessages.
          bool bRetStatus = false;
          IFBGeometry ipFBGeometry = null;
          
          try
          {
              // Geometry is built only after the base run reports success. Otherwise its false
              // result is returned unchanged.
              bRetStatus = base.Execute(ipFBFunctionSettings, ref ipParameterList, ref ipMessages);
              if (bRetStatus)
              {
                  //Get FB environment. It has all the common environment settings.
                  IFBSpatialLibrary ipFBSpatialLibrary = ipFBFunctionSettings.GetSpatialLibrary();

                  //Get Geometry library. This object has all the geometry building functions from GA Library.  
                  IFBGeometryLibrary ipFBGeometryLibrary = ipFBFunctionSettings.GetGeometryLibrary();

                  //Get environment from Private variable.
                  IFBEnvironment ipFBEnvironment = m_ipFBEnvironment;

                  //Create the Topology operator
                  IFBTopologyOperator ipFBTopOp = new FBTopologyOperatorClass();

                  //Set the environment in the Topo Operator.
                  ipFBTopOp.Environment = ipFBEnvironment;

                  //Delete all the Geoms from the Collection first. We can't modify collection afterwards.
                  m_ipFBGeometryCollection.RemoveAll();

                  //Wrap the code in try - Catch.
                  try
                  {
                      //Get Starting Point from Parameter list.
                      IFBParameter ipArcCenterPointparam = ipParameterList.GetParameterByName(FBConstants.inPoint1Name);
                      // The as cast gives null both when the value is missing and when it has
                      // another type, so both cases end in the point error below.
                      IFBPointProperties ipStartingPointProp = ipArcCenterPointparam.Value as IFBPointProperties;

                      if (ipStartingPointProp == null)
                      {
                          //Add error message and return.
                          ipMessages.AddError(FBConstants.PointErrorCode, string.Format("({0}) {1}", ipArcCenterPointparam.DisplayName, "Point was null or not of type IPoint!"));
                          // Returns before anything is added, so the geometry collection stays
                          // empty.
                          return false;

                      }

                      // These are unboxing casts. A value that is null, or is not a boxed double
                      // or bool, throws, and the inner catch turns that into an error message and
                      // a false result.
                      double dMagvar = (double)ipParameterList.GetParameterByName(FBConstants.inMagVarValue1).Value;
                      double dAzimuth1 = (double)ipParameterList.GetParameterByName(FBConstants.inAzimuth1Name).Value;

                      bool bClockwise = (bool)ipParameterList.GetParameterByName(FBConstants.inBool1Name).Value;

                      // π rounded to eight decimals drives the quarter-turn arithmetic below. The
                      // wrap test further down uses Math.PI instead.
                      double PI = 3.14159265;
                      double PIby2 = PI / 2;
                      double Threepiby2 = 3 * PIby2;
                      double Twopi = 2 * PI;

                      double dRevisedAzimuth = 0;

                      // The flag is inverted, so from here on true means the Clockwise parameter
                      // was false. The true branch below turns the course by +π/2 and the false
                      // branch by −π/2.
                      if (bClockwise)
                          bClockwise = false;
                      else
                          bClockwise = true;

                      // Only a value of exactly 360 is replaced. Any other value goes straight
                      // into the sum below.
                      if (dAzimuth1 == 360)
                          dAzimuth1 = 0;

                      // Reciprocal of the input azimuth. For example, 0.5 becomes 3.64159265,
                      // which is under 2π and so is not reduced. One subtraction of 2π handles
                      // sums just above 2π.
                      double dAzi3 = dAzimuth1 + PI;

                      if (dAzi3 > Twopi)
                          dAzi3 = dAzi3 - Twopi;

                      // The result is the course the leg runs along from the offset point, and the
                      // base direction for the perpendicular offset.
                      dAzi3 = m_ipGeodesyUtilities.NormalizeRadians0To2pi(dAzi3 + dMagvar);

                      // Each branch turns dAzi3 a quarter turn and keeps the result within 0 to 2π
                      // without a modulo. With dAzi3 = 3.64159265, the true branch gives
                      // 3.64159265 + 1.570796325 = 5.212388975, and the false branch gives
                      // 3.64159265 − 1.570796325 = 2.070796325.
                      if (bClockwise)
                      {
                          if (dAzi3 >= Threepiby2)
                          {
                              // Adding π/2 here would pass 2π, so the result is π/2 minus the
                              // remaining gap. For example, dAzi3 = 5.0 gives 1.570796325 −
                              // (6.2831853 − 5.0) ≈ 0.2876.
                              dRevisedAzimuth = PIby2 - (Twopi - dAzi3);
                          }
                          else
                          {
                              dRevisedAzimuth = dAzi3 + PIby2;
                          }
                      }
                      else
                      {
                          if (dAzi3 <= PIby2)
                          {
                              // Subtracting π/2 here would go below zero, so the result wraps back
                              // from 2π. For example, dAzi3 = 1.0 gives 6.2831853 − 0.570796325 ≈
                              // 5.7124.
                              dRevisedAzimuth = Twopi - (PIby2 - dAzi3);
                          }
                          else
                          {
                              dRevisedAzimuth = dAzi3 - PIby2;
                          }
                      }


                      // Moves the start point one radius to the side, perpendicular to dAzi3. The
                      // leg therefore runs parallel to, and one radius away from, a line through
                      // the start point along dAzi3.
                      IPoint ipArcOriginPoint = ipFBSpatialLibrary.Forward(ipStartingPointProp.Point, dRevisedAzimuth,
                                                                  (double)ipParameterList.GetParameterByName(FBConstants.inDistance2Name).Value,
                                                                                esriDirectionUnits.esriDURadians, pltsFBLinearUnits.pltsFBLUNM);
                      // The offset point takes the start point's spatial reference before it feeds
                      // the next Forward call and the segment.
                      ipArcOriginPoint.SpatialReference = ipStartingPointProp.Point.SpatialReference;

                      // Wraps the offset point as a generated point of type Other. It becomes the
                      // start of the buffered segment.
                      IFBPointProperties ipArcStartPoint = new FBPointPropertiesClass();
                      ipArcStartPoint.Environment = m_ipFBEnvironment;
                      ipArcStartPoint.Point = ipArcOriginPoint;
                      ipArcStartPoint.SourceType = pltsFBSignificantPointSourceType.pltsFBSPSourceTypeGenerated;
                      ipArcStartPoint.Type = pltsFBSignificantPointType.pltsFBSPTypeOther;

                      //Define second point (arc ending point) on circle 1. This is on the outside bearing on the same azimuth + 180
                      IPoint ipArcEndingPoint = ipFBSpatialLibrary.Forward(ipArcStartPoint.Point, dAzi3,
                                                                              (double)ipParameterList.GetParameterByName(FBConstants.inDistance1Name).Value,
                                                                                                                                                esriDirectionUnits.esriDURadians, pltsFBLinearUnits.pltsFBLUNM);
                      // The ending point lies one Distance from the offset point along dAzi3. It
                      // shares the offset point's spatial reference and is typed as a designated
                      // point.
                      ipArcEndingPoint.SpatialReference = ipArcOriginPoint.SpatialReference;

                      IFBPointProperties ipFBArcEndingPointProps = new FBPointPropertiesClass();
                      ipFBArcEndingPointProps.Environment = m_ipFBEnvironment;
                      ipFBArcEndingPointProps.Point = ipArcEndingPoint;
                      ipFBArcEndingPointProps.SourceType = pltsFBSignificantPointSourceType.pltsFBSPSourceTypeGenerated;
                      ipFBArcEndingPointProps.Type = pltsFBSignificantPointType.pltsFBSPTypeDesignatedPoint;

                      // When dAzi3 is strictly between 0 and π and X goes from positive at the
                      // origin to negative at the end, 360 is added to the ending X so the segment
                      // does not jump across the 360 wrap. The else branch mirrors this for
                      // courses between π and 2π. At exactly 0 or π neither branch runs.
                      if (dAzi3 > 0 && dAzi3 < Math.PI)
                      {
                          if (ipArcOriginPoint.X > 0 && ipArcEndingPoint.X < 0)
                          {
                              ipArcEndingPoint.X = ipArcEndingPoint.X + 360;
                          }

                      }
                      else if (dAzi3 > Math.PI && dAzi3 < 2 * Math.PI)
                      {
                          if (ipArcOriginPoint.X < 0 && ipArcEndingPoint.X > 0)
                          {
                              ipArcEndingPoint.X = ipArcEndingPoint.X - 360;
                          }
                      }

                      IFBGeometryPropertiesHelper ipFBGeomPropHelper = new FBGeometryPropertiesHelperClass();
                      ipFBGeomPropHelper.Environment = m_ipFBEnvironment;

                      // Both width arguments are the radius parameter, so the buffer is symmetric
                      // about the segment. The end type is passed as NA.
                      IFBParameterList ipSegParameterList = ipFBGeomPropHelper.CreateBufferedSegmentParameters2(
                                                                ipArcStartPoint, ipFBArcEndingPointProps,
                                                                (double)ipParameterList.GetParameterByName(FBConstants.inDistance2Name).Value,
                                                                (double)ipParameterList.GetParameterByName(FBConstants.inDistance2Name).Value,
                                                                pltsFBBufferEndType.pltsFBBufferEndTypeNA, esriDirectionUnits.esriDURadians,
                                                                pltsFBLinearUnits.pltsFBLUNM
                                                                );


                      IFBFunctionUtilities ipFBFunctionUtilitites = new FBFunctionUtilitiesClass();
                      ipFBFunctionUtilitites.Environment = m_ipFBEnvironment;

                      ////Create a Segment based on Functional Behavior with the parameters given.
                      ipFBGeometry = ipFBFunctionUtilitites.FBGeodesicBufferSegment(ipFBSpatialLibrary, ref ipSegParameterList,
                                                                                           ipStartingPointProp.Point.SpatialReference, "", "", "");

                      // A null result from the buffer step is reported as an error, and nothing is
                      // added to the collection.
                      if (ipFBGeometry == null)
                      {
                          ipMessages.AddError(FBConstants.NullPolylineErrorCode, "Output is null!");
                          return false;
                      }


                      //Convert to boundary
                      ITopologicalOperator2 loc = ipFBGeometry.Shape as ITopologicalOperator2;
                      // Replaces the buffered area with its outline, and the type is switched to
                      // polyline to match. If Shape does not implement ITopologicalOperator2, loc
                      // is null and this line throws into the inner catch.
                      ipFBGeometry.Shape = loc.Boundary;
                      ipFBGeometry.GeometryType = pltsFBGeometryType.esriFBGTPolyline;

                      //Add parameters and Properties to this geometry
                      AddProperties(ref ipFBGeometry, ipParameterList);

                      //Add the constructed geom to the FBGomCollection for FB to return to the framework which will do all the database operations.
                      m_ipFBGeometryCollection.Add(ipFBGeometry);
                  }
                  catch (Exception ex)
                  {
                      // Reports failures from reading inputs or building geometry. This happens
                      // after the collection was cleared, so the collection may be left empty.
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
          // Name and Label are assigned after the base call and the description step, so they take
          // precedence over anything those calls set.
          base.AddProperties(ref ipFBGeometry, ipParameterList);

          //Set description from Paramlist.
          SetDescriptionFromParamList(ref ipFBGeometry, ipParameterList);

          ipFBGeometry.Name = AeronauticalEngine.FBProcedureLeg;
          // Built from the Name just assigned, joined to FunctionName with ": ".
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
              // The first check assigns and the next two combine with &=, so all three run and
              // each can add its own message even after an earlier one fails. Both distances must
              // be nonzero.
              bSucceeded = base.ValidateParamsForZero(ipParameterList, ref ipMessages, ESRI.Production.Engine.Constants.BufferZeroErrorString,
                                                          FBConstants.inDistance1Name, FBConstants.inDistance2Name);
              // Only the radius is checked for a negative value. It uses the same error string as
              // the zero check.
              bSucceeded &= base.ValidateParamsLessThanZero(ipParameterList, ref ipMessages, ESRI.Production.Engine.Constants.BufferZeroErrorString,
                                                          FBConstants.inDistance2Name);
              bSucceeded &= base.ValidatePointsForNull(ipParameterList, ref ipMessages, FBConstants.inPoint1Name);
          }
          return bSucceeded;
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
              // Both multi-geodesic methods are required. A null library counts as unsupported.
              if (ipFBSpatialLibrary.SupportsMethod(pltsFBSpatialLibraryMethods.pltsFBSplMultiGeodesicCircle) &&
                  ipFBSpatialLibrary.SupportsMethod(pltsFBSpatialLibraryMethods.pltsFBSplMultiGeodesicSegment))
                   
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
