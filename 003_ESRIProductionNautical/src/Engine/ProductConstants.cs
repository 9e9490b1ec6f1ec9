namespace ESRI.Production.Nautical.Engine
{
    /// <summary>
    /// Names of the nautical product's common fields.
    /// </summary>
    public static class ProductConstants
    {
        public const string c_sUIDFieldName = "UID";
    }
}
