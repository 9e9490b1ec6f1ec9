namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The AIXM 4.5 path type (codeType of an Avx) from one vertex to the next.
    /// </summary>
    internal enum PathType
    {
        RHL,
        GRC,
        CWA,
        CIR,
        CCA,
        ABE,
        FNT,
        END,
        Other,
        None
    }
}
