/*
 * COM contract exposing five read-only dialog results: an int scale, three BSTR strings and a
 * bool. Because of FNonExtensible, late-bound calls are limited to the members listed here.
 */
using System;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	[ComImport]
	[Guid("8D7095AA-B302-4F14-85D0-69C3D6561CB1")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FNonExtensible)]
	public interface IExportFromNISDialog
	{
		[DispId(1610678272)]
		int ExtractionScale
		{
			get;
		}

		[DispId(1610678273)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string CellName
		{
			get;
		}

		[DispId(1610678274)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string OutputFolder
		{
			get;
		}

		[DispId(1610678275)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string OutputFile
		{
			get;
		}

		[DispId(1610678276)]
		bool TG1Features
		{
			get;
		}
	}
}
