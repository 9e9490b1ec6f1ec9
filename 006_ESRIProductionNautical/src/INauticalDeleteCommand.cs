using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// The command-specific interface of the native NauticalDeleteCommand command; it declares no member of its own.
	/// </summary>
	[ComImport]
	[Guid("5FC1EFB4-50EF-4598-8AFB-A8B2E78E4EC6")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	public interface INauticalDeleteCommand
	{
	}
}
