/*
 * Single-method COM contract that sets up a wizard from an application reference, an owner window
 * handle, a CKB file collection and a catalog product, and returns a bool.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
	[ComImport]
	[Guid("0A5606B3-2F5A-43F3-BE4D-17DB3DB985FF")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	public interface IExportWizard
	{
		bool Initialize([In, MarshalAs(UnmanagedType.Interface)] ESRI.ArcGIS.Framework.AppRef ipApp, [In, ComAliasName("stdole.OLE_HANDLE")] int hWnd, [In, MarshalAs(UnmanagedType.Interface)] ICKBFileCollection pCKBFileCollection, [In, MarshalAs(UnmanagedType.Interface)] IPCatProduct ipPCatProduct);
	}
}
