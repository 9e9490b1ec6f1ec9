/*
 * Declares a COM interface whose one call takes a file path and returns an error message, both
 * marshaled as BSTRs.
 */
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	[ComImport]
	[Guid("98528CC1-DCDA-4522-9DD1-C29A7CCCB435")]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IUpdategramCorrection
	{
		void ProcessUpdategramXML([In][MarshalAs(UnmanagedType.BStr)] string sUpdategramFile, [MarshalAs(UnmanagedType.BStr)] out string pbstrErrorMessage);
	}
}
