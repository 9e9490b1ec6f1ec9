/*
 * Gathers ArcMap and geodatabase helper operations behind one IUnknown-based COM interface. They
 * cover counting and checking workspaces in a map document, creating a cancel tracker with a
 * progress dialog, aborting workspace edits, flashing geometries in an active view, and several
 * workspace and product lookups. Each method receives what it acts on as arguments, so the
 * signatures imply no call order between them.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Nautical
{
	[ComImport]
	[Guid("347B53CB-E3A6-43F5-9CA6-55F70F0B5C07")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	public interface IDesktopUtils
	{
		int MxDoc_WorkspaceCount([In, MarshalAs(UnmanagedType.Interface)] IMxDocument ipMxDoc);

		bool MxDoc_IsWorkspaceLoaded([In, MarshalAs(UnmanagedType.Interface)] IMxDocument ipMxDoc, [In, MarshalAs(UnmanagedType.Interface)] IWorkspace ipWorkspace);

		/// <summary>
		/// The tracker and progress dialog come back through out parameters, and the owner window
		/// handle travels as a 32-bit OLE_HANDLE int.
		/// </summary>
		void CreateTrackAndProgress([In, ComAliasName("stdole.OLE_HANDLE")] int hWnd, [In, MarshalAs(UnmanagedType.BStr)] string sTitle, [In] int lNumSteps, [MarshalAs(UnmanagedType.Interface)] out ITrackCancel ipTrackCancel, [MarshalAs(UnmanagedType.Interface)] out IProgressDialog2 ipProgressDialog);

		/// <summary>
		/// hrInput carries an HRESULT as an int, and bWasInEditSession is passed as a separate
		/// flag.
		/// </summary>
		void AbortEdits([In, MarshalAs(UnmanagedType.Interface)] IWorkspaceEdit ipWorkspaceEdit, [In] bool bWasInEditSession, [In, MarshalAs(UnmanagedType.Error)] int hrInput);

		void OpenPLTSProperties([In, MarshalAs(UnmanagedType.Interface)] AppRef ipApp);

		/// <summary>
		/// The workspaces come back in an esriSystem IArray out parameter, and the layer UID is
		/// passed as a COM object.
		/// </summary>
		void Map_GetWorkspacesFromLayers([In, MarshalAs(UnmanagedType.Interface)] IMap ipMap, [In, MarshalAs(UnmanagedType.Interface)] UID ipLayerUID, [MarshalAs(UnmanagedType.Interface)] out ESRI.ArcGIS.esriSystem.IArray ppWorkspaceArray);

		void ActiveView_FlashGeometry([In, MarshalAs(UnmanagedType.Interface)] IActiveView pActiveView, [In, MarshalAs(UnmanagedType.Interface)] IGeometry pGeometry, [In] int iFlashCount);

		/// <summary>
		/// Companion to ActiveView_FlashGeometry that takes an IGeometryCollection instead of a
		/// single geometry, with the same int flash count.
		/// </summary>
		void ActiveView_FlashGeometries([In, MarshalAs(UnmanagedType.Interface)] IActiveView ipActiveView, [In, MarshalAs(UnmanagedType.Interface)] IGeometryCollection ipGeometries, [In] int iFlashCount);

		bool IsReplicaProduct([In, MarshalAs(UnmanagedType.Interface)] ESRI.ArcGIS.Geodatabase.IWorkspace ipWorkspace);

		bool IsVersion([In, MarshalAs(UnmanagedType.Interface)] IWorkspace ipWorkspace, [In, MarshalAs(UnmanagedType.BStr)] string bsVersionName);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetMSSQLPath();

		/// <summary>
		/// Workspace lookups return an interface pointer, and a null pointer reaches .NET callers
		/// as null.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)]
		ESRI.ArcGIS.Geodatabase.IWorkspace GxApplication_FindWorkspace([In, MarshalAs(UnmanagedType.Interface)] IGxApplication ipGxApp);

		void DeleteLastExportedMetadataAndZipFile([In, MarshalAs(UnmanagedType.Interface)] ESRI.Production.Engine.IPCatProduct ipPCatProduct);

		[return: MarshalAs(UnmanagedType.Interface)]
		ESRI.ArcGIS.Geodatabase.IWorkspace GetCDRWorkspace([In, MarshalAs(UnmanagedType.Interface)] ESRI.Production.Engine.IPCatEntry ipPCatEntry);
	}
}
