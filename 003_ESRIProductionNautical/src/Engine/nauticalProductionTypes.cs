namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The chart product solution under the name the product pages compare it by.
    /// </summary>
    public static class nauticalProductionTypes
    {
        public const pltsSolution nautProductType = pltsSolution.pltsNSDIFra;
    }
}
