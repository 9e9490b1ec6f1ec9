using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// The command-specific interface of the native BatchCopyAndPasteCommand command; it declares no member of its own.
	/// </summary>
	[ComImport]
	[Guid("9CF663B0-E8E4-416E-BD58-A1DA5572A127")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	public interface IBatchCopyAndPasteCommand
	{
	}
}
