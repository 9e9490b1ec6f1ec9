/*
 * Wraps a COM engine that checks product databases for pending updates and applies them. All
 * members are extern calls forwarded to the COM object created from the Guid below. Initialize is
 * the only member that takes a workspace or framework extension.
 */
using System;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
namespace ESRI.Production.Nautical
{
	[Guid("F8DCE1AA-E2EB-4AFA-A1A7-0DB14E49C823")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	public class ApplyNISUpdatesEngineClass : ApplyNISUpdatesEngine, IApplyNISUpdatesEngine
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] IWorkspace ipProductWorkspace, [In][MarshalAs(UnmanagedType.Interface)] IFrameworkExtension ipFrameworkExtensionThread);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void IsValidProductDatabases([In] ref pltsValidDatabase eValidDatabase);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool DoUpdatesExist();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern IPNReplicationHistoryCollection GetReplicationHistory();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string ApplyUpdates([In] pltsProductUpdateType eUpdate, [In][MarshalAs(UnmanagedType.Interface)] ITrackCancel ipCancelTracker, out bool bFail, [MarshalAs(UnmanagedType.BStr)] out string sError);
	}
}
