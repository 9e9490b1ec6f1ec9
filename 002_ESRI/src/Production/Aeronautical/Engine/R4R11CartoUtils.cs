namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Cartographic codes of the R4/R11 chart series.
    /// </summary>
    public static class R4R11CartoUtils
    {
        /// <summary>
        /// Subtype codes of the airspace features of R11 charts.
        /// </summary>
        public enum R4R11FCSubtype
        {
            R11_AS_ATSRoutes = 0,
            R11_AS_OffRouteClosed = 1,
            R11_AS_OffRouteOpen = 2,
            R11_AS_MOA = 3
        }
    }
}
