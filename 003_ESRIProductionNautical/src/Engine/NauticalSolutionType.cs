namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The chart (computed scale and chart panel) solutions under the names the product wizard
    /// compares them by.
    /// </summary>
    public static class NauticalSolutionType
    {
        public const pltsSolution CSType = pltsSolution.pltsNSDIFra;
        public const pltsSolution CSIType = pltsSolution.pltsFraS101Folder;
    }
}
