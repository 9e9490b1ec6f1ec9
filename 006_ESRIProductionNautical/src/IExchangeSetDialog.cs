/*
 * COM dialog contract extending IDialog, with modal and modeless display calls, a read-only cancel
 * flag, read/write text and a write-only application reference.
 */
using System;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	[ComImport]
	[Guid("07113E03-BACE-4B89-B49C-68BD7A6861F1")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	public interface IExchangeSetDialog : ESRI.Production.Engine.IDialog
	{
		[DispId(1610678272)]
		bool WasCanceled
		{
			get;
		}

		/// <summary>
		/// The owner window is passed as a 32-bit OLE_HANDLE int.
		/// </summary>
		void DoModal([In, ComAliasName("stdole.OLE_HANDLE")] int Hwnd);

		[DispId(1610678274)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string DialogText
		{
			get;
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		void DoModeless();

		/// <summary>
		/// Setter only, so the application reference cannot be read back through this interface.
		/// </summary>
		[DispId(1610743808)]
		ESRI.ArcGIS.Framework.AppRef Application
		{
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}
	}
}
