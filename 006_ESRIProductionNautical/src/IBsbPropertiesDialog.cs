/*
 * COM contract for a dialog whose two BSTR values are supplied through Initialize and read back
 * through two getters.
 */
using System;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	[Guid("656CF705-D66C-4E74-AEC8-C673D41EFAF3")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IBsbPropertiesDialog
	{
		/// <summary>
		/// Both properties are read-only, so Initialize is the only way to supply values through
		/// this interface.
		/// </summary>
		[DispId(1610678272)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string Manufacturer
		{
			get;
		}

		[DispId(1610678273)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string Originator
		{
			get;
		}

		void Initialize([In, MarshalAs(UnmanagedType.BStr)] string sBsbMfr, [In, MarshalAs(UnmanagedType.BStr)] string sBsbOrg);
	}
}
