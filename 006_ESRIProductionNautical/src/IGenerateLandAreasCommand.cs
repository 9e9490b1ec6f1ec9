using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// The command-specific interface of the native GenerateLandAreasCommand command; it declares no member of its own.
	/// </summary>
	[ComImport]
	[Guid("C8875631-D84A-4298-86D5-B6AD3AEDAA3D")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	public interface IGenerateLandAreasCommand
	{
	}
}
