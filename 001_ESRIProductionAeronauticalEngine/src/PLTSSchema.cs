/*
 * Shared field names for the object ID and shape columns.
 */
namespace ESRI.Production.Aeronautical.Engine
{
    class PLTSSchema
    {
        public const string OIDFieldName = "OBJECTID";
        public const string ShapeFieldName = "SHAPE";
    }
}
