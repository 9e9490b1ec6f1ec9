using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// The command-specific interface of the native AlignMarkerCommand command; it declares no member of its own.
	/// </summary>
	[ComImport]
	[Guid("A268DB09-A3DB-4D8B-B952-D4BD529FE76D")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	public interface IAlignMarkerCommand
	{
	}
}
