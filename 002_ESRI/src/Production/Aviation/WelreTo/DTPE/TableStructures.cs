/*
 * Table and field names for three DTPE tables, kept as constants; the leg and leg point tables use
 * identical field names and the same designated point code of 2.
 */
namespace ESRI.Production.Aviation.WelreTo.DTPE
{
    public static class ProcedureLegs
    {
        public const string TableName = "ProcedureLeg";
        public const string TerminalProcedureIDFieldName = "TERMINALPROCEDURE_ID";
        public const string ReferencePointIDFieldName = "REFERENCEPOINT_ID";
        public const string ReferencePointClassCodeFieldName = "REFERENCEPOINTCLASS_CODE";
        public const int DesignatedPointCode = 2;
    }

    public static class ProcedureLegPoints
    {
        public const string TableName = "ProcedureLegPoint";
        public const string TerminalProcedureIDFieldName = "TERMINALPROCEDURE_ID";
        public const string ReferencePointIDFieldName = "REFERENCEPOINT_ID";
        public const string ReferencePointClassCodeFieldName = "REFERENCEPOINTCLASS_CODE";
        public const int DesignatedPointCode = 2;
    }

    public static class Notes
    {
        public const string TableName = "Notes";
        /// <summary>
        /// Notes links rows to a terminal procedure through CLIENTKEY_ID, not TERMINALPROCEDURE_ID,
        /// so joins must take the field name from each table's class.
        /// </summary>
        public const string TerminalProcedureIDFieldName = "CLIENTKEY_ID";
    }
}
