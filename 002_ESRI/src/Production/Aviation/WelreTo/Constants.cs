using System;
using System.Drawing;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Framework;
using ESRI.Production.Aviation.WelreTo.Properties;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// Holds only compile-time constants and one resource-backed property. Public const values are
    /// copied into every assembly that references them, so changing a value here requires
    /// rebuilding those assemblies as well.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// Resource string that points your resource file.
        /// </summary>
        public  static string BELVEDORCategory
        {
            // Read from the resource file on each access rather than fixed at compile time, which
            // is why this is a property and not a const.
            get { return Resources.BELVEDORCategory; }
        }

        /// <summary>
        /// Chart type codes. "B" stands for both high and low, alongside the single-letter "H" and
        /// "L"; "Area Arrival" is a full word and not a single letter.
        /// </summary>
        public const String aeroChartTypeHigh = "H";
        public const String aeroChartTypeLow = "L";
        public const String aeroChartTypeAreaArrival = "Area Arrival";
        /// <summary>
        /// The same letter "B" is used for aeroATSRouteFreqLow, aeroWaypointFrequenciesLow and
        /// aeroNavaidUsageBoth, so these codes must only be compared within their own field.
        /// </summary>
        public const String aeroChartTypeBoth = "B";
        /// <summary>
        /// Same text as ATSMidSegAnnoHider_Category and PLTS_Aeronautical_IFR; all three must stay
        /// identical where they name the same category.
        /// </summary>
        public const String aeroIFR = "PLTS Aeronautical IFR";
        public const String hFile = "csPLTSAeronauticalSolution.hlp";
        public const String aeroATSRouteDirWest = "W";
        public const String aeroATSRouteDirEast = "E";
        /// <summary>
        /// Two-letter codes for routes running both ways, distinguished by the preferred west or
        /// east side.
        /// </summary>
        public const String aeroATSRouteDirBothWest = "BW";
        public const String aeroATSRouteDirBothEast = "BE";
        /// <summary>
        /// Note that the low frequency code is "B" and high is "A", the reverse of alphabetical
        /// order by altitude; the waypoint frequency codes follow the same mapping.
        /// </summary>
        public const String aeroATSRouteFreqLow = "B";
        public const String aeroATSRouteFreqHigh = "A";
        /// <summary>
        /// Course grid is stored as text digits: "1" for true and "0" for magnetic.
        /// </summary>
        public const String aeroWaypointCourseGridTrue = "1";
        public const String aeroWaypointCourseGridMagnetic = "0";
        public const String aeroWaypointFrequenciesHigh = "A";
        public const String aeroWaypointFrequenciesLow = "B";
        public const String aeroNavaidTACAN_DMEModeX = "X";
        public const String aeroNavaidTACAN_DMEModeY = "Y";
        public const String aeroNavaidUsageHigh = "H";
        public const String aeroNavaidUsageLow = "L";
        public const String aeroNavaidUsageBoth = "B";

        /// <summary>
        /// Manifest resource names for toolbar icons. Each must match the default namespace plus
        /// the folder and file name of an embedded image exactly, including case, or loading the
        /// resource returns nothing.
        /// </summary>
        public const String AeroUpdatePNG = "ESRI.Production.Aviation.WelreTo.Images.Aero_AviationUpdate2.png";
        public const String AeroCommanderPNG = "ESRI.Production.Aviation.WelreTo.Images.Aero_AeroCommander1.png";
        public const String ReplacementDictionaryPNG = "ESRI.Production.Aviation.WelreTo.Images.Aero_ReplacementDictionary1.png";
        public const String RASPNG = "ESRI.Production.Aviation.WelreTo.Images.Aero_RestrictedAirspace.png";
        public const String ATSDistAnnoHiderPNG = "ESRI.Production.Aviation.WelreTo.Images.Aero_ATSTotalDistanceAnnoHider.png";
        public const String ATSWPTAnnoHiderPNG = "ESRI.Production.Aviation.WelreTo.Images.Aero_ATSBearingHider.png";
        public const String CartoFeaturePNG = "ESRI.Production.Aviation.WelreTo.Images.Aero_CreateCartoFeatures1.png";
        public const String ATSMidSegAnnoHiderPNG = "ESRI.Production.Aviation.WelreTo.Images.Aero_ATSMidSegHider.png";
        public const String RangeMarkerPNG = "ESRI.Production.Aviation.WelreTo.Images.Aero_RangeMarkers.png";
        public const String MetaGDBImporterPNG = "ESRI.Production.Aviation.WelreTo.Images.Aero_MetaGDBImporter1.png";
        public const String ReportPointIndexPNG = "ESRI.Production.Aviation.WelreTo.Images.Aero_ReportingPointIndex2.png";
        public const String MabasIconPNG = "ESRI.Production.Aviation.WelreTo.Images.Aero_UpdateMabas2.png";
        public const String ATSRouteHiderPNG = "ESRI.Production.Aviation.WelreTo.Images.Aero_OverlappingATSRouteHider.png";

        /* Task BLR080 Priority 3	Support PopUp Menu for Preview chart/panel */
        public const String ChartIndicatorsPagePNG = "ESRI.Production.Aviation.WelreTo.Images.AeronauticalChartIndicator.png";

        /* Task BLR081 Priority 3	Create Multinavaids */
        public const String CreateMultiNavaidsBitmap = "ESRI.Production.Aviation.WelreTo.Images.CreateMultiNavaidsBitmap.bmp";

        /* Task BLR080 Priority 3	Support PopUp Menu for Preview chart/panel */
        public const String ChartIndicatorsDownLeftBitmap = "ESRI.Production.Aviation.WelreTo.Images.ChartIndicatorDownLeft(C55385).bmp";
        /// <summary>
        /// The parenthesised part is part of the embedded file name and must be kept verbatim.
        /// </summary>
        public const String ChartIndicatorsDownRightBitmap = "ESRI.Production.Aviation.WelreTo.Images.ChartIndicatorDownRight(C55385).bmp";
        public const String ChartIndicatorsLeftBitmap = "ESRI.Production.Aviation.WelreTo.Images.ChartIndicatorLeft(C55385).bmp";
        public const String ChartIndicatorsRightBitmap = "ESRI.Production.Aviation.WelreTo.Images.ChartIndicatorRight(C55385).bmp";
        public const String ChartIndicatorsUpLeftBitmap = "ESRI.Production.Aviation.WelreTo.Images.ChartIndicatorUpLeft(C55385).bmp";
        public const String ChartIndicatorsUpRightBitmap = "ESRI.Production.Aviation.WelreTo.Images.ChartIndicatorUpRight(C55385).bmp";

		// E4567
        public const String RefreshMultiNavaidsPNG = "ESRI.Production.Aviation.WelreTo.Images.Aero_RefreshMultinavaids.png";
 
 		//E4140
        public const String ArrivalLegendPNG = "ESRI.Production.Aviation.WelreTo.Images.Aero_AreaArrivalLegend1.png";
        public const String ReportingPointsPNG = "ESRI.Production.Aviation.WelreTo.Images.Aero_ReportingPoints1.png";

        /// <summary>
        /// Embedded bitmap resource name for the chart indicator command; it is a .bmp file, unlike
        /// most icons here, which are .png.
        /// </summary>
        public const String ChartIndicatorBitmap = "ESRI.Production.Aviation.WelreTo.Images.bmp10901.bmp";

        public const String Aero_ExportCheckListPNG = "ESRI.Production.Aviation.WelreTo.Images.Aero_ExportCheckList1.png";

        public const String DvofPNG = "ESRI.Production.Aviation.WelreTo.Images.Aero_DVOFLoad1.png";
        public const String BoundariesPNG = "ESRI.Production.Aviation.WelreTo.Images.Aero_CreateAirBoundaryLines.png";
        public const String CartoFeatureMigrationPNG = "ESRI.Production.Aviation.WelreTo.Images.Aero_CartoFeatureMigration1.png";
        public const String DBSynchPNG = "ESRI.Production.Aviation.WelreTo.Images.Aero_AeronauticalDBSync2.png";

        //WOCD195
        public const String BELVEDORChangesReporterPNG = "ESRI.Production.Aviation.WelreTo.Images.Aero_BELVEDORChangesReporter1.png";

        public const String PORPreviewBitmap = "ESRI.Production.Aviation.WelreTo.Images.PORPreviewBitmap.bmp";
        public const String SUARendererPNG = "ESRI.Production.Aviation.WelreTo.Images.Aero_SUARenderer.png";

        //470775_PopUp_Menu
        public const String UpdateAnnoBackgroundSymbolColorBitmap = "ESRI.Production.Aviation.WelreTo.Images.Aero_UpdateAnnotationBackgroundSymbolColor2.png";

        public const String FrontPanelElementBitmap = "ESRI.Production.Aviation.WelreTo.Images.Aero_FrontPanelElementUpdate2.png";
        public const String FrontPanelDataBitmap = "ESRI.Production.Aviation.WelreTo.Images.Aero_FrontPanelDataUpdate1.png";

        public const String ModifyMarginsBitmap = "ESRI.Production.Aviation.WelreTo.Images.Aero_ModifyMargins1.png";

        //DBIC - WOCD # 157 . Migrate Aero Production Toolbar Icons to PNG format
        public const String AeroNavaidSymbologyPNG = "ESRI.Production.Aviation.WelreTo.Images.Aero_NavaidSymbology.png";

        /// <summary>
        /// Resource name of the 16-pixel annotation update icon.
        /// </summary>
        public const String AeronauticalUpdateAnno16PNG = "ESRI.Production.Aviation.WelreTo.Images.AeronauticalUpdateAnno16.png";

        /// <summary>
        /// Values for reprojecting features in short dateline region
        /// </summary>
        public const double MAX_COORD_DIFF = 180.0;

        /// <summary>
        /// Land Boundary Annotation button with bottom left and top right documents
        /// </summary>
        public const string AirBndy_Left_anno = "AirBndy_Left_anno";

        /// <summary>
        /// Land Boundary Annotation button with bottom right and top right documents
        /// </summary>
        public const string AirBndy_Right_anno = "AirBndy_Right_anno";
        #region P4AO_00093 : Incorporate Maintenance Release DCD 5.4.2 CT # 373
        /// <summary>
        /// Declared as Int16 rather than int; callers that pass it where a wider integer is
        /// expected rely on implicit widening, which keeps the value -8.
        /// </summary>
        public const Int16 GWL_HWNDPARENT = -8;
        #endregion
        #region Aero Const Int values

        /// <summary>
        /// Zero is reserved to mean that no flight level is displayed, so a real flight level of
        /// zero cannot be expressed with this value.
        /// </summary>
        public const int NO_FLIGHT_LEVEL_SHOWN = 0;

        # endregion

        #region big Field names that are not in the ATF file

        public const String PLTSDictionaryNamesTableName = "pltsDictionaryNames";

        public const String PLTSDictionaryEntriesTableName = "pltsDictionaryEntries";

        # endregion

        # region Country Codes

        /// <summary>
        /// Two-letter country code compared against country fields.
        /// </summary>
        public const String UNITED_STATES_COUNTRY_CODE = "US";

        #endregion

        /// <summary>
        /// Max flight level difference in feet between the vertical limits of the
        /// low and high version of an AOA feature
        /// </summary>
        public const int MIN_FL_DIFF_FOR_HIGH_CHARTS_IN_FEET = 500;

        //values which indicate that the value should be unset
        public const int NUM_CLEARED_VAL = -9999;
        /// <summary>
        /// Marks a text field whose value should be treated as unset, paired with NUM_CLEARED_VAL
        /// for numeric fields. Any stored value equal to "UNK" is indistinguishable from a cleared
        /// one, so the marker must not collide with real data.
        /// </summary>
        public const String STRING_CLEARED_VAL = "UNK";
        public const String ENROUTE = "ENROUTE";
        public const String AACDTD = "AACDTD";

        // The 09/28/2016 version of the ICAO documents had a ACC called Johannesburg ACC*
        // We also saw this name for the 07/16/2015 version over in Sweden so making this
        // a constant so we can work with this name discrepency.
        public const String sJohannedburg = "Johannesburg ACC*";

        // RADAR Short Names // RDRFIRLAYER line symbology (NS Fill West/East symbology)
        public const String ADA = "ADA";
        /// <summary>
        /// Airspace type short names used to select RADAR and FIR line symbology. They are matched
        /// as exact text, so spacing in "SUB FIR" matters.
        /// </summary>
        public const String ACC = "ACC";
        public const String SUB_FIR = "SUB FIR";
        public const String FIR = "FIR";
        public const String UIR = "UIR";
        public const String MCTA = "MCTA";
        public const String UTA = "UTA";
        public const String CTA = "CTA";
        public const String MTCA = "MTCA";
        public const String TCA = "TCA";
        public const String RADAR = "RADAR";
        public const String ARTCC = "ARTCC";
        public const String CORRIDOR = "CORRIDOR";
        public const String OCA = "OCA";
        public const String SRA = "SRA";
        public const String LTA = "LTA";
        public const String RVSM = "RVSM";
        public const String MASTER = "MASTER";

        /// <summary>
        /// Absolute tolerance for comparing doubles. Two values count as equal when they differ by
        /// less than 0.01, e.g. 12.004 and 12.011 differ by 0.007 and would match.
        /// </summary>
        public const Double TOLERANCE = .01;
        /// <summary>
        /// Built by concatenation of const strings, so the value is fixed at compile time as
        /// "*ENROUTE*"; the leading and trailing asterisks make it a match-anywhere pattern around
        /// ENROUTE. Changing ENROUTE changes this pattern too.
        /// </summary>
        public const String sENROUTE = "*" + ENROUTE + "*";
        /// <summary>
        /// Same pattern form as sENROUTE, giving "*AACDTD*" from AACDTD at compile time.
        /// </summary>
        public const String sAACDTD = "*" + AACDTD + "*";

        /// <summary>
        /// This constant is used as the upper limit on an mcaFeature
        /// </summary>
        public const String UNLTD = "UNLTD";

        /// <summary>
        /// This constant is used as the upper bound for a vertical lower limit
        /// </summary>
        public const String FL = "FL";

        /// <summary>
        /// Geographic coordinate system name compared by text against spatial reference names.
        /// </summary>
        public const String GCS_WGS_1984 = "GCS_WGS_1984";
        
        /// <summary>
        /// This constant is specifically used for the navaid text background color property page.
        /// </summary>
        public const String PLTSCategory = "PLTS Aeronautical";

        /// <summary>
        /// This button id is used in our toolbar compilation for the update mabas button
        /// </summary>
        public const int UPDATE_MABAS_BUTTON = 101;

        /// <summary>
        /// AirBoundaryArea Feature Class Name
        /// </summary>
        public const string ABA_FC_NAME = "AirBoundaryArea";

        /// <summary>
        /// MultiAirBoundaryAreas Feature Class Name
        /// </summary>
        public const string MABA_FC_NAME = "MultiAirBoundaryAreas";

        /// <summary>
        /// This string represents the ATSMidSegAnnoHider category name
        /// </summary>
        public const string ATSMidSegAnnoHider_Category = "PLTS Aeronautical IFR";

        /// <summary>
        /// This Grid Name used calcualte and claim Reporting Point  index for BELVEDOR Update
        /// </summary> 
        public const String c_sGridName = "RPI Grid";

        /// <summary>
        /// This define where log file is created for logging messages. Nav 3117
        /// </summary>
        public const string MULTINAVAIDS_LOG_FILE_LOC = "MultiNavaids.log";


        /// <summary>
        /// The following constants will be used to populate the jtx table for multi-navaids
        /// ... as well as the the temp jtx navaid table that we use when refreshing the multi-navaids
        /// </summary>
        public const String oid = "oid";
        /// <summary>
        /// Field names for the multi-navaid job table and its temporary navaid table. Both tables
        /// must use these exact names, since rows are matched between them by field.
        /// </summary>
        public const String NAME = "NAME";
        public const String OPR_HOURS = "OPR_HOURS";
        public const String FREQ = "FREQ";
        public const String NAV_IDENT = "NAV_IDENT";
        public const String CHANNEL = "CHANNEL";
        public const String OUT_OF_SRVC = "OUT_OF_SRVC";
        public const String VOICE = "VOICE";
        public const String FREQ_PROT = "FREQ_PROT";
        public const String MULT_PROT = "MULT_PROT";
        public const String WPT_NAV_FLG = "WPT_NAV_FLG";
        public const String WGS_LAT = "WGS_LAT";
        public const String WGS_LONG = "WGS_LONG";
        public const String FC_SUBTYPE = "FC_SUBTYPE";
        public const String TACAN_DME_MODE = "TACAN_DME_MODE";

        /// <summary>
        /// We have deemed this tolerance value sufficient for situations where NavAid location points do not lie exactly
        /// ... on top of one another.  We decided not to use a tolerance value greater than this, because we foresee
        /// ... situations where two NavAids might be too close to one another within 1/2 of an arc minute to be considered(?)
        /// ... the same.
        /// </summary>
        public const Double MULTINAVAIDS_TOLERANCE = .005;


        /// <summary>
        /// This value is derived from ICAO Document 7910 and the definition is as follows:
        /// 'A class of map projections that are ''Retroazimuthal'', i.e., for which the directions from one locus point (area of a map) to all other locus points are shown in their true directions. The name ''Azimuthal'' alone designates the whole class - the modifier ''Equidistant'' applies only for cases in which radial distances from any arbitrarily selected locus point to all other locus points are true to scale. The name ''Directive'' is frequently applied to Azimuthal Equidistant maps to indicate that straight lines drawn from locus point to other points on the map show true directions. More popular than any other map projection for cities... in the northern hemisphere, almost all cities use the Azimuthal Equidistant projection for exact direction and range measurements.'
        /// </summary>
        public const String Sphere_AzimuthalEquidistant = "Sphere_AzimuthalEquidistant";

        // Constant used for find the POR Label Symbol - 99857_POR_PREVIEW
        public const String PLTS_Aeronautical_IFR = "PLTS Aeronautical IFR";

        /// <summary>
        /// Name prefixes; a feature class name is formed by appending to these, so the trailing
        /// underscore is part of the prefix.
        /// </summary>
        public const String LineFC_ = "LineFC_";
        public const String AreaFC_ = "AreaFC_";
        public const String Topo_ = "Topo_";

        /// <summary>
        /// Subtype string values captured for BELVEDOR replacement - WOCD - 98
        /// </summary>
        public const String strFC_SUBTYPE_CAT1 = "Control Area (CTA), Special Rules Area (SRA), and Oceanic Areas (OCA)";

        /// <summary>
        /// Full subtype description text; matched as a whole string, so wording and punctuation
        /// must be exact.
        /// </summary>
        public const String strFC_SUBTYPE_CAT2 = "Air Defense Identification Zone (ADIZ) or German Identification Zone";

        /// <summary>
        /// The trailing space after the semicolon is outside the string and has no effect on the
        /// value.
        /// </summary>
        public const String strFC_SUBTYPE_CAT3 = "Control Zone (CTLZ), Special Rules Zone (SRZ)"; 

        //Secondary Subtype values for Airspace features - PLTS Data Model v3.0 table B-7.
        public const String Advisory_Area = "Advisory Area";
        /// <summary>
        /// Secondary subtype description values for airspace features, compared as exact text.
        /// </summary>
        public const String Radar_Area_Boundary = "Radar Area Boundary";
        public const String Altimeter_Setting = "Altimeter Setting";
        public const String CTA_TCA_Sector = "CTA/TCA Sector";

        // Explanation for the following second subtype uses - PLTS Data Model v3.0 table B-54.
        public const String ALTIMETER = "ALTIMETER";
        /// <summary>
        /// Upper-case second subtype codes; "BUFFER ZONE" contains a space while "NONFREEFLYZONE"
        /// does not.
        /// </summary>
        public const String BUFFER_ZONE = "BUFFER ZONE";
        public const String NONFREEFLYZONE = "NONFREEFLYZONE";
        public const String ADIZ = "ADIZ";
        public const String AA = "AA"; //BELVEDOR UPDATE SPEC - CR 6
        public const String MODEC = "MODEC";
        public const String LIZ = "LIZ";
        public const String INTERNAL = "INTERNAL";
        public const String INNER = "INNER";
        public const String EXTERNAL = "EXTERNAL";
        public const String OUTER = "OUTER";
        public const String MULTI = "MULTI";
        #region CartoFeatureMigration
        /// <summary>
        /// Name of the lookup table that drives carto feature creation; it differs in case from
        /// CARTOFEATURECREATELUT below.
        /// </summary>
        public const String con_sCartoCreateLookupTableName = "CartoFeatureCreateLUT";
        /// <summary>
        /// Shape change codes 0, 2 and 4 are distinct even values; START_STOP is 25 and belongs to
        /// a separate meaning.
        /// </summary>
        public const short NO_SHAPE_CHANGE = 0;
        public const short MASTER_SHAPE_TO_CARTO_SHAPE = 2;
        public const short CARTO_SHAPE_TO_MASTER_SHAPE = 4;
        public const short START_STOP = 25;
        #endregion
        #region Dataset names
        /// <summary>
        /// Dataset names stored in upper case for comparison against dataset names.
        /// </summary>
        public const String MASKINGFEATURES = @"MASKINGFEATURES";
        public const String NIMAKEY = @"NIMAKEY";
        public const String CARTOFEATURECREATELUT = @"CARTOFEATURECREATELUT";
        public const String RASPANELLUT = "RASPANELLUT";
        public const String MRA_MCALUT = "MRA_MCALUT";
        #endregion

        /// <summary>
        /// Suffix appended to a feature class name to form its annotation class name, e.g.
        /// "Contour" becomes "Contour_anno".
        /// </summary>
        public const String sanno = "_anno";
        #region Carto Feature Creation keys
        // NIMAKey values
        public const String NO_MAP_ID = "NO_MAP_ID";
        /// <summary>
        /// Key values for NIMAKey that mark a feature without a usable map id.
        /// </summary>
        public const String NOT_A_MAPID = "NOT_A_MAPID";
        #endregion
        #region Anno Feature class names
        /// <summary>
        /// Annotation feature class names; each ends with the sanno suffix.
        /// </summary>
        public const String IsogonicLine_anno = "IsogonicLine_anno";
        public const String LandLine_Left_Cntry_anno = "LandLine_Left_Cntry_anno";
        public const String LandLine_Right_Cntry_anno = "LandLine_Right_Cntry_anno";
        public const String TimeZoneLine_anno = "TimeZoneLine_anno";
        public const String Grids_Latitude_anno = "Grids_Latitude_anno";
        public const String Grids_Longitude_anno = "Grids_Longitude_anno";
        public const String Range_Bearing_anno = "Range_Bearing_anno";
        public const String Range_Distance_anno = "Range_Distance_anno";
        public const String MTR_Segments_anno = "MTR_Segments_anno";
        public const String LandBoundaryArea_Overlap_anno = "LandBoundaryArea_Overlap_anno";
        public const String Contour_anno = "Contour_anno";
        #endregion

        #region Font names
        /// <summary>
        /// Font family name; must match the installed font name exactly, including spaces.
        /// </summary>
        public const String TwCenMT = "Tw Cen MT";
        #endregion

        /// <summary>
        /// Display name used to identify the feature synchronisation command.
        /// </summary>
        public const String FeatureSyncName = "Feature Sync";

        #region 470775_PopUp_Menu
        /// <summary>
        /// Eight compass directions for positioning choices; "E" and "W" equal the route direction
        /// codes above.
        /// </summary>
        public const string DirectionN = "N";
        public const string DirectionNE = "NE";
        public const string DirectionE = "E";
        public const string DirectionSE = "SE";
        public const string DirectionS = "S";
        public const string DirectionSW = "SW";
        public const string DirectionW = "W";
        public const string DirectionNW = "NW";
        /// <summary>
        /// Name of the process list, and the setting key under which it is stored.
        /// </summary>
        public const string AeroCommanderFeatureClassProcessList = "AeroCommanderFeatureClassProcessList";
        public const string AeroCommanderFeatureClassProcessListSetting = "AeroCommanderFeatureClassProcessListSetting";
        #endregion
    }
}
