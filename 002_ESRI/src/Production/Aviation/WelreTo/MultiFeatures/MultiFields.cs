using System;

using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;

namespace ESRI.Production.Aviation.WelreTo.MultiFeatures
{
	[ComVisible(true)]
	[Guid("873525A4-CAFA-4F0B-814A-A67D0C43A91C")]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("MultiFields_NET.MultiFields")]

	public class MultiFields : IMultiFields
	{

		#region Public Methods
		/// <summary>
		/// Gets the field name to be used for partitioned features on Update Procedure tables.
		/// </summary>
		/// <param name="lFeaturePosition">The feature position.</param>
		/// <param name="sFieldName">Name of the field.</param>
		/// <returns></returns>
		public string GetFieldName(int lFeaturePosition, string sFieldName)
		{
			try
			{
				// Prefixes the field name with the feature position, so position 2 and "NAME" give
				// "n_2_NAME". A negative position keeps its minus sign.
				string sTempFieldName = "n_" + lFeaturePosition.ToString() + "_" + sFieldName;
				return sTempFieldName;
			}
			catch (Exception ex)
			{
				// Any exception is handed to the shared handler instead of reaching the COM
				// caller.
				ExceptionHandler.HandleException(typeof(AeroWorkspaces).Namespace, ex);
			}
			// Callers get an empty string when building the name failed.
			return String.Empty;
		}
		#endregion
	}
}
