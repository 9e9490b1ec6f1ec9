/*
 * Shared string constants: property and field names, null-argument messages, JSON keys for
 * line-bypass settings, and subtype codes for ATS route parent features.
 */
namespace ESRI.Production.Aeronautical.Engine
{
    public class Constants
    {
        public const string AnnoSizeChange = "AnnoSizeChange";
        public const string Exceptions = "_EXCEPTIONS";
        public const string fnReplication = "Replication_Id";
        public const string AdvisoryRouteCode = "ADV";
        /// <summary>
        /// Message texts for a null statistics collection argument and a null property set
        /// argument.
        /// </summary>
        public const string AnnotateMapFeatureStatisticsCollectionIsNull = "The IAnnotateMapFeatureStatisticsCollection argument is null.";
        public const string PropertySetIsNull = "The IPropertySet argument is null";

        /// <summary>
        /// Key names for line-bypass JSON, used together with the BypassOptions field name below.
        /// </summary>
        public const string LineBypass_JSON_LineID = "LineID";
        public const string LineBypass_JSON_PointID = "PointID";
        public const string LineBypass_JSON_Unit = "Unit";
        public const string LineBypass_JSON_Radius = "Radius";
        public const string LineBypass_JSON_Flip = "Flip";
        public const string LineBypass_JSON_Option = "Option";
        public const string LineBypass_JSON_PointOptions = "PointOptions";
        public const string LineBypass_BypassOptionFieldName = "BypassOptions";

        /// <summary>
        /// The FC_SUBTYPE codes of the ATS route (parent) features: the route kind and its width.
        /// </summary>
        public enum ATSRouteParentType
        {
            StandardMclLowAlt1Nm = 1,
            StandardMEALowAlt5Nm = 2,
            StandardAdvAlt1Nm = 3,
            StandardAdvAlt5Nm = 4,
            NonStandardLowAlt3Nm = 5,
            NonStandardHighAlt4Nm = 6,
            NonStandardAdvAlt4Nm = 7,
            Advisory1Nm = 8,
            Advisory2Nm = 9
        }
    }
}
