namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    /// <summary>
    /// The kind of chart element an element catalog entry records.
    /// </summary>
    public enum aeroCDElementType
    {
        aeroCDElementTypeUnknown,
        aeroCDElementTypeOther
    }
}
