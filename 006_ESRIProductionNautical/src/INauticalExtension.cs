using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// The nautical edit extension as the compilation scale control reaches it: told when the
	/// compilation scale changes.
	/// </summary>
	[ComImport]
	[Guid("4257621B-E0F8-441A-AA82-A9EAC22B4BDA")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	public interface INauticalExtension
	{
		void ChangeCompScale();
	}
}
