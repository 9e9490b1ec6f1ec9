/*
 * Field names used across the engine for map id, subtype, client key, product and route-offset
 * values.
 */
namespace ESRI.Production.Aeronautical.Engine
{
    class AeronauticalSchema
    {
        public const string MapIdFieldName = "MAPID";
        public const string SubtypeFieldName = "FC_SUBTYPE";
        public const string ClientKeyFieldName = "CLIENT_KEY";
        public const string ProductFieldName = "PRODUCT";
        public const string RouteOffsetFieldName = "RouteOffset_Val";
       
    }
}
