/*
 * Wraps a COM object that copies features into a workspace in one batch. Its members are extern
 * calls forwarded to the COM object registered under the Guid below. Results are reported through
 * the selection set returned by GetCopiedDestinationFeatures.
 */
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
namespace ESRI.Production.Nautical
{
	[Guid("08C9B60D-F3EC-419C-92FF-39EA76D0A935")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	public class BatchCopyAndPasteClass : BatchCopyAndPaste, IBatchCopyAndPaste
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void CopyAndPaste([In][MarshalAs(UnmanagedType.Interface)] IWorkspace pWorkspace, [In][MarshalAs(UnmanagedType.Interface)] IXMLFile pXMLFile, [In][ComAliasName("stdole.OLE_HANDLE")] int m_hWnd, [In][MarshalAs(UnmanagedType.Interface)] IMap pMap, [In][MarshalAs(UnmanagedType.Interface)] IProgressDialog2 ipProgressDialog, [In] bool blnUseUserCompilationScale, [In][Out][MarshalAs(UnmanagedType.Interface)] ref ITrackCancel pTrackCancel);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern ESRI.ArcGIS.Geodatabase.ISelectionSet GetCopiedDestinationFeatures();
	}
}
