namespace ESRI.Production.Nautical.Properties {
    internal partial class Resources {
        
        internal static string ErrorMapScaleIsNotSetMessage {
            get {
                return ResourceManager.GetString("ErrorMapScaleIsNotSetMessage", resourceCulture);
            }
        }
        
        internal static string ErrorMessage {
            get {
                return ResourceManager.GetString("ErrorMessage", resourceCulture);
            }
        }
        
        internal static string ErrorMethodNotImpl {
            get {
                return ResourceManager.GetString("ErrorMethodNotImpl", resourceCulture);
            }
        }
        
        internal static string ErrorMsg {
            get {
                return ResourceManager.GetString("ErrorMsg", resourceCulture);
            }
        }
        
        internal static string ErrorMustBeInEditSessionForVersioned {
            get {
                return ResourceManager.GetString("ErrorMustBeInEditSessionForVersioned", resourceCulture);
            }
        }
        
        internal static string ErrorNoBSBLinksInMapDocumentCaption {
            get {
                return ResourceManager.GetString("ErrorNoBSBLinksInMapDocumentCaption", resourceCulture);
            }
        }
        
        internal static string ErrorNoBSBLinksInMapDocumentMessage {
            get {
                return ResourceManager.GetString("ErrorNoBSBLinksInMapDocumentMessage", resourceCulture);
            }
        }
        
        internal static string ErrorNodeDatasetNotInitialized {
            get {
                return ResourceManager.GetString("ErrorNodeDatasetNotInitialized", resourceCulture);
            }
        }
        
        internal static string ErrorNodeDatasetUninitialized {
            get {
                return ResourceManager.GetString("ErrorNodeDatasetUninitialized", resourceCulture);
            }
        }
        
        internal static string ErrorNodeGeometricNetworkNotInitialized {
            get {
                return ResourceManager.GetString("ErrorNodeGeometricNetworkNotInitialized", resourceCulture);
            }
        }
        
        internal static string ErrorNoPLTables {
            get {
                return ResourceManager.GetString("ErrorNoPLTables", resourceCulture);
            }
        }
        
        internal static string ErrorObjNotIPopulateWizardProperties {
            get {
                return ResourceManager.GetString("ErrorObjNotIPopulateWizardProperties", resourceCulture);
            }
        }
        
        internal static string ErrorProductSpecFieldIsMissing {
            get {
                return ResourceManager.GetString("ErrorProductSpecFieldIsMissing", resourceCulture);
            }
        }
        
        internal static string ErrorProductSpecInfoIsMissing {
            get {
                return ResourceManager.GetString("ErrorProductSpecInfoIsMissing", resourceCulture);
            }
        }
        
        internal static string ErrorProductTableMissing {
            get {
                return ResourceManager.GetString("ErrorProductTableMissing", resourceCulture);
            }
        }
        
        internal static string ErrorProductWorkspaceNull {
            get {
                return ResourceManager.GetString("ErrorProductWorkspaceNull", resourceCulture);
            }
        }
        
        internal static string ErrorReadingLicenseFile {
            get {
                return ResourceManager.GetString("ErrorReadingLicenseFile", resourceCulture);
            }
        }
        
        internal static string ErrorReadingLicenseFileCaption {
            get {
                return ResourceManager.GetString("ErrorReadingLicenseFileCaption", resourceCulture);
            }
        }
        
        internal static string ErrorRelationshipClassNodeNotInitialized {
            get {
                return ResourceManager.GetString("ErrorRelationshipClassNodeNotInitialized", resourceCulture);
            }
        }
        
        internal static string ErrorSaveExportMetadata {
            get {
                return ResourceManager.GetString("ErrorSaveExportMetadata", resourceCulture);
            }
        }
        
        internal static string ErrorScratchWorkspaceLocationNotSpecified {
            get {
                return ResourceManager.GetString("ErrorScratchWorkspaceLocationNotSpecified", resourceCulture);
            }
        }
        
        internal static string ErrorsInMetadata {
            get {
                return ResourceManager.GetString("ErrorsInMetadata", resourceCulture);
            }
        }
        
        internal static string ErrorsInMetadataCaption {
            get {
                return ResourceManager.GetString("ErrorsInMetadataCaption", resourceCulture);
            }
        }
        
