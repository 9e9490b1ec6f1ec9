/*
 * Declares a COM interface, bound through its IUnknown vtable, whose calls return ArcGIS
 * geodatabase workspaces given an application, a map document, a parent window handle or an input
 * set, and which also compare or test workspaces. Every call is carried out by the native object
 * behind the Guid.
 */
using System;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// Because the interface binds through its vtable, the members must stay in their native order;
	/// moving or inserting one sends every later call to the wrong slot.
	/// </summary>
	[ComImport]
	[Guid("9A239545-4DE5-47D1-9BC1-15D34F56D502")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	public interface ISelectWorkspaceDialog
	{
		/// <summary>
		/// Window handles cross as 32-bit ints under the stdole OLE_HANDLE alias.
		/// </summary>
		void InitializeAll([In][MarshalAs(UnmanagedType.Interface)] ESRI.ArcGIS.Framework.AppRef ipApp, [In][MarshalAs(UnmanagedType.Interface)] ESRI.ArcGIS.ArcMapUI.IMxDocument ipMxDoc, [In][ComAliasName("stdole.OLE_HANDLE")] int hWndParent);
		void Initialize([In][ComAliasName("stdole.OLE_HANDLE")] int hWndParent);
		[return: MarshalAs(UnmanagedType.Interface)]
		ESRI.ArcGIS.Geodatabase.IWorkspace FindWorkspace();
		[return: MarshalAs(UnmanagedType.Interface)]
		ESRI.ArcGIS.Geodatabase.IWorkspace FindVisibleWorkspace();
		[return: MarshalAs(UnmanagedType.Interface)]
		ESRI.ArcGIS.Geodatabase.IWorkspace FindWorkspaceFromInputSet([In][MarshalAs(UnmanagedType.Interface)] ESRI.ArcGIS.esriSystem.ISet ipWorkspaceSet);
		[return: MarshalAs(UnmanagedType.Interface)]
		ESRI.ArcGIS.Geodatabase.IWorkspace GetWorkspace([In][MarshalAs(UnmanagedType.Interface)] ESRI.ArcGIS.ArcMapUI.IMxDocument ipMxDoc, [In][ComAliasName("stdole.OLE_HANDLE")] int hWndParent);
		[return: MarshalAs(UnmanagedType.Interface)]
		ESRI.ArcGIS.Geodatabase.IWorkspace GetVisibleWorkspace([In][MarshalAs(UnmanagedType.Interface)] ESRI.ArcGIS.ArcMapUI.IMxDocument ipMxDoc, [In][ComAliasName("stdole.OLE_HANDLE")] int hWndParent);
		[return: MarshalAs(UnmanagedType.Interface)]
		ESRI.ArcGIS.Geodatabase.IWorkspace GetWorkspaceFromInputSet([In][ComAliasName("stdole.OLE_HANDLE")] int hWndParent, [In][MarshalAs(UnmanagedType.Interface)] ESRI.ArcGIS.esriSystem.ISet ipWorkspaceSet);
		bool IsWorkspaceEqual([In][MarshalAs(UnmanagedType.Interface)] ESRI.ArcGIS.Geodatabase.IWorkspace ipWorkspace1, [In][MarshalAs(UnmanagedType.Interface)] ESRI.ArcGIS.Geodatabase.IWorkspace ipWorkspace2);
		bool IsWorkspacePresent([In][MarshalAs(UnmanagedType.Interface)] ESRI.ArcGIS.Geodatabase.IWorkspace ipWorkspace);

		/// <summary>
		/// Count keeps a dispatch id for late-bound callers, though this interface binds through
		/// its vtable.
		/// </summary>
		[DispId(1610678282)]
		int Count { get; }
	}
}
