/*
 * Holds the text names of tables, fields, project properties, extensions and XML tags, plus a few
 * numeric domain and solution codes, in one class with no behaviour. The names are grouped by
 * prefix. Several groups hold the same text under different member names, so a lookup can use
 * either member.
 */
namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The class-level attribute hides this class from COM, while CryptographyUtils in the same
    /// namespace opts in with ComVisible(true).
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class Constants
    {
        /// <summary>
        /// Values mix lowercase ("frel", "srel") with mixed case ("MasterSlaves", "FoidSupport"),
        /// so a new entry should be copied exactly as spelled rather than normalised.
        /// </summary>
        public static string SUPPORT_TABLE_FREL = "frel";
        public static string SUPPORT_TABLE_SREL = "srel";
        public static string SUPPORT_TABLE_EXPORTS = "exports";
        public static string SUPPORT_TABLE_PRODUCT = "product";
        public static string SUPPORT_TABLE_DSPM = "dspm";
        public static string SUPPORT_TABLE_MASTER_SLAVES = "MasterSlaves";
        public static string SUPPORT_TABLE_ATTO = "atto";
        public static string SUPPORT_TABLE_ATTR = "attr";
        public static string SUPPORT_TABLE_COLLECTIONS = "collections";
        public static string SUPPORT_TABLE_SUPPORT = "FoidSupport";
        public static string SUPPORT_TABLE_NAME = "name";
        public static string SUPPORT_TABLE_CHANGED_DATABASE = "ChangedDatabase";
        public static string SUPPORT_TABLE_VC = "vc";
        public static string SUPPORT_TABLE_VE = "ve";
        public static string SUPPORT_TABLE_VI2D = "vi2d";
        public static string SUPPORT_TABLE_SAF = "saf";
        public static string SUPPORT_TABLE_SOUNDING = "SoundgP";
        /// <summary>
        /// These three hold the same strings as HC_TABLE_UCE_CONVERSIONS,
        /// HC_TABLE_UCE_ROUNDING_RULES and HC_TABLE_UCE_MAPPINGS further down. Renaming a table
        /// means changing both members of each pair to keep them equal.
        /// </summary>
        public static string SUPPORT_TABLE_UCE_CONVERSIONS = "PLTS_UCE_CONVERSIONS";
        public static string SUPPORT_TABLE_UCE_MAPPINGS = "PLTS_UCE_MAPPINGS";
        public static string SUPPORT_TABLE_UCE_ROUNDINGRULES = "PLTS_UCE_ROUNDINGRULES";
        /// <summary>
        /// The three delete tables differ only in their last letter, P, L and A, so any code
        /// choosing one by that letter needs all three kept in step.
        /// </summary>
        public static string SUPPORT_TABLE_DELETES_P = "NauticalDeletesP";
        public static string SUPPORT_TABLE_DELETES_L = "NauticalDeletesL";
        public static string SUPPORT_TABLE_DELETES_A = "NauticalDeletesA";

        /// <summary>
        /// COMMON_FIELD_DSNM holds "DSNM", the same text as HC_FIELD_DSNM, DSID_FIELD_DSNM and
        /// DSPM_FIELD_DSNM. The four members are equal by value even though they sit in separate
        /// groups.
        /// </summary>
        public static string COMMON_FIELD_UID = "UID";
        public static string COMMON_FIELD_VERIFIED = "VERIFIED";
        public static string COMMON_FIELD_VERIFIER = "VERIFIER";
        public static string COMMON_FIELD_VERIFIED_DATE = "VERIFIED_DATE";
        public static string COMMON_FIELD_NOT_MODIFIABLE = "NOT_MODIFIABLE";
        public static string COMMON_FIELD_LNAM = "LNAM";
        public static string COMMON_FIELD_DSNM = "DSNM";
        public static string COMMON_FIELD_NAME = "NAME";
        public static string COMMON_FIELD_RVER = "RVER";
        public static string COMMON_FIELD_LAST_MOD = "LAST_MOD";
        public static string COMMON_FIELD_EDITOR = "EDITOR";
        public static string COMMON_FIELD_SUBTYPE = "SUBTYPE";
        public static string COMMON_FIELD_IS_COMPLEX = "IS_COMPLEX";
        public static string COMMON_FIELD_COMPLEX_GEOMETRY = "COMPLEX_GEOMETRY";
        public static string COMMON_FIELD_SCALEBAND = "SCALEBAND";

        /// <summary>
        /// The HC_ prefix also covers table, subtype, extension and S-57 code names declared later,
        /// so the word after the prefix (FIELD, TABLE, SUBTYPE), not the prefix itself, tells what
        /// kind of name a member holds.
        /// </summary>
        public static string HC_FIELD_RIND = "RIND";
        public static string HC_FIELD_SRC_FC = "SRC_FC";
        public static string HC_FIELD_DEST_FC = "DEST_FC";
        public static string HC_FIELD_OBJECTID = "OBJECTID";
        public static string HC_FIELD_DSNM = "DSNM";
        public static string HC_FIELD_OBJNAM = "OBJNAM";
        public static string HC_FIELD_FCSUBTYPE = "FCSUBTYPE";
        public static string HC_FIELD_PUBLISHED = "PUBLISHED";
        /// <summary>
        /// Member name and value are spelled differently here (CREATIONTYPE against
        /// "CREATION_TYPE"), as with DESTNAME, SRCNAME, VINAME, ENTRYDATE and others below. The
        /// value is the text a lookup uses.
        /// </summary>
        public static string HC_FIELD_CREATIONTYPE = "CREATION_TYPE";
        public static string HC_FIELD_IMPORT_VERSION = "IMPORT_VERSION";
        public static string HC_FIELD_SEQNUM = "SEQNUM";
        public static string HC_FIELD_ORNT = "ORNT";
        public static string HC_FIELD_MASK = "MASK";
        public static string HC_FIELD_TOPI = "TOPI";
        public static string HC_FIELD_USAG = "USAG";
        public static string HC_FIELD_DESTNAME = "DEST_NAME";
        public static string HC_FIELD_SRCNAME = "SRC_NAME";
        public static string HC_FIELD_SRCLNAM = "SRC_LNAM";
        public static string HC_FIELD_DESTLNAM = "DEST_LNAM";
        public static string HC_FIELD_VINAME = "VI_NAME";
        public static string HC_FIELD_ENTRYDATE = "ENTRY_DATE";
        public static string HC_FIELD_COMT = "COMT";
        public static string HC_FIELD_SRC_SUB = "SRC_SUB";
        public static string HC_FIELD_DEST_SUB = "DEST_SUB";
        public static string HC_FIELD_CATCOV = "CATCOV";
        public static string HC_FIELD_SRCUID = "SRC_UID";
        public static string HC_FIELD_DESTUID = "DEST_UID";
        public static string HC_FIELD_OBJECT_CLASS = "OBJECTCLASS";
        public static string HC_FIELD_SCHEMA_OWNER = "SCHEMA_OWNER";
        public static string HC_FIELD_PRODUCT_DATABASE = "PRODUCT_DATABASE";
        public static string HC_FIELD_PRSP = "PRSP";
        public static string HC_FIELD_EDITS_MADE = "EDITS_MADE";
        public static string HC_FIELD_MIN_INCLUSIVE = "MIN_INCLUSIVE";
        public static string HC_FIELD_MIN_VALUE = "MIN_VALUE";
        public static string HC_FIELD_MAX_VALUE = "MAX_VALUE";
        public static string HC_FIELD_MAX_INCLUSIVE = "MAX_INCLUSIVE";
        public static string HC_FIELD_INTERVAL_PRECISION = "INTERVAL_PRECISION";
        public static string HC_FIELD_PRESERVE_LEADING_ZERO = "PRESERVE_LEADING_ZERO";
        public static string HC_FIELD_PRESERVE_TRAILING_ZEROS = "PRESERVE_TRAILING_ZEROS";
        public static string HC_FIELD_UNITS = "UNITS";
        /// <summary>
        /// The member names are singular but the values are plural, "PRIMARY_MAPPINGS" and
        /// "SECONDARY_MAPPINGS"; HC_FIELD_NIS_PRODUCT below is likewise "NIS_PRODUCTS".
        /// </summary>
        public static string HC_FIELD_PRIMARY_MAPPING = "PRIMARY_MAPPINGS";
        public static string HC_FIELD_SECONDARY_MAPPING = "SECONDARY_MAPPINGS";
        public static string HC_FIELD_PRIMU_2_SECU_CONVERSION_ID = "PRIMU_2_SECU_CONVERSION_ID";
        public static string HC_FIELD_ROUNDING_RULE_ID = "ROUNDING_RULE_ID";
        public static string HC_FIELD_MAPPING = "MAPPING";
        public static string HC_FIELD_MAPPING_ID = "MAPPING_ID";
        public static string HC_FIELD_FROM_UNITS = "FROM_UNITS";
        public static string HC_FIELD_TO_UNITS = "TO_UNITS";
        public static string HC_FIELD_CONVERSION_ID = "CONVERSION_ID";
        public static string HC_FIELD_IMP_EXP_TS = "IMP_EXP_TS";
        public static string HC_FIELD_HISTORICAL_NAME = "HISTORICAL_NAME";
        public static string HC_FIELD_PUBLISHED_TS = "PUBLISHED_TS";
        public static string HC_FIELD_SECPMK = "SECPMK";
        public static string HC_FIELD_USR = "USR";
        public static string HC_FIELD_FILENAME = "FILENAME";
        public static string HC_FIELD_BLOBFILE = "BLOBFILE";
        public static string HC_FIELD_CHECKIN_DATE = "CHECKIN_DATE";
        public static string HC_FIELD_NIS_PRODUCT = "NIS_PRODUCTS";
        /// <summary>
        /// These values are mixed case ("UseData", "CompilationScale", "SolutionID"), unlike the
        /// upper-case field names around them.
        /// </summary>
        public static string HC_FIELD_PCAT_AOI_USE_DATA = "UseData";
        public static string HC_FIELD_PCAT_AOI_COMPSCALE = "CompilationScale";
        public static string HC_FIELD_NAUTICAL_PROPERTIES = "NAUTICAL_PROPERTIES";
        public static string HC_FIELD_SOLUTION_GUID = "SolutionID";

        /// <summary>
        /// Table names carry either a "PLTS_" or a "PD_" prefix in their values.
        /// </summary>
        public static string HC_TABLE_UCE_CONVERSIONS = "PLTS_UCE_CONVERSIONS";
        public static string HC_TABLE_UCE_ROUNDING_RULES = "PLTS_UCE_ROUNDINGRULES";
        public static string HC_TABLE_UCE_MAPPINGS = "PLTS_UCE_MAPPINGS";
        public static string HC_TABLE_PRODUCT = "PLTS_PRODUCT";
        public static string HC_TABLE_EXTERNALFILES = "PLTS_EXTERNALFILES";
        public static string HC_TABLE_DATAMODELVERSION = "PD_DataModelVersion";
        public static string HC_TABLE_CDRMAINTAINEDINSTANCE = "PD_MaintainedInstance";
        /// <summary>
        /// A field name placed among the table names; it sits next to
        /// HC_TABLE_CDRMAINTAINEDINSTANCE, but nothing in this class links the two.
        /// </summary>
        public static string HC_FIELD_INSTANCEPATH = "INSTANCEPATH";

        public static string HC_SUBTYPE_MCOVR_COVERAGE = "M_COVR_Coverage";

        /// <summary>
        /// The global ID spellings differ: "GLOBALID" has no underscore while "FK_GLOBAL_ID" has
        /// two, so one cannot be built from the other by adding a prefix.
        /// </summary>
        public static string HC_FIELD_GLOBAL_ID = "GLOBALID";
        public static string HC_FIELD_FKGLOBALID = "FK_GLOBAL_ID";
        public static string HC_FIELD_FEATURECLASS = "FEATURECLASS";

        public static string HC_EXTENSION_NAUTICAL_EDIT = "Nautical Edit Extension";

        /// <summary>
        /// These codes are strings, so their padding matters. M_CSCL is five characters, "00301",
        /// while M_COVR is three, "302". A text comparison of "302" with "00302" is false, so a new
        /// code must follow whichever form its comparisons expect.
        /// </summary>
        public static string HC_S57OBJECT_CODE_M_CSCL = "00301";
        public static string HC_S57OBJECT_CODE_M_COVR = "302";
        public static string HC_S57OBJECT_TYPE_AREA = "A";
        /// <summary>
        /// Attribute code padded to five characters like the M_CSCL object code.
        /// </summary>
        public static string HC_S57ATTRIBUTE_CODE_CSCALE = "00080";

        /// <summary>
        /// Both values equal HC_FIELD_ENTRYDATE and HC_FIELD_VINAME: separate members holding
        /// identical text.
        /// </summary>
        public static string SOUNDING_FIELD_ENTRY_DATE = "ENTRY_DATE";
        public static string SOUNDING_FIELD_VI_NAME = "VI_NAME";

        /// <summary>
        /// A bare folder name with no separator or root, so it has to be combined with some base
        /// path before use.
        /// </summary>
        public static string PRODUCT_XML_DEFAULT_DIRECTORY_PATH = "Common";

        /// <summary>
        /// Data set identification fields. RCNM, RCID, DSNM, PRSP and COMT also appear with the
        /// same text in the DSPM or HC groups.
        /// </summary>
        public static string DSID_FIELD_RCNM = "RCNM";
        public static string DSID_FIELD_RCID = "RCID";
        public static string DSID_FIELD_EXPP = "EXPP";
        public static string DSID_FIELD_DSNM = "DSNM";
        public static string DSID_FIELD_INTU = "INTU";
        public static string DSID_FIELD_EDTN = "EDTN";
        public static string DSID_FIELD_UPDN = "UPDN";
        public static string DSID_FIELD_UADT = "UADT";
        public static string DSID_FIELD_ISDT = "ISDT";
        public static string DSID_FIELD_STED = "STED";
        public static string DSID_FIELD_PRSP = "PRSP";
        public static string DSID_FIELD_PSDN = "PSDN";
        public static string DSID_FIELD_PRED = "PRED";
        public static string DSID_FIELD_PROF = "PROF";
        public static string DSID_FIELD_AGEN = "AGEN";
        public static string DSID_FIELD_COMT = "COMT";
        /// <summary>
        /// PK_DSPM here and FK_DSPM at the end of the DSPM group are the only key-style names in
        /// these record groups; their values differ only in the first letter.
        /// </summary>
        public static string DSID_FIELD_PK_DSPM = "PK_DSPM";

        public static string DSSI_FIELD_DSTR = "DSTR";
        public static string DSSI_FIELD_AALL = "AALL";
        public static string DSSI_FIELD_NALL = "NALL";
        public static string DSSI_FIELD_NOMR = "NOMR";
        public static string DSSI_FIELD_NOCR = "NOCR";
        public static string DSSI_FIELD_NOGR = "NOGR";
        public static string DSSI_FIELD_NOLR = "NOLR";
        public static string DSSI_FIELD_NOIN = "NOIN";
        public static string DSSI_FIELD_NOCN = "NOCN";
        public static string DSSI_FIELD_NOED = "NOED";
        public static string DSSI_FIELD_NOFA = "NOFA";

        public static string DSPM_FIELD_RCNM = "RCNM";
        public static string DSPM_FIELD_RCID = "RCID";
        public static string DSPM_FIELD_HDAT = "HDAT";
        public static string DSPM_FIELD_VDAT = "VDAT";
        public static string DSPM_FIELD_SDAT = "SDAT";
        public static string DSPM_FIELD_CSCL = "CSCL";
        public static string DSPM_FIELD_DUNI = "DUNI";
        public static string DSPM_FIELD_HUNI = "HUNI";
        public static string DSPM_FIELD_PUNI = "PUNI";
        public static string DSPM_FIELD_COUN = "COUN";
        public static string DSPM_FIELD_COMF = "COMF";
        public static string DSPM_FIELD_SOMF = "SOMF";
        public static string DSPM_FIELD_COMT = "COMT";
        public static string DSPM_FIELD_DSNM = "DSNM";
        public static string DSPM_FIELD_FK_DSPM = "FK_DSPM";

        public static string PRIMITIVE_FIELD_HORDAT = "HORDAT";
        public static string PRIMITIVE_FIELD_POSACC = "POSACC";
        public static string PRIMITIVE_FIELD_QUAPOS = "QUAPOS";

        public static string FEATURE_FIELD_DEPTH = "DEPTH";

        /// <summary>
        /// The unknown marker is the string "-32767", not a number. A text comparison matches only
        /// that exact spelling, so "-32767.0" or a padded " -32767" would not be equal.
        /// </summary>
        public static string UNKNOWNVALUE = "-32767";

        /// <summary>
        /// RVERS and RVER differ by one letter, so a prefix or contains search for "RVER" also
        /// matches "RVERS"; an exact comparison keeps the two apart.
        /// </summary>
        public static string XMLTAG_RVERS = "RVERS";
        public static string XMLTAG_RVER = "RVER";

        /// <summary>
        /// Attribute names are lowercase while the tag names above are upper case.
        /// </summary>
        public static string XMLATT_NAME = "name";
        public static string XMLATT_VALUE = "value";
                
        /// <summary>
        /// Project and property keys contain spaces and mixed case ("ESRI NAUTICAL SOLUTION"
        /// against "ESRI Nautical Properties"), so they have to be copied character for character.
        /// </summary>
        public static string PM_PROJECT_NAUTICAL_SOLUTION = "ESRI NAUTICAL SOLUTION";                
        public static string PM_PROJECT_NAUTICAL_PROPERTIES = "ESRI Nautical Properties";

        public static string PM_PROPERTY_PLTS_PRODUCT_TABLE = "PRODUCT TABLE NAME";
        public static string PM_PROPERTY_PRODUCT_XML_DIRECTORY = "PRODUCT XML DIRECTORY";
        public static string PM_PROPERTY_PRODUCTS_CONFIG_FILENAME = "PRODUCTS_CONFIG FILENAME";
        /// <summary>
        /// The eight DIME keys share one pattern: three letters followed by " PRODUCT DIME". Their
        /// prefixes match the solution-type constants at the end, except IWC, which has no
        /// solution-type constant. AML and IDENC have solution types but no DIME key.
        /// </summary>
        public static string PM_PROPERTY_CLB_PRODUCT_DIME = "CLB PRODUCT DIME";
        public static string PM_PROPERTY_ESB_PRODUCT_DIME = "ESB PRODUCT DIME";
        public static string PM_PROPERTY_IWC_PRODUCT_DIME = "IWC PRODUCT DIME";
        public static string PM_PROPERTY_LBO_PRODUCT_DIME = "LBO PRODUCT DIME";
        public static string PM_PROPERTY_MFF_PRODUCT_DIME = "MFF PRODUCT DIME";
        public static string PM_PROPERTY_RAL_PRODUCT_DIME = "RAL PRODUCT DIME";
        public static string PM_PROPERTY_SBO_PRODUCT_DIME = "SBO PRODUCT DIME";
        public static string PM_PROPERTY_ENC_PRODUCT_DIME = "ENC PRODUCT DIME";
        public static string PM_PROPERTY_AGENCY = "AGENCY";
        public static string PM_PROPERTY_FIDS = "FIDS";
        /// <summary>
        /// Mixed-case key, unlike most PM_PROPERTY values; "Unit Conversion Rules" is mixed case
        /// too.
        /// </summary>
        public static string PM_PROPERTY_SCRATCH_WORKSPACE_DIRECTORY = "Scratch Workspace Directory";                
        public static string PM_PROPERTY_UNIT_CONVERSION_RULES = "Unit Conversion Rules";
        public static string PM_PROPERTY_EXTERNALFILES_EXPORTFOLDER = "EXTERNAL FILES EXPORT FOLDER";
        public static string PM_PROPERTY_EXTERNALFILES_IMPORTFOLDER = "EXTERNAL FILES IMPORT FOLDER";
        public static string PM_PROPERTY_EXTERNALFILES_WORKSPACE = "EXTERNAL FILES WORKSPACE";
        public static string PM_PROPERTY_CDR_WORKSPACE = "CDR WORKSPACE";
        public static string PM_PROPERTY_CDR_OWNER = "CDR OWNER";
        public static string PM_PROPERTY_COMP_SCALE_VALUE = "PLTS Compilation Scale Value";
        public static string PM_PROPERTY_COMP_SCALE_MSGBOX = "Show PLTS Compilation Scale Message Box";
        public static string PM_PROPERTY_EXCHANGESET_LOCATION = "EXCHANGE_SET LOCATION";

        /// <summary>
        /// Six divide-channel keys. Members with the same suffixes (NUMDIVISIONS through
        /// MAXDIVISIONS_T) are declared below under the HC_DIVIDECHANNEL_ prefix.
        /// </summary>
        public static string PM_PROPERTY_DIVIDECHANNEL_NUMDIVISIONS = "DIVIDE CHANNEL NUMBER OF DIVISIONS";
        public static string PM_PROPERTY_DIVIDECHANNEL_SEARCHPIXELS = "DIVIDE CHANNEL SEARCH PIXELS";
        public static string PM_PROPERTY_DIVIDECHANNEL_DIVIDEMETHOD = "DIVIDE CHANNEL DIVIDE METHOD";
        public static string PM_PROPERTY_DIVIDECHANNEL_RESOLUTIONTIC = "DIVIDE CHANNEL RESOLUTION TIC";
        public static string PM_PROPERTY_DIVIDECHANNEL_MAXDIVISIONS_ED = "DIVIDE CHANNEL MAX DIVISIONS EQUAL DISTANCE";
        public static string PM_PROPERTY_DIVIDECHANNEL_MAXDIVISIONS_T = "DIVIDE CHANNEL MAX DIVISIONS THEISSEN";

        public static string PM_PROPERTY_SCAMIN = "SCAMIN FILE";

        public static string PM_PROPERTY_SAMINXML_DEFAULT_DIRECTORY = "SAMINXML DEFAULT DIRECTORY";

        public static string PM_PROPERTY_IMPLEMENT_LASTBROWSE_FOLDER = "IMPLEMENT LASTBROWSED FOLDER";

        /// <summary>
        /// The two hide-page keys differ only in "Chart" against "S57".
        /// </summary>
        public static string PM_PROPERTY_HIDE_CHART_NPW_OVERVIEW_PAGE = "Hide Chart NPW Overview Page";
        public static string PM_PROPERTY_HIDE_S57_NPW_OVERVIEW_PAGE = "Hide S57 NPW Overview Page";

        public static string PM_PROPERTY_EXPORT_OUTPUT_PATH = "Export Output Path";

        public static string PM_PROPERTY_GENERATE_QC_CELL_OUTPUT_PATH = "Generate QC Cell Output Path";

        public static string PM_PROPERTY_DNC_CORT_OUTPUT_FOLDER = "DNC Checkout Replica Output Folder";

        public static string PE_COMPONENT_PN_ENVIRONMENT = "PNEnvironment";

        /// <summary>
        /// Two extension names use a dotted "esriEditor." form; the rest are plain names, some
        /// containing spaces.
        /// </summary>
        public static string HC_CONFLICTWINDOW_EXTENSION_NAME = "esriEditor.ConflictsWindow";
        public static string HC_EDITOR_EXTENSION_NAME = "esriEditor.Editor";
        public static string HC_PRODUCTIONFRAMEWORK_EXTENSION_NAME = "Production Framework";
        public static string HC_ARCTOOLBOX_EXTENSION_NAME = "esriGeoprocessingUI.ArcToolboxExtension";
        public static string HC_JTX3_EXTENSION_NAME = "JTX3";
        public static string HC_NAUTICAL_EXTENSION_NAME = "ArcGIS Maritime";

        public static int HC_BSB_DPI = 254; // import BSB to raster using 254 dpi instead of default 300.
        public static int HC_WINDOWS_DEFAULT_DPI = 96;

        /// <summary>
        /// Codes 1 and 3 with no 2 between them. 255 marks undefined both here and in the published
        /// domain below, so 255 on its own does not say which domain a value came from.
        /// </summary>
        public static int NAUTICAL_CREATION_TYPE_DOMAIN_IMPORT = 1;        
        public static int NAUTICAL_CREATION_TYPE_DOMAIN_NEW_CELL = 3;
        public static int NAUTICAL_CREATION_TYPE_DOMAIN_UNDEFINED = 255;

        /// <summary>
        /// Published state is kept as an int, not a bool: 0 and 1 for false and true, and 255 for
        /// undefined, which is neither.
        /// </summary>
        public static int NAUTICAL_PUBLISHED_DOMAIN_FALSE = 0;
        public static int NAUTICAL_PUBLISHED_DOMAIN_TRUE = 1;
        public static int NAUTICAL_PUBLISHED_DOMAIN_UNDEFINED = 255;

        public static string METADATA_INSTANCE_ID = "INSTANCE_ID";

        // For Divide Channel

        public static string HC_DIVIDECHANNEL_NUMDIVISIONS = "4";
        /// <summary>
        /// These values are strings such as "7" and "20", so numeric use needs parsing; for
        /// example, int.Parse("20") gives 20.
        /// </summary>
        public static string HC_DIVIDECHANNEL_SEARCHPIXELS = "7";
        public static string HC_DIVIDECHANNEL_DIVIDEMETHOD = "1";
        public static string HC_DIVIDECHANNEL_RESOLUTIONTIC = "3";
        public static string HC_DIVIDECHANNEL_MAXDIVISIONS_ED = "20";
        public static string HC_DIVIDECHANNEL_MAXDIVISIONS_T = "10";
        /// <summary>
        /// Grid column widths are also strings: "95" for the dataset and files columns and "230"
        /// for the path column.
        /// </summary>
        public static string HC_DataGridExchange_DatasetWidth = "95";
        public static string HC_DataGridExchange_FilesWidth = "95";
        public static string HC_DataGridExchange_PathWidth = "230";

        /// <summary>
        /// A key whose value is the same text as its member name.
        /// </summary>
        public static string USE_BSB = "USE_BSB";

        /// <summary>
        /// Mixed case "PRSP_Value", distinct from HC_FIELD_PRSP and DSID_FIELD_PRSP, which both
        /// hold "PRSP".
        /// </summary>
        public static string CLASS_PRSP_VALUE = "PRSP_Value";

        // Product specification (PRSP) codes of the S-57 solutions; const, as they are case labels.
        public const int ENCSolutionType = 1;
        /// <summary>
        /// Codes run 1 and 3 through 10, with no 2. Being const, each value is compiled into every
        /// caller, so changing one needs those callers rebuilt, unlike the static fields above,
        /// which are read at run time.
        /// </summary>
        public const int MFFSolutionType = 3;
        public const int RALSolutionType = 4;
        public const int LBOSolutionType = 5;
        public const int CLBSolutionType = 6;
        public const int ESBSolutionType = 7;
        public const int SBOSolutionType = 8;
        public const int AMLSolutionType = 9;
        public const int IDENCSolutionType = 10;
    }
}
