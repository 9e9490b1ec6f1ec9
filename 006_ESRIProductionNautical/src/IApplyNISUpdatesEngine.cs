/*
 * Declares a COM interface for an engine that is initialized with a product workspace and a
 * framework extension. It then validates the product databases, reports whether updates exist and
 * their replication history, and applies updates of a chosen type.
 */
namespace ESRI.Production.Nautical
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// This is an IUnknown-based interface, so its vtable follows declaration order and its methods
    /// must not be reordered or inserted.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeLibType(TypeLibTypeFlags.FOleAutomation), Guid("D4F3A362-DD59-49FD-947B-8C576EBEC650")]
    public interface IApplyNISUpdatesEngine
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Initialize([In, MarshalAs(UnmanagedType.Interface)] ESRI.ArcGIS.Geodatabase.IWorkspace ipProductWorkspace, [In, MarshalAs(UnmanagedType.Interface)] ESRI.Production.Engine.IFrameworkExtension ipFrameworkExtensionThread);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsValidProductDatabases([In] ref pltsValidDatabase eValidDatabase);
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool DoUpdatesExist();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ESRI.Production.Engine.IPNReplicationHistoryCollection GetReplicationHistory();
        /// <summary>
        /// Besides the returned string, failure is reported through bFail and sError, and the
        /// cancel tracker lets the caller stop the work.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string ApplyUpdates([In] pltsProductUpdateType eUpdate, [In, MarshalAs(UnmanagedType.Interface)] ESRI.ArcGIS.esriSystem.ITrackCancel ipCancelTracker, out bool bFail, [MarshalAs(UnmanagedType.BStr)] out string sError);
    }
}
