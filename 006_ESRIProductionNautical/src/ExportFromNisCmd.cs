using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// The coclass interface of ExportFromNisCmdClass: creating it creates the class.
	/// </summary>
	[ComImport]
	[Guid("8A95CE1F-5F81-432A-B26A-22C948F01FC6")]
	[CoClass(typeof(ExportFromNisCmdClass))]
	public interface ExportFromNisCmd : IExportFromNisCmd
	{
	}
}
