namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Shared names and messages used across the engine.
    /// </summary>
    public class Constants
    {
        public const string AnnoSizeChange = "AnnoSizeChange";
        public const string Exceptions = "_EXCEPTIONS";
        public const string fnReplication = "Replication_Id";
        public const string AdvisoryRouteCode = "ADV";
        public const string AnnotateMapFeatureStatisticsCollectionIsNull = "The IAnnotateMapFeatureStatisticsCollection argument is null.";
        public const string PropertySetIsNull = "The IPropertySet argument is null";

        /// <summary>
        /// Key names inside the line bypass JSON stored in the BypassOptions field; renaming them
        /// breaks reading values already stored.
        /// </summary>
        public const string LineBypass_JSON_LineID = "LineID";
        public const string LineBypass_JSON_PointID = "PointID";
        public const string LineBypass_JSON_Unit = "Unit";
        public const string LineBypass_JSON_Radius = "Radius";
        public const string LineBypass_JSON_Flip = "Flip";
        public const string LineBypass_JSON_Option = "Option";
        public const string LineBypass_JSON_PointOptions = "PointOptions";
        public const string LineBypass_BypassOptionFieldName = "BypassOptions";
    }
}
