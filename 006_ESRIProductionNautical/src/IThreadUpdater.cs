/*
 * Declares a vtable-bound COM interface with three parameterless calls, run by the native object
 * behind its Guid.
 */
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	[ComImport]
	[Guid("5710CEFC-CB8C-483C-A6E5-41A5DA72A2B4")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	public interface IThreadUpdater
	{
		void StartThread();
		void TerminateThread();
		void Update();
	}
}
