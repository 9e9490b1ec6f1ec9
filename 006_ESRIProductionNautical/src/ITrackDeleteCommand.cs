using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// The command-specific interface of the native TrackDeleteCommand command; it declares no member of its own.
	/// </summary>
	[ComImport]
	[Guid("0627FCAA-EDAE-44D4-8F94-2981FF04FAD5")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	public interface ITrackDeleteCommand
	{
	}
}
