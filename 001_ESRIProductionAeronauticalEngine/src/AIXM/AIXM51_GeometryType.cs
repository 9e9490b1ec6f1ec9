namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The GML shape of an AIXM 5.1 geometry part.
    /// </summary>
    internal enum AIXM51_GeometryType
    {
        None,
        AIXM51Point,
        AIXM51LineString,
        AIXM51GeodesicString,
        AIXM51ArcByCenterPoint,
        AIXM51CircleByCenterPoint,
        AIXM51Corridor
    }
}