        internal static string ErrorSmallestMinZOutOfRange {
            get {
                return ResourceManager.GetString("ErrorSmallestMinZOutOfRange", resourceCulture);
            }
        }
        
        internal static string ErrorUnableAccessResourceControl {
            get {
                return ResourceManager.GetString("ErrorUnableAccessResourceControl", resourceCulture);
            }
        }
        
        internal static string ErrorUnableAccessWorkspaceVersionInfo {
            get {
                return ResourceManager.GetString("ErrorUnableAccessWorkspaceVersionInfo", resourceCulture);
            }
        }
        
        internal static string ErrorUnableFindParentVersion {
            get {
                return ResourceManager.GetString("ErrorUnableFindParentVersion", resourceCulture);
            }
        }
        
        internal static string ErrorUnableOpenTable {
            get {
                return ResourceManager.GetString("ErrorUnableOpenTable", resourceCulture);
            }
        }
        
        internal static string ErrorUnableRefreshBlankNode {
            get {
                return ResourceManager.GetString("ErrorUnableRefreshBlankNode", resourceCulture);
            }
        }
        
        internal static string ErrorUnableRefreshFCNode {
            get {
                return ResourceManager.GetString("ErrorUnableRefreshFCNode", resourceCulture);
            }
        }
        
        internal static string ErrorUnableRefreshGeometricNetworkNode {
            get {
                return ResourceManager.GetString("ErrorUnableRefreshGeometricNetworkNode", resourceCulture);
            }
        }
        
        internal static string ErrorUnableRefreshGroupNode {
            get {
                return ResourceManager.GetString("ErrorUnableRefreshGroupNode", resourceCulture);
            }
        }
        
        internal static string ErrorUnableRefreshSubtypeNode {
            get {
                return ResourceManager.GetString("ErrorUnableRefreshSubtypeNode", resourceCulture);
            }
        }
        
        internal static string ErrorUnableSetSelectedNode {
            get {
                return ResourceManager.GetString("ErrorUnableSetSelectedNode", resourceCulture);
            }
        }
        
        internal static string ErrorUnableSetWorkspaceResourceControl {
            get {
                return ResourceManager.GetString("ErrorUnableSetWorkspaceResourceControl", resourceCulture);
            }
        }
        
        internal static string ErrorUnableUpdateControls {
            get {
                return ResourceManager.GetString("ErrorUnableUpdateControls", resourceCulture);
            }
        }
        
        internal static string ErrorUnexpectedRowClick {
            get {
                return ResourceManager.GetString("ErrorUnexpectedRowClick", resourceCulture);
            }
        }
        
        internal static string ErrorUnsupportedFieldTypeAddCustomProp {
            get {
                return ResourceManager.GetString("ErrorUnsupportedFieldTypeAddCustomProp", resourceCulture);
            }
        }
        
        internal static string ErrorUpperBoundSmaller {
            get {
                return ResourceManager.GetString("ErrorUpperBoundSmaller", resourceCulture);
            }
        }
        
        internal static string ErrorWith {
            get {
                return ResourceManager.GetString("ErrorWith", resourceCulture);
            }
        }
        
        internal static string ErrorWorkspaceNodeNotInitialized {
            get {
                return ResourceManager.GetString("ErrorWorkspaceNodeNotInitialized", resourceCulture);
            }
        }
        
        internal static string ErrorWritingOutputFile {
            get {
                return ResourceManager.GetString("ErrorWritingOutputFile", resourceCulture);
            }
        }
        
        internal static string ErrPLNotSet {
            get {
                return ResourceManager.GetString("ErrPLNotSet", resourceCulture);
            }
        }
        
        internal static string ErrSelectExtractionPolygon {
            get {
                return ResourceManager.GetString("ErrSelectExtractionPolygon", resourceCulture);
            }
        }
        
        internal static string ErrVersion {
            get {
                return ResourceManager.GetString("ErrVersion", resourceCulture);
            }
        }
        
        internal static string ESB {
            get {
                return ResourceManager.GetString("ESB", resourceCulture);
            }
        }
        
        internal static string ESRIHydroThinningTools {
            get {
                return ResourceManager.GetString("ESRIHydroThinningTools", resourceCulture);
            }
        }
        
