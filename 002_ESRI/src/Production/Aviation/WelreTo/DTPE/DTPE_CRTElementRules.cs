using System;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Aviation.WelreTo.DTPE
{
    #region CRT Table Names
    /// <summary>
    /// Physical table names for climb rate lookups. ClimbRate and TerminalProcedure match
    /// ClimbRates.TableName and TerminalProceduresDesc.TableName, so a rename has to be made in
    /// both places.
    /// </summary>
    public class CRTTableNames
    {
        /// <summary>
        /// Must match TerminalProceduresDesc.TableName.
        /// </summary>
        public const string TerminalProcedure = "TERMINALPROCEDURE";
        /// <summary>
        /// Must match ClimbRates.TableName.
        /// </summary>
        public const string ClimbRate = "CLIMBRATE";
        public const string ADHP_Threshold = "ADHPTHRESHOLD";
        public const string ADHP_SurfaceArea = "ADHPSURFACEAREA";
    }
    #endregion

    #region CRT Table Fields
    /// <summary>
    /// Field names in the CRT tables. The *_ID fields are foreign keys that point at the GFID of
    /// the table they name.
    /// </summary>
    public class CRTFieldNames
    {
        public const string GFID = "GFID";
        public const string MasterID = "MASTER_ID";
        public const string TerminalProcedureID = "TERMINALPROCEDURE_ID";
        public const string ADHPThresholdID = "ADHPTHRESHOLD_ID";
        public const string ADHPSurfaceAreaID = "ADHPSURFACEAREA_ID";

        /// <summary>
        /// SUBTYPE_CODE is the subtype field, while ClimbrateType below maps to TYPE_CODE; the two
        /// names are easy to swap by mistake.
        /// </summary>
        public const string TypeCode = "SUBTYPE_CODE";
        public const string Rate60 = "RATE60_VAL";
        /// <summary>
        /// Maps to TYPE_CODE, not SUBTYPE_CODE.
        /// </summary>
        public const string ClimbrateType = "TYPE_CODE";
        public const string VerticalDistance = "DISTVERT_VAL";
        public const string Remark = "REMARKS_TXT";
        public const string ClientKey = "CLIENTKEY_ID";

        public const string Designator = "DESIGNATOR_TXT";
    }
    #endregion

    #region CRT Element Names
    /// <summary>
    /// Element and data frame names looked up by name on the layout, so they must match the map
    /// document exactly.
    /// </summary>
    public class CRTElementNames
    {
		/// <summary>
		/// The CRT element name.
		/// </summary>
		public const string CRTElementName = "CRT";

        /// <summary>
        /// The CRT Footnotes element name.
        /// </summary>
        public const string CRTFootnotesElementName = "CRTFootnotes";

		/// <summary>
		/// The plan view data frame name.
		/// </summary>
		public const string CRTPlanViewName = "PLANVIEW";
	}
    #endregion

    #region CRTKeys
    /// <summary>
    /// Various strings used to retrieve final CRT values from dictionaries.
    /// </summary>
    public class CRTKeys
    {
        /// <summary>
        /// Dictionary keys for the resolved CRT values. They are in-memory keys, not database field
        /// names, and the code that writes a value and the code that reads it must use the same
        /// key.
        /// </summary>
        public const string Designator = "Designator";
        public const string Rate60 = "Rate60";
        public const string ClimbRateType = "ClimbRateType";
        public const string VerticalVelocity = "VerticalVelocity";
        public const string ChartLevel = "ChartLevel";
    }  
    #endregion

    #region Class CRTMiscConstants
    /// <summary>
    /// Contains the miscellaneous constants for the CRT.
    /// </summary>
    public class CRTMiscConstants
	{
	    /// <summary>
	    /// The CRT cross symbol.
	    /// </summary>
	    public const string CRTCrossSymbol = "†";
    }
    #endregion

    #region CRT Exception Handlers
    /// <summary>
    /// Every CRT error derives from this type, so a single catch of CRTException handles all of
    /// them.
    /// </summary>
    public class CRTException : System.ApplicationException
    {
        public CRTException(string message) : base(message) {}
    }
    
    /// <summary>
    /// Thrown when the CRT schema entry lacks a field.
    /// </summary>
    public class InvalidCRTSchemaException : CRTException
    {
        public InvalidCRTSchemaException(string message) : base(message) {}
    }
    
    /// <summary>
    /// Thrown when a CRT field is empty or in the wrong format.
    /// </summary>
    public class InvalidCRTFieldException : CRTException
    {
        public InvalidCRTFieldException(string message) : base(message) {}
    }
    
    /// <summary>
    /// An exception raised when the * Terminal gfid cannot be found 
    /// in the "TABLE NAMES" collection.
    /// </summary>
    public class InvalidCRTMapDocumentException : CRTException
    {
        /// <summary>
        /// Thrown when the Terminal gfid is absent from the "TABLE NAMES" collection.
        /// </summary>
        public InvalidCRTMapDocumentException(string message) : base(message) {}
    }    

    /// <summary>
    /// Thrown when the CRT element geometry fails validation.
    /// </summary>
    public class CRTGeometryException : CRTException
    {
        public CRTGeometryException(string message) : base(message) {}
    }    

    /// <summary>
    /// Thrown when an element the CRT requires cannot be found.
    /// </summary>
    public class CRTMissingElementException : CRTException
    {
        public CRTMissingElementException(string message) : base(message) {}
    }    
    #endregion

    #region Class InvalidCRTChartTypeException
    /// <summary>
    /// An exception raised when the chart type is not Terminal or Hi/Lo
    /// </summary>
    public class InvalidCRTChartTypeException : CRTException
    {
        /// <summary>
        /// Thrown when the chart type resolves to neither Terminal nor Hi/Lo.
        /// </summary>
        public InvalidCRTChartTypeException(string message) : base(message) {}
    }
    #endregion

    #region Class EmptyCRTQueryException
    /// <summary>
    /// An exception raised when the query returns no features when 
    /// trying to determine the chart type (Terminal or Hi/Lo)
    /// </summary>
    public class EmptyCRTQueryException : CRTException
    {
        /// <summary>
        /// Thrown when the query used to decide between Terminal and Hi/Lo returns no features,
        /// which leaves the chart type undetermined.
        /// </summary>
        public EmptyCRTQueryException(string message) : base(message) {}
    }
    #endregion
}
