/*
 * Holds workspace table names as string constants, so code opens tables by a shared name instead
 * of repeating literals. The dictionary classes use the last two names to find the tables where
 * dictionaries are stored and reloaded.
 */
namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Each value is a const, so it is copied into every compiled caller. Changing one means
    /// rebuilding those callers as well.
    /// </summary>
    public class AeroZalteLioTableNames
    {
        public const string ATSRoutes = "ATSRoutes";
        public const string AirBoundaryArea = "AirBoundaryArea";
        public const string AirBoundaryLine = "AirBoundaryLine";
        public const string AirFeatures = "AirFeatures";
        public const string Airports = "Airports";
        public const string Airspace = "Airspace";
        public const string Avoidance = "Avoidance";       
        public const string CartoFeatureCreateLUT = "CartoFeatureCreateLUT";
        public const string ChartNotes = "ChartNotes";
        public const string Contours = "Contours";
        public const string DVOF = "DVOF";
        public const string Enroute_Load_Tracking = "Enroute_Load_Tracking";
        public const string FacilityFormingRadials = "FacilityFormingRadials";
        public const string FrontPanelInformation = "FrontPanelInformation";
        public const string GridPoint = "GridPoint";
        public const string Grids = "Grids";
        public const string HoldingPattern = "HoldingPattern";
        public const string LandBoundaryArea = "LandBoundaryArea";
        public const string LandBoundaryLine = "LandBoundaryLine";
        public const string LandFeatures = "LandFeatures";
        public const string MRA_MCALUT = "MRA_MCALUT";
        public const string MTRPoints = "MTRPoints";
        public const string MTRSegments = "MTRSegments";
        public const string MaskingFeatures = "MaskingFeatures";
        public const string MultiAirBoundaryAreas = "MultiAirBoundaryAreas";
        public const string MultiNavaids = "MultiNavaids";
        public const string NAVAIDS = "NAVAIDS";
        public const string ORTCA = "ORTCA";
        public const string ORTCAPoint = "ORTCAPoint";
        public const string OffRouteMCALUT = "OffRouteMCALUT";
        public const string ProcessInfo = "ProcessInfo";
        public const string ProcessStatus = "ProcessStatus";
        public const string RASPanelLUT = "RASPanelLUT";
        public const string RefuelingPoints = "RefuelingPoints";
        public const string RefuelingTracks = "RefuelingTracks";
        public const string SpecialUseAirspace = "SpecialUseAirspace";
        public const string SpotHeight = "SpotHeight";
        public const string TOCShortCuts = "TOCShortCuts";
        public const string TOCShortCuts_Desc = "TOCShortCuts_Desc";
        public const string TOCShortcuts_rel = "TOCShortcuts_rel";
        public const string VignetteLine = "VignetteLine";
        public const string Waypoints = "Waypoints";
        public const string WorkFlow = "WorkFlow";
        public const string WorkFlowProcesses = "WorkFlowProcesses";
        public const string pltsDictionariesRel = "pltsDictionariesRel";
        /// <summary>
        /// PLTSDictionaryManager.Save writes one row per entry here, with Search_Text,
        /// Replacement_Text, Type and a DictionaryOID. The DictionaryOID is set to the OBJECTID of
        /// the entry's names row. FormDictionary reads entries back with a "DictionaryOID = n"
        /// where clause.
        /// </summary>
        public const string pltsDictionaryEntries = "pltsDictionaryEntries";
        /// <summary>
        /// Load and Save open this table together with the entries table and skip all work if
        /// either cannot be opened. Save deletes every row here first, then writes one Name row per
        /// dictionary held in memory.
        /// </summary>
        public const string pltsDictionaryNames = "pltsDictionaryNames";
    }

}
