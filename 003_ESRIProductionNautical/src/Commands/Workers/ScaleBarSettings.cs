using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Nautical.Commands.Workers
{
    /// <summary>
    /// One scale bar's layout: division size in Units, and counts of divisions and subdivisions.
    /// </summary>
    public struct ScaleBarSettings
    {
        /// <summary>
        /// Units in which MaxDivision is measured.
        /// </summary>
        public esriUnits Units { get; set; }
        /// <summary>
        /// Maximum division of scalebar in units.
        /// </summary>
        public decimal MaxDivision { get; set; }
        /// <summary>
        /// Number of subdivisions for each division of scalebar.
        /// </summary>
        public short SubdivisionsCount { get; set; }
        /// <summary>
        /// Number of divions before 0 (start) value of the scalebar.
        /// </summary>
        public short DivisionsCountBeforeZero { get; set; }
        /// <summary>
        /// Number of full divisions.
        /// </summary>
        public short DivisionsCount { get; set; }
    }
}
