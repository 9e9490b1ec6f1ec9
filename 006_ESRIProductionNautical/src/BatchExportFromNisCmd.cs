using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// The coclass interface of BatchExportFromNisCmdClass: creating it creates the class.
	/// </summary>
	[ComImport]
	[Guid("F270A8D5-F64D-443D-BB3F-8908B2C35238")]
	[CoClass(typeof(BatchExportFromNisCmdClass))]
	public interface BatchExportFromNisCmd : ESRI.ArcGIS.SystemUI.ICommand
	{
	}
}
