/*
 * Declares a COM interface whose CopyAndPaste takes a target workspace, an XML file, a window
 * handle, a map, a progress dialog and a cancel tracker, and whose second method returns a
 * selection set.
 */
namespace ESRI.Production.Nautical
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeLibType(TypeLibTypeFlags.FOleAutomation), Guid("332EC4D8-8A1E-4741-98D1-C6797025925D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBatchCopyAndPaste
    {
        /// <summary>
        /// pTrackCancel is passed by ref, in and out, so the callee may hand back a different
        /// tracker; m_hWnd is an OLE window handle carried as an int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CopyAndPaste([In, MarshalAs(UnmanagedType.Interface)] ESRI.ArcGIS.Geodatabase.IWorkspace pWorkspace, [In, MarshalAs(UnmanagedType.Interface)] ESRI.Production.Engine.IXMLFile pXMLFile, [ComAliasName("stdole.OLE_HANDLE"), In] int m_hWnd, [MarshalAs(UnmanagedType.Interface), In] ESRI.ArcGIS.Carto.IMap pMap, [MarshalAs(UnmanagedType.Interface), In] ESRI.ArcGIS.Framework.IProgressDialog2 ipProgressDialog, [In] bool blnUseUserCompilationScale, [In, Out, MarshalAs(UnmanagedType.Interface)] ref ESRI.ArcGIS.esriSystem.ITrackCancel pTrackCancel);
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        ESRI.ArcGIS.Geodatabase.ISelectionSet GetCopiedDestinationFeatures();
    }
}