        internal static string ESRINauticalDivideChannelTool {
            get {
                return ResourceManager.GetString("ESRINauticalDivideChannelTool", resourceCulture);
            }
        }
        
        internal static string ESRINauticalProductUpdate {
            get {
                return ResourceManager.GetString("ESRINauticalProductUpdate", resourceCulture);
            }
        }
        
        internal static string ESRINauticalProfileProperties {
            get {
                return ResourceManager.GetString("ESRINauticalProfileProperties", resourceCulture);
            }
        }
        
        internal static string ESRINauticalS57Category {
            get {
                return ResourceManager.GetString("ESRINauticalS57Category", resourceCulture);
            }
        }
        
        internal static string ESRINauticalToolsCategory {
            get {
                return ResourceManager.GetString("ESRINauticalToolsCategory", resourceCulture);
            }
        }
        
        internal static string ESRIProductDialog {
            get {
                return ResourceManager.GetString("ESRIProductDialog", resourceCulture);
            }
        }
        
        internal static string EsriStyleName {
            get {
                return ResourceManager.GetString("EsriStyleName", resourceCulture);
            }
        }
        
        internal static string ExchangeSetCommand_ERROR {
            get {
                return ResourceManager.GetString("ExchangeSetCommand_ERROR", resourceCulture);
            }
        }
        
        internal static string ExchangeSetCommand_GeodatabaseNotSelected {
            get {
                return ResourceManager.GetString("ExchangeSetCommand_GeodatabaseNotSelected", resourceCulture);
            }
        }
        
        internal static string ExchangeSetCommand_NoExternalFilesTable {
            get {
                return ResourceManager.GetString("ExchangeSetCommand_NoExternalFilesTable", resourceCulture);
            }
        }
        
        internal static string ExchangeSetCommandCaption {
            get {
                return ResourceManager.GetString("ExchangeSetCommandCaption", resourceCulture);
            }
        }
        
        internal static string ExchangeSetCommandMessage {
            get {
                return ResourceManager.GetString("ExchangeSetCommandMessage", resourceCulture);
            }
        }
        
        internal static string ExchangeSetCommandName {
            get {
                return ResourceManager.GetString("ExchangeSetCommandName", resourceCulture);
            }
        }
        
        internal static string ExchangeSetCommandTooltip {
            get {
                return ResourceManager.GetString("ExchangeSetCommandTooltip", resourceCulture);
            }
        }
        
        internal static string Executing {
            get {
                return ResourceManager.GetString("Executing", resourceCulture);
            }
        }
        
        internal static string ExecutingGPModels {
            get {
                return ResourceManager.GetString("ExecutingGPModels", resourceCulture);
            }
        }
        
        internal static string ExportComplete {
            get {
                return ResourceManager.GetString("ExportComplete", resourceCulture);
            }
        }
        
        internal static string ExportEdition {
            get {
                return ResourceManager.GetString("ExportEdition", resourceCulture);
            }
        }
        
        internal static string ExportError {
            get {
                return ResourceManager.GetString("ExportError", resourceCulture);
            }
        }
        
        internal static string ExportFailed {
            get {
                return ResourceManager.GetString("ExportFailed", resourceCulture);
            }
        }
        
        internal static string ExportFiles {
            get {
                return ResourceManager.GetString("ExportFiles", resourceCulture);
            }
        }
        
        internal static string ExportFormatPageSubtitle {
            get {
                return ResourceManager.GetString("ExportFormatPageSubtitle", resourceCulture);
            }
        }
        
        internal static string ExportFormatPageTitle {
            get {
                return ResourceManager.GetString("ExportFormatPageTitle", resourceCulture);
            }
        }
        
        internal static string ExportInformation {
            get {
                return ResourceManager.GetString("ExportInformation", resourceCulture);
            }
        }
        
        internal static string ExportInformationFileNameHeader {
            get {
                return ResourceManager.GetString("ExportInformationFileNameHeader", resourceCulture);
            }
        }
        
        internal static string ExportInformationPageSubtitle {
            get {
                return ResourceManager.GetString("ExportInformationPageSubtitle", resourceCulture);
            }
        }
        
