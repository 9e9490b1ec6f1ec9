using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// Outgoing events of the nautical edit extension: Refresh is raised when master/slave or
	/// collection relationships change.
	/// </summary>
	[ComImport]
	[Guid("137FCDB7-F879-4600-81E3-F3A6F0AAE689")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	public interface IRelationshipEvents
	{
		void Refresh();
	}
}
