using System;
using System.Runtime.InteropServices;

using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// Silence and Wake are separate calls, and WakeAsLicensed also takes a product configuration.
	/// </summary>
	[ComImport]
	[Guid("D8DB8C9E-A12D-4F1C-81C7-E2BA9EEE0A68")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	public interface IEditExtension
	{
		void Silence();

		void Wake();

		void WakeAsLicensed([In, MarshalAs(UnmanagedType.Interface)] IProductConfiguration ipProductConfiguration);

		/// <summary>
		/// The rounding rule is passed as a plain int.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)]
		ESRI.Production.Engine.IUnitsRounder GetUnitsRounder([In] int lRoundingRule);

		[return: MarshalAs(UnmanagedType.Interface)]
		ESRI.Production.Engine.IUnitsConverter GetUnitsConverter();

		/// <summary>
		/// True while the edits of the session are being posted.
		/// </summary>
		bool IsPosting { get; set; }

		/// <summary>
		/// The product configuration of the workspace being edited, or null outside a nautical
		/// edit session.
		/// </summary>
		IProductConfiguration ProductConfiguration { [return: MarshalAs(UnmanagedType.Interface)] get; }

		/// <summary>
		/// The workspace being edited.
		/// </summary>
		ESRI.ArcGIS.Geodatabase.IWorkspace Workspace { [return: MarshalAs(UnmanagedType.Interface)] get; }
	}
}
