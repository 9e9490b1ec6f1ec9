using System;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Aviation.WelreTo.DTPE
{
	#region Class PBBMiscConstants
	/// <summary>
	/// Contains the miscellaneous constants for PBB.
	/// </summary>
	public class PBBMiscConstants
    {
        /// <summary>
        /// The Missed Approach minimums will be within the PBB 
        /// </summary>
        public const string MissedApproachDefQuerySuffix = " AND NOTE_LBL LIKE '%MISSED APPROACH:%'";

		/// <summary>
		/// The width of the PBB element at a map scale of 1:1 (in inches).
		/// </summary>
		public const double PBBWidth = 4.9;

		/// <summary>
		/// The width of the Approach Lighting text.
		/// </summary>
		public const double ApproachLightingWidth = 0.35;

		/// <summary>
		/// The default height of a cell (in inches).
		/// </summary>
		public const double DefaultHeight = 0.33768;
		
		/// <summary>
		/// The height of the Threshold-Runway Crossing Elevation (THRE) element.
		/// </summary>
		public const double THREHeight = 0.301;

		/// <summary>
		/// The vertical buffer from the contents of the cell to the edges of the cell (in inches).
		/// </summary>
		public const double CellBuffer = 0.04166;

		/// <summary>
		/// The vertical buffer from the contents to the top of the Threshold-Runway Crossing Elevation (THRE) element (in inches).
		/// </summary>
		public const double THREBuffer = 0.02;

		/// <summary>
		/// The vertical buffer between paragraphs in the Takeoff Minimums sub-element (in inches).
		/// </summary>
		public const double TakeoffMinBuffer = 0.04166;

		/// <summary>
		/// The standard width of a PBB element when placed in the PlanView (in inches).
		/// </summary>
		public const double PlanViewElementWidthMultiplier = 0.4;

		/// <summary>
		/// The minimums cross symbol.
		/// </summary>
		public const string PBBCrossSymbol = "†";

		/// <summary>
		/// The number of rows that instigate non-greedy condensing.
		/// </summary>
		public const int PBBNonGreedyThreshold = 3;
		
		/// <summary>
		/// The percentage of the height that the rows must completely fall into the boxes in the non-greedy calculation.
		/// </summary>
		public const double PBBNonGreedyHeightTolerance = 0.005;

		/// <summary>
		/// The value that defines a Minima entry for the TYPE_CODE and NOTES_CODE fields of the NOTES table.
		/// </summary>
		public const short MinimaTypeCode = 5;

		/// <summary>
		/// The value that defines a Missed Approach entry for the NOTES_CODE field of the NOTES table.
		/// </summary>
		public const short MissedApproachTypeCode = 6;

		/// <summary>
		/// Constant value for the Not Applicable Minimum (N/A)
		/// </summary>
		public const string NotApplicable = "N/A";

        /// <summary>
        /// The height of the Sketch Threshold-Runway Crossin Elevation (THRE) element.
        /// </summary>      
        public const double SketchTHREHeight = 0.13;
		
        /// <summary>
        /// The width of the Sketch Threshold-Runway Crossing Elevation (THRE) element.
        /// </summary>
        public const double SketchTHREWidth = 0.72;
    }
	#endregion
    
    #region Class PBBElementNames
    /// <summary>
    /// Different variations of the element name.
    /// </summary>
    public class PBBElementNames
    {
		/// <summary>
		/// The PBB element name.
		/// </summary>
		public const string PBBElementName = "PBB";

		/// <summary>
		/// The PBB Plan view element name.
		/// </summary>
		public const string PBBPlanViewElementName = "PBBPlanView";

		/// <summary>
		/// The primary navaid label.
		/// </summary>
		public const string PBBPrimaryNavaidName = "Primary Navaid";

		/// <summary>
		/// The approach course.
		/// </summary>
		public const string PBBApproachCourseName = "Approach Course";

		/// <summary>
		/// The plang view data frame name.
		/// </summary>
		public const string PBBPlanViewName = "PLANVIEW";
		
		/// <summary>
		/// The sketch data frame name.
		/// </summary>
		public const string PBBSketchName = "SKETCH";

		/// <summary>
		/// The THRE element name.
		/// </summary>
		public const string THREElementName = "Rwy ldg & TDZE & ArptElev";

    	/// <summary>
    	/// The Sketch THRE element name
    	/// </summary>
    	public const string THRESketchElementName = "Sketch THRE/TDZE";
	}
    #endregion

	#region Class PBBSubElementNames
	/// <summary>
	/// Different variations of the sub element names.
	/// </summary>
	public class PBBSubElementNames
	{
		/// <summary>
		/// The Takeoff Minimums sub element name.
		/// </summary>
		public const string TakeoffMinSubElement = "Takeoff Min";

		/// <summary>
		/// The Minimums Remarks sub element name.
		/// </summary>
		public const string MinimaRemarksSubElement = "Minima Remarks";

		/// <summary>
		/// The Approach Lighting sub element name.
		/// </summary>
		public const string ApproachLightingSubElement = "Approach Lighting";

		/// <summary>
		/// The Missed Approach sub element name.
		/// </summary>
		public const string MissedApproachSubElement = "Missed Approach";

		/// <summary>
		/// The Runway Landing sub element name.
		/// </summary>
		public const string RunwayLanding = "Runway Landing";

		/// <summary>
		/// The THRE/TDZE sub element name.
		/// </summary>
		public const string THRE_TDZE = "THRE/TDZE";

		/// <summary>
		/// The Airport Elevation sub element name.
		/// </summary>
		public const string AirportElevation = "Airport Elevation";
	}
	#endregion

	#region Class THRELabels
	/// <summary>
	/// Various strings used when talking about the THRE.
	/// </summary>
	public class THRELabels
	{
		/// <summary>
		/// The Runway Landing label.
		/// </summary>
		public const string RunwayLanding = "Rwy ldg";

		/// <summary>
		/// The Airport Elevation label.
		/// </summary>
		public const string AirportElevation = "Arpt Elev";
	}
	#endregion

	#region Class PBBException
	/// <summary>
	/// Base class for all PBB execptions
	/// </summary>
	public class PBBException : System.ApplicationException
	{
		/// <summary>
		/// Every PBB error derives from this type, so a single catch of PBBException handles all of
		/// them; each subclass passes its message through unchanged.
		/// </summary>
		public PBBException(string message) : base(message) {}
	}
	#endregion

	#region Class InvalidPBBSchemaException
	/// <summary>
	/// An exception raised when the PBB entry in the schema is
	/// missing a field.
	/// </summary>
	public class InvalidPBBSchemaException : PBBException
	{
		/// <summary>
		/// Thrown when the PBB schema entry lacks a field, which is a configuration problem rather
		/// than bad row data.
		/// </summary>
		public InvalidPBBSchemaException(string message) : base(message) {}
	}
	#endregion

	#region Class InvalidPBBFieldException
	/// <summary>
	/// An exception raised when a field in the database is
	/// expected to be populated, but was either empty or not
	/// the correct format.
	/// </summary>
	public class InvalidPBBFieldException : PBBException
	{
		/// <summary>
		/// Thrown when a field expected to be populated is empty or in the wrong format, so it
		/// points at the data rather than the schema.
		/// </summary>
		public InvalidPBBFieldException(string message) : base(message) {}
	}
	#endregion

	#region Class InvalidPBBMapDocumentException
	/// <summary>
	/// An exception raised when the * Minimums gfid cannot be found 
	/// in the "TABLE NAMES" collection.
	/// </summary>
	public class InvalidPBBMapDocumentException : PBBException
	{
		/// <summary>
		/// Thrown when the Minimums gfid is absent from the "TABLE NAMES" collection of the map
		/// document.
		/// </summary>
		public InvalidPBBMapDocumentException(string message) : base(message) {}
	}
	#endregion

	#region Class PBBGeometryException
	/// <summary>
	/// An exception raised when the PBB element geometry cannot
	/// be validated.
	/// </summary>
	public class PBBGeometryException : PBBException
	{
		/// <summary>
		/// Thrown when the PBB element geometry fails validation.
		/// </summary>
		public PBBGeometryException(string message) : base(message) {}
	}
	#endregion

	#region Class PBBMissingElementException
	/// <summary>
	/// An exception raised when a demand/associated element to the PBB 
	/// is missing.
	/// </summary>
	public class PBBMissingElementException : PBBException
	{
		/// <summary>
		/// Thrown when an element the PBB demands or is associated with cannot be found.
		/// </summary>
		public PBBMissingElementException(string message) : base(message) {}
	}
	#endregion
}
