/*
 * Gathers, as string constants, the field names the corridor-flare code reads from the
 * aeronautical feature classes. Each value is spelled exactly as its constant's name, so code
 * refers to a field by one spelling.
 */
namespace ESRI.Production.Aeronautical.Engine.GARMETIX.VFR
{
    /// <summary>
    /// The field names of the aeronautical feature classes the corridor flares are built from.
    /// </summary>
    internal static class AeroFieldNames
    {
        /// <summary>
        /// Airway_ID, like DoglegPoint_Id below, is in mixed case while the rest are upper case.
        /// Renaming a constant alone leaves the field text as it is, but changing the value changes
        /// which field is looked up.
        /// </summary>
        public const string Airway_ID = "Airway_ID";
        public const string CLASS_CODE = "CLASS_CODE";
        public const string COPDIST_VAL = "COPDIST_VAL";
        public const string DATASOURCE_TXT = "DATASOURCE_TXT";
        public const string DESCRIPTION_TXT = "DESCRIPTION_TXT";
        public const string DESIGNATEDPOINT_ID = "DESIGNATEDPOINT_ID";
        public const string DISTANCE_VAL = "DISTANCE_VAL";
        public const string DISTVERTLOWER_UOM = "DISTVERTLOWER_UOM";
        public const string DISTVERTLOWER_VAL = "DISTVERTLOWER_VAL";
        public const string DoglegPoint_Id = "DoglegPoint_Id";
        public const string ENDPOINTIDENT_TXT = "ENDPOINTIDENT_TXT";
        public const string ENDPOINTTYPE_CODE = "ENDPOINTTYPE_CODE";
        public const string ENDPOINT_ID = "ENDPOINT_ID";
        public const string ENROUTEINFORMATION_ID = "ENROUTEINFORMATION_ID";
        public const string FREQUENCYCLASS_CODE = "FREQUENCYCLASS_CODE";
        /// <summary>
        /// Being const strings, these values can also serve as switch case labels and attribute
        /// arguments, which read-only fields could not.
        /// </summary>
        public const string GFID = "GFID";
        public const string IDENT_TXT = "IDENT_TXT";
        public const string LEVEL_CODE = "LEVEL_CODE";
        public const string LOCALTYPE_TXT = "LOCALTYPE_TXT";
        public const string NAME_TXT = "NAME_TXT";
        public const string NAVAIDSYSTEM_ID = "NAVAIDSYSTEM_ID";
        public const string PREFERENCE_TXT = "PREFERENCE_TXT";
        public const string REMARKS_TXT = "REMARKS_TXT";
        public const string ROUTEIDENT_TXT = "ROUTEIDENT_TXT";
        public const string ROUTEPORTION_ID = "ROUTEPORTION_ID";
        public const string ROUTETYPE_CODE = "ROUTETYPE_CODE";
        public const string STARTPOINTIDENT_TXT = "STARTPOINTIDENT_TXT";
        public const string STARTPOINTTYPE_CODE = "STARTPOINTTYPE_CODE";
        public const string STARTPOINT_ID = "STARTPOINT_ID";
        public const string TYPE_CODE = "TYPE_CODE";
        public const string WIDTHLEFT_VAL = "WIDTHLEFT_VAL";
        public const string WIDTHRIGHT_VAL = "WIDTHRIGHT_VAL";
    }
}
