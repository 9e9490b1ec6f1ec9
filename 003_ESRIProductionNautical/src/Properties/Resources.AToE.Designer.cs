namespace ESRI.Production.Nautical.Properties {
    internal partial class Resources {
        
        internal static string _NewProductDialog_NewProductName {
            get {
                return ResourceManager.GetString("_NewProductDialog_NewProductName", resourceCulture);
            }
        }
        
        internal static string _NewProductDialog_Product {
            get {
                return ResourceManager.GetString("_NewProductDialog_Product", resourceCulture);
            }
        }
        
        internal static string Action {
            get {
                return ResourceManager.GetString("Action", resourceCulture);
            }
        }
        
        internal static string ActiveMXDNotAssociatedWithProduct {
            get {
                return ResourceManager.GetString("ActiveMXDNotAssociatedWithProduct", resourceCulture);
            }
        }
        
        internal static string AddToMaster {
            get {
                return ResourceManager.GetString("AddToMaster", resourceCulture);
            }
        }
        
        internal static string AddToMasterOperation {
            get {
                return ResourceManager.GetString("AddToMasterOperation", resourceCulture);
            }
        }
        
        internal static string AddToSelected {
            get {
                return ResourceManager.GetString("AddToSelected", resourceCulture);
            }
        }
        
        internal static string AggregationDisplayName {
            get {
                return ResourceManager.GetString("AggregationDisplayName", resourceCulture);
            }
        }
        
        internal static string AggregationShortName {
            get {
                return ResourceManager.GetString("AggregationShortName", resourceCulture);
            }
        }
        
        internal static string AllScalebandsAddedAlready {
            get {
                return ResourceManager.GetString("AllScalebandsAddedAlready", resourceCulture);
            }
        }
        
        internal static string AllScalebandsAddedCaption {
            get {
                return ResourceManager.GetString("AllScalebandsAddedCaption", resourceCulture);
            }
        }
        
        internal static string Angle {
            get {
                return ResourceManager.GetString("Angle", resourceCulture);
            }
        }
        
        internal static string AnnoLayerPropsIsNULL {
            get {
                return ResourceManager.GetString("AnnoLayerPropsIsNULL", resourceCulture);
            }
        }
        
        internal static string AOIFeatureClassMissing {
            get {
                return ResourceManager.GetString("AOIFeatureClassMissing", resourceCulture);
            }
        }
        
        internal static string AOIFeatureClassMissingCaption {
            get {
                return ResourceManager.GetString("AOIFeatureClassMissingCaption", resourceCulture);
            }
        }
        
        internal static string Append {
            get {
                return ResourceManager.GetString("Append", resourceCulture);
            }
        }
        
        internal static string AppendToCollectionOperation {
            get {
                return ResourceManager.GetString("AppendToCollectionOperation", resourceCulture);
            }
        }
        
        internal static string AppendToMasterOperation {
            get {
                return ResourceManager.GetString("AppendToMasterOperation", resourceCulture);
            }
        }
        
        internal static string AppendWarningMessage {
            get {
                return ResourceManager.GetString("AppendWarningMessage", resourceCulture);
            }
        }
        
        internal static string ArgumentNullExceptionMessage {
            get {
                return ResourceManager.GetString("ArgumentNullExceptionMessage", resourceCulture);
            }
        }
        
        internal static string AssociationDisplayName {
            get {
                return ResourceManager.GetString("AssociationDisplayName", resourceCulture);
            }
        }
        
        internal static string AssociationShortName {
            get {
                return ResourceManager.GetString("AssociationShortName", resourceCulture);
            }
        }
        
        internal static string BatchCreateCurrentExtent {
            get {
                return ResourceManager.GetString("BatchCreateCurrentExtent", resourceCulture);
            }
        }
        
        internal static string BatchCreateMasterSlaveOperation {
            get {
                return ResourceManager.GetString("BatchCreateMasterSlaveOperation", resourceCulture);
            }
        }
        
        internal static string BatchCreateSelectedFeatures {
            get {
                return ResourceManager.GetString("BatchCreateSelectedFeatures", resourceCulture);
            }
        }
        
        internal static string BatchMasterSlaveMessage {
            get {
                return ResourceManager.GetString("BatchMasterSlaveMessage", resourceCulture);
            }
        }
        
        internal static string Bearing {
            get {
                return ResourceManager.GetString("Bearing", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap BotcharP2 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BotcharP2", resourceCulture)));
            }
        }
        
        internal static string BotcharPCaption {
            get {
                return ResourceManager.GetString("BotcharPCaption", resourceCulture);
            }
        }
        
        internal static string BotcharPMsg {
            get {
                return ResourceManager.GetString("BotcharPMsg", resourceCulture);
            }
        }
        
        internal static string BotcharPTooltip {
            get {
                return ResourceManager.GetString("BotcharPTooltip", resourceCulture);
            }
        }
        
        internal static string BrowseDestinationFGDB {
            get {
                return ResourceManager.GetString("BrowseDestinationFGDB", resourceCulture);
            }
        }
        
        internal static string BrowseNTMTxtFile {
            get {
                return ResourceManager.GetString("BrowseNTMTxtFile", resourceCulture);
            }
        }
        
        internal static string BrowseSDEConnection {
            get {
                return ResourceManager.GetString("BrowseSDEConnection", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap BSBToggleLinksVisibilityBitmap {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BSBToggleLinksVisibilityBitmap", resourceCulture)));
            }
        }
        
        internal static string BSBToggleLinksVisibilityCommandCaption {
            get {
                return ResourceManager.GetString("BSBToggleLinksVisibilityCommandCaption", resourceCulture);
            }
        }
        
        internal static string BSBToggleLinksVisibilityCommandMessage {
            get {
                return ResourceManager.GetString("BSBToggleLinksVisibilityCommandMessage", resourceCulture);
            }
        }
        
        internal static string BSBToggleLinksVisibilityCommandToolTip {
            get {
                return ResourceManager.GetString("BSBToggleLinksVisibilityCommandToolTip", resourceCulture);
            }
        }
        
        internal static string CancelledProductNameAppend {
            get {
                return ResourceManager.GetString("CancelledProductNameAppend", resourceCulture);
            }
        }
        
        internal static string CannotConnectInstanceDatabase {
            get {
                return ResourceManager.GetString("CannotConnectInstanceDatabase", resourceCulture);
            }
        }
        
        internal static string CDROwner_CommandMessage {
            get {
                return ResourceManager.GetString("CDROwner_CommandMessage", resourceCulture);
            }
        }
        
        internal static string CDROwner_CommandName {
            get {
                return ResourceManager.GetString("CDROwner_CommandName", resourceCulture);
            }
        }
        
        internal static string CDRUpgradeDatabaseCaption {
            get {
                return ResourceManager.GetString("CDRUpgradeDatabaseCaption", resourceCulture);
            }
        }
        
        internal static string CDRUpgradeDatabaseConfirmation {
            get {
                return ResourceManager.GetString("CDRUpgradeDatabaseConfirmation", resourceCulture);
            }
        }
        
        internal static string CDRWorkspaceUpgrade {
            get {
                return ResourceManager.GetString("CDRWorkspaceUpgrade", resourceCulture);
            }
        }
        
        internal static string CDRWorkspaceUpgradeCaption {
            get {
                return ResourceManager.GetString("CDRWorkspaceUpgradeCaption", resourceCulture);
            }
        }
        
        internal static string CDRWorkspaceUpgradeFinish {
            get {
                return ResourceManager.GetString("CDRWorkspaceUpgradeFinish", resourceCulture);
            }
        }
        
        internal static string CDRWorkspaceVersionNotSupported {
            get {
                return ResourceManager.GetString("CDRWorkspaceVersionNotSupported", resourceCulture);
            }
        }
        
        internal static string CDRWorkspaceVersionNotSupportedCaption {
            get {
                return ResourceManager.GetString("CDRWorkspaceVersionNotSupportedCaption", resourceCulture);
            }
        }
        
        internal static string CentimetersUnitCaption {
            get {
                return ResourceManager.GetString("CentimetersUnitCaption", resourceCulture);
            }
        }
        
        internal static string Chart {
            get {
                return ResourceManager.GetString("Chart", resourceCulture);
            }
        }
        
        internal static string ChartFieldName {
            get {
                return ResourceManager.GetString("ChartFieldName", resourceCulture);
            }
        }
        
        internal static string CheckBoxTreeMenuClearAll {
            get {
                return ResourceManager.GetString("CheckBoxTreeMenuClearAll", resourceCulture);
            }
        }
        
        internal static string CheckBoxTreeMenuCollapseAll {
            get {
                return ResourceManager.GetString("CheckBoxTreeMenuCollapseAll", resourceCulture);
            }
        }
        
        internal static string CheckBoxTreeMenuExpandAll {
            get {
                return ResourceManager.GetString("CheckBoxTreeMenuExpandAll", resourceCulture);
            }
        }
        
        internal static string CheckBoxTreeMenuSelectAll {
            get {
                return ResourceManager.GetString("CheckBoxTreeMenuSelectAll", resourceCulture);
            }
        }
        
        internal static string CheckoutProductToExport {
            get {
                return ResourceManager.GetString("CheckoutProductToExport", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap CheckoutReplica {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("CheckoutReplica", resourceCulture)));
            }
        }
        
        internal static string CheckoutReplicaCaption {
            get {
                return ResourceManager.GetString("CheckoutReplicaCaption", resourceCulture);
            }
        }
        
        internal static string CheckoutReplicaMessage {
            get {
                return ResourceManager.GetString("CheckoutReplicaMessage", resourceCulture);
            }
        }
        
        internal static string CheckoutZIPExportFile {
            get {
                return ResourceManager.GetString("CheckoutZIPExportFile", resourceCulture);
            }
        }
        
        internal static string CLB {
            get {
                return ResourceManager.GetString("CLB", resourceCulture);
            }
        }
        
        internal static string CollectionsLabel {
            get {
                return ResourceManager.GetString("CollectionsLabel", resourceCulture);
            }
        }
        
        internal static string ColorItemNameInStyleGallery {
            get {
                return ResourceManager.GetString("ColorItemNameInStyleGallery", resourceCulture);
            }
        }
        
        internal static string ColumnHeader1 {
            get {
                return ResourceManager.GetString("ColumnHeader1", resourceCulture);
            }
        }
        
        internal static string ColumnHeader2 {
            get {
                return ResourceManager.GetString("ColumnHeader2", resourceCulture);
            }
        }
        
        internal static string COMExceptionMessage {
            get {
                return ResourceManager.GetString("COMExceptionMessage", resourceCulture);
            }
        }
        
        internal static string Comment {
            get {
                return ResourceManager.GetString("Comment", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap CompilationScaleBMP {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("CompilationScaleBMP", resourceCulture)));
            }
        }
        
        internal static string CompilationScaleNotSet {
            get {
                return ResourceManager.GetString("CompilationScaleNotSet", resourceCulture);
            }
        }
        
        internal static string CompletedFlag {
            get {
                return ResourceManager.GetString("CompletedFlag", resourceCulture);
            }
        }
        
        internal static string ConfiguringReplica {
            get {
                return ResourceManager.GetString("ConfiguringReplica", resourceCulture);
            }
        }
        
        internal static string ConflateSelectedFeatures {
            get {
                return ResourceManager.GetString("ConflateSelectedFeatures", resourceCulture);
            }
        }
        
        internal static string ConflateSelectedFeaturesCommandCaption {
            get {
                return ResourceManager.GetString("ConflateSelectedFeaturesCommandCaption", resourceCulture);
            }
        }
        
        internal static string ConflateSelectedFeaturesCommandMessage {
            get {
                return ResourceManager.GetString("ConflateSelectedFeaturesCommandMessage", resourceCulture);
            }
        }
        
        internal static string ConflateSelectedFeaturesCommandTooltip {
            get {
                return ResourceManager.GetString("ConflateSelectedFeaturesCommandTooltip", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap ConflateSelectedFeaturesIcon {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ConflateSelectedFeaturesIcon", resourceCulture)));
            }
        }
        
        internal static string ConflateSelectedFeaturesProgressMessage {
            get {
                return ResourceManager.GetString("ConflateSelectedFeaturesProgressMessage", resourceCulture);
            }
        }
        
        internal static string ConflictingBuoyMessage {
            get {
                return ResourceManager.GetString("ConflictingBuoyMessage", resourceCulture);
            }
        }
        
        internal static string CoordinatesNotCorrect {
            get {
                return ResourceManager.GetString("CoordinatesNotCorrect", resourceCulture);
            }
        }
        
        internal static string CoordsIsNotCorrect {
            get {
                return ResourceManager.GetString("CoordsIsNotCorrect", resourceCulture);
            }
        }
        
        internal static string Copy {
            get {
                return ResourceManager.GetString("Copy", resourceCulture);
            }
        }
        
        internal static string CouldNotGetLayer {
            get {
                return ResourceManager.GetString("CouldNotGetLayer", resourceCulture);
            }
        }
        
        internal static string Create {
            get {
                return ResourceManager.GetString("Create", resourceCulture);
            }
        }
        
        internal static string CreateCollectionOperation {
            get {
                return ResourceManager.GetString("CreateCollectionOperation", resourceCulture);
            }
        }
        
        internal static string CreateDQYCmdMessage {
            get {
                return ResourceManager.GetString("CreateDQYCmdMessage", resourceCulture);
            }
        }
        
        internal static string CreateDQYCmdName {
            get {
                return ResourceManager.GetString("CreateDQYCmdName", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap CreateDQYImage2 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("CreateDQYImage2", resourceCulture)));
            }
        }
        
        internal static string CreateMasterSlaveOperation {
            get {
                return ResourceManager.GetString("CreateMasterSlaveOperation", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap CreateSourceDiagramBitmap {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("CreateSourceDiagramBitmap", resourceCulture)));
            }
        }
        
        internal static string CreatingCheckoutReplica {
            get {
                return ResourceManager.GetString("CreatingCheckoutReplica", resourceCulture);
            }
        }
        
        internal static string CreatingInitialZIPExportFile {
            get {
                return ResourceManager.GetString("CreatingInitialZIPExportFile", resourceCulture);
            }
        }
        
        internal static string DataSetRecordType {
            get {
                return ResourceManager.GetString("DataSetRecordType", resourceCulture);
            }
        }
        
        internal static string DBS_FCisMissing {
            get {
                return ResourceManager.GetString("DBS_FCisMissing", resourceCulture);
            }
        }
        
        internal static string DbsTableNotFound {
            get {
                return ResourceManager.GetString("DbsTableNotFound", resourceCulture);
            }
        }
        
        internal static string DefaultRtbDataText {
            get {
                return ResourceManager.GetString("DefaultRtbDataText", resourceCulture);
            }
        }
        
        internal static string DegreesFailed {
            get {
                return ResourceManager.GetString("DegreesFailed", resourceCulture);
            }
        }
        
        internal static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        internal static string DeleteCaption {
            get {
                return ResourceManager.GetString("DeleteCaption", resourceCulture);
            }
        }
        
        internal static string DeleteCollectionOperation {
            get {
                return ResourceManager.GetString("DeleteCollectionOperation", resourceCulture);
            }
        }
        
        internal static string DeleteCollectionWarning {
            get {
                return ResourceManager.GetString("DeleteCollectionWarning", resourceCulture);
            }
        }
        
        internal static string DeleteExportPrompt {
            get {
                return ResourceManager.GetString("DeleteExportPrompt", resourceCulture);
            }
        }
        
        internal static string DeleteMasterOperation {
            get {
                return ResourceManager.GetString("DeleteMasterOperation", resourceCulture);
            }
        }
        
        internal static string DeleteMasterWarning {
            get {
                return ResourceManager.GetString("DeleteMasterWarning", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap DeleteNTMGraphicImg {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("DeleteNTMGraphicImg", resourceCulture)));
            }
        }
        
        internal static string DeleteRelationship {
            get {
                return ResourceManager.GetString("DeleteRelationship", resourceCulture);
            }
        }
        
        internal static string DepthBand {
            get {
                return ResourceManager.GetString("DepthBand", resourceCulture);
            }
        }
        
        internal static string DepthZ {
            get {
                return ResourceManager.GetString("DepthZ", resourceCulture);
            }
        }
        
        internal static string DiagramParamName {
            get {
                return ResourceManager.GetString("DiagramParamName", resourceCulture);
            }
        }
        
        internal static string DirectoryDoesntExist {
            get {
                return ResourceManager.GetString("DirectoryDoesntExist", resourceCulture);
            }
        }
        
        internal static string Distance {
            get {
                return ResourceManager.GetString("Distance", resourceCulture);
            }
        }
        
        internal static string DistanceMM {
            get {
                return ResourceManager.GetString("DistanceMM", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap DivideChannelTool {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("DivideChannelTool", resourceCulture)));
            }
        }
        
        internal static string DivideChannelToolCaption {
            get {
                return ResourceManager.GetString("DivideChannelToolCaption", resourceCulture);
            }
        }
        
        internal static string DivideChannelToolERROR_AlreadySelected4Corners {
            get {
                return ResourceManager.GetString("DivideChannelToolERROR_AlreadySelected4Corners", resourceCulture);
            }
        }
        
        internal static string DivideChannelToolERROR_ChannelMustHaveOneRing {
            get {
                return ResourceManager.GetString("DivideChannelToolERROR_ChannelMustHaveOneRing", resourceCulture);
            }
        }
        
        internal static string DivideChannelToolERROR_ChannelSplitLinesCross {
            get {
                return ResourceManager.GetString("DivideChannelToolERROR_ChannelSplitLinesCross", resourceCulture);
            }
        }
        
        internal static string DivideChannelToolERROR_ChannelSplitLinesCrossChannelSides {
            get {
                return ResourceManager.GetString("DivideChannelToolERROR_ChannelSplitLinesCrossChannelSides", resourceCulture);
            }
        }
        
        internal static string DivideChannelToolERROR_ChannelSplitLinesOverlap {
            get {
                return ResourceManager.GetString("DivideChannelToolERROR_ChannelSplitLinesOverlap", resourceCulture);
            }
        }
        
        internal static string DivideChannelToolERROR_ChannelSplitLinesOverlapChannelSides {
            get {
                return ResourceManager.GetString("DivideChannelToolERROR_ChannelSplitLinesOverlapChannelSides", resourceCulture);
            }
        }
        
        internal static string DivideChannelToolERROR_ChannelSplitLinesTouch {
            get {
                return ResourceManager.GetString("DivideChannelToolERROR_ChannelSplitLinesTouch", resourceCulture);
            }
        }
        
        internal static string DivideChannelToolERROR_ChannelSplitLinesTouchChannelSides {
            get {
                return ResourceManager.GetString("DivideChannelToolERROR_ChannelSplitLinesTouchChannelSides", resourceCulture);
            }
        }
        
        internal static string DivideChannelToolERROR_ExceptionCreatingChannelFeature {
            get {
                return ResourceManager.GetString("DivideChannelToolERROR_ExceptionCreatingChannelFeature", resourceCulture);
            }
        }
        
        internal static string DivideChannelToolERROR_ExceptionExecutingDivideChannel {
            get {
                return ResourceManager.GetString("DivideChannelToolERROR_ExceptionExecutingDivideChannel", resourceCulture);
            }
        }
        
        internal static string DivideChannelToolERROR_FailedToSplitChannel {
            get {
                return ResourceManager.GetString("DivideChannelToolERROR_FailedToSplitChannel", resourceCulture);
            }
        }
        
        internal static string DivideChannelToolERROR_MustSelect4Corners {
            get {
                return ResourceManager.GetString("DivideChannelToolERROR_MustSelect4Corners", resourceCulture);
            }
        }
        
        internal static string DivideChannelToolERROR_MustSelectSinglePolygon {
            get {
                return ResourceManager.GetString("DivideChannelToolERROR_MustSelectSinglePolygon", resourceCulture);
            }
        }
        
        internal static string DivideChannelToolERROR_ReplaceFeatureFailed {
            get {
                return ResourceManager.GetString("DivideChannelToolERROR_ReplaceFeatureFailed", resourceCulture);
            }
        }
        
        internal static string DivideChannelToolERROR_ResolutionIsTooLow {
            get {
                return ResourceManager.GetString("DivideChannelToolERROR_ResolutionIsTooLow", resourceCulture);
            }
        }
        
        internal static string DivideChannelToolERROR_UnableToCreateChannel {
            get {
                return ResourceManager.GetString("DivideChannelToolERROR_UnableToCreateChannel", resourceCulture);
            }
        }
        
        internal static string DivideChannelToolMessage {
            get {
                return ResourceManager.GetString("DivideChannelToolMessage", resourceCulture);
            }
        }
        
        internal static string DivideChannelToolName {
            get {
                return ResourceManager.GetString("DivideChannelToolName", resourceCulture);
            }
        }
        
        internal static string DivideChannelToolNameFieldName {
            get {
                return ResourceManager.GetString("DivideChannelToolNameFieldName", resourceCulture);
            }
        }
        
        internal static string DivideChannelToolNauticalOIDFieldName {
            get {
                return ResourceManager.GetString("DivideChannelToolNauticalOIDFieldName", resourceCulture);
            }
        }
        
        internal static string DivideChannelToolStr {
            get {
                return ResourceManager.GetString("DivideChannelToolStr", resourceCulture);
            }
        }
        
        internal static string DivideChannelToolToolTip {
            get {
                return ResourceManager.GetString("DivideChannelToolToolTip", resourceCulture);
            }
        }
        
        internal static string DivideChanneToolLongNameFieldName {
            get {
                return ResourceManager.GetString("DivideChanneToolLongNameFieldName", resourceCulture);
            }
        }
        
        internal static string DNCToolbarName {
            get {
                return ResourceManager.GetString("DNCToolbarName", resourceCulture);
            }
        }
        
        internal static string DQYElementCreate {
            get {
                return ResourceManager.GetString("DQYElementCreate", resourceCulture);
            }
        }
        
        internal static string DQYElementCutout {
            get {
                return ResourceManager.GetString("DQYElementCutout", resourceCulture);
            }
        }
        
        internal static string DQYMsgCaption {
            get {
                return ResourceManager.GetString("DQYMsgCaption", resourceCulture);
            }
        }
        
        internal static string DQYStopOperMenuText {
            get {
                return ResourceManager.GetString("DQYStopOperMenuText", resourceCulture);
            }
        }
        
        internal static string DuplicatedNotesCmdMessage {
            get {
                return ResourceManager.GetString("DuplicatedNotesCmdMessage", resourceCulture);
            }
        }
        
        internal static string DuplicatedNotesCmdName {
            get {
                return ResourceManager.GetString("DuplicatedNotesCmdName", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap DuplicatedNotesImg2 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("DuplicatedNotesImg2", resourceCulture)));
            }
        }
        
        internal static string DuplicateOutputFile {
            get {
                return ResourceManager.GetString("DuplicateOutputFile", resourceCulture);
            }
        }
        
        internal static string EastLatIsNotValid {
            get {
                return ResourceManager.GetString("EastLatIsNotValid", resourceCulture);
            }
        }
        
        internal static string EditDate {
            get {
                return ResourceManager.GetString("EditDate", resourceCulture);
            }
        }
        
        internal static string Editing {
            get {
                return ResourceManager.GetString("Editing", resourceCulture);
            }
        }
        
        internal static string Edition {
            get {
                return ResourceManager.GetString("Edition", resourceCulture);
            }
        }
        
        internal static string EditOperMsg {
            get {
                return ResourceManager.GetString("EditOperMsg", resourceCulture);
            }
        }
        
        internal static string EditorName {
            get {
                return ResourceManager.GetString("EditorName", resourceCulture);
            }
        }
        
        internal static string EditorVerifierSame {
            get {
                return ResourceManager.GetString("EditorVerifierSame", resourceCulture);
            }
        }
        
        internal static string EditSessionNeeded {
            get {
                return ResourceManager.GetString("EditSessionNeeded", resourceCulture);
            }
        }
        
        internal static string EditTaskName {
            get {
                return ResourceManager.GetString("EditTaskName", resourceCulture);
            }
        }
        
        internal static string ELT_AidsToNavigationIsMissing {
            get {
                return ResourceManager.GetString("ELT_AidsToNavigationIsMissing", resourceCulture);
            }
        }
        
        internal static string ELT_Caption {
            get {
                return ResourceManager.GetString("ELT_Caption", resourceCulture);
            }
        }
        
        internal static string ELT_ToolCaption {
            get {
                return ResourceManager.GetString("ELT_ToolCaption", resourceCulture);
            }
        }
        
        internal static string ELT_ToolMessage {
            get {
                return ResourceManager.GetString("ELT_ToolMessage", resourceCulture);
            }
        }
        
        internal static string ELT_Tooltip {
            get {
                return ResourceManager.GetString("ELT_Tooltip", resourceCulture);
            }
        }
        
        internal static string EmptySDEConnection {
            get {
                return ResourceManager.GetString("EmptySDEConnection", resourceCulture);
            }
        }
        
        internal static string ENC {
            get {
                return ResourceManager.GetString("ENC", resourceCulture);
            }
        }
        
        internal static string EnterpriseProductEnvironmentPageTitle {
            get {
                return ResourceManager.GetString("EnterpriseProductEnvironmentPageTitle", resourceCulture);
            }
        }
        
        internal static string ErrMsgReplicaExists {
            get {
                return ResourceManager.GetString("ErrMsgReplicaExists", resourceCulture);
            }
        }
        
        internal static string ErrOpenSDEConnection {
            get {
                return ResourceManager.GetString("ErrOpenSDEConnection", resourceCulture);
            }
        }
        
        internal static string ErrOpenTargetWorkspace {
            get {
                return ResourceManager.GetString("ErrOpenTargetWorkspace", resourceCulture);
            }
        }
        
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        internal static string ErrorCannotOpenInputOutputFC {
            get {
                return ResourceManager.GetString("ErrorCannotOpenInputOutputFC", resourceCulture);
            }
        }
        
        internal static string ErrorCantExportCancelledProduct {
            get {
                return ResourceManager.GetString("ErrorCantExportCancelledProduct", resourceCulture);
            }
        }
        
        internal static string ErrorCantOpenCDRWorkspace {
            get {
                return ResourceManager.GetString("ErrorCantOpenCDRWorkspace", resourceCulture);
            }
        }
        
        internal static string ErrorCouldntGetProductsConfigFileName {
            get {
                return ResourceManager.GetString("ErrorCouldntGetProductsConfigFileName", resourceCulture);
            }
        }
        
        internal static string ErrorCouldntOpenInputDataset {
            get {
                return ResourceManager.GetString("ErrorCouldntOpenInputDataset", resourceCulture);
            }
        }
        
        internal static string ErrorCouldntOpenOutputDataset {
            get {
                return ResourceManager.GetString("ErrorCouldntOpenOutputDataset", resourceCulture);
            }
        }
        
        internal static string ErrorDuplicatePanelTitle {
            get {
                return ResourceManager.GetString("ErrorDuplicatePanelTitle", resourceCulture);
            }
        }
        
        internal static string ErrorDuplicatePanelTitleCaption {
            get {
                return ResourceManager.GetString("ErrorDuplicatePanelTitleCaption", resourceCulture);
            }
        }
        
        internal static string ErrorExpectedChartProduct {
            get {
                return ResourceManager.GetString("ErrorExpectedChartProduct", resourceCulture);
            }
        }
        
        internal static string ErrorExporting2File {
            get {
                return ResourceManager.GetString("ErrorExporting2File", resourceCulture);
            }
        }
        
        internal static string ErrorFileAlreadyAttached {
            get {
                return ResourceManager.GetString("ErrorFileAlreadyAttached", resourceCulture);
            }
        }
        
        internal static string ErrorInvalidArg {
            get {
                return ResourceManager.GetString("ErrorInvalidArg", resourceCulture);
            }
        }
        
        internal static string ErrorInvalidMCSCLValue {
            get {
                return ResourceManager.GetString("ErrorInvalidMCSCLValue", resourceCulture);
            }
        }
        
        internal static string ErrorJTXCustomPostFailed {
            get {
                return ResourceManager.GetString("ErrorJTXCustomPostFailed", resourceCulture);
            }
        }
        
        internal static string ErrorLargestMinZOutOfRange {
            get {
                return ResourceManager.GetString("ErrorLargestMinZOutOfRange", resourceCulture);
            }
        }
        
        internal static string ErrorMapScaleIsNotSetCaption {
            get {
                return ResourceManager.GetString("ErrorMapScaleIsNotSetCaption", resourceCulture);
            }
        }
    }
}
