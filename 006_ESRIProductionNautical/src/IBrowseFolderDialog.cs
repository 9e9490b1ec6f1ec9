/*
 * Describes a COM folder-browsing dialog with one read-only path and two write-only string inputs;
 * vtable slots follow declaration order.
 */
using System;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	[ComImport]
	[Guid("9456F041-5243-4E5F-B8C8-172ED5615365")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	public interface IBrowseFolderDialog
	{
		[DispId(1610678272)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string SelectedPath
		{
			get;
		}

		/// <summary>
		/// Setter only: a value pushed in cannot be read back through this interface.
		/// </summary>
		[DispId(1610678273)]
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		string LastFolderName
		{
			set;
		}

		[DispId(1610678274)]
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		string FileName
		{
			set;
		}
	}
}
