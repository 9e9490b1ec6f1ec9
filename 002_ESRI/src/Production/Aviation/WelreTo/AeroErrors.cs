using System.Runtime.InteropServices;

namespace ESRI.Production.Aviation.WelreTo
{
	/// <summary>
	/// Error codes for aeronautical
	/// </summary>
	[ComVisible(true)]
	[Guid("445C902F-4111-4601-B537-73D80A179910")]
	[ClassInterface(ClassInterfaceType.None)]
	public static class AeroErrors
	{
		/// <summary>
		/// Error code for generic fail
		/// </summary>
		public static long Fail => System.Convert.ToInt64("80004005", 16);

		/// <summary>
		/// Error code for invalid input
		/// </summary>
		public static long InvalidArg => System.Convert.ToInt64("80070057", 16);

		/// <summary>
		/// Error code for invalid pointer
		/// </summary>
		public static long Pointer => System.Convert.ToInt64("80004003", 16);

		/// <summary>
		/// Error code for invalid database schema
		/// </summary>
		public static long AeroInvalidDbSchema => System.Convert.ToInt64("80004300", 16);
		/// <summary>
		/// Error code for invalid database value
		/// </summary>
		public static long AeroInvalidDbValue => System.Convert.ToInt64("80004301", 16);
	}
}
