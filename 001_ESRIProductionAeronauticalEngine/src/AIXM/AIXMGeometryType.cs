namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The geometry an AIXM 4.5 feature carries.
    /// </summary>
    internal enum AIXMGeometryType
    {
        None,
        Point,
        Line,
        Polygon
    }
}
