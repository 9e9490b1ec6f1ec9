namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The chart solution (exported from its page layout) and the unknown one under the names the
    /// export wizard compares them by.
    /// </summary>
    public static class pltsNauticalProductSubtype
    {
        public const pltsSolution esriProductNauticalENC = NauticalSolutionType.CSType;
        public const pltsSolution esriProductNauticalUnknown = pltsSolution.pltsUnknown;
    }
}
