namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The product catalog (chart) solution under the name the export pages compare it by.
    /// </summary>
    public static class pltsNauticalProductType
    {
        public const pltsSolution pltsNautProdCatalog = pltsSolution.pltsNSDIFra;
    }
}
