/*
 * Holds the fixed error codes, error messages, parameter names and function names for the
 * aeronautical geometry functions in this namespace, on top of those inherited from the engine's
 * base constants class. Codes and messages are compile-time constants. Parameter and function
 * names are static strings that callers use as lookup keys, so any changed value must still match
 * whatever writes or reads that key.
 */
namespace ESRI.Production.Aeronautical.Engine.Processes
{
  /// <summary>
  /// Being internal, these members are visible only within this assembly; static members of the
  /// base class can also be reached through this type's name.
  /// </summary>
  internal class FBConstants : ESRI.Production.Engine.Constants
  {
    //Exception Codes
    public const int ValidationFailedCode = 5000;
    /// <summary>
    /// Each 5000-range code is followed by its message: validation failure, a point that is null or
    /// of the wrong type, and code 5002 next to the keyhole buffer message.
    /// </summary>
    public const string ValidationFailedString = "Validation Failed!";
    public const int PointErrorCode = 5001;
    public const string PointErrorString = "Point was null or not of type IPoint!";
    public const int FunctionExceptionErrorCode = 5002;
    public const string KeyholeBuffferErrorString = "Cannot accept buffer distances corresponding to the same space.";
    /// <summary>
    /// The 6000-range codes report null inputs, numbered in this order: a point, the parameter
    /// list, a single parameter, a polyline and a polygon.
    /// </summary>
    public const int NullPointErrorCode = 6000;
    public const string NullPointErrorString = "Point was null!";
    public const int NullParameterListErrorCode = 6001;
    public const string NullParameterListErrorString = "Null Parameter List!";
    public const int NullParameterErrorCode = 6002;
    public const string NullParameterErrorString = "Null Parameter!";
    public const int NullPolylineErrorCode = 6003;
    public const string NullPolylineErrorString = "Polyline was null!";
    public const int NullPolygonErrorCode = 6004;
    public const string NullPolygonErrorString = "Polygon was null!";

    /// <summary>
    /// Input names come in numbered slots: four each for azimuth, distance, enum and point values,
    /// and eight for booleans. A function taking two points, for example, reads InPoint1 and
    /// InPoint2.
    /// </summary>
    public static string inAzimuth1Name = "InAzimuth1";
    public static string inAzimuth2Name = "InAzimuth2";
    public static string inAzimuth3Name = "InAzimuth3";
    public static string inAzimuth4Name = "InAzimuth4";
    public static string inBool1Name = "InBool1";
    public static string inBool2Name = "InBool2";
    public static string inBool3Name = "InBool3";
    public static string inBool4Name = "InBool4";
    public static string inBool5Name = "InBool5";
    public static string inBool6Name = "InBool6";
    public static string inBool7Name = "InBool7";
    public static string inBool8Name = "InBool8";
    public static string inDistance1Name = "InDistance1";
    public static string inDistance2Name = "InDistance2";
    public static string inDistance3Name = "InDistance3";
    public static string inDistance4Name = "InDistance4";
    public static string inEnum1Name = "InEnum1";
    public static string inEnum2Name = "InEnum2";
    public static string inEnum3Name = "InEnum3";
    public static string inEnum4Name = "InEnum4";
    public static string inPoint1Name = "InPoint1";
    public static string inPoint2Name = "InPoint2";
    public static string inPoint3Name = "InPoint3";
    public static string inPoint4Name = "InPoint4";
    // for MagVar
    public static string inMagVarYear = "InMagVarYear";
    public static string inMagVarSource = "InMagVarSource";
    public static string inMagVarValue1 = "InMagVarValue1";
    public static string inMagVarValue2 = "InMagVarValue2";
    public static string inMagVarValue3 = "InMagVarValue3";
    public static string inMagVarValue4 = "InMagVarValue4";
    public static string NullRefParameter = "NullRefParameter";
    /// <summary>
    /// Output names mirror the input slots for azimuth, distance and point, four of each, plus one
    /// name for a whole point collection result.
    /// </summary>
    public static string outAzimuth1Name = "OutAzimuth1";
    public static string outAzimuth2Name = "OutAzimuth2";
    public static string outAzimuth3Name = "OutAzimuth3";
    public static string outAzimuth4Name = "OutAzimuth4";
    public static string outDistance1Name = "OutDistance1";
    public static string outDistance2Name = "OutDistance2";
    public static string outDistance3Name = "OutDistance3";
    public static string outDistance4Name = "OutDistance4";
    public static string outPoint1Name = "OutPoint1";
    public static string outPoint2Name = "OutPoint2";
    public static string outPoint3Name = "OutPoint3";
    public static string outPoint4Name = "OutPoint4";
    public static string outPointCollectionName = "OutPointCollection";

    //Function names
    public static string FBGreatCircleArcFunctionName               = "FBBasicTypeGreatCircleArc";
    public static string FBGeodesicCircleFunctionName               = "FBBasicTypeGeodesicCircle";
    public static string FBGeodesicArcFunctionName                  = "FBBasicTypeGeodesicArc";
    /// <summary>
    /// Values do not always follow the field names. FBRhumblineArcFunctionName holds
    /// FBBasicTypeRhumbline with no "Arc", so callers must use the constant rather than rebuild the
    /// string from the field name.
    /// </summary>
    public static string FBRhumblineArcFunctionName                 = "FBBasicTypeRhumbline";
    public static string FBGeodesicBufferFunctionName               = "FBComplexTypeGeodesicBufferSegment";
    public static string FBCircleAzimuthFunctionName                = "FBXSectCircleAzimuth";
  }
}
