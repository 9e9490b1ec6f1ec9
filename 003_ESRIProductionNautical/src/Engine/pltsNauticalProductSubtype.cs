namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The ENC solution and the unknown one under the names the export wizard compares them by.
    /// </summary>
    public static class pltsNauticalProductSubtype
    {
        public const pltsSolution esriProductNauticalENC = pltsSolution.ENCSolutionType;
        public const pltsSolution esriProductNauticalUnknown = pltsSolution.pltsUnknown;
    }
}
