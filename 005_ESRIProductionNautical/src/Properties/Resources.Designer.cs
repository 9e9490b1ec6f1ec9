namespace ESRI.Production.Nautical.Properties {
    
    
    internal partial class Resources {
        
        internal static string AGENCYFIDSPROPERTYDISPLAY {
            get {
                return ResourceManager.GetString("AGENCYFIDSPROPERTYDISPLAY", resourceCulture);
            }
        }
        
        internal static string AgencyPropertyName {
            get {
                return ResourceManager.GetString("AgencyPropertyName", resourceCulture);
            }
        }
        
        internal static string Application_Name {
            get {
                return ResourceManager.GetString("Application_Name", resourceCulture);
            }
        }
        
        internal static string CDRCATEGORY {
            get {
                return ResourceManager.GetString("CDRCATEGORY", resourceCulture);
            }
        }
        
        internal static string CDROWNERDISPLAY {
            get {
                return ResourceManager.GetString("CDROWNERDISPLAY", resourceCulture);
            }
        }
        
        internal static string CDRPRIVILEGESDISPLAY {
            get {
                return ResourceManager.GetString("CDRPRIVILEGESDISPLAY", resourceCulture);
            }
        }
        
        internal static string CDRWORKSPACEDISPLAY {
            get {
                return ResourceManager.GetString("CDRWORKSPACEDISPLAY", resourceCulture);
            }
        }
        
        internal static string CDRWORKSPACETYPEDISPLAY {
            get {
                return ResourceManager.GetString("CDRWORKSPACETYPEDISPLAY", resourceCulture);
            }
        }
        
        internal static string COMPSCALEMSGBOXDESCRIPTION {
            get {
                return ResourceManager.GetString("COMPSCALEMSGBOXDESCRIPTION", resourceCulture);
            }
        }
        
        internal static string COMPSCALEMSGBOXDISPLAY {
            get {
                return ResourceManager.GetString("COMPSCALEMSGBOXDISPLAY", resourceCulture);
            }
        }
        
        internal static string COMPSCALEVALUEDESCRIPTION {
            get {
                return ResourceManager.GetString("COMPSCALEVALUEDESCRIPTION", resourceCulture);
            }
        }
        
        internal static string COMPSCALEVALUEDISPLAY {
            get {
                return ResourceManager.GetString("COMPSCALEVALUEDISPLAY", resourceCulture);
            }
        }
        
        internal static string EDITEXTENSIONCATEGORY {
            get {
                return ResourceManager.GetString("EDITEXTENSIONCATEGORY", resourceCulture);
            }
        }
        
        internal static string EditingDisabledMessage {
            get {
                return ResourceManager.GetString("EditingDisabledMessage", resourceCulture);
            }
        }
        
        internal static string ErrorDSPM {
            get {
                return ResourceManager.GetString("ErrorDSPM", resourceCulture);
            }
        }
        
        internal static string ExternalFilesPropertyName {
            get {
                return ResourceManager.GetString("ExternalFilesPropertyName", resourceCulture);
            }
        }

        internal static string EXTERNALFILEWORKSPACE {
            get {
                return ResourceManager.GetString("EXTERNALFILEWORKSPACE", resourceCulture);
            }
        }

        internal static string FIDSPropertyName {
            get {
                return ResourceManager.GetString("FIDSPropertyName", resourceCulture);
            }
        }
        
        internal static string NautialPropertySCAMINXMLFileLocation {
            get {
                return ResourceManager.GetString("NautialPropertySCAMINXMLFileLocation", resourceCulture);
            }
        }
        
        internal static string NauticalEnvironmentError_InsufficientPermissions {
            get {
                return ResourceManager.GetString("NauticalEnvironmentError_InsufficientPermissions", resourceCulture);
            }
        }
        
        internal static string OperationNotSupportedInNIS {
            get {
                return ResourceManager.GetString("OperationNotSupportedInNIS", resourceCulture);
            }
        }
        
        internal static string PLTSNauticalExternalFiles {
            get {
                return ResourceManager.GetString("PLTSNauticalExternalFiles", resourceCulture);
            }
        }
        
        internal static string ProductionPropertiesCaption {
            get {
                return ResourceManager.GetString("ProductionPropertiesCaption", resourceCulture);
            }
        }
        
        internal static string ProfilePropCmdCaption {
            get {
                return ResourceManager.GetString("ProfilePropCmdCaption", resourceCulture);
            }
        }
        
        internal static string ProfilePropCmdMessage {
            get {
                return ResourceManager.GetString("ProfilePropCmdMessage", resourceCulture);
            }
        }
        
        internal static string ProfilePropCmdName {
            get {
                return ResourceManager.GetString("ProfilePropCmdName", resourceCulture);
            }
        }
        
        internal static string ProfilePropCmdToolTip {
            get {
                return ResourceManager.GetString("ProfilePropCmdToolTip", resourceCulture);
            }
        }
        
        internal static string PublisherDlg_butApply {
            get {
                return ResourceManager.GetString("PublisherDlg_butApply", resourceCulture);
            }
        }
        
        internal static string PublisherDlg_butDismiss {
            get {
                return ResourceManager.GetString("PublisherDlg_butDismiss", resourceCulture);
            }
        }
        
        internal static string PublisherDlg_butRefresh {
            get {
                return ResourceManager.GetString("PublisherDlg_butRefresh", resourceCulture);
            }
        }
        
        internal static string PublisherDlg_Caption {
            get {
                return ResourceManager.GetString("PublisherDlg_Caption", resourceCulture);
            }
        }
        
        internal static string PublisherDlg_Message1 {
            get {
                return ResourceManager.GetString("PublisherDlg_Message1", resourceCulture);
            }
        }
        
        internal static string PublisherDlg_Message2 {
            get {
                return ResourceManager.GetString("PublisherDlg_Message2", resourceCulture);
            }
        }
        
        internal static string PublisherDlg_Tab1 {
            get {
                return ResourceManager.GetString("PublisherDlg_Tab1", resourceCulture);
            }
        }
        
        internal static string PublisherDlg_Tab2 {
            get {
                return ResourceManager.GetString("PublisherDlg_Tab2", resourceCulture);
            }
        }
        
        internal static string S57ExporterAskLogfile {
            get {
                return ResourceManager.GetString("S57ExporterAskLogfile", resourceCulture);
            }
        }
        
        internal static string S57ExporterCommandCaption {
            get {
                return ResourceManager.GetString("S57ExporterCommandCaption", resourceCulture);
            }
        }
        
        internal static string S57ExporterCommandCategory {
            get {
                return ResourceManager.GetString("S57ExporterCommandCategory", resourceCulture);
            }
        }
        
        internal static string S57ExporterCommandHelpFile {
            get {
                return ResourceManager.GetString("S57ExporterCommandHelpFile", resourceCulture);
            }
        }
        
        internal static string S57ExporterCommandLogExportReport {
            get {
                return ResourceManager.GetString("S57ExporterCommandLogExportReport", resourceCulture);
            }
        }
        
        internal static string S57ExporterCommandLogLine {
            get {
                return ResourceManager.GetString("S57ExporterCommandLogLine", resourceCulture);
            }
        }
        
        internal static string S57ExporterCommandMessage {
            get {
                return ResourceManager.GetString("S57ExporterCommandMessage", resourceCulture);
            }
        }
        
        internal static string S57ExporterCommandName {
            get {
                return ResourceManager.GetString("S57ExporterCommandName", resourceCulture);
            }
        }
        
        internal static string S57ExporterCommandToolTip {
            get {
                return ResourceManager.GetString("S57ExporterCommandToolTip", resourceCulture);
            }
        }
        
        internal static string S57ExporterError {
            get {
                return ResourceManager.GetString("S57ExporterError", resourceCulture);
            }
        }
        
        internal static string S57ExporterErrorAlreadyExists {
            get {
                return ResourceManager.GetString("S57ExporterErrorAlreadyExists", resourceCulture);
            }
        }
        
        internal static string S57ExporterErrorAskLogFile {
            get {
                return ResourceManager.GetString("S57ExporterErrorAskLogFile", resourceCulture);
            }
        }
        
        internal static string S57ExporterErrorGetCKBWorkspace {
            get {
                return ResourceManager.GetString("S57ExporterErrorGetCKBWorkspace", resourceCulture);
            }
        }
        
        internal static string S57ExporterErrorInProductConfig {
            get {
                return ResourceManager.GetString("S57ExporterErrorInProductConfig", resourceCulture);
            }
        }
        
        internal static string S57ExporterErrorNoCellsToExport {
            get {
                return ResourceManager.GetString("S57ExporterErrorNoCellsToExport", resourceCulture);
            }
        }
        
        internal static string S57ExporterErrorNoProductTable {
            get {
                return ResourceManager.GetString("S57ExporterErrorNoProductTable", resourceCulture);
            }
        }
        
        internal static string S57ExporterErrorNothingSelected {
            get {
                return ResourceManager.GetString("S57ExporterErrorNothingSelected", resourceCulture);
            }
        }
        
        internal static string S57ExporterErrorNoUserPrivileges {
            get {
                return ResourceManager.GetString("S57ExporterErrorNoUserPrivileges", resourceCulture);
            }
        }
        
        internal static string S57ExporterErrorProductNotDefined {
            get {
                return ResourceManager.GetString("S57ExporterErrorProductNotDefined", resourceCulture);
            }
        }
        
        internal static string S57ExporterErrorReadOnly {
            get {
                return ResourceManager.GetString("S57ExporterErrorReadOnly", resourceCulture);
            }
        }
        
        internal static string S57ExporterErrorRowHasNoEntry {
            get {
                return ResourceManager.GetString("S57ExporterErrorRowHasNoEntry", resourceCulture);
            }
        }
        
        internal static string S57ExporterErrorValidateUnitSettings {
            get {
                return ResourceManager.GetString("S57ExporterErrorValidateUnitSettings", resourceCulture);
            }
        }
        
        internal static string S57ImporterAskLogfile {
            get {
                return ResourceManager.GetString("S57ImporterAskLogfile", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap S57ImporterCommand {
            get {
                object obj = ResourceManager.GetObject("S57ImporterCommand", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string S57ImporterCommandCaption {
            get {
                return ResourceManager.GetString("S57ImporterCommandCaption", resourceCulture);
            }
        }
        
        internal static string S57ImporterCommandMessage {
            get {
                return ResourceManager.GetString("S57ImporterCommandMessage", resourceCulture);
            }
        }
        
        internal static string S57ImporterCommandName {
            get {
                return ResourceManager.GetString("S57ImporterCommandName", resourceCulture);
            }
        }
        
        internal static string S57ImporterCommandToolTip {
            get {
                return ResourceManager.GetString("S57ImporterCommandToolTip", resourceCulture);
            }
        }
        
        internal static string S57ImporterErrorAskLogFile {
            get {
                return ResourceManager.GetString("S57ImporterErrorAskLogFile", resourceCulture);
            }
        }
        
        internal static string S57ImporterErrorBLOBSIZE {
            get {
                return ResourceManager.GetString("S57ImporterErrorBLOBSIZE", resourceCulture);
            }
        }
        
        internal static string S57ImporterErrorConfigurePLTSProperties {
            get {
                return ResourceManager.GetString("S57ImporterErrorConfigurePLTSProperties", resourceCulture);
            }
        }
        
        internal static string S57ImporterErrorConnectedAsSDE {
            get {
                return ResourceManager.GetString("S57ImporterErrorConnectedAsSDE", resourceCulture);
            }
        }
        
        internal static string S57ImporterErrorExportsNotEmpty {
            get {
                return ResourceManager.GetString("S57ImporterErrorExportsNotEmpty", resourceCulture);
            }
        }
        
        internal static string S57ImporterErrorInProductConfig {
            get {
                return ResourceManager.GetString("S57ImporterErrorInProductConfig", resourceCulture);
            }
        }
        
        internal static string S57ImporterErrorNoCKBWorkspace {
            get {
                return ResourceManager.GetString("S57ImporterErrorNoCKBWorkspace", resourceCulture);
            }
        }
        
        internal static string S57ImporterErrorNoProductTable {
            get {
                return ResourceManager.GetString("S57ImporterErrorNoProductTable", resourceCulture);
            }
        }
        
        internal static string S57ImporterErrorNotValidVersion {
            get {
                return ResourceManager.GetString("S57ImporterErrorNotValidVersion", resourceCulture);
            }
        }
        
        internal static string S57ImporterErrorNotVersioned {
            get {
                return ResourceManager.GetString("S57ImporterErrorNotVersioned", resourceCulture);
            }
        }
        
        internal static string S57ImporterErrorNoUserPrivileges {
            get {
                return ResourceManager.GetString("S57ImporterErrorNoUserPrivileges", resourceCulture);
            }
        }
        
        internal static string S57ImporterErrorPermissions {
            get {
                return ResourceManager.GetString("S57ImporterErrorPermissions", resourceCulture);
            }
        }
        
        internal static string S57ImporterErrorTableNotRegistered {
            get {
                return ResourceManager.GetString("S57ImporterErrorTableNotRegistered", resourceCulture);
            }
        }
        
        internal static string S57ImporterImportingCell {
            get {
                return ResourceManager.GetString("S57ImporterImportingCell", resourceCulture);
            }
        }
        
        internal static string S57ImporterReadingCell {
            get {
                return ResourceManager.GetString("S57ImporterReadingCell", resourceCulture);
            }
        }
        
        internal static string S57ImportErrorFilenameNotSameAsDSNM {
            get {
                return ResourceManager.GetString("S57ImportErrorFilenameNotSameAsDSNM", resourceCulture);
            }
        }
        
        internal static string S57ImportErrorProductEmpty {
            get {
                return ResourceManager.GetString("S57ImportErrorProductEmpty", resourceCulture);
            }
        }
        
        internal static string S57ImporterScanS57Files {
            get {
                return ResourceManager.GetString("S57ImporterScanS57Files", resourceCulture);
            }
        }
        
        internal static string S57ImporterWarningAskLogFile {
            get {
                return ResourceManager.GetString("S57ImporterWarningAskLogFile", resourceCulture);
            }
        }
        
        internal static string S57ImportFieldFieldName {
            get {
                return ResourceManager.GetString("S57ImportFieldFieldName", resourceCulture);
            }
        }
        
        internal static string S57ImportLabel1Text {
            get {
                return ResourceManager.GetString("S57ImportLabel1Text", resourceCulture);
            }
        }
        
        internal static string S57ImportProductFieldName {
            get {
                return ResourceManager.GetString("S57ImportProductFieldName", resourceCulture);
            }
        }
        
        internal static string S57ImportRoundingRuleFieldName {
            get {
                return ResourceManager.GetString("S57ImportRoundingRuleFieldName", resourceCulture);
            }
        }
        
        internal static string S57ImportUnitConversionRuleFieldName {
            get {
                return ResourceManager.GetString("S57ImportUnitConversionRuleFieldName", resourceCulture);
            }
        }
        
        internal static string S57MD_Cancel {
            get {
                return ResourceManager.GetString("S57MD_Cancel", resourceCulture);
            }
        }
        
        internal static string S57MD_NewCell {
            get {
                return ResourceManager.GetString("S57MD_NewCell", resourceCulture);
            }
        }
        
        internal static string S57MD_NewDataSet {
            get {
                return ResourceManager.GetString("S57MD_NewDataSet", resourceCulture);
            }
        }
        
        internal static string S57MD_NewEdition {
            get {
                return ResourceManager.GetString("S57MD_NewEdition", resourceCulture);
            }
        }
        
        internal static string S57MD_ReIssue {
            get {
                return ResourceManager.GetString("S57MD_ReIssue", resourceCulture);
            }
        }
        
        internal static string S57MD_TempNewDataset {
            get {
                return ResourceManager.GetString("S57MD_TempNewDataset", resourceCulture);
            }
        }
        
        internal static string S57MD_TempNewEdition {
            get {
                return ResourceManager.GetString("S57MD_TempNewEdition", resourceCulture);
            }
        }
        
        internal static string S57MD_Update {
            get {
                return ResourceManager.GetString("S57MD_Update", resourceCulture);
            }
        }
        
        internal static string S57Metadata_DatasetsNoRecordForCell {
            get {
                return ResourceManager.GetString("S57Metadata_DatasetsNoRecordForCell", resourceCulture);
            }
        }
        
        internal static string S57Metadata_DatasetsPKeyEmpty {
            get {
                return ResourceManager.GetString("S57Metadata_DatasetsPKeyEmpty", resourceCulture);
            }
        }
        
        internal static string S57Metadata_Name {
            get {
                return ResourceManager.GetString("S57Metadata_Name", resourceCulture);
            }
        }
        
        internal static string S57Metadata_RecordNotAvailable {
            get {
                return ResourceManager.GetString("S57Metadata_RecordNotAvailable", resourceCulture);
            }
        }
        
        internal static string S57PublisherCommandCaption {
            get {
                return ResourceManager.GetString("S57PublisherCommandCaption", resourceCulture);
            }
        }
        
        internal static string S57PublisherCommandHelpFile {
            get {
                return ResourceManager.GetString("S57PublisherCommandHelpFile", resourceCulture);
            }
        }
        
        internal static string S57PublisherCommandMessage {
            get {
                return ResourceManager.GetString("S57PublisherCommandMessage", resourceCulture);
            }
        }
        
        internal static string S57PublisherCommandName {
            get {
                return ResourceManager.GetString("S57PublisherCommandName", resourceCulture);
            }
        }
        
        internal static string S57PublisherCommandTooltip {
            get {
                return ResourceManager.GetString("S57PublisherCommandTooltip", resourceCulture);
            }
        }
        
        internal static string S57PublisherUtilities_ErrorProductTableMissing {
            get {
                return ResourceManager.GetString("S57PublisherUtilities_ErrorProductTableMissing", resourceCulture);
            }
        }
        
        internal static string S57PublisherUtilities_Message10 {
            get {
                return ResourceManager.GetString("S57PublisherUtilities_Message10", resourceCulture);
            }
        }
        
        internal static string S57PublisherUtilities_Message11 {
            get {
                return ResourceManager.GetString("S57PublisherUtilities_Message11", resourceCulture);
            }
        }
        
        internal static string S57PublisherUtilities_Message12 {
            get {
                return ResourceManager.GetString("S57PublisherUtilities_Message12", resourceCulture);
            }
        }
        
        internal static string S57PublisherUtilities_Message13 {
            get {
                return ResourceManager.GetString("S57PublisherUtilities_Message13", resourceCulture);
            }
        }
        
        internal static string S57PublisherUtilities_Message14 {
            get {
                return ResourceManager.GetString("S57PublisherUtilities_Message14", resourceCulture);
            }
        }
        
        internal static string S57PublisherUtilities_Message15 {
            get {
                return ResourceManager.GetString("S57PublisherUtilities_Message15", resourceCulture);
            }
        }
        
        internal static string S57PublisherUtilities_Message16 {
            get {
                return ResourceManager.GetString("S57PublisherUtilities_Message16", resourceCulture);
            }
        }
        
        internal static string S57PublisherUtilities_Message17 {
            get {
                return ResourceManager.GetString("S57PublisherUtilities_Message17", resourceCulture);
            }
        }
        
        internal static string S57PublisherUtilities_Message18 {
            get {
                return ResourceManager.GetString("S57PublisherUtilities_Message18", resourceCulture);
            }
        }
        
        internal static string S57PublisherUtilities_Message19 {
            get {
                return ResourceManager.GetString("S57PublisherUtilities_Message19", resourceCulture);
            }
        }
        
        internal static string S57PublisherUtilities_Message1a {
            get {
                return ResourceManager.GetString("S57PublisherUtilities_Message1a", resourceCulture);
            }
        }
        
        internal static string S57PublisherUtilities_Message1b {
            get {
                return ResourceManager.GetString("S57PublisherUtilities_Message1b", resourceCulture);
            }
        }
        
        internal static string S57PublisherUtilities_Message2 {
            get {
                return ResourceManager.GetString("S57PublisherUtilities_Message2", resourceCulture);
            }
        }
        
        internal static string S57PublisherUtilities_Message20 {
            get {
                return ResourceManager.GetString("S57PublisherUtilities_Message20", resourceCulture);
            }
        }
        
        internal static string S57PublisherUtilities_Message21 {
            get {
                return ResourceManager.GetString("S57PublisherUtilities_Message21", resourceCulture);
            }
        }
        
        internal static string S57PublisherUtilities_Message22 {
            get {
                return ResourceManager.GetString("S57PublisherUtilities_Message22", resourceCulture);
            }
        }
        
        internal static string S57PublisherUtilities_Message23 {
            get {
                return ResourceManager.GetString("S57PublisherUtilities_Message23", resourceCulture);
            }
        }
        
        internal static string S57PublisherUtilities_Message24 {
            get {
                return ResourceManager.GetString("S57PublisherUtilities_Message24", resourceCulture);
            }
        }
        
        internal static string S57PublisherUtilities_Message25 {
            get {
                return ResourceManager.GetString("S57PublisherUtilities_Message25", resourceCulture);
            }
        }
        
        internal static string S57PublisherUtilities_Message26 {
            get {
                return ResourceManager.GetString("S57PublisherUtilities_Message26", resourceCulture);
            }
        }
        
        internal static string S57PublisherUtilities_Message3 {
            get {
                return ResourceManager.GetString("S57PublisherUtilities_Message3", resourceCulture);
            }
        }
        
        internal static string S57PublisherUtilities_Message4 {
            get {
                return ResourceManager.GetString("S57PublisherUtilities_Message4", resourceCulture);
            }
        }
        
        internal static string S57PublisherUtilities_Message5 {
            get {
                return ResourceManager.GetString("S57PublisherUtilities_Message5", resourceCulture);
            }
        }
        
        internal static string S57PublisherUtilities_Message6 {
            get {
                return ResourceManager.GetString("S57PublisherUtilities_Message6", resourceCulture);
            }
        }
        
        internal static string S57PublisherUtilities_Message7 {
            get {
                return ResourceManager.GetString("S57PublisherUtilities_Message7", resourceCulture);
            }
        }
        
        internal static string S57PublisherUtilities_Message8 {
            get {
                return ResourceManager.GetString("S57PublisherUtilities_Message8", resourceCulture);
            }
        }
        
        internal static string S57PublisherUtilities_Message9 {
            get {
                return ResourceManager.GetString("S57PublisherUtilities_Message9", resourceCulture);
            }
        }
        
        internal static string SaveAttributesMessage {
            get {
                return ResourceManager.GetString("SaveAttributesMessage", resourceCulture);
            }
        }
        
        internal static string SpatialCoderCommandCaption {
            get {
                return ResourceManager.GetString("SpatialCoderCommandCaption", resourceCulture);
            }
        }
        
        internal static string SpatialCoderCommandMessage {
            get {
                return ResourceManager.GetString("SpatialCoderCommandMessage", resourceCulture);
            }
        }
        
        internal static string SpatialCoderCommandName {
            get {
                return ResourceManager.GetString("SpatialCoderCommandName", resourceCulture);
            }
        }
        
        internal static string SpatialCoderCommandToolTip {
            get {
                return ResourceManager.GetString("SpatialCoderCommandToolTip", resourceCulture);
            }
        }
        
        internal static string SpatialCoderERROR_MoreThanOneFeatureSelected {
            get {
                return ResourceManager.GetString("SpatialCoderERROR_MoreThanOneFeatureSelected", resourceCulture);
            }
        }
        
        internal static string SpatialCoderERROR_NoFeatureSelected {
            get {
                return ResourceManager.GetString("SpatialCoderERROR_NoFeatureSelected", resourceCulture);
            }
        }
        
        internal static string SpatialCoderERROR_Soundings {
            get {
                return ResourceManager.GetString("SpatialCoderERROR_Soundings", resourceCulture);
            }
        }
        
        internal static string SpatialCoderSaveMessage {
            get {
                return ResourceManager.GetString("SpatialCoderSaveMessage", resourceCulture);
            }
        }
        
        internal static string UndoRedoSaveEditText {
            get {
                return ResourceManager.GetString("UndoRedoSaveEditText", resourceCulture);
            }
        }
    }
}
