using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// The command-specific interface of the native AppendSoundingToSoundingGroup command; it declares no member of its own.
	/// </summary>
	[ComImport]
	[Guid("1E2F4472-0F96-4B14-9FAA-7D2548729F24")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	public interface IAppendSoundingToSoundingGroup
	{
	}
}
