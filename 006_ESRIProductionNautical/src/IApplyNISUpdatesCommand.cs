using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// The command-specific interface of the native ApplyNISUpdatesCommand command; it declares no member of its own.
	/// </summary>
	[ComImport]
	[Guid("07EE14E6-33FC-4C4A-A2BB-D6C1779C3D21")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	public interface IApplyNISUpdatesCommand
	{
	}
}
