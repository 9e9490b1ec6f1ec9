namespace ESRI.Production.Nautical
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Native utility class whose members are in IDesktopUtils vtable order; changing the order or
    /// a signature breaks the binding.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("AB9EDFD0-1B95-4DF9-8652-069F6E14CE23"), ClassInterface(ClassInterfaceType.None)]
    public class DesktopUtilsClass : DesktopUtils, IDesktopUtils
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int MxDoc_WorkspaceCount([In, MarshalAs(UnmanagedType.Interface)] ESRI.ArcGIS.ArcMapUI.IMxDocument ipMxDoc);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool MxDoc_IsWorkspaceLoaded([In, MarshalAs(UnmanagedType.Interface)] ESRI.ArcGIS.ArcMapUI.IMxDocument ipMxDoc, [MarshalAs(UnmanagedType.Interface), In] ESRI.ArcGIS.Geodatabase.IWorkspace ipWorkspace);
        /// <summary>
        /// hWnd is an OLE_HANDLE passed as int; the track-cancel and progress dialog are both
        /// created natively and returned through out parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CreateTrackAndProgress([ComAliasName("stdole.OLE_HANDLE"), In] int hWnd, [MarshalAs(UnmanagedType.BStr), In] string sTitle, [In] int lNumSteps, [MarshalAs(UnmanagedType.Interface)] out ESRI.ArcGIS.esriSystem.ITrackCancel ipTrackCancel, [MarshalAs(UnmanagedType.Interface)] out ESRI.ArcGIS.Framework.IProgressDialog2 ipProgressDialog);
        /// <summary>
        /// hrInput is marshaled as an HRESULT error code, not as a managed exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void AbortEdits([In, MarshalAs(UnmanagedType.Interface)] ESRI.ArcGIS.Geodatabase.IWorkspaceEdit ipWorkspaceEdit, [In] bool bWasInEditSession, [MarshalAs(UnmanagedType.Error), In] int hrInput);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OpenPLTSProperties([In, MarshalAs(UnmanagedType.Interface)] ESRI.ArcGIS.Framework.AppRef ipApp);
        /// <summary>
        /// The workspaces are returned through an out IArray, so the caller owns the returned
        /// reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Map_GetWorkspacesFromLayers([In, MarshalAs(UnmanagedType.Interface)] ESRI.ArcGIS.Carto.IMap ipMap, [In, MarshalAs(UnmanagedType.Interface)] ESRI.ArcGIS.esriSystem.UID ipLayerUID, [MarshalAs(UnmanagedType.Interface)] out ESRI.ArcGIS.esriSystem.IArray ppWorkspaceArray);
        /// <summary>
        /// iFlashCount sets how many times the geometry flashes in the active view.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ActiveView_FlashGeometry([In, MarshalAs(UnmanagedType.Interface)] ESRI.ArcGIS.Carto.IActiveView pActiveView, [In, MarshalAs(UnmanagedType.Interface)] ESRI.ArcGIS.Geometry.IGeometry pGeometry, [In] int iFlashCount);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ActiveView_FlashGeometries([In, MarshalAs(UnmanagedType.Interface)] ESRI.ArcGIS.Carto.IActiveView ipActiveView, [MarshalAs(UnmanagedType.Interface), In] ESRI.ArcGIS.Geometry.IGeometryCollection ipGeometries, [In] int iFlashCount);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool IsReplicaProduct([In, MarshalAs(UnmanagedType.Interface)] ESRI.ArcGIS.Geodatabase.IWorkspace ipWorkspace);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool IsVersion([MarshalAs(UnmanagedType.Interface), In] ESRI.ArcGIS.Geodatabase.IWorkspace ipWorkspace, [MarshalAs(UnmanagedType.BStr), In] string bsVersionName);
        /// <summary>
        /// Returns a BStr path converted to a managed string by the marshaler.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetMSSQLPath();
        /// <summary>
        /// Returns a workspace interface taken from the catalog application.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern ESRI.ArcGIS.Geodatabase.IWorkspace GxApplication_FindWorkspace([In, MarshalAs(UnmanagedType.Interface)] ESRI.ArcGIS.CatalogUI.IGxApplication ipGxApp);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void DeleteLastExportedMetadataAndZipFile([In, MarshalAs(UnmanagedType.Interface)] ESRI.Production.Engine.IPCatProduct ipPCatProduct);
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern ESRI.ArcGIS.Geodatabase.IWorkspace GetCDRWorkspace([In, MarshalAs(UnmanagedType.Interface)] ESRI.Production.Engine.IPCatEntry ipPCatEntry);
    }
}
