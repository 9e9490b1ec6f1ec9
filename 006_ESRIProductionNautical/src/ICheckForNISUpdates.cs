/*
 * Single-method COM contract that hands an implementation the ArcGIS application reference and a
 * production framework extension through SetParams.
 */
using System;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	[ComImport]
	[Guid("6E2C9D84-4BD5-4D0B-A59E-D8DA76214C64")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	public interface ICheckForNISUpdates
	{
		void SetParams([In, MarshalAs(UnmanagedType.Interface)] ESRI.ArcGIS.Framework.AppRef ipApp, [In, MarshalAs(UnmanagedType.Interface)] ESRI.Production.Engine.IFrameworkExtension ipFrameworkExtension);
	}
}
