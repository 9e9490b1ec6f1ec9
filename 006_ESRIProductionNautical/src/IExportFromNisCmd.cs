using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// The command-specific interface of the native ExportFromNisCmd command; it declares no member of its own.
	/// </summary>
	[ComImport]
	[Guid("CE4423A6-EA50-4840-B880-C831F2A93FD9")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	public interface IExportFromNisCmd
	{
	}
}