        internal static string Exporting {
            get {
                return ResourceManager.GetString("Exporting", resourceCulture);
            }
        }
        
        internal static string ExportingChart {
            get {
                return ResourceManager.GetString("ExportingChart", resourceCulture);
            }
        }
        
        internal static string ExportingDncGdb {
            get {
                return ResourceManager.GetString("ExportingDncGdb", resourceCulture);
            }
        }
        
        internal static string ExportingENC {
            get {
                return ResourceManager.GetString("ExportingENC", resourceCulture);
            }
        }
        
        internal static string ExportLogFileLocation {
            get {
                return ResourceManager.GetString("ExportLogFileLocation", resourceCulture);
            }
        }
        
        internal static string ExportLogFileSaved {
            get {
                return ResourceManager.GetString("ExportLogFileSaved", resourceCulture);
            }
        }
        
        internal static string ExportMetadataPageSubtitle {
            get {
                return ResourceManager.GetString("ExportMetadataPageSubtitle", resourceCulture);
            }
        }
        
        internal static string ExportMetadataPageTitle {
            get {
                return ResourceManager.GetString("ExportMetadataPageTitle", resourceCulture);
            }
        }
        
        internal static string ExportSummaryPageSubtitle {
            get {
                return ResourceManager.GetString("ExportSummaryPageSubtitle", resourceCulture);
            }
        }
        
        internal static string ExportSummaryPageTitle {
            get {
                return ResourceManager.GetString("ExportSummaryPageTitle", resourceCulture);
            }
        }
        
        internal static string ExportType {
            get {
                return ResourceManager.GetString("ExportType", resourceCulture);
            }
        }
        
        internal static string ExportTypeCancel {
            get {
                return ResourceManager.GetString("ExportTypeCancel", resourceCulture);
            }
        }
        
        internal static string ExportTypeNewDataset {
            get {
                return ResourceManager.GetString("ExportTypeNewDataset", resourceCulture);
            }
        }
        
        internal static string ExportTypeNewEdition {
            get {
                return ResourceManager.GetString("ExportTypeNewEdition", resourceCulture);
            }
        }
        
        internal static string ExportTypeReissue {
            get {
                return ResourceManager.GetString("ExportTypeReissue", resourceCulture);
            }
        }
        
        internal static string ExportTypeUpdate {
            get {
                return ResourceManager.GetString("ExportTypeUpdate", resourceCulture);
            }
        }
        
        internal static string ExportVersion {
            get {
                return ResourceManager.GetString("ExportVersion", resourceCulture);
            }
        }
        
        internal static string ExportWizard {
            get {
                return ResourceManager.GetString("ExportWizard", resourceCulture);
            }
        }
        
        internal static string ExportWizard_EditSessionInProgress {
            get {
                return ResourceManager.GetString("ExportWizard_EditSessionInProgress", resourceCulture);
            }
        }
        
        internal static string ExportWizard_ErrorNoFCOrTableFound {
            get {
                return ResourceManager.GetString("ExportWizard_ErrorNoFCOrTableFound", resourceCulture);
            }
        }
        
        internal static string ExportWizard_ExportingFrom {
            get {
                return ResourceManager.GetString("ExportWizard_ExportingFrom", resourceCulture);
            }
        }
        
        internal static string ExportWizard_NewEditionError {
            get {
                return ResourceManager.GetString("ExportWizard_NewEditionError", resourceCulture);
            }
        }
        
        internal static string ExportWizard_SampleExportDisabled {
            get {
                return ResourceManager.GetString("ExportWizard_SampleExportDisabled", resourceCulture);
            }
        }
        
        internal static string ExtensionName {
            get {
                return ResourceManager.GetString("ExtensionName", resourceCulture);
            }
        }
        
        internal static string ExternalFiles {
            get {
                return ResourceManager.GetString("ExternalFiles", resourceCulture);
            }
        }
        
        internal static string ExtractActionField {
            get {
                return ResourceManager.GetString("ExtractActionField", resourceCulture);
            }
        }
        
        internal static string ExtractingData {
            get {
                return ResourceManager.GetString("ExtractingData", resourceCulture);
            }
        }
        
        internal static string FailedRetrieveMetadata {
            get {
                return ResourceManager.GetString("FailedRetrieveMetadata", resourceCulture);
            }
        }
        
