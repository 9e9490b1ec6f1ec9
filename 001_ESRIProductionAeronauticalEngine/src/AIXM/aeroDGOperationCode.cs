namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The operation a DG_Airspace row applies to build derived geometry.
    /// </summary>
    internal enum aeroDGOperationCode
    {
        Base,
        Union,
        Intersect,
        Subtract,
        SameExtent,
        Other
    }
}
