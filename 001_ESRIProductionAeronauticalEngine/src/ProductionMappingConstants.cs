/*
 * Exposes a fixed set of names as static string properties, each forwarding to the property of the
 * same name on one IProductionConstants object. The static constructor creates that object once,
 * before the first property is read, and every getter afterwards shares it. Nothing is cached
 * here, so each read is a new call on that object. The class declares only static members, though
 * instances can still be created.
 */
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Constants Class
    /// </summary>    
    public class ProductionMappingConstants
    {
        #region Private Members...
        /// <summary>
        /// The single shared instance behind every property; it stays null if creation in the
        /// static constructor fails.
        /// </summary>
        private static IProductionConstants m_ipProductionConstants;
        #endregion

        #region Constructor
        // Static Constructor to intialize member variables
        static ProductionMappingConstants()
        {
            // If construction throws, the exception goes to ExceptionHandler instead of surfacing
            // as a TypeInitializationException. Every later property read then throws
            // NullReferenceException, because the field was never set.
            try
            {
                m_ipProductionConstants = new ProductionConstantsClass();
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(typeof(ProductionMappingConstants).Namespace, ex);
            }
        }
        #endregion

        #region Propertie

        /// <summary>
        /// The PCat, PL, PD and PN environment names come straight from the shared object; the
        /// Aeronautical PL and PD names further down are separate properties on it.
        /// </summary>
        public static string PCatEnvironmentName
        {
            get { return m_ipProductionConstants.PCatEnvironmentName; }
        }

        public static string PLEnvironmentName
        {
            get { return m_ipProductionConstants.PLEnvironmentName; }
        }

        public static string PDEnvironmentName
        {
            get { return m_ipProductionConstants.PDEnvironmentName; }
        }

        public static string PNEnvironmentName
        {
            get { return m_ipProductionConstants.PNEnvironmentName; }
        }

        /// <summary>
        /// CDR group: two names, read from the same-named properties of the shared object.
        /// </summary>
        public static string CDRInstanceManagerName
        {
            get { return m_ipProductionConstants.CDRInstanceManagerName; }
        }

        public static string CDRModelVersionManagerName
        {
            get { return m_ipProductionConstants.CDRModelVersionManagerName; }
        }

        /// <summary>
        /// CKB group: nine manager names, from CKBDatabaseManagerName through CKBUserManagerName,
        /// each a direct pass-through with no fallback if the shared object returns null.
        /// </summary>
        public static string CKBDatabaseManagerName
        {
            get { return m_ipProductionConstants.CKBDatabaseManagerName; }
        }

        public static string CKBDatasetManagerName
        {
            get { return m_ipProductionConstants.CKBDatasetManagerName; }
        }

        public static string CKBFileDataManagerName
        {
            get { return m_ipProductionConstants.CKBFileDataManagerName; }
        }

        public static string CKBFileManagerName
        {
            get { return m_ipProductionConstants.CKBFileManagerName; }
        }

        public static string CKBFileVersionManagerName
        {
            get { return m_ipProductionConstants.CKBFileVersionManagerName; }
        }

        public static string CKBModelManagerName
        {
            get { return m_ipProductionConstants.CKBModelManagerName; }
        }

        public static string CKBModelVersionManagerName
        {
            get { return m_ipProductionConstants.CKBModelVersionManagerName; }
        }

        public static string CKBSpatialRefManagerName
        {
            get { return m_ipProductionConstants.CKBSpatialRefManagerName; }
        }

        public static string CKBUserManagerName
        {
            get { return m_ipProductionConstants.CKBUserManagerName; }
        }

        /// <summary>
        /// PCat group: six manager names that mirror IProductionConstants one to one, so a name
        /// added there needs a matching getter here to be reachable through this class.
        /// </summary>
        public static string PCatClassVersionDatasetRelationshipManagerName
        {
            get { return m_ipProductionConstants.PCatClassVersionDatasetRelationshipManagerName; }
        }

        public static string PCatClassVersionManagerName
        {
            get { return m_ipProductionConstants.PCatClassVersionManagerName; }
        }

        public static string PCatEntryFileRelationshipManagerName
        {
            get { return m_ipProductionConstants.PCatEntryFileRelationshipManagerName; }
        }

        public static string PCatEntryTypeManagerName
        {
            get { return m_ipProductionConstants.PCatEntryTypeManagerName; }
        }

        public static string PCatPermissionManagerName
        {
            get { return m_ipProductionConstants.PCatPermissionManagerName; }
        }

        public static string PCatRelationshipManagerName
        {
            get { return m_ipProductionConstants.PCatRelationshipManagerName; }
        }

        /// <summary>
        /// PN group: five manager names, forwarded like the rest.
        /// </summary>
        public static string PNClassVersionQueryManagerName
        {
            get { return m_ipProductionConstants.PNClassVersionQueryManagerName; }
        }

        public static string PNCustomObjectManagerName
        {
            get { return m_ipProductionConstants.PNCustomObjectManagerName; }
        }

        public static string PNExtractionExclusionManagerName
        {
            get { return m_ipProductionConstants.PNExtractionExclusionManagerName; }
        }

        public static string PNExtractionQueryManagerName
        {
            get { return m_ipProductionConstants.PNExtractionQueryManagerName; }
        }

        public static string PNReplicationHistoryManagerName
        {
            get { return m_ipProductionConstants.PNReplicationHistoryManagerName; }
        }

        /// <summary>
        /// CDB, ML and MT names. Each getter is a single expression, so any exception from the COM
        /// call reaches the caller unhandled, unlike in the static constructor.
        /// </summary>
        public static string CDBToolVersionManagerName
        {
            get { return m_ipProductionConstants.CDBToolVersionManagerName; }
        }

        public static string MLEntryManagerName
        {
            get { return m_ipProductionConstants.MLEntryManagerName; }
        }

        public static string MLRelationshipManagerName
        {
            get { return m_ipProductionConstants.MLRelationshipManagerName; }
        }

        public static string MTMaskingRuleManagerName
        {
            get { return m_ipProductionConstants.MTMaskingRuleManagerName; }
        }

        /// <summary>
        /// Two AIS upgrader names; callers receive whatever value the shared object returns at the
        /// moment of the read.
        /// </summary>
        public static string AISDatabaseUpgraderName
        {
            get { return m_ipProductionConstants.AISDatabaseUpgraderName; }
        }

        public static string AISChartingDatabaseUpgraderName
        {
            get { return m_ipProductionConstants.AISChartingDatabaseUpgraderName; }
        }

        /// <summary>
        /// Three further manager names, read on demand like the others.
        /// </summary>
        public static string WorkspacePropertyManagerName
        {
            get { return m_ipProductionConstants.WorkspacePropertyManagerName; }
        }

        public static string DynamicUpdateXYManagerName
        {
            get { return m_ipProductionConstants.DynamicUpdateXYManagerName; }
        }

        public static string AirspaceAreasPreferenceManagerName
        {
            get { return m_ipProductionConstants.AirspaceAreasPreferenceManagerName; }
        }

        /// <summary>
        /// Aeronautical variants of the PL and PD environment names, distinct from
        /// PLEnvironmentName and PDEnvironmentName above.
        /// </summary>
        public static string AeronauticalPLEnvironmentName
        {
            get { return m_ipProductionConstants.AeronauticalPLEnvironmentName; }
        }

        public static string AeronauticalPDEnvironmentName
        {
            get { return m_ipProductionConstants.AeronauticalPDEnvironmentName; }
        }

        /// <summary>
        /// Airspace line and route processing preference manager names.
        /// </summary>
        public static string AirspaceLinePreferenceManagerName
        {
            get { return m_ipProductionConstants.AirspaceLinePreferenceManagerName; }
        }

        public static string RouteProcessingPreferenceManagerName
        {
            get { return m_ipProductionConstants.RouteProcessingPreferenceManagerName; }
        }

        /// <summary>
        /// Three extension names; these are the only properties here whose names end in
        /// ExtensionName.
        /// </summary>
        public static string ProductionFrameworkExtensionName
        {
            get { return m_ipProductionConstants.ProductionFrameworkExtensionName; }
        }

        public static string DataReviewerExtensionName
        {
            get { return m_ipProductionConstants.DataReviewerExtensionName; }
        }

        public static string ProductCatalogInfoExtensionName
        {
            get { return m_ipProductionConstants.ProductCatalogInfoExtensionName; }
        }

        /// <summary>
        /// Masking rule and change reporter preference manager names, the last two forwarded
        /// values.
        /// </summary>
        public static string MaskingRulePreferenceManagerName
        {
            get { return m_ipProductionConstants.MaskingRulePreferenceManagerName; }
        }

        public static string ChangeReporterPreferenceManagerName
        {
            get { return m_ipProductionConstants.ChangeReporterPreferenceManagerName; }
        }

        #endregion
    }
}
