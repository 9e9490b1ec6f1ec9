/*
 * Keeps a static registry of spatial rules, each pairing a constraining geometry with a relation
 * such as crosses, touches, overlaps, within, offset or a left/right/above/below placement, and
 * tests an input geometry against the registered rules. Callers first Add rules, then call
 * Constrain, then read Constrained for a moved copy and ResultDetail for a status message; Clear
 * empties the registry and restarts its IDs. Constrain sends each rule to a Do method by relation,
 * which checks spatial references and then picks a worker by geometry types. The worker either
 * reports the input as already meeting the relation or writes a moved clone into the shared output
 * field. Workers read tolerance, offsets and point-selection methods from an optional property set
 * and fall back to defaults when a key is absent. All state is static, so every caller shares one
 * registry, one output geometry and one detail message.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
  /// <summary>
  /// Being static, its registry and result fields live for the whole process and are shared by
  /// every caller. Clear is the only reset for the registry, while each Constrain call resets only
  /// the output geometry and the message.
  /// </summary>
  internal static class GeometryConstrainer
  {
    #region "Private Variables"
    /// <summary>
    /// Next ID handed out by Add. It only grows, so IDs of removed rules are not reused until Clear
    /// sets it back to 0.
    /// </summary>
    private static int m_intID = 0;
    /// <summary>
    /// Fallback tolerance, in the same units as the geometry coordinates, used when the
    /// ToleranceValue key is absent or cannot be read as a double. It feeds distance checks, inward
    /// buffers and the margin added when a shape is pushed inside an envelope.
    /// </summary>
    private static double m_dblDefaultTolerance = 0.001;
    /// <summary>
    /// Nearest is the point-selection method used when parameters are null or the method key cannot
    /// be read; it projects a reference point onto the curve.
    /// </summary>
    private static GeometryConstraintMethodEnum m_defaultFromMethod = GeometryConstraintMethodEnum.Nearest;
    private static GeometryConstraintMethodEnum m_defaultToMethod = GeometryConstraintMethodEnum.Nearest;
    /// <summary>
    /// Output of the most recent worker that moved something. Constrain sets it to null first, so
    /// after a call it is null unless some rule produced a Modified result.
    /// </summary>
    private static IGeometry m_ipConstrained = null;
    /// <summary>
    /// Status text for the last Constrain call. Parameter extractors overwrite it when a key cannot
    /// be read, so a later message replaces an earlier one.
    /// </summary>
    private static string m_strResultDetail = "";
    /// <summary>
    /// One registered rule: the geometry to constrain against, the relation to enforce, and
    /// optional parameters that the workers read through the key names below.
    /// </summary>
    private struct GeometryConstrainerStruct
    {
      internal IGeometry ConstrainedBy;
      internal GeometryConstraintEnum Constraint;
      internal IPropertySet2 Parameters;
    }
    /// <summary>
    /// Registered rules keyed by the ID returned from Add; Constrain walks its values and Remove
    /// deletes by key.
    /// </summary>
    private static Dictionary<int, GeometryConstrainerStruct> m_dictOfConstrainers = new Dictionary<int, GeometryConstrainerStruct>();
    #endregion

    #region "Handy strings"
    /// <summary>
    /// Key names for the parameter property set. ToleranceValue and the offset keys must hold
    /// doubles. The method keys hold a GeometryConstraintMethodEnum, and the matching Value keys
    /// hold a double whose meaning depends on that method: a distance, a ratio, a vertex index or a
    /// segment index.
    /// </summary>
    internal static string ToleranceValue { get { return "ToleranceValue"; } }
    internal static string FromConstraintMethod { get { return "FromConstraintMethod"; } }
    internal static string FromConstraintMethodValue { get { return "FromConstraintMethodValue"; } }
    internal static string ToConstraintMethod { get { return "ToConstraintMethod"; } }
    internal static string ToConstraintMethodValue { get { return "ToConstraintMethodValue"; } }
    internal static string ShapeOption { get { return "ShapeOption"; } }
    internal static string OffsetX { get { return "OffsetX"; } }
    internal static string OffsetY { get { return "OffsetY"; } }
    internal static string CustomClass { get { return "CustomClass"; } }
    #endregion

    /// <summary>
    /// Result geometry from the last Constrain call, or null if nothing was moved. When set, it is
    /// a new object, either a clone or a freshly built point or envelope, not the input instance.
    /// </summary>
    internal static IGeometry Constrained
    {
      get { return m_ipConstrained; }
    }

    // constraint management methods
    internal static int Add(IGeometry ConstrainedBy, GeometryConstraintEnum Constraint, IPropertySet2 Parameters = null)
    {
      // Returns -1 and registers nothing when ConstrainedBy is null or empty. Otherwise it stores
      // the rule under the current counter value and returns that value. Example: after Clear,
      // three successful Adds return 0, 1 and 2, and a Remove of 1 followed by another Add returns
      // 3.
      int intRetval = -1;
      if (ConstrainedBy != null && !(ConstrainedBy.IsEmpty))
      {
        GeometryConstrainerStruct gcpStruct;

        gcpStruct = new GeometryConstrainerStruct();
        gcpStruct.ConstrainedBy = ConstrainedBy;
        gcpStruct.Constraint = Constraint;
        gcpStruct.Parameters = Parameters;

        // Parameters may stay null; every extractor then returns its default.
        m_dictOfConstrainers.Add(m_intID, gcpStruct);
        intRetval = m_intID;
        m_intID++;
      }
      return intRetval;
    }

    /// <summary>
    /// Removes every rule and restarts IDs at 0, so IDs returned earlier then refer to nothing or
    /// to new rules.
    /// </summary>
    internal static void Clear()
    {
      m_dictOfConstrainers.Clear();
      m_intID = 0;
    }

    /// <summary>
    /// Each registered rule is applied to the same original Geometry, not to the output of the
    /// previous rule. retVal is overwritten on each pass, so the returned value reflects only the
    /// last rule in enumeration order. With no rules registered the result is NoResult and
    /// Constrained stays null.
    /// </summary>
    internal static GeometryConstraintResultEnum Constrain(IGeometry Geometry)
    {
      GeometryConstraintResultEnum retVal = GeometryConstraintResultEnum.NoResult;
      // Reset on every call so a message from a previous call does not survive; workers and
      // extractors may overwrite it.
      m_strResultDetail = AeronauticalEngine.GeometryConstrainerStatusMessageOK;
      m_ipConstrained = null; // the output object

      if (Geometry != null && !(Geometry.IsEmpty))
      {
        foreach (GeometryConstrainerStruct gcs in m_dictOfConstrainers.Values)
        {
          // A relation the switch does not list falls to default and leaves retVal as the previous
          // rule set it.
          switch (gcs.Constraint)
          {
            case GeometryConstraintEnum.Crosses:
              retVal = DoCrosses(Geometry, gcs.ConstrainedBy, gcs.Parameters);
              break;
            case GeometryConstraintEnum.Touches:
              retVal = DoTouches(Geometry, gcs.ConstrainedBy, gcs.Parameters);
              break;
            case GeometryConstraintEnum.Overlaps:
              retVal = DoOverlaps(Geometry, gcs.ConstrainedBy, gcs.Parameters);
              break;
            case GeometryConstraintEnum.Within:
              retVal = DoWithin(Geometry, gcs.ConstrainedBy, gcs.Parameters);
              break;
            case GeometryConstraintEnum.Offset:
              retVal = DoOffset(Geometry, gcs.ConstrainedBy, gcs.Parameters);
              break;
            // All four placement relations share one envelope-based worker, which receives the
            // relation to decide the direction.
            case GeometryConstraintEnum.Left:
            case GeometryConstraintEnum.Right:
            case GeometryConstraintEnum.Above:
            case GeometryConstraintEnum.Below:
              retVal = DoRelative(gcs.Constraint, Geometry, gcs.ConstrainedBy, gcs.Parameters);
              break;
            default:
              // invalid constraint
              break;
          }
        }
      }
      else
      {
        // A null or empty input skips every rule, and IsResultOK does not accept BadInput.
        retVal = GeometryConstraintResultEnum.BadInput;
        m_strResultDetail = AeronauticalEngine.GeometryConstrainerStatusMessageBadGeometry;
      }
      return retVal;
    }

    /// <summary>
    /// Unknown IDs, including the -1 from a rejected Add, are ignored.
    /// </summary>
    internal static void Remove(int ID)
    {
      if (m_dictOfConstrainers.ContainsKey(ID))
        m_dictOfConstrainers.Remove(ID);
    }

    /// <summary>
    /// NoResult counts as acceptable, so an unsupported geometry pairing, which leaves NoResult, is
    /// not treated as an error. Of the values produced here, BadInput and NoSolution are the ones
    /// rejected.
    /// </summary>
    internal static bool IsResultOK(GeometryConstraintResultEnum result)
    {
      return (result == GeometryConstraintResultEnum.AsIs ||
              result == GeometryConstraintResultEnum.Modified ||
              result == GeometryConstraintResultEnum.NoResult);
    }

    /// <summary>
    /// Holds the last message written during Constrain, including parameter lookup messages, even
    /// when the overall result is acceptable.
    /// </summary>
    internal static string ResultDetail
    {
      get { return m_strResultDetail; }
    }

    #region "Parameter parsing" 
    /// <summary>
    /// Reads the ToleranceValue key. The (double) cast unboxes, so the stored value must be a boxed
    /// double. An int such as 1 fails the cast and, like a missing key, lands in the catch, which
    /// keeps 0.001 and records a message.
    /// </summary>
    private static double ExtractToleranceFromParams(IPropertySet2 ipParameters)
    {
      double dblTolerance = m_dblDefaultTolerance;
      if (ipParameters != null && ipParameters != null)
      {
        try
        {
          dblTolerance = (double)ipParameters.GetProperty(ToleranceValue);
        }
        catch (Exception)
        {
          m_strResultDetail = "Tolerance parameter can't be found.";
        }
      }
      return dblTolerance;
    }

    /// <summary>
    /// Returns the method stored under FromConstraintMethod and writes the
    /// FromConstraintMethodValue double into dblDistance. Both reads sit in one try block. If the
    /// method reads but the value does not, the method is kept and dblDistance keeps what the
    /// caller passed in, which every caller here initializes to 0.
    /// </summary>
    private static GeometryConstraintMethodEnum ExtractFromConstraintMethodFromParams(IPropertySet2 ipParameters, ref double dblDistance)
    {
      GeometryConstraintMethodEnum retVal = m_defaultFromMethod;
      if (ipParameters != null && ipParameters != null)
      {
        try
        {
          retVal = (GeometryConstraintMethodEnum)ipParameters.GetProperty(FromConstraintMethod);
          dblDistance = (double)ipParameters.GetProperty(FromConstraintMethodValue);
        }
        catch (Exception)
        {
          m_strResultDetail = "From constraint method parameter can't be found.";
        }
      }
      return retVal;
    }

    /// <summary>
    /// Counterpart of the From extractor for the ToConstraintMethod and ToConstraintMethodValue
    /// keys, with the same behaviour when only part of the read succeeds. With null or unreadable
    /// parameters the result is Nearest.
    /// </summary>
    private static GeometryConstraintMethodEnum ExtractToConstraintMethodFromParams(IPropertySet2 ipParameters, ref double dblDistance)
    {
      GeometryConstraintMethodEnum retVal = m_defaultFromMethod;
      if (ipParameters != null && ipParameters != null)
      {
        try
        {
          retVal = (GeometryConstraintMethodEnum)ipParameters.GetProperty(ToConstraintMethod);
          dblDistance = (double)ipParameters.GetProperty(ToConstraintMethodValue);
        }
        catch (Exception)
        {
          m_strResultDetail = "To constraint method parameter can't be found.";
        }
      }
      return retVal;
    }

    /// <summary>
    /// Unlike the tolerance and method extractors, this one checks for OffsetX with PropertyExists
    /// first, so an absent key quietly yields 0 without a message. Only a present but non-double
    /// value reaches the catch.
    /// </summary>
    private static double ExtractOffsetXFromParams(IPropertySet2 ipParameters)
    {
      double retVal = 0;
      if (ipParameters != null && ipParameters != null)
      {
        try
        {
          if (PropertyExists(ipParameters, OffsetX))
          {
            retVal = (double)ipParameters.GetProperty(OffsetX);
          }
        }
        catch (Exception)
        {
          m_strResultDetail = "X offset parameter can't be found.";
        }
      }
      return retVal;
    }

    /// <summary>
    /// Same lookup as the X offset, for the OffsetY key; a missing key gives 0 silently.
    /// </summary>
    private static double ExtractOffsetYFromParams(IPropertySet2 ipParameters)
    {
      double retVal = 0;
      if (ipParameters != null && ipParameters != null)
      {
        try
        {
          if (PropertyExists(ipParameters, OffsetY))
          {
            retVal = (double)ipParameters.GetProperty(OffsetY);
          }
        }
        catch (Exception)
        {
          m_strResultDetail = "Y offset parameter can't be found.";
        }
      }
      return retVal;
    }
    #endregion
 
    #region "Constraint methods"
    /// <summary>
    /// Point-to-point, point-to-curve, curve-to-point and curve-to-curve pairs each have a worker,
    /// and any other pairing, such as an envelope input, returns NoResult. Polylines and polygons
    /// reach the curve branches because they implement ICurve.
    /// </summary>
    private static GeometryConstraintResultEnum DoOffset(IGeometry ipGeometry, IGeometry ipConstrainedBy, IPropertySet2 ipParameters = null)
    {
      GeometryConstraintResultEnum retVal = GeometryConstraintResultEnum.NoResult;
      // A spatial reference mismatch is reported as BadInput before any geometry type is examined.
      if (IsSpatialReferenceOK(ipGeometry, ipConstrainedBy))
      {
        if (ipGeometry is IPoint && ipConstrainedBy is IPoint)
        {
          retVal = DoOffsetPointToPoint(ipGeometry, ipConstrainedBy, ipParameters);
        }
        else if (ipGeometry is IPoint && ipConstrainedBy is ICurve)
        {
          retVal = DoOffsetPointToCurve(ipGeometry, ipConstrainedBy, ipParameters);
        }
        else if (ipGeometry is ICurve && ipConstrainedBy is IPoint)
        {
          retVal = DoOffsetCurveToPoint(ipGeometry, ipConstrainedBy, ipParameters);
        }
        else if (ipGeometry is ICurve && ipConstrainedBy is ICurve)
        {
          retVal = DoOffsetCurveToCurve(ipGeometry, ipConstrainedBy, ipParameters);
        }
      }
      else
      {
        retVal = GeometryConstraintResultEnum.BadInput;
        m_strResultDetail = AeronauticalEngine.GeometryConstrainerStatusMessageBadSpatialReference;
      }
      return retVal;
    }

    /// <summary>
    /// Touches uses the same four point/curve pairings as offset; any other pairing returns
    /// NoResult.
    /// </summary>
    private static GeometryConstraintResultEnum DoTouches(IGeometry ipGeometry, IGeometry ipConstrainedBy, IPropertySet2 ipParameters = null)
    {
      GeometryConstraintResultEnum retVal = GeometryConstraintResultEnum.NoResult;
      if (IsSpatialReferenceOK(ipGeometry, ipConstrainedBy))
      {
        if (ipGeometry is IPoint && ipConstrainedBy is IPoint)
        {
          retVal = DoTouchesPointToPoint(ipGeometry, ipConstrainedBy, ipParameters);
        }
        else if (ipGeometry is IPoint && ipConstrainedBy is ICurve)
        {
          retVal = DoTouchesPointToCurve(ipGeometry, ipConstrainedBy, ipParameters);
        }
        else if (ipGeometry is ICurve && ipConstrainedBy is IPoint)
        {
          retVal = DoTouchesCurveToPoint(ipGeometry, ipConstrainedBy, ipParameters);
        }
        else if (ipGeometry is ICurve && ipConstrainedBy is ICurve)
        {
          retVal = DoTouchesCurveToCurve(ipGeometry, ipConstrainedBy, ipParameters);
        }
      }
      else
      {
        retVal = GeometryConstraintResultEnum.BadInput;
        m_strResultDetail = AeronauticalEngine.GeometryConstrainerStatusMessageBadSpatialReference;
      }
      return retVal;
    }

    private static GeometryConstraintResultEnum DoOverlaps(IGeometry ipGeometry, IGeometry ipConstrainedBy, IPropertySet2 ipParameters = null)
    {
      GeometryConstraintResultEnum retVal = GeometryConstraintResultEnum.NoResult;
      if (IsSpatialReferenceOK(ipGeometry, ipConstrainedBy))
      {
        // The polygon test comes first, so two polygons take the polygon worker even though they
        // are also curves.
        if (ipGeometry is IPolygon && ipConstrainedBy is IPolygon)
        {
          retVal = DoOverlapsPolygonWithPolygon(ipGeometry, ipConstrainedBy, ipParameters);
        }
        else if (ipGeometry is IEnvelope && ipConstrainedBy is IPolygon)
        {
          retVal = DoOverlapsEnvelopeWithPolygon(ipGeometry, ipConstrainedBy, ipParameters);
        }
        else if (ipGeometry is ICurve && ipConstrainedBy is ICurve)
        {
          retVal = DoOverlapsCurveWithCurve(ipGeometry, ipConstrainedBy, ipParameters);
        }
      }
      else
      {
        retVal = GeometryConstraintResultEnum.BadInput;
        m_strResultDetail = AeronauticalEngine.GeometryConstrainerStatusMessageBadSpatialReference;
      }
      return retVal;
    }

    /// <summary>
    /// Every within branch requires a polygon as the constraining geometry; the input may be a
    /// polygon, an envelope, a point or a polyline.
    /// </summary>
    private static GeometryConstraintResultEnum DoWithin(IGeometry ipGeometry, IGeometry ipConstrainedBy, IPropertySet2 ipParameters = null)
    {
      GeometryConstraintResultEnum retVal = GeometryConstraintResultEnum.NoResult;
      if (IsSpatialReferenceOK(ipGeometry, ipConstrainedBy))
      {
        if (ipGeometry is IPolygon && ipConstrainedBy is IPolygon)
        {
          retVal = DoWithinPolygonWithPolygon(ipGeometry, ipConstrainedBy, ipParameters);
        }
        else if (ipGeometry is IEnvelope && ipConstrainedBy is IPolygon)
        {
          retVal = DoWithinEnvelopeWithPolygon(ipGeometry, ipConstrainedBy, ipParameters);
        }
        else if (ipGeometry is IPoint && ipConstrainedBy is IPolygon)
        {
          retVal = DoWithinPointWithPolygon(ipGeometry, ipConstrainedBy, ipParameters);
        }
        else if (ipGeometry is IPolyline && ipConstrainedBy is IPolygon)
        {
          retVal = DoWithinCurveWithPolygon(ipGeometry, ipConstrainedBy, ipParameters);
        }
      }
      else
      {
        retVal = GeometryConstraintResultEnum.BadInput;
        m_strResultDetail = AeronauticalEngine.GeometryConstrainerStatusMessageBadSpatialReference;
      }
      return retVal;
    }

    private static GeometryConstraintResultEnum DoCrosses(IGeometry ipGeometry, IGeometry ipConstrainedBy, IPropertySet2 ipParameters = null)
    {
      GeometryConstraintResultEnum retVal = GeometryConstraintResultEnum.NoResult;
      if (IsSpatialReferenceOK(ipGeometry, ipConstrainedBy))
      {
        // Crossing is handled only when both geometries are curves; any other pairing returns
        // NoResult.
        if (ipGeometry is ICurve && ipConstrainedBy is ICurve)
        {
          retVal = DoCrossesCurveOverCurve(ipGeometry, ipConstrainedBy, ipParameters);
        }
      }
      else
      {
        retVal = GeometryConstraintResultEnum.BadInput;
        m_strResultDetail = AeronauticalEngine.GeometryConstrainerStatusMessageBadSpatialReference;
      }
      return retVal;
    }
    #endregion
    #region "Constraint worker methods"
    private static bool IsSpatialReferenceOK(IGeometry ipConstrained, IGeometry ipConstrainedBy)
    {
      // Accepts the pair when both references are the same object, when both are unknown
      // coordinate systems, or when one is null and the other unknown. The final test uses ==,
      // which on these interface types compares references, so two separately created but
      // equivalent spatial references are rejected. Two null references pass through that final
      // test.
      return (ipConstrained.SpatialReference == null && ipConstrainedBy.SpatialReference is ESRI.ArcGIS.Geometry.IUnknownCoordinateSystem ||
              ipConstrained.SpatialReference is ESRI.ArcGIS.Geometry.IUnknownCoordinateSystem && ipConstrainedBy.SpatialReference == null ||
              ipConstrained.SpatialReference is ESRI.ArcGIS.Geometry.IUnknownCoordinateSystem && ipConstrainedBy.SpatialReference is ESRI.ArcGIS.Geometry.IUnknownCoordinateSystem ||
              ipConstrained.SpatialReference == ipConstrainedBy.SpatialReference);
    }

    /// <summary>
    /// The rule is met when the input point minus the target point equals the offset exactly.
    /// Example: target (10,5) with offset (2,-1) wants the input at (12,4), both for the copy and
    /// for AsIs.
    /// </summary>
    private static GeometryConstraintResultEnum DoOffsetPointToPoint(IGeometry ipGeometry, IGeometry ipConstrainedBy, IPropertySet2 ipParameters = null)
    {
      GeometryConstraintResultEnum retVal = GeometryConstraintResultEnum.NoResult;
      double dblOffsetX = ExtractOffsetXFromParams(ipParameters);
      double dblOffsetY = ExtractOffsetYFromParams(ipParameters);
      IPoint ipOffsetThis = ipGeometry as IPoint;
      IPoint ipByThis = ipConstrainedBy as IPoint;

      if ((ipOffsetThis.X - ipByThis.X) == dblOffsetX && (ipOffsetThis.Y - ipByThis.Y) == dblOffsetY)
      {
        retVal = GeometryConstraintResultEnum.AsIs;
      }
      else
      {
        // create an offset point from a copy of the point to be offset and return it as the result
        IClone ipCl = ipGeometry as IClone;
        // The clone keeps the input's other properties, such as its spatial reference, and only X
        // and Y are replaced.
        IPoint ipResult = ipCl.Clone() as IPoint;
        ipResult.X = (ipByThis.X + dblOffsetX);
        ipResult.Y = (ipByThis.Y + dblOffsetY);
        // Written only on the Modified branch, so an AsIs result leaves the shared output as it
        // was.
        m_ipConstrained = ipResult;
        retVal = GeometryConstraintResultEnum.Modified;
      }

      return retVal;
    }

    private static GeometryConstraintResultEnum DoOffsetPointToCurve(IGeometry ipGeometry, IGeometry ipConstrainedBy, IPropertySet2 ipParameters = null)
    {
      GeometryConstraintResultEnum retVal = GeometryConstraintResultEnum.NoResult;
      // use ToConstraintMethodEnum because we're moving the From geometry
      double dblConstraintMethodDistance = 0;
      double dblOffsetX = ExtractOffsetXFromParams(ipParameters);
      double dblOffsetY = ExtractOffsetYFromParams(ipParameters);
      GeometryConstraintMethodEnum constraintMethod = ExtractToConstraintMethodFromParams(ipParameters, ref dblConstraintMethodDistance);

      // Finds the point on the constraining curve chosen by the To method, using the input point
      // as the reference. That curve point then becomes a point target, so the point-to-point
      // offset rule applies. Example: with Nearest, a point at (3,7) and a curve along y=0 give
      // the target (3,0).
      IPoint ipPointOnCurve = FindPointOnCurve(constraintMethod, ipConstrainedBy as ICurve, ipGeometry as IPoint, dblConstraintMethodDistance);

      retVal = DoOffsetPointToPoint(ipGeometry, ipPointOnCurve, ipParameters);

      return retVal;
    }

    private static GeometryConstraintResultEnum DoOffsetCurveToPoint(IGeometry ipGeometry, IGeometry ipConstrainedBy, IPropertySet2 ipParameters = null)
    {
      GeometryConstraintResultEnum retVal = GeometryConstraintResultEnum.NoResult;
      // use FromConstraintMethodEnum because we're moving the To geometry
      double dblConstraintMethodDistance = 0;
      double dblOffsetX = ExtractOffsetXFromParams(ipParameters);
      double dblOffsetY = ExtractOffsetYFromParams(ipParameters);
      GeometryConstraintMethodEnum constraintMethod = ExtractFromConstraintMethodFromParams(ipParameters, ref dblConstraintMethodDistance);

      // The From method picks a point on the input curve, using the constraining point as the
      // reference. The test below asks whether that picked point sits exactly at the offset from
      // the constraining point.
      IPoint ipPointOnCurve = FindPointOnCurve(constraintMethod, ipGeometry as ICurve, ipConstrainedBy as IPoint, dblConstraintMethodDistance);
      IPoint ipByThis = ipConstrainedBy as IPoint;

      if (ipPointOnCurve.X - ipByThis.X == dblOffsetX &&
          ipPointOnCurve.Y - ipByThis.Y == dblOffsetY)
      {
        retVal = GeometryConstraintResultEnum.AsIs;
      }
      else
      {
        // Moves a clone by the vector from the picked curve point to the target point. Example:
        // picked point (4,4), constraining point (10,5) and offset (2,-1) give the target (12,4)
        // and a move of (8,0).
        IClone ipCl = ipGeometry as IClone;
        ITransform2D ipTransform = ipCl.Clone() as ITransform2D;
        IPoint ipOffsetPoint = new PointClass();
        ipOffsetPoint.X = ipByThis.X + dblOffsetX;
        ipOffsetPoint.Y = ipByThis.Y + dblOffsetY;

        ILine ipLineToMove = new LineClass();
        ipLineToMove.PutCoords(ipPointOnCurve, ipOffsetPoint);
        // MoveVector translates by the line's from-to difference, so the whole curve keeps its
        // shape.
        ipTransform.MoveVector(ipLineToMove);

        m_ipConstrained = ipTransform as IGeometry;
        retVal = GeometryConstraintResultEnum.Modified;
      }

      return retVal;
    }

    private static GeometryConstraintResultEnum DoOffsetCurveToCurve(IGeometry ipGeometry, IGeometry ipConstrainedBy, IPropertySet2 ipParameters = null)
    {
      GeometryConstraintResultEnum retVal = GeometryConstraintResultEnum.NoResult;
      double dblFromConstraintMethodDistance = 0;
      double dblToConstraintMethodDistance = 0;
      double dblOffsetX = ExtractOffsetXFromParams(ipParameters);
      double dblOffsetY = ExtractOffsetYFromParams(ipParameters);
      GeometryConstraintMethodEnum fromConstraintMethod = ExtractFromConstraintMethodFromParams(ipParameters, ref dblFromConstraintMethodDistance);
      GeometryConstraintMethodEnum toConstraintMethod = ExtractToConstraintMethodFromParams(ipParameters, ref dblToConstraintMethodDistance);
      // Each curve's vertex closest to the other geometry serves as the reference on the opposite
      // curve. The From method picks on the input curve near the constraining curve's closest
      // vertex. The To method picks on the constraining curve near the input's closest vertex.
      IPoint ipConstrainedClosestPoint = FindClosestCurvePoint(ipGeometry as ICurve, ipConstrainedBy);
      IPoint ipConstrainedByClosestPoint = FindClosestCurvePoint(ipConstrainedBy as ICurve, ipGeometry);
      // A null closest vertex, from a curve that is not a point collection or has no points, gives
      // BadInput without a detail message.
      if (ipConstrainedClosestPoint != null && ipConstrainedByClosestPoint != null)
      {
        IPoint ptPointOnFromCurve = FindPointOnCurve(fromConstraintMethod, ipGeometry as ICurve, ipConstrainedByClosestPoint, dblFromConstraintMethodDistance);
        IPoint ptPointOnToCurve = FindPointOnCurve(toConstraintMethod, ipConstrainedBy as ICurve, ipConstrainedClosestPoint, dblToConstraintMethodDistance);

        // Same exact offset test as the curve-to-point worker, now between two picked points.
        if (ptPointOnFromCurve.X - ptPointOnToCurve.X == dblOffsetX &&
            ptPointOnFromCurve.Y - ptPointOnToCurve.Y == dblOffsetY)
        {
          retVal = GeometryConstraintResultEnum.AsIs;
        }
        else
        {
          // Translates a clone so the picked input point lands on the picked constraining point
          // plus the offset.
          IClone ipCl = ipGeometry as IClone;
          ITransform2D ipTransform = ipCl.Clone() as ITransform2D;
          IPoint ipOffsetPoint = new PointClass();
          ipOffsetPoint.X = ptPointOnToCurve.X + dblOffsetX;
          ipOffsetPoint.Y = ptPointOnToCurve.Y + dblOffsetY;

          ILine ipLineToMove = new LineClass();
          ipLineToMove.PutCoords(ptPointOnFromCurve, ipOffsetPoint);
          ipTransform.MoveVector(ipLineToMove);

          m_ipConstrained = ipTransform as IGeometry;
          retVal = GeometryConstraintResultEnum.Modified;
        }
      }
      else
      {
        retVal = GeometryConstraintResultEnum.BadInput;
      }

      return retVal;
    }

    private static GeometryConstraintResultEnum DoOverlapsPolygonWithPolygon(IGeometry ipGeometry, IGeometry ipConstrainedBy, IPropertySet2 ipParameters = null)
    {
      GeometryConstraintResultEnum retVal = GeometryConstraintResultEnum.NoResult;
      double dblFromConstraintMethodDistance = 0;
      double dblToConstraintMethodDistance = 0;
      double dblTolerance = ExtractToleranceFromParams(ipParameters);
      double dblOffsetX = ExtractOffsetXFromParams(ipParameters);
      double dblOffsetY = ExtractOffsetYFromParams(ipParameters);
      GeometryConstraintMethodEnum fromConstraintMethod = ExtractFromConstraintMethodFromParams(ipParameters, ref dblFromConstraintMethodDistance);
      GeometryConstraintMethodEnum toConstraintMethod = ExtractToConstraintMethodFromParams(ipParameters, ref dblToConstraintMethodDistance);

      // The input must offer relational operators; otherwise the result is BadInput with the
      // relational-operator message.
      IRelationalOperator2 roOverlaps = ipGeometry as IRelationalOperator2;
      if (roOverlaps != null)
      {
        if (roOverlaps.Overlaps(ipConstrainedBy))
        {
          retVal = GeometryConstraintResultEnum.AsIs;
        }
        else
        {
          IClone ipCl = ipGeometry as IClone;
          IPolygon ipOverlapper = ipCl.Clone() as IPolygon;
          ITopologicalOperator4 topoShrinkConstrainedBy = ipConstrainedBy as ITopologicalOperator4;
          // The constraining polygon is buffered inward by the tolerance, so the moved copy is
          // aimed slightly inside its boundary rather than exactly on it. Example: with 0.001, a
          // 10 by 10 square becomes a 9.998 by 9.998 square.
          IGeometry ipShrunkenPolygon = topoShrinkConstrainedBy.Buffer(-dblTolerance);
          if (ipShrunkenPolygon != null)
          {
            // The closest vertices are used crosswise as references. The copy's vertex nearest the
            // shrunken polygon guides the pick on the shrunken polygon, and the shrunken polygon's
            // nearest vertex guides the pick on the copy.
            IPoint ipConstrainerPoint = FindClosestCurvePoint(ipOverlapper, ipShrunkenPolygon);
            IPoint ipShrinkerPoint = FindClosestCurvePoint(ipShrunkenPolygon as ICurve, ipOverlapper);
            IPoint ptPointOnFromCurve = FindPointOnCurve(fromConstraintMethod, ipOverlapper, ipShrinkerPoint, dblFromConstraintMethodDistance);
            IPoint ptPointOnToCurve = FindPointOnCurve(toConstraintMethod, ipShrunkenPolygon as ICurve, ipConstrainerPoint, dblToConstraintMethodDistance);
            ITransform2D ipTransform = ipOverlapper as ITransform2D;
            // Moves the copy in place by the gap between the two picked points plus the offset.
            // The clone was made first, so the input is unchanged.
            ipTransform.Move(ptPointOnToCurve.X - ptPointOnFromCurve.X + dblOffsetX, ptPointOnToCurve.Y - ptPointOnFromCurve.Y + dblOffsetY);
            m_ipConstrained = ipOverlapper;
            retVal = GeometryConstraintResultEnum.Modified;
          }
          else
          {
            // bad buffer method, eh?
            retVal = GeometryConstraintResultEnum.BadInput;
            m_strResultDetail = AeronauticalEngine.GeometryConstrainerStatusMessageBadBuffer;
          }
        }
      }
      else
      {
        retVal = GeometryConstraintResultEnum.BadInput;
        m_strResultDetail = AeronauticalEngine.GeometryConstrainerStatusMessageBadRelOp;
      }

      return retVal;
    }

    private static GeometryConstraintResultEnum DoOverlapsEnvelopeWithPolygon(IGeometry ipGeometry, IGeometry ipConstrainedBy, IPropertySet2 ipParameters = null)
    {
      GeometryConstraintResultEnum retVal = GeometryConstraintResultEnum.NoResult;

      // convert the envelope into a polygon
      if (ipGeometry is IEnvelope)
      {
        // The envelope is turned into a polygon so the polygon worker can run.
        IGeometry ipPolygonFromEnvelope = BuildPolygonFromEnvelope(ipGeometry);
        retVal = DoOverlapsPolygonWithPolygon(ipPolygonFromEnvelope, ipConstrainedBy, ipParameters);
        // Only on Modified is the moved polygon replaced by its envelope, so the caller gets back
        // the same geometry type it passed in. AsIs, NoResult and BadInput pass through unchanged.
        if (retVal == GeometryConstraintResultEnum.Modified)
        {
          IEnvelope env = new EnvelopeClass();
          // The spatial reference is set on the empty envelope before QueryEnvelope fills it, so
          // the output carries the input's reference.
          env.SpatialReference = ipGeometry.SpatialReference;
          m_ipConstrained.QueryEnvelope(env);
          m_ipConstrained = env;
        }
      }
      else
      {
        retVal = GeometryConstraintResultEnum.BadInput;
        m_strResultDetail = AeronauticalEngine.GeometryConstrainerStatusMessageBadEnvelope;
      }

      return retVal;
    }

    private static GeometryConstraintResultEnum DoOverlapsCurveWithCurve(IGeometry ipGeometry, IGeometry ipConstrainedBy, IPropertySet2 ipParameters = null)
    {
      GeometryConstraintResultEnum retVal = GeometryConstraintResultEnum.NoResult;
      if (ipGeometry is ICurve && ipConstrainedBy is ICurve)
      {
        double dblFromConstraintMethodDistance = 0;
        double dblToConstraintMethodDistance = 0;
        // The tolerance bounds how far the sampled points of the input may lie from the
        // constraining curve before the input is moved.
        double dblTolerance = ExtractToleranceFromParams(ipParameters);
        double dblOffsetX = ExtractOffsetXFromParams(ipParameters);
        double dblOffsetY = ExtractOffsetYFromParams(ipParameters);
        GeometryConstraintMethodEnum fromConstraintMethod = ExtractFromConstraintMethodFromParams(ipParameters, ref dblFromConstraintMethodDistance);
        GeometryConstraintMethodEnum toConstraintMethod = ExtractToConstraintMethodFromParams(ipParameters, ref dblToConstraintMethodDistance);

        // There is no built-in overlaps test for curve-curve, so the "overlaps" predicate
        // tests whether the from end, the middle and the to end of the "from curve"
        // all lie within the tolerance of the "to curve".
        IGeometry ipModGeom = ipGeometry;
        IGeometry ipModCnstBy = ipConstrainedBy;

        // get the segment of the from and to curves as specified
        if (fromConstraintMethod == GeometryConstraintMethodEnum.Segment && ipModGeom is ISegmentCollection)
        {
          ISegmentCollection ipSegmentCollection = ipModGeom as ISegmentCollection;
          // With the Segment method, the Value key is truncated to a segment index. Example: 2.7
          // selects segment 2, while a negative index, or one at or beyond SegmentCount, keeps the
          // whole curve.
          if (dblFromConstraintMethodDistance >= 0 && dblFromConstraintMethodDistance < ipSegmentCollection.SegmentCount)
          {
            ipModGeom = (IGeometry)(ipSegmentCollection.get_Segment((int)dblFromConstraintMethodDistance));
          }
        }
        // The same selection applies to the constraining curve, using the To method and its value.
        if (toConstraintMethod == GeometryConstraintMethodEnum.Segment && ipModCnstBy is ISegmentCollection)
        {
          ISegmentCollection ipSegmentCollection = ipModCnstBy as ISegmentCollection;
          if (dblToConstraintMethodDistance >= 0 && dblToConstraintMethodDistance < ipSegmentCollection.SegmentCount)
          {
            ipModCnstBy = (IGeometry)(ipSegmentCollection.get_Segment((int)dblToConstraintMethodDistance));
          }
        }


        // dblDist1 only receives the along-curve distance and is overwritten by each query.
        // dblDist2, dblDist3 and dblDist4 hold the distances of the start, the midpoint and the
        // end of the chosen input part from the constraining part.
        double dblDist1 = 0, dblDist2 = 0, dblDist3 = 0, dblDist4 = 0;
        bool bIsRightSide = false;
        IPoint ipMidPoint = new PointClass();
        IPoint ipFromFrom = new PointClass();
        IPoint ipMidish = new PointClass();
        IPoint ipTo = new PointClass();
        // Are the from start/end and the mid decently close to the 'to' curve?
        ((IConstructPoint2)ipMidish).ConstructAlong(ipModGeom as ICurve, esriSegmentExtension.esriNoExtension, 0.5, true);
        (ipModCnstBy as ICurve).QueryPointAndDistance(esriSegmentExtension.esriNoExtension, (ipModGeom as ICurve).FromPoint,
          false, ipFromFrom, ref dblDist1, ref dblDist2, ref bIsRightSide);
        (ipModCnstBy as ICurve).QueryPointAndDistance(esriSegmentExtension.esriNoExtension, ipMidish,
          false, ipMidPoint, ref dblDist1, ref dblDist3, ref bIsRightSide);
        (ipModCnstBy as ICurve).QueryPointAndDistance(esriSegmentExtension.esriNoExtension, (ipModGeom as ICurve).ToPoint,
          false, ipTo, ref dblDist1, ref dblDist4, ref bIsRightSide);

        // All three sample points must lie within tolerance, so a curve that runs alongside the
        // other for only part of its length fails the test. Example: with 0.001, distances of 0,
        // 0.0005 and 0.002 lead to a move.
        if (dblDist2 <= dblTolerance && dblDist3 <= dblTolerance && dblDist4 <= dblTolerance)
        {
          retVal = GeometryConstraintResultEnum.AsIs;
        }
        else
        {
          // The whole input is cloned, but the move vector uses the start of the selected part.
          // The chosen part's start therefore lands on its nearest point on the constraining part,
          // and the rest of the curve travels with it.
          try
          {
            // move the input from its from end onto the 'to' curve
            IClone ipCl = ipGeometry as IClone;
            ITransform2D ipTransform = ipCl.Clone() as ITransform2D;
            ipTransform.Move(ipFromFrom.X - (ipModGeom as ICurve).FromPoint.X,
                             ipFromFrom.Y - (ipModGeom as ICurve).FromPoint.Y);
            m_ipConstrained = ipTransform as IGeometry;
          }
          catch (Exception)
          {
            m_strResultDetail = AeronauticalEngine.GeometryConstrainerStatusMessageBadTransform;
          }
          retVal = GeometryConstraintResultEnum.Modified;
        }
      }
      else
      {
        retVal = GeometryConstraintResultEnum.BadInput;
        m_strResultDetail = AeronauticalEngine.GeometryConstrainerStatusMessageBadCurve;
      }

      return retVal;
    }

    private static GeometryConstraintResultEnum DoTouchesPointToPoint(IGeometry ipGeometry, IGeometry ipConstrainedBy, IPropertySet2 ipParameters = null)
    {
      GeometryConstraintResultEnum retVal = GeometryConstraintResultEnum.NoResult;
      double dblTolerance = ExtractToleranceFromParams(ipParameters);
      double dblOffsetX = ExtractOffsetXFromParams(ipParameters);
      double dblOffsetY = ExtractOffsetYFromParams(ipParameters);

      IProximityOperator ipProximtiyOp = ipConstrainedBy as IProximityOperator;
      if (ipProximtiyOp != null)
      {
        // Distance is measured from the constraining point, and within tolerance the input is
        // kept. Otherwise the copy is placed at the constraining point plus the offset, so the
        // offset only matters once the points are apart. Example: points 0.0005 apart with
        // tolerance 0.001 give AsIs whatever the offset.
        if (ipProximtiyOp.ReturnDistance(ipGeometry) <= dblTolerance)
        {
          retVal = GeometryConstraintResultEnum.AsIs;
        }
        else
        {
          IClone ipCl = ipGeometry as IClone;
          IPoint ipResult = ipCl.Clone() as IPoint;
          IPoint ipByThis = ipConstrainedBy as IPoint;
          ipResult.X = (ipByThis.X + dblOffsetX);
          ipResult.Y = (ipByThis.Y + dblOffsetY);
          m_ipConstrained = ipResult;
          retVal = GeometryConstraintResultEnum.Modified;
        }
      }
      else
      {
        // Reached only when the constraining geometry offers no proximity operator.
        retVal = GeometryConstraintResultEnum.BadInput;
      }

      return retVal;
    }

    private static GeometryConstraintResultEnum DoTouchesPointToCurve(IGeometry ipGeometry, IGeometry ipConstrainedBy, IPropertySet2 ipParameters = null)
    {
      GeometryConstraintResultEnum retVal = GeometryConstraintResultEnum.NoResult;
      double dblFromConstraintMethodDistance = 0;
      double dblTolerance = ExtractToleranceFromParams(ipParameters);
      double dblOffsetX = ExtractOffsetXFromParams(ipParameters);
      double dblOffsetY = ExtractOffsetYFromParams(ipParameters);
      // The To method and its value select the touching point on the constraining curve, with the
      // input point as the reference; the To keys are read despite the local variable's name.
      GeometryConstraintMethodEnum constraintMethod = ExtractToConstraintMethodFromParams(ipParameters, ref dblFromConstraintMethodDistance);

      IPoint ipPointOnCurve = FindPointOnCurve(constraintMethod, ipConstrainedBy as ICurve, ipGeometry as IPoint, dblFromConstraintMethodDistance);


      IProximityOperator ipProximtiyOp = ipGeometry as IProximityOperator;
      if (ipProximtiyOp != null)
      {
        // Within tolerance of that curve point the input is kept; otherwise a clone is set to the
        // curve point plus the offset. If the input offers no proximity operator, the result stays
        // NoResult.
        if (ipProximtiyOp.ReturnDistance(ipPointOnCurve) <= dblTolerance)
        {
          retVal = GeometryConstraintResultEnum.AsIs;
        }
        else
        {
          IClone ipCl = ipGeometry as IClone;
          IPoint ipResult = ipCl.Clone() as IPoint;
          ipResult.X = ipPointOnCurve.X + dblOffsetX;
          ipResult.Y = ipPointOnCurve.Y + dblOffsetY;
          m_ipConstrained = ipResult;
          retVal = GeometryConstraintResultEnum.Modified;
        }
      }

      return retVal;
    }

    private static GeometryConstraintResultEnum DoTouchesCurveToPoint(IGeometry ipGeometry, IGeometry ipConstrainedBy, IPropertySet2 ipParameters = null)
    {
      GeometryConstraintResultEnum retVal = GeometryConstraintResultEnum.NoResult;
      double dblConstraintMethodDistance = 0;
      double dblTolerance = ExtractToleranceFromParams(ipParameters);
      double dblOffsetX = ExtractOffsetXFromParams(ipParameters);
      double dblOffsetY = ExtractOffsetYFromParams(ipParameters);
      GeometryConstraintMethodEnum constraintMethod = ExtractFromConstraintMethodFromParams(ipParameters, ref dblConstraintMethodDistance);
      // The From method picks the point on the input curve, with the constraining point as the
      // reference, that is to be brought into contact with that point.
      IPoint ipPointOnCurve = FindPointOnCurve(constraintMethod, ipGeometry as ICurve, ipConstrainedBy as IPoint, dblConstraintMethodDistance);

      IProximityOperator ipProximtiyOp = ipConstrainedBy as IProximityOperator;
      if (ipProximtiyOp != null)
      {
        if (ipProximtiyOp.ReturnDistance(ipPointOnCurve) <= dblTolerance)
        {
          retVal = GeometryConstraintResultEnum.AsIs;
        }
        else
        {
          IClone ipCl = ipGeometry as IClone;
          ICurve ipResult = ipCl.Clone() as ICurve;
          // The method decides how the copy reaches the constraining point. For DistanceAlong,
          // Nearest, RatioAlong and Vertex the whole curve is translated. For From or To only that
          // endpoint is reset to the constraining point, without the offset, which reshapes the
          // curve. Centroid and Segment fall to default, where the clone is not moved but is still
          // stored as the Modified output.
          switch (constraintMethod)
          {
            case GeometryConstraintMethodEnum.DistanceAlong:
            case GeometryConstraintMethodEnum.Nearest:
            case GeometryConstraintMethodEnum.RatioAlong:
            case GeometryConstraintMethodEnum.Vertex:
              // doesn't matter where we offset this thing
              ITransform2D ipTransform = ipResult as ITransform2D;
              // Example: picked point (1,1), constraining point (5,2) and a zero offset give a
              // move of (4,1), so the picked point lands on (5,2).
              ipTransform.Move((ipConstrainedBy as IPoint).X - ipPointOnCurve.X + dblOffsetX,
                               (ipConstrainedBy as IPoint).Y - ipPointOnCurve.Y + dblOffsetY);
              break;
            case GeometryConstraintMethodEnum.From:
              ipResult.FromPoint = ipConstrainedBy as IPoint;
              break;
            case GeometryConstraintMethodEnum.To:
              ipResult.ToPoint = ipConstrainedBy as IPoint;
              break;
            default:
              break;
          }

          m_ipConstrained = ipResult;
          retVal = GeometryConstraintResultEnum.Modified;
        }
      }

      return retVal;
    }

    private static GeometryConstraintResultEnum DoTouchesCurveToCurve(IGeometry ipGeometry, IGeometry ipConstrainedBy, IPropertySet2 ipParameters = null)
    {
      GeometryConstraintResultEnum retVal = GeometryConstraintResultEnum.NoResult;
      double dblFromConstraintMethodDistance = 0;
      double dblToConstraintMethodDistance = 0;
      double dblTolerance = ExtractToleranceFromParams(ipParameters);
      double dblOffsetX = ExtractOffsetXFromParams(ipParameters);
      double dblOffsetY = ExtractOffsetYFromParams(ipParameters);
      GeometryConstraintMethodEnum fromConstraintMethod = ExtractFromConstraintMethodFromParams(ipParameters, ref dblFromConstraintMethodDistance);
      GeometryConstraintMethodEnum toConstraintMethod = ExtractToConstraintMethodFromParams(ipParameters, ref dblToConstraintMethodDistance);
      // Closest vertices are found in both directions and used crosswise as references, as in the
      // curve-to-curve offset worker.
      IPoint ipConstrainedClosestPoint = FindClosestCurvePoint(ipGeometry as ICurve, ipConstrainedBy);
      IPoint ipConstrainedByClosestPoint = FindClosestCurvePoint(ipConstrainedBy as ICurve, ipGeometry);
      if (ipConstrainedClosestPoint != null && ipConstrainedByClosestPoint != null)
      {
        IPoint ptPointOnFromCurve = FindPointOnCurve(fromConstraintMethod, ipGeometry as ICurve, ipConstrainedByClosestPoint, dblFromConstraintMethodDistance);
        IPoint ptPointOnToCurve = FindPointOnCurve(toConstraintMethod, ipConstrainedBy as ICurve, ipConstrainedClosestPoint, dblToConstraintMethodDistance);

        // The picked constraining point measures the gap; if it offers no proximity operator, the
        // result stays NoResult.
        IProximityOperator ipProximtiyOp = ptPointOnToCurve as IProximityOperator;
        if (ipProximtiyOp != null)
        {
          double dblDist = ipProximtiyOp.ReturnDistance(ptPointOnFromCurve);
          if (dblDist <= dblTolerance)
          {
            retVal = GeometryConstraintResultEnum.AsIs;
          }
          else
          {
            IClone ipCl = ipGeometry as IClone;
            ICurve ipResult = ipCl.Clone() as ICurve;
            // For the translating methods the copy moves by the gap between the picked points plus
            // the offset. For From and To, the matching endpoint of the copy is set to the picked
            // constraining point shifted by the offset, which changes the curve's shape instead of
            // moving it.
            switch (fromConstraintMethod)
            {
              case GeometryConstraintMethodEnum.DistanceAlong:
              case GeometryConstraintMethodEnum.Nearest:
              case GeometryConstraintMethodEnum.RatioAlong:
              case GeometryConstraintMethodEnum.Vertex:
                // doesn't matter where we move this, just move it near the point on the "To" geometry
                ITransform2D ipTransform = ipResult as ITransform2D;
                ipTransform.Move(ptPointOnToCurve.X - ptPointOnFromCurve.X + dblOffsetX,
                                 ptPointOnToCurve.Y - ptPointOnFromCurve.Y + dblOffsetY);
                break;
              case GeometryConstraintMethodEnum.From:
                // drag the "From" end of the geometry to the point on the "To" geometry
                ptPointOnToCurve.X = ptPointOnToCurve.X + dblOffsetX;
                ptPointOnToCurve.Y = ptPointOnToCurve.Y + dblOffsetY;
                ipResult.FromPoint = ptPointOnToCurve;
                break;
              case GeometryConstraintMethodEnum.To:
                // drag the "To" end of the geometry to the point on the "To" geometry
                ptPointOnToCurve.X = ptPointOnToCurve.X + dblOffsetX;
                ptPointOnToCurve.Y = ptPointOnToCurve.Y + dblOffsetY;
                ipResult.ToPoint = ptPointOnToCurve;
                break;
              default:
                break;
            }

            m_ipConstrained = ipResult;
            retVal = GeometryConstraintResultEnum.Modified;
          }
        }
      }
      else
      {
        retVal = GeometryConstraintResultEnum.BadInput;
      }

      return retVal;
    }

    private static GeometryConstraintResultEnum DoWithinPolygonWithPolygon(IGeometry ipGeometry, IGeometry ipConstrainedBy, IPropertySet2 ipParameters = null)
    {
      GeometryConstraintResultEnum retVal = GeometryConstraintResultEnum.NoResult;
      double dblTolerance = ExtractToleranceFromParams(ipParameters);
      IRelationalOperator2 roWithin = ipGeometry as IRelationalOperator2;

      if (roWithin != null)
      {
        if (roWithin.Within(ipConstrainedBy))
        {
          retVal = GeometryConstraintResultEnum.AsIs;
        }
        else
        {
          // First, copy the input polygon
          IClone ipCl = ipGeometry as IClone;
          IPolygon ipOriginalShape = ipCl.Clone() as IPolygon;

          // Move the input poly based on the envelopes
          IEnvelope nextEnv = ipOriginalShape.Envelope;
          // The first attempt shifts each axis only as far as needed to bring the copy's envelope
          // inside the constraining envelope, plus the tolerance as a margin. Example: an envelope
          // XMin of -3 against a constraint XMin of 0 with tolerance 0.001 gives offsetX 3.001. If
          // XMin is already inside but XMax 12 exceeds 10, offsetX is -2.001.
          IEnvelope constraintEnv = ipConstrainedBy.Envelope;
          double offsetX = 0, offsetY = 0;
          // The low side is checked first. A copy wider than the constraint on both sides is
          // corrected only on its low side, and the Within test that follows decides.
          if (nextEnv.XMin < constraintEnv.XMin)
            offsetX = constraintEnv.XMin - nextEnv.XMin + dblTolerance;
          else if (nextEnv.XMax > constraintEnv.XMax)
            offsetX = constraintEnv.XMax - nextEnv.XMax - dblTolerance;
          if (nextEnv.YMin < constraintEnv.YMin)
            offsetY = constraintEnv.YMin - nextEnv.YMin + dblTolerance;
          else if (nextEnv.YMax > constraintEnv.YMax)
            offsetY = constraintEnv.YMax - nextEnv.YMax - dblTolerance;
          ITransform2D ipTransform = ipOriginalShape as ITransform2D;
          ipTransform.Move(offsetX, offsetY);

          // Test to see if the changes worked
          roWithin = ipOriginalShape as IRelationalOperator2;
          // Matching envelopes is not enough for concave or irregular constraints, so the moved
          // copy is tested again with Within.
          if (roWithin.Within(ipConstrainedBy))
          {
            m_ipConstrained = ipOriginalShape;
            retVal = GeometryConstraintResultEnum.Modified;
          }
          else
          {
            // See if moving the poly to the "center" of the by poly might succeed
            ipOriginalShape = ipCl.Clone() as IPolygon;
            IArea ipPolyArea = ipOriginalShape as IArea;
            IArea ipByArea = ipConstrainedBy as IArea;
            ipTransform = ipOriginalShape as ITransform2D;
            ipTransform.Move(ipByArea.LabelPoint.X - ipPolyArea.LabelPoint.X, ipByArea.LabelPoint.Y - ipPolyArea.LabelPoint.Y);

            // Test to see if the changes worked
            roWithin = ipOriginalShape as IRelationalOperator2;
            if (roWithin.Within(ipConstrainedBy))
            {
              m_ipConstrained = ipOriginalShape;
              retVal = GeometryConstraintResultEnum.Modified;
            }
            else
            {
              // NoSolution when both attempts fail; this worker leaves Constrained untouched.
              retVal = GeometryConstraintResultEnum.NoSolution;
            }
          }
        }
      }
      else
      {
        retVal = GeometryConstraintResultEnum.BadInput;
        m_strResultDetail = AeronauticalEngine.GeometryConstrainerStatusMessageBadRelOp;
      }

      return retVal;
    }

    private static GeometryConstraintResultEnum DoWithinEnvelopeWithPolygon(IGeometry ipGeometry, IGeometry ipConstrainedBy, IPropertySet2 ipParameters = null)
    {
      GeometryConstraintResultEnum retVal = GeometryConstraintResultEnum.NoResult;

      // convert the envelope into a polygon
      if (ipGeometry is IEnvelope)
      {
        // Same envelope round trip as the overlap envelope worker: a polygon from the envelope,
        // the polygon worker, then the moved polygon's envelope as output on Modified.
        IGeometry ipPolygonFromEnvelope = BuildPolygonFromEnvelope(ipGeometry);
        retVal = DoWithinPolygonWithPolygon(ipPolygonFromEnvelope, ipConstrainedBy, ipParameters);
        if (retVal == GeometryConstraintResultEnum.Modified)
        {
          IEnvelope env = new EnvelopeClass();
          env.SpatialReference = ipGeometry.SpatialReference;
          m_ipConstrained.QueryEnvelope(env);
          m_ipConstrained = env;
        }
      }
      else
      {
        retVal = GeometryConstraintResultEnum.BadInput;
        m_strResultDetail = AeronauticalEngine.GeometryConstrainerStatusMessageBadEnvelope;
      }

      return retVal;
    }

    private static GeometryConstraintResultEnum DoWithinCurveWithPolygon(IGeometry ipGeometry, IGeometry ipConstrainedBy, IPropertySet2 ipParameters = null)
    {
      GeometryConstraintResultEnum retVal = GeometryConstraintResultEnum.NoResult;
      double dblTolerance = ExtractToleranceFromParams(ipParameters);
      IRelationalOperator2 roWithin = ipGeometry as IRelationalOperator2;

      if (roWithin != null)
      {
        if (roWithin.Within(ipConstrainedBy))
        {
          retVal = GeometryConstraintResultEnum.AsIs;
        }
        else
        {
          // First, copy the input curve
          IClone ipCl = ipGeometry as IClone;
          // Same two-attempt approach as for polygons, applied to a polyline clone.
          IGeometry ipOriginalShape = ipCl.Clone() as IGeometry;

          // Move the input poly based on the envelopes
          IEnvelope nextEnv = ipOriginalShape.Envelope;
          IEnvelope constraintEnv = ipConstrainedBy.Envelope;
          double offsetX = 0, offsetY = 0;
          if (nextEnv.XMin < constraintEnv.XMin)
            offsetX = constraintEnv.XMin - nextEnv.XMin + dblTolerance;
          else if (nextEnv.XMax > constraintEnv.XMax)
            offsetX = constraintEnv.XMax - nextEnv.XMax - dblTolerance;
          if (nextEnv.YMin < constraintEnv.YMin)
            offsetY = constraintEnv.YMin - nextEnv.YMin + dblTolerance;
          else if (nextEnv.YMax > constraintEnv.YMax)
            offsetY = constraintEnv.YMax - nextEnv.YMax - dblTolerance;
          ITransform2D ipTransform = ipOriginalShape as ITransform2D;
          ipTransform.Move(offsetX, offsetY);

          // Test to see if the changes worked
          roWithin = ipOriginalShape as IRelationalOperator2;
          if (roWithin.Within(ipConstrainedBy))
          {
            m_ipConstrained = ipOriginalShape;
            retVal = GeometryConstraintResultEnum.Modified;
          }
          else
          {
            // See if moving the poly to the "center" of the by poly might succeed, with the lesser of 
            // these operations
            ipOriginalShape = ipCl.Clone() as IGeometry;
            IEnvelope ipEnvelope = ipOriginalShape.Envelope;
            IArea ipByArea = ipConstrainedBy as IArea;
            ipTransform = ipOriginalShape as ITransform2D;
            // A polyline has no label point, so the fallback aligns the centre of the curve's
            // envelope with the constraining polygon's label point. Example: a curve envelope from
            // (0,0) to (4,2) has its centre at (2,1), and a label point at (10,10) gives a move of
            // (8,9).
            ipTransform.Move(ipByArea.LabelPoint.X - (ipEnvelope.XMin + (ipEnvelope.Width * 0.5)), ipByArea.LabelPoint.Y - (ipEnvelope.YMin + (ipEnvelope.Height * 0.5)));

            // Test to see if the changes worked
            roWithin = ipOriginalShape as IRelationalOperator2;
            if (roWithin.Within(ipConstrainedBy))
            {
              m_ipConstrained = ipOriginalShape;
              retVal = GeometryConstraintResultEnum.Modified;
            }
            else
            {
              retVal = GeometryConstraintResultEnum.NoSolution;
            }
          }
        }
      }
      else
      {
        retVal = GeometryConstraintResultEnum.BadInput;
        m_strResultDetail = AeronauticalEngine.GeometryConstrainerStatusMessageBadRelOp;
      }

      return retVal;
    }

    private static GeometryConstraintResultEnum DoWithinPointWithPolygon(IGeometry ipGeometry, IGeometry ipConstrainedBy, IPropertySet2 ipParameters = null)
    {
      GeometryConstraintResultEnum retVal = GeometryConstraintResultEnum.NoResult;
      double dblTolerance = ExtractToleranceFromParams(ipParameters);
      IRelationalOperator2 roWithin = ipGeometry as IRelationalOperator2;

      if (roWithin != null)
      {
        if (roWithin.Within(ipConstrainedBy))
        {
          retVal = GeometryConstraintResultEnum.AsIs;
        }
        else
        {
          // Create an inside polygon and snap to the closest point on it
          IClone ipCl = ipGeometry as IClone;
          IPoint ipOriginalShape = ipCl.Clone() as IPoint;
          ITopologicalOperator4 topoInsidePoly = ipConstrainedBy as ITopologicalOperator4;
          // Buffers the constraining polygon inward by the tolerance and snaps the point to the
          // nearest spot on that inner boundary, so the result lies just inside rather than on the
          // original edge.
          IGeometry ipInsidePolygon = topoInsidePoly.Buffer(-dblTolerance);
          if (ipInsidePolygon != null)
          {
            ICurve ipWalkThis = ipInsidePolygon as ICurve;
            double dblAlong = 0, dblDistance = 0;
            bool bIsRightSide = false;
            IPoint ipQueriedPoint = new PointClass();
            // The new point takes the input's spatial reference, and no offset is applied in this
            // worker.
            ipQueriedPoint.SpatialReference = ipOriginalShape.SpatialReference;
            // QueryPointAndDistance writes the nearest location on the buffered boundary into
            // ipQueriedPoint; the along and distance outputs are not used.
            ipWalkThis.QueryPointAndDistance(esriSegmentExtension.esriNoExtension, ipOriginalShape, false, ipQueriedPoint, ref dblAlong, ref dblDistance, ref bIsRightSide);
            m_ipConstrained = ipQueriedPoint;
            retVal = GeometryConstraintResultEnum.Modified;
          }
          else
          {
            // A null buffer result gives BadInput without a detail message.
            retVal = GeometryConstraintResultEnum.BadInput;
          }
        }
      }
      else
      {
        retVal = GeometryConstraintResultEnum.BadInput;
        m_strResultDetail = AeronauticalEngine.GeometryConstrainerStatusMessageBadRelOp;
      }

      return retVal;
    }

    private static GeometryConstraintResultEnum DoCrossesCurveOverCurve(IGeometry ipGeometry, IGeometry ipConstrainedBy, IPropertySet2 ipParameters = null)
    {
      GeometryConstraintResultEnum retVal = GeometryConstraintResultEnum.NoResult;
      double dblFromConstraintMethodDistance = 0;
      double dblToConstraintMethodDistance = 0;
      double dblTolerance = ExtractToleranceFromParams(ipParameters);
      double dblOffsetX = ExtractOffsetXFromParams(ipParameters);
      double dblOffsetY = ExtractOffsetYFromParams(ipParameters);
      GeometryConstraintMethodEnum fromConstraintMethod = ExtractFromConstraintMethodFromParams(ipParameters, ref dblFromConstraintMethodDistance);
      GeometryConstraintMethodEnum toConstraintMethod = ExtractToConstraintMethodFromParams(ipParameters, ref dblToConstraintMethodDistance);
      IRelationalOperator2 roCross = ipGeometry as IRelationalOperator2;
      if (roCross != null)
      {
        if (roCross.Crosses(ipConstrainedBy))
        {
          retVal = GeometryConstraintResultEnum.AsIs;
        }
        else
        {
          IClone ipCl = ipGeometry as IClone;
          ICurve ipOverlapper = ipCl.Clone() as ICurve;
          // Same crosswise closest-vertex and point-pick flow as the overlapping polygon worker,
          // but against the constraining curve itself rather than an inward buffer.
          IPoint ipConstrainerPoint = FindClosestCurvePoint(ipOverlapper, ipConstrainedBy);
          IPoint ipShrinkerPoint = FindClosestCurvePoint(ipConstrainedBy as ICurve, ipOverlapper);
          IPoint ptPointOnFromCurve = FindPointOnCurve(fromConstraintMethod, ipOverlapper, ipShrinkerPoint, dblFromConstraintMethodDistance);
          IPoint ptPointOnToCurve = FindPointOnCurve(toConstraintMethod, ipConstrainedBy as ICurve, ipConstrainerPoint, dblToConstraintMethodDistance);
          ITransform2D ipTransform = ipOverlapper as ITransform2D;
          // The copy moves by the gap between the picked points plus the offset, and crossing is
          // not tested again after the move.
          ipTransform.Move(ptPointOnToCurve.X - ptPointOnFromCurve.X + dblOffsetX, ptPointOnToCurve.Y - ptPointOnFromCurve.Y + dblOffsetY);
          m_ipConstrained = ipOverlapper;
          retVal = GeometryConstraintResultEnum.Modified;
        }
      }
      else
      {
        retVal = GeometryConstraintResultEnum.BadInput;
        m_strResultDetail = AeronauticalEngine.GeometryConstrainerStatusMessageBadRelOp;
      }

      return retVal;
    }


    private static GeometryConstraintResultEnum DoRelative(GeometryConstraintEnum constraint, IGeometry ipConstrained, IGeometry ipConstrainedBy, IPropertySet2 ipProps)
    {
      GeometryConstraintResultEnum retVal = GeometryConstraintResultEnum.NoResult;
      // Works on envelopes only, so any geometry type is accepted. The tolerance loosens the AsIs
      // test, but a move puts the envelope edge exactly on the constraining edge, with no margin.
      double dblTolerance = ExtractToleranceFromParams(ipProps);
      double dblXOffset = 0;
      double dblYOffset = 0;
      IEnvelope ipEnvConstrained = ipConstrained.Envelope;
      IEnvelope ipEnvConstrainedBy = ipConstrainedBy.Envelope;
      switch (constraint)
      {
        case GeometryConstraintEnum.Above:
          // Example: constrained YMin 2, constraining YMax 10 and tolerance 0.001 make the test 2
          // >= 9.999 fail, so dblYOffset is 8 and the moved copy's YMin equals 10.
          if (ipEnvConstrained.YMin >= ipEnvConstrainedBy.YMax - dblTolerance)
          {
            retVal = GeometryConstraintResultEnum.AsIs;
            break;
          }
          dblYOffset = ipEnvConstrainedBy.YMax - ipEnvConstrained.YMin;
          break;
        case GeometryConstraintEnum.Below:
          // Mirror of Above: the copy's top must be at or below the constraint's bottom plus the
          // tolerance; otherwise it moves down by a negative offset.
          if (ipEnvConstrained.YMax <= ipEnvConstrainedBy.YMin + dblTolerance)
          {
            retVal = GeometryConstraintResultEnum.AsIs;
            break;
          }
          dblYOffset = ipEnvConstrainedBy.YMin - ipEnvConstrained.YMax;
          break;
        case GeometryConstraintEnum.Left:
          // Left compares the copy's right edge with the constraint's left edge and, when it
          // fails, moves the copy left until those edges meet.
          if (ipEnvConstrained.XMax <= ipEnvConstrainedBy.XMin + dblTolerance)
          {
            retVal = GeometryConstraintResultEnum.AsIs;
            break;
          }
          dblXOffset = ipEnvConstrainedBy.XMin - ipEnvConstrained.XMax;
          break;
        case GeometryConstraintEnum.Right:
          // Right moves the copy so its left edge meets the constraint's right edge.
          if (ipEnvConstrained.XMin >= ipEnvConstrainedBy.XMax - dblTolerance)
          {
            retVal = GeometryConstraintResultEnum.AsIs;
            break;
          }
          dblXOffset = ipEnvConstrainedBy.XMax - ipEnvConstrained.XMin;
          break;
      }

      // Every case not marked AsIs gets a moved clone, and only one axis offset is nonzero for a
      // given relation.
      if (retVal != GeometryConstraintResultEnum.AsIs)
      {
        IClone ipClone = ipConstrained as IClone;
        ITransform2D iTrans = ipClone.Clone() as ITransform2D;
        iTrans.Move(dblXOffset, dblYOffset);

        m_ipConstrained = iTrans as IGeometry;
        retVal = GeometryConstraintResultEnum.Modified;
      }

      return retVal;
    }
    #endregion

    #region "Internal handy methods"
    internal static IPoint FindPointOnCurve(GeometryConstraintMethodEnum enumMethod, ICurve ipCurve, IPoint ipNearPoint, double dblDistance)
    {
      // The new point takes ipNearPoint's spatial reference, so ipNearPoint must not be null even
      // for methods that ignore its position. DistanceAlong and RatioAlong construct along the
      // curve without extension, and Nearest projects ipNearPoint onto the curve.
      IPoint ipNewPoint = new PointClass();
      ipNewPoint.SpatialReference = ipNearPoint.SpatialReference;
      IConstructPoint2 ipConstructPoints = ipNewPoint as IConstructPoint2;

      switch (enumMethod)
      {
        case GeometryConstraintMethodEnum.DistanceAlong:
          // Example: on a 100-unit line a distance of 25 gives the point 25 units from the start,
          // and RatioAlong with 0.25 gives the same point.
          ipConstructPoints.ConstructAlong(ipCurve, esriSegmentExtension.esriNoExtension, dblDistance, false);
          break;
        case GeometryConstraintMethodEnum.Nearest:
          double dblRDist = 0;
          double dblRDist2 = 0;
          bool bIsRightSide = false;
          ipCurve.QueryPointAndDistance(esriSegmentExtension.esriNoExtension, ipNearPoint, false, ipNewPoint, ref dblRDist, ref dblRDist2, ref bIsRightSide);
          break;
        case GeometryConstraintMethodEnum.From:
          // The point object is replaced by the curve's end point, so the spatial reference set
          // above does not apply to what is returned.
          ipNewPoint = ipCurve.FromPoint;
          break;
        case GeometryConstraintMethodEnum.RatioAlong:
          ipConstructPoints.ConstructAlong(ipCurve, esriSegmentExtension.esriNoExtension, dblDistance, true);
          break;
        case GeometryConstraintMethodEnum.To:
          ipNewPoint = ipCurve.ToPoint;
          break;
        case GeometryConstraintMethodEnum.Vertex:
          IPointCollection4 ipCollection = ipCurve as IPointCollection4;
          // Example: a value of 2.9 selects vertex 2, and an index outside the point count leaves
          // the new point without coordinates.
          int lintVertex = (int)dblDistance;
          if (lintVertex >= 0 && lintVertex < ipCollection.PointCount)
          {
            ipNewPoint = ipCollection.get_Point(lintVertex);
          }
          break;
        case GeometryConstraintMethodEnum.Centroid:
          IEnvelope env = new EnvelopeClass();
          ipCurve.QueryEnvelope(env);
          // The envelope is read through IArea for its centre, so this case ignores ipNearPoint's
          // position and dblDistance.
          ipNewPoint.X = ((IArea)env).Centroid.X;
          ipNewPoint.Y = ((IArea)env).Centroid.Y;
          break;
      }

      // Methods without a case here, such as Segment, return the new point with no coordinates
      // set.
      return ipNewPoint;
    }

    internal static ISegment FindClosestSegment(ISegmentCollection ipSegments, IPoint ipPoint)
    {
      // A linear scan that keeps the first segment with the strictly smallest distance to ipPoint,
      // so ties keep the earlier segment. Because the running minimum starts at 999999, segments
      // at that distance or farther are never chosen, and an empty collection returns null.
      ISegment retSeg = null;
      double dblLowestDist = 999999;
      IProximityOperator ipProximityOp = ipPoint as IProximityOperator;
      for (int i = 0; i < ipSegments.SegmentCount; i++)
      {
        double dblDist = ipProximityOp.ReturnDistance(ipSegments.get_Segment(i));
        if (dblDist < dblLowestDist)
        {
          retSeg = ipSegments.get_Segment(i);
          dblLowestDist = dblDist;
        }
      }
      return retSeg;
    }

    internal static IPoint FindClosestCurvePoint(ICurve ipFindClosestPointOnThis, IGeometry ipToThis)
    {
      // Searches only the curve's vertices, not points along its segments, so the result can be
      // farther away than the true closest point. Returns null for geometries that are not point
      // collections or have no points.
      IPoint retPoint = null;
      IPointCollection4 ipPoints = ipFindClosestPointOnThis as IPointCollection4;
      double low = -1;
      if (ipPoints != null)
      {
        for (int i = 0; i < ipPoints.PointCount; ++i)
        {
          IProximityOperator ipProxOp = ipPoints.get_Point(i) as IProximityOperator;
          double dist = ipProxOp.ReturnDistance(ipToThis);
          // The -1 sentinel makes the first vertex the initial best, and later vertices replace it
          // only when strictly closer. Example: vertices at distances 5, 3 and 3 return the second
          // vertex.
          if (dist < low || low == -1)
          {
            low = dist;
            retPoint = ipProxOp as IPoint;
          }
        }
      }

      return retPoint;
    }
    #endregion

    #region "Private helper methods"
    private static void AddPointToPointCollection(IPointCollection ipPoints, ISpatialReference ipSpatRef, double x, double y)
    {
      IPoint addPoint = new PointClass();
      addPoint.SpatialReference = ipSpatRef;
      addPoint.PutCoords(x, y);
      // Passing Type.Missing for both the before and after arguments appends the point at the end
      // of the collection.
      ipPoints.AddPoint(addPoint, Type.Missing, Type.Missing);
    }

    private static IGeometry BuildPolygonFromEnvelope(IGeometry ipGeometry)
    {
      // Returns null when the input is not an envelope. Otherwise it adds the four corners
      // starting at the lower left, going up the left side, across the top and down the right
      // side.
      IGeometry ipGeometryRet = null;
      IEnvelope env = ipGeometry as IEnvelope;
      if (env != null)
      {
        IGeometry polyEnv = new PolygonClass();
        polyEnv.SpatialReference = ipGeometry.SpatialReference;
        IPointCollection polyEnvPoints = (IPointCollection)polyEnv;
        AddPointToPointCollection(polyEnvPoints, ipGeometry.SpatialReference, env.XMin, env.YMin);
        AddPointToPointCollection(polyEnvPoints, ipGeometry.SpatialReference, env.XMin, env.YMax);
        AddPointToPointCollection(polyEnvPoints, ipGeometry.SpatialReference, env.XMax, env.YMax);
        AddPointToPointCollection(polyEnvPoints, ipGeometry.SpatialReference, env.XMax, env.YMin);
        ipGeometryRet = polyEnv;
      }
      return ipGeometryRet;
    }
    #endregion

    #region Nonconstraint-specific helper methods

    internal static bool PropertyExists(
        IPropertySet ipProperties,
        string strProperty)
    {
      // Scans the names from GetAllProperties for a match with strProperty.
      bool bPropertyExists = false;

      object[] pvSetNames = new object[1]; object[] pvSetValues = new object[1];
      // GetAllProperties hands back names and values as arrays through out object parameters,
      // which is why each is received into a one-element object array and then cast to object[].
      ipProperties.GetAllProperties(out pvSetNames[0], out pvSetValues[0]);
      object[] oarSetNames = (object[])pvSetNames[0];
      object[] oarSetValues = (object[])pvSetValues[0];

      for (int index = 0; index < ipProperties.Count; index++)
      {
        string strParameterName = oarSetNames[index].ToString();

        // String == compares ordinally and is case-sensitive, so offsetx would not match OffsetX.
        if (strParameterName == strProperty)
        {
          bPropertyExists = true;
          break;
        }
      }
      return bPropertyExists;
    }
    #endregion
  }
}