        internal static string FailedToConnectToWorkspace {
            get {
                return ResourceManager.GetString("FailedToConnectToWorkspace", resourceCulture);
            }
        }
        
        internal static string FailedToDeleteFile {
            get {
                return ResourceManager.GetString("FailedToDeleteFile", resourceCulture);
            }
        }
        
        internal static string FailedToFindCollectionTable {
            get {
                return ResourceManager.GetString("FailedToFindCollectionTable", resourceCulture);
            }
        }
        
        internal static string FailedToFindFRELTable {
            get {
                return ResourceManager.GetString("FailedToFindFRELTable", resourceCulture);
            }
        }
        
        internal static string FailedToSaveNISWorkspace {
            get {
                return ResourceManager.GetString("FailedToSaveNISWorkspace", resourceCulture);
            }
        }
        
        internal static string FailedWriteExportFileCaption {
            get {
                return ResourceManager.GetString("FailedWriteExportFileCaption", resourceCulture);
            }
        }
        
        internal static string FailExportTableUpdate {
            get {
                return ResourceManager.GetString("FailExportTableUpdate", resourceCulture);
            }
        }
        
        internal static string FailPost {
            get {
                return ResourceManager.GetString("FailPost", resourceCulture);
            }
        }
        
        internal static string False {
            get {
                return ResourceManager.GetString("False", resourceCulture);
            }
        }
        
        internal static string FeatureClassCreating {
            get {
                return ResourceManager.GetString("FeatureClassCreating", resourceCulture);
            }
        }
        
