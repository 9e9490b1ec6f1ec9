namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The chart (computed scale and chart panel) solutions under the names the product wizard
    /// compares them by.
    /// </summary>
    public static class NauticalSolutionType
    {
        public const pltsSolution CSType = pltsSolution.pltsSolutionNauticalPaper;
        public const pltsSolution CSIType = pltsSolution.pltsSolutionNauticalRaster;
    }
}
