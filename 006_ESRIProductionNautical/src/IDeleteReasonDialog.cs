/*
 * COM contract for a dialog with three read/write strings, three write-only strings, a read/write
 * bool and a DoFinalSetup call.
 */
using System;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	[ComImport]
	[Guid("79165DB9-1783-407A-847B-AFB8977D123A")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	public interface IDeleteReasonDialog
	{
		[DispId(1610678272)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string Reason
		{
			get;
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// DispIds step by two after each read/write property and by one after each write-only one,
		/// giving one ID per accessor; keep that spacing when adding members.
		/// </summary>
		[DispId(1610678274)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string SORDAT
		{
			get;
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(1610678276)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string SORIND
		{
			get;
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// FeatureClass, Subtype and ID have setters only, so values handed to the dialog cannot be
		/// read back here.
		/// </summary>
		[DispId(1610678278)]
		string FeatureClass
		{
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(1610678279)]
		string Subtype
		{
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(1610678280)]
		string ID
		{
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(1610678281)]
		bool CancelButton
		{
			get;
			[param: In]
			set;
		}

		void DoFinalSetup();
	}
}