        internal static string FeatureOutlineMasksToolName {
            get {
                return ResourceManager.GetString("FeatureOutlineMasksToolName", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap FeatureRectangularityCheck {
            get {
                object obj = ResourceManager.GetObject("FeatureRectangularityCheck", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string FeaturesDontBelong {
            get {
                return ResourceManager.GetString("FeaturesDontBelong", resourceCulture);
            }
        }
        
        internal static string FeetUnitCaption {
            get {
                return ResourceManager.GetString("FeetUnitCaption", resourceCulture);
            }
        }
        
        internal static string FIELD {
            get {
                return ResourceManager.GetString("FIELD", resourceCulture);
            }
        }
        
        internal static string FieldIsMissing {
            get {
                return ResourceManager.GetString("FieldIsMissing", resourceCulture);
            }
        }
        
        internal static string FieldNotFound {
            get {
                return ResourceManager.GetString("FieldNotFound", resourceCulture);
            }
        }
        
        internal static string FileAlreadyAttachedCaption {
            get {
                return ResourceManager.GetString("FileAlreadyAttachedCaption", resourceCulture);
            }
        }
        
        internal static string FileDoesntExists {
            get {
                return ResourceManager.GetString("FileDoesntExists", resourceCulture);
            }
        }
        
        internal static string FileExistsOverwritePrompt {
            get {
                return ResourceManager.GetString("FileExistsOverwritePrompt", resourceCulture);
            }
        }
        
        internal static string FileExistsPromptTitle {
            get {
                return ResourceManager.GetString("FileExistsPromptTitle", resourceCulture);
            }
        }
        
        internal static string FileLockedCannotOverwrite {
            get {
                return ResourceManager.GetString("FileLockedCannotOverwrite", resourceCulture);
            }
        }
        
        internal static string FillTargetLayerComboFailed {
            get {
                return ResourceManager.GetString("FillTargetLayerComboFailed", resourceCulture);
            }
        }
        
        internal static string FinishedReplicaCreation {
            get {
                return ResourceManager.GetString("FinishedReplicaCreation", resourceCulture);
            }
        }
        
        internal static string FLayerNotFound {
            get {
                return ResourceManager.GetString("FLayerNotFound", resourceCulture);
            }
        }
        
        internal static string FolderDoesntExistPrompt {
            get {
                return ResourceManager.GetString("FolderDoesntExistPrompt", resourceCulture);
            }
        }
        
        internal static string Format {
            get {
                return ResourceManager.GetString("Format", resourceCulture);
            }
        }
        
        internal static string FreeRepresentationMenuCaption {
            get {
                return ResourceManager.GetString("FreeRepresentationMenuCaption", resourceCulture);
            }
        }
        
        internal static string FreeRepresentationMenuName {
            get {
                return ResourceManager.GetString("FreeRepresentationMenuName", resourceCulture);
            }
        }
        
        internal static string GDA {
            get {
                return ResourceManager.GetString("GDA", resourceCulture);
            }
        }
        
        internal static string GDA_DryingHeight_Validation {
            get {
                return ResourceManager.GetString("GDA_DryingHeight_Validation", resourceCulture);
            }
        }
        
        internal static string GDA_Invalid_DeepestDepthBand {
            get {
                return ResourceManager.GetString("GDA_Invalid_DeepestDepthBand", resourceCulture);
            }
        }
        
        internal static string GDA_Invalid_DryingHeight {
            get {
                return ResourceManager.GetString("GDA_Invalid_DryingHeight", resourceCulture);
            }
        }
        
        internal static string GDA_Invalid_Number {
            get {
                return ResourceManager.GetString("GDA_Invalid_Number", resourceCulture);
            }
        }
        
        internal static string GENERALCATEGORY {
            get {
                return ResourceManager.GetString("GENERALCATEGORY", resourceCulture);
            }
        }
        
        internal static string GenerateQCCell {
            get {
                return ResourceManager.GetString("GenerateQCCell", resourceCulture);
            }
        }
        
        internal static string GenerateSDProgressCaption {
            get {
                return ResourceManager.GetString("GenerateSDProgressCaption", resourceCulture);
            }
        }
        
        internal static string GenerateSDProgressDescAddingMapFrame {
            get {
                return ResourceManager.GetString("GenerateSDProgressDescAddingMapFrame", resourceCulture);
            }
        }
        
        internal static string GenerateSDProgressDescCreatingFeatureClass {
            get {
                return ResourceManager.GetString("GenerateSDProgressDescCreatingFeatureClass", resourceCulture);
            }
        }
        
        internal static string GenerateSDProgressDescProcessingData {
            get {
                return ResourceManager.GetString("GenerateSDProgressDescProcessingData", resourceCulture);
            }
        }
        
        internal static string GenerateSDProgressDescStartingEditSession {
            get {
                return ResourceManager.GetString("GenerateSDProgressDescStartingEditSession", resourceCulture);
            }
        }
        
        internal static string GenerateSDProgressDescStoringData {
            get {
                return ResourceManager.GetString("GenerateSDProgressDescStoringData", resourceCulture);
            }
        }
        
        internal static string GenerateSDProgressDescSymbolizingFeatureLayer {
            get {
                return ResourceManager.GetString("GenerateSDProgressDescSymbolizingFeatureLayer", resourceCulture);
            }
        }
        
        internal static string GenericErrorMessage {
            get {
                return ResourceManager.GetString("GenericErrorMessage", resourceCulture);
            }
        }
        
        internal static string GeomDescrAnyValidGeometry {
            get {
                return ResourceManager.GetString("GeomDescrAnyValidGeometry", resourceCulture);
            }
        }
        
        internal static string GeomDescrBezierCurve {
            get {
                return ResourceManager.GetString("GeomDescrBezierCurve", resourceCulture);
            }
        }
        
        internal static string GeomDescrCircularArc {
            get {
                return ResourceManager.GetString("GeomDescrCircularArc", resourceCulture);
            }
        }
        
        internal static string GeomDescrEllipticArc {
            get {
                return ResourceManager.GetString("GeomDescrEllipticArc", resourceCulture);
            }
        }
        
        internal static string GeomDescrEnvelope {
            get {
                return ResourceManager.GetString("GeomDescrEnvelope", resourceCulture);
            }
        }
        
        internal static string GeomDescrGeometryBag {
            get {
                return ResourceManager.GetString("GeomDescrGeometryBag", resourceCulture);
            }
        }
        
        internal static string GeomDescrLine {
            get {
                return ResourceManager.GetString("GeomDescrLine", resourceCulture);
            }
        }
        
        internal static string GeomDescrMultiPatch {
            get {
                return ResourceManager.GetString("GeomDescrMultiPatch", resourceCulture);
            }
        }
        
        internal static string GeomDescrMultipoint {
            get {
                return ResourceManager.GetString("GeomDescrMultipoint", resourceCulture);
            }
        }
        
        internal static string GeomDescrNull {
            get {
                return ResourceManager.GetString("GeomDescrNull", resourceCulture);
            }
        }
        
        internal static string GeomDescrPath {
            get {
                return ResourceManager.GetString("GeomDescrPath", resourceCulture);
            }
        }
        
        internal static string GeomDescrPoint {
            get {
                return ResourceManager.GetString("GeomDescrPoint", resourceCulture);
            }
        }
        
        internal static string GeomDescrPolygon {
            get {
                return ResourceManager.GetString("GeomDescrPolygon", resourceCulture);
            }
        }
        
        internal static string GeomDescrPolyline {
            get {
                return ResourceManager.GetString("GeomDescrPolyline", resourceCulture);
            }
        }
        
        internal static string GeomDescrRay {
            get {
                return ResourceManager.GetString("GeomDescrRay", resourceCulture);
            }
        }
        
        internal static string GeomDescrRing {
            get {
                return ResourceManager.GetString("GeomDescrRing", resourceCulture);
            }
        }
        
        internal static string GeomDescrTriangleFan {
            get {
                return ResourceManager.GetString("GeomDescrTriangleFan", resourceCulture);
            }
        }
        
        internal static string GeomDescrTriangleStrip {
            get {
                return ResourceManager.GetString("GeomDescrTriangleStrip", resourceCulture);
            }
        }
        
        internal static string GeomDescrUnknown {
            get {
                return ResourceManager.GetString("GeomDescrUnknown", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap GeoprocessingToolBitmap {
            get {
                object obj = ResourceManager.GetObject("GeoprocessingToolBitmap", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string GetNotesFailed {
            get {
                return ResourceManager.GetString("GetNotesFailed", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap GetNotesImg {
            get {
                object obj = ResourceManager.GetObject("GetNotesImg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string GFIDFieldIsAbsent {
            get {
                return ResourceManager.GetString("GFIDFieldIsAbsent", resourceCulture);
            }
        }
        
        internal static string GLA_Caption {
            get {
                return ResourceManager.GetString("GLA_Caption", resourceCulture);
            }
        }
        
        internal static string GLA_CoastlinesAreMissing {
            get {
                return ResourceManager.GetString("GLA_CoastlinesAreMissing", resourceCulture);
            }
        }
        
        internal static string GLA_CompletedUnsuccessfully {
            get {
                return ResourceManager.GetString("GLA_CompletedUnsuccessfully", resourceCulture);
            }
        }
        
        internal static string GLA_DeletedFeatures {
            get {
                return ResourceManager.GetString("GLA_DeletedFeatures", resourceCulture);
            }
        }
        
        internal static string GLA_DepthContoursAreMissing {
            get {
                return ResourceManager.GetString("GLA_DepthContoursAreMissing", resourceCulture);
            }
        }
        
        internal static string GLA_DialogName {
            get {
                return ResourceManager.GetString("GLA_DialogName", resourceCulture);
            }
        }
        
        internal static string GLA_EditWorkspaceIsWrong {
            get {
                return ResourceManager.GetString("GLA_EditWorkspaceIsWrong", resourceCulture);
            }
        }
        
        internal static string GLA_Error_CannotGetProperty {
            get {
                return ResourceManager.GetString("GLA_Error_CannotGetProperty", resourceCulture);
            }
        }
        
        internal static string GLA_Error_FailedToGetConfig {
            get {
                return ResourceManager.GetString("GLA_Error_FailedToGetConfig", resourceCulture);
            }
        }
        
        internal static string GLA_Error_FailedToInitialize {
            get {
                return ResourceManager.GetString("GLA_Error_FailedToInitialize", resourceCulture);
            }
        }
        
        internal static string GLA_Error_SelectFC {
            get {
                return ResourceManager.GetString("GLA_Error_SelectFC", resourceCulture);
            }
        }
        
        internal static string GLA_ExtentIsMissing {
            get {
                return ResourceManager.GetString("GLA_ExtentIsMissing", resourceCulture);
            }
        }
        
        internal static string GLA_GLA_CompletedSuccessfully {
            get {
                return ResourceManager.GetString("GLA_GLA_CompletedSuccessfully", resourceCulture);
            }
        }
        
        internal static string GLA_IncorrectFeatures {
            get {
                return ResourceManager.GetString("GLA_IncorrectFeatures", resourceCulture);
            }
        }
        
        internal static string GLA_InsertedFeatures {
            get {
                return ResourceManager.GetString("GLA_InsertedFeatures", resourceCulture);
            }
        }
        
        internal static string GLA_InsufficientData {
            get {
                return ResourceManager.GetString("GLA_InsufficientData", resourceCulture);
            }
        }
        
        internal static string GLA_ManyGraphicElements {
            get {
                return ResourceManager.GetString("GLA_ManyGraphicElements", resourceCulture);
            }
        }
        
        internal static string GLA_ManySelectedFeatures {
            get {
                return ResourceManager.GetString("GLA_ManySelectedFeatures", resourceCulture);
            }
        }
        
        internal static string GLA_ObjectCode_Canal {
            get {
                return ResourceManager.GetString("GLA_ObjectCode_Canal", resourceCulture);
            }
        }
        
        internal static string GLA_ObjectCode_Causeway {
            get {
                return ResourceManager.GetString("GLA_ObjectCode_Causeway", resourceCulture);
            }
        }
        
        internal static string GLA_ObjectCode_Coastline {
            get {
                return ResourceManager.GetString("GLA_ObjectCode_Coastline", resourceCulture);
            }
        }
        
        internal static string GLA_ObjectCode_Dam {
            get {
                return ResourceManager.GetString("GLA_ObjectCode_Dam", resourceCulture);
            }
        }
        
        internal static string GLA_ObjectCode_DepthContour {
            get {
                return ResourceManager.GetString("GLA_ObjectCode_DepthContour", resourceCulture);
            }
        }
        
        internal static string GLA_ObjectCode_DockArea {
            get {
                return ResourceManager.GetString("GLA_ObjectCode_DockArea", resourceCulture);
            }
        }
        
        internal static string GLA_ObjectCode_DryDock {
            get {
                return ResourceManager.GetString("GLA_ObjectCode_DryDock", resourceCulture);
            }
        }
        
        internal static string GLA_ObjectCode_Gate {
            get {
                return ResourceManager.GetString("GLA_ObjectCode_Gate", resourceCulture);
            }
        }
        
        internal static string GLA_ObjectCode_Lake {
            get {
                return ResourceManager.GetString("GLA_ObjectCode_Lake", resourceCulture);
            }
        }
        
        internal static string GLA_ObjectCode_LandAreas {
            get {
                return ResourceManager.GetString("GLA_ObjectCode_LandAreas", resourceCulture);
            }
        }
        
        internal static string GLA_ObjectCode_LockBasin {
            get {
                return ResourceManager.GetString("GLA_ObjectCode_LockBasin", resourceCulture);
            }
        }
        
        internal static string GLA_ObjectCode_Metadata {
            get {
                return ResourceManager.GetString("GLA_ObjectCode_Metadata", resourceCulture);
            }
        }
        
        internal static string GLA_ObjectCode_MooringWarpingFacility {
            get {
                return ResourceManager.GetString("GLA_ObjectCode_MooringWarpingFacility", resourceCulture);
            }
        }
        
        internal static string GLA_ObjectCode_Obstruction {
            get {
                return ResourceManager.GetString("GLA_ObjectCode_Obstruction", resourceCulture);
            }
        }
        
        internal static string GLA_ObjectCode_PylonBridgeSupport {
            get {
                return ResourceManager.GetString("GLA_ObjectCode_PylonBridgeSupport", resourceCulture);
            }
        }
        
        internal static string GLA_ObjectCode_River {
            get {
                return ResourceManager.GetString("GLA_ObjectCode_River", resourceCulture);
            }
        }
        
        internal static string GLA_ObjectCode_ShorelineConstruction {
            get {
                return ResourceManager.GetString("GLA_ObjectCode_ShorelineConstruction", resourceCulture);
            }
        }
        
        internal static string GLA_ObjectCode_Tunnel {
            get {
                return ResourceManager.GetString("GLA_ObjectCode_Tunnel", resourceCulture);
            }
        }
    }
}
