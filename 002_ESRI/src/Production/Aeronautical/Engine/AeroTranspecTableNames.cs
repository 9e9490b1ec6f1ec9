namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Defines all of the Aero ZalteLio Production DDL input dataset and field names..
    /// 
    /// </summary>

    public class AeroTranspecTableNames
    {
        public const string ATSRoutes_fc = "ATSRoutes_fc";
        public const string AirBoundaryArea_fc = "AirBoundaryArea_fc";
        public const string Airports_fc = "Airports_fc";
        public const string Avoidance_fc = "Avoidance_fc";
        public const string ChartNotes_fc = "ChartNotes_fc";
        public const string HoldingPattern_fc = "HoldingPattern_fc";
        public const string LandBoundaryArea_fc = "LandBoundaryArea_fc";
        public const string LandBoundaryLine_fc = "LandBoundaryLine_fc";
        public const string MTR_fc = "MTR_fc";
        public const string Navaids_fc = "Navaids_fc";
        public const string ORTCA_fc = "ORTCA_fc";
        public const string Refueling_fc = "Refueling_fc";
        public const string SpecialUseAirspace_fc = "SpecialUseAirspace_fc";
        public const string Waypoints_fc = "Waypoints_fc";
        public const string wpt_mca_fc = "wpt_mca_fc";


        /// <summary>
        /// These short names are distinct from the "_fc" names above; both sets are kept, so a
        /// lookup by one form cannot be served by the other.
        /// </summary>
        public const string ARPT = "ARPT";
        public const string ATS = "ATS";
        public const string Avoidance = "Avoidance";
        public const string BDRY = "BDRY";
        public const string CHART = "CHART";
        public const string Holding = "Holding";
        public const string MTR = "MTR";
        public const string NAV = "NAV";
        public const string ORTCA = "ORTCA";
        public const string Refueling = "Refueling";
        public const string SUAS = "SUAS";
        public const string WPT = "WPT";
        /// <summary>
        /// This shares its text with AeroZalteLioFieldNames.wpt_mca, so the two classes can be used
        /// interchangeably only while both strings stay the same.
        /// </summary>
        public const string wpt_mca = "wpt_mca";
    }
}
