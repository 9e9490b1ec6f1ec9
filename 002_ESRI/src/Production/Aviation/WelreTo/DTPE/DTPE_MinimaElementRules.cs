using System;
using ESRI.ArcGIS.Display;

namespace ESRI.Production.Aviation.WelreTo.DTPE
{
    #region GDB
    /// <summary>
    /// Minima table and field names. They are lower-case, unlike the wrapper classes, which only
    /// works if the database compares names without regard to case.
    /// </summary>
    public class GDBConstants
    {
        public const string TableMinimaApproach = "minimaapproach";
        public const string TableNotes = "notes";

        public const string FieldApproachText = "approach_txt";
        public const string FieldCategoryA = "categorya_lbl";
        public const string FieldCategoryB = "categoryb_lbl";
        public const string FieldCategoryC = "categoryc_lbl";
        public const string FieldCategoryD = "categoryd_lbl";
        public const string FieldCategoryE = "categorye_lbl";

        public const string GFID = "GFID";
        public const string FieldTitle = "Title_txt";
        public const string SubType = "Subtype_code";

        /// <summary>
        /// The suffix begins with " AND", so it is appended to an existing where clause and can
        /// never stand alone. The literal 5 is the same value as PBBMiscConstants.MinimaTypeCode.
        /// </summary>
        public const string NotesDefQuerySuffix = " AND TYPE_CODE = 5 AND TITLE_TXT IS NOT NULL";
    }
    #endregion

	#region Style
	/// <summary>
	/// Text style shared by the minima table cells.
	/// </summary>
	public class StyleConstants
	{
        public const double FontSize = 7.0;
		public const string FontName = "Tw Cen MT";

		/// <summary>
		/// Builds a new symbol on each call, so callers can change it without affecting other
		/// cells.
		/// </summary>
		public static ITextSymbol GetTextSymbol()
		{
			// The font is named "Tw Cen MT". If that font is not installed, the rendered glyphs
			// will differ from the chart layout, and cell sizes with them.
			stdole.IFontDisp font = new stdole.StdFontClass() as stdole.IFontDisp;
			font.Name = FontName;
			// IFontDisp.Size takes a decimal, so the 7.0 double is converted here. textSymbol.Size
			// is also set to the same 7.0, so both sizes stay in agreement.
			font.Size = Convert.ToDecimal(FontSize);

			ITextSymbol textSymbol = new TextSymbolClass();
			textSymbol.Font = font;
			textSymbol.Size = FontSize;
			// Center alignment on both axes lets a cell place its text by its midpoint.
			textSymbol.VerticalAlignment = esriTextVerticalAlignment.esriTVACenter;
			textSymbol.HorizontalAlignment = esriTextHorizontalAlignment.esriTHACenter;

			return textSymbol;
		}
	}
	#endregion

    #region Size
	/// <summary>
	/// Layout sizes for the minima table, in inches at a scale of 1:1.
	/// </summary>
	public class SizeConstants
	{
		/// <summary>
		/// The width of an element at 1:1, in inches.
		/// </summary>
		public const double Width = 3.3125;

		/// <summary>
		/// The buffer around the text, in inches.
		/// </summary>
		public const double Buffer = 0.0278;

        /// <summary>
        /// The Line Width, in inches.
        /// </summary>
        public const double LineWeight = 0.72;
	}
	#endregion

    #region MinimaStrings
    /// <summary>
    /// Resource path, element name and data frame names for the minima table.
    /// </summary>
    public class StringConstants 
    {
		/// <summary>
		/// The original minima table icon path.
		/// </summary>
		public static string IconPath = "ESRI.Production.Aviation.WelreTo.DTPE.DTPE_Images.MinimaTableIcon.bmp";

        /// <summary>
        /// The name of the minima table element;
        /// </summary>
        public const string ElementName = "Minima Table";
       
        /// <summary>
        /// The name of the sketch DataFrame.
        /// </summary>
		public const string AirportSketchName = "SKETCH";

		/// <summary>
		/// The plan view data frame name.
		/// </summary>
		public const string PlanViewName = "PLANVIEW";
    }
    #endregion

	#region Minima Exception Handlers
	/// <summary>
	/// Base class for all Minima exceptions
	/// </summary>
	public class MinimaException : System.ApplicationException
	{
		/// <summary>
		/// Every minima error derives from this type, so a single catch of MinimaException handles
		/// all of them.
		/// </summary>
		public MinimaException(string sMessage) : base(sMessage) {}
	}
    
	/// <summary>
	/// An exception raised when the Minima entries in the schema 
	/// are missing fields.
	/// </summary>
	public class InvalidMinimaSchemaException : MinimaException
	{
		public InvalidMinimaSchemaException(string sMessage) : base(sMessage){}
	}
    
	/// <summary>
	/// An exception raised when a field in the database is
	/// expected to be populated, but was either empty or not
	/// the correct format.
	/// </summary>
	public class InvalidMinimaFieldException : MinimaException
	{
		public InvalidMinimaFieldException(string sMessage) : base(sMessage){}
	}    
	
	/// <summary>
	/// An exception raised when the Airport gfid cannot be found 
	/// in the "TABLE NAMES" collection.
	/// </summary>
	public class InvalidMinimaMapDocumentException : MinimaException
	{
		public InvalidMinimaMapDocumentException(string sMessage) : base(sMessage){}
	}

	/// <summary>
	/// An exception raised when the minimaapproach geometry cannot
	/// be validated.
	/// </summary>
	public class MinimaGeometryException : MinimaException
	{
		public MinimaGeometryException(string sMessage) : base(sMessage){}
	}

	/// <summary>
	/// An exception raised when a demand element to the Minima Table
	/// is missing.
	/// </summary>
	public class MinimaMissingElementException : MinimaException
	{
		public MinimaMissingElementException(string sMessage) : base(sMessage){}
	}
	#endregion
}
