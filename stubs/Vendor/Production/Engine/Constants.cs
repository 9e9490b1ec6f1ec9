// Stand-in for the vendor framework's Constants: the feature builder's messages and names (a class the parts derive
// their own constants from).
namespace ESRI.Production.Engine
{
    public class Constants
    {
        public const string RadiusZeroErrorString = "The radius must be greater than zero.";
        public const string DistanceZeroErrorString = "The distance must be greater than zero.";
        public const string BufferZeroErrorString = "The buffer distance must be greater than zero.";
        public const string SpatialCutoff = "SpatialCutoff";
        public const string RhumblineArcName = "Rhumbline Arc";
        public const string GeodesicArcName = "Geodesic Arc";
    }
}
