namespace ESRI.Production.Aviation.WelreTo.DTPE
{
	#region Airport
	/// <summary>
	/// Wrapper class for the Airport table.
	/// </summary>
	public class Airports
	{
		/// <summary>
		/// The physical table name.
		/// </summary>
		public const string TableName = "ADHP";

		/// <summary>
		/// The GFID field.
		/// </summary>
		public const string GFIDFieldName = "GFID";

		/// <summary>
		/// The name of the airport.
		/// </summary> 
		public const string AirportNameFieldName = "NAME_TXT";
	}
	#endregion

	#region AirportSurfacePoint
	/// <summary>
	/// Wrapper class for the AirportSurfacePoint table.
	/// </summary>
	public class AirportSurfacePoints
	{
		/// <summary>
		/// The physical table name.
		/// </summary>
		public const string TableName = "ADHPSurfacePoint";

		/// <summary>
		/// The GFID field.
		/// </summary>
		public const string GFIDFieldName = "GFID";

		/// <summary>
		/// The ID of the airport.
		/// </summary>
		public const string AirportIDFieldName = "ADHP_ID";
	}
	#endregion

	#region AirportThreshold
	/// <summary>
	/// Wrapper class for the AirportThreshold table.
	/// </summary>
	public class AirportThresholds
	{
		/// <summary>
		/// The physical table name.
		/// </summary>
		public const string TableName = "ADHPThreshold";

		/// <summary>
		/// The GFID field.
		/// </summary>
		public const string GFIDFieldName = "GFID";

		/// <summary>
		/// The ID of the airport surface point.
		/// </summary>
		public const string AirportSurfacePointIDFieldName = "ADHPSURFACEPOINT_ID";
	}
	#endregion

	#region ClimbRate
	/// <summary>
	/// Wrapper class for the ClimbRate table.
	/// </summary>
	public class ClimbRates
	{
		/// <summary>
		/// The physical table name.
		/// </summary>
		public const string TableName = "CLIMBRATE";

		/// <summary>
		/// The ID of the terminal procedures.
		/// </summary>
		public const string TerminalProcedureIDFieldName = "TERMINALPROCEDURE_ID";
	}
	#endregion

	#region DesignatedPoint
	/// <summary>
	/// Wrapper class for the DesignatedPoints table.
	/// </summary>
	public class DesignatedPoints
	{
		/// <summary>
		/// The physical table name.
		/// </summary>
		public const string TableName = "DesignatedPoint";

		/// <summary>
		/// The GFID field.
		/// </summary>
		public const string GFIDFieldName = "GFID";
	}
	#endregion

	#region MinimaApproach
	/// <summary>
	/// Wrapper class for the MinimaApproach table.
	/// </summary>
	public class MinimaApproaches
	{
		/// <summary>
		/// The physical table name.
		/// </summary>
		public const string TableName = "MINIMAAPPROACH";

		/// <summary>
		/// The ID of the terminal procedure.
		/// </summary>
		public const string TerminalProcedureIDFieldName = "TERMINALPROCEDURE_ID";
	}
	#endregion

	#region NavaidComponent
	/// <summary>
	/// Wrapper class for the NavaidComponent table.
	/// </summary>
	public class NavaidComponents
	{
		/// <summary>
		/// The physical table name.
		/// </summary>
		public const string TableName = "NavaidComponent";
	}
	#endregion

	#region NavaidSystemNavaidComponentAssociations
	/// <summary>
	/// Wrapper class for the NavaidSystemNavaidComponentAssociations table.
	/// </summary>
	public class NavaidSystemNavaidComponentAssociations
	{
		/// <summary>
		/// The physical table name.
		/// </summary>
		public const string TableName = "NavaidAssociation";
	}
	#endregion

	#region NavaidSystem
	/// <summary>
	/// Wrapper class for the NavaidSystem table.
	/// </summary>
	public class NavaidSystems
	{
		/// <summary>
		/// The physical table name.
		/// </summary>
		public const string TableName = "NavaidSystem";
	}
	#endregion

	#region ProcedureLegNavaidSystemAssociations
	/// <summary>
	/// Wrapper class for the ProcedureLegNavaidSystemAssociations table.
	/// </summary>
	public class ProcedureLegNavaidSystemAssociations
	{
		/// <summary>
		/// The physical table name.
		/// </summary>
		public const string TableName = "DTPE.ProcLeg_NavSysAssoc";
	}
	#endregion

	#region ProcedurePage
	/// <summary>
	/// Wrapper class for the ProcedurePage table.
	/// </summary>
	public class ProcedurePage
	{
		/// <summary>
		/// The physical table name.
		/// </summary>
		public const string TableName = "PROCEDUREPAGE";

		/// <summary>
		/// The GFID field.
		/// </summary>
		public const string GFIDFieldName = "GFID";
	}
	#endregion

	#region TerminalProcedureDescriptor
	/// <summary>
	/// Wrapper class for the TerminalProcedureDescriptor table.
	/// </summary>
	public class TerminalProceduresDesc
	{
		/// <summary>
		/// The physical table name.
		/// </summary>
		public const string TableName = "TERMINALPROCEDURE";

		/// <summary>
		/// The GFID field.
		/// </summary>
		public const string GFIDFieldName = "GFID";

		/// <summary>
		/// The ID of the airport.
		/// </summary>
		public const string AirportIDFieldName = "ADHP_ID";

		/// <summary>
		/// The designator field.
		/// </summary>
		public const string DesignatorFieldName = "DESIGNATOR_TXT";

		/// <summary>
		/// The page ID field.
		/// </summary>
		public const string PageIDFieldName = "PAGE_ID";
	}
	#endregion

	#region TerminalQueryBuilderCmd
	/// <summary>
	/// Registration strings for the Terminal Query Builder command. Bitmap is a manifest resource
	/// name, so it has to match the embedded resource path exactly, or the icon fails to load.
	/// </summary>
	public class TerminalQueryBuilderCmd
	{
		public const string Name = "DTPECustomTools_TerminalQueryBuilder";
		public const string Category = "DTPE Custom Tools";
		public const string Caption = "Terminal Query Builder";
		public const string Tooltip = "Terminal Query Builder";
		public const string Message = "applies definition queries for selected procedures based on the current ADHP";
		public const string Bitmap = "ESRI.Production.Aviation.WelreTo.DTPE.DTPE_Images.TerminalQueryBuilder.bmp";
	}
	#endregion

    #region ViewManagerDesc
    /// <summary>
    /// The pattern lists both frame names joined by "|", so it matches either PLANVIEW or SKETCH,
    /// assuming it is used as a regular expression.
    /// </summary>
    public class ViewManagerDesc
    {
        /// <summary>
        /// Each alternative has to stay in step with the PLANVIEW and SKETCH frame-name constants.
        /// </summary>
        public const string DataFrameNamePattern = "PLANVIEW|SKETCH";
    }
    #endregion
}
