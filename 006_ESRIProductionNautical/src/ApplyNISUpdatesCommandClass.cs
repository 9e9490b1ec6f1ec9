/*
 * Gives .NET code a handle to a COM command object identified by the Guid below. The class has no
 * managed bodies: each extern member is a runtime call into the COM object, and strings cross the
 * boundary as BSTRs. The host uses the descriptive properties to show the command, OnCreate to
 * hand it the application, Enabled and Checked to decide how it appears, and OnClick to run it.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
namespace ESRI.Production.Nautical
{
	[Guid("403FB7C3-79A7-4C5E-BD98-F51C7FD6A0E4")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	public class ApplyNISUpdatesCommandClass : ApplyNISUpdatesCommand, ESRI.ArcGIS.SystemUI.ICommand, IApplyNISUpdatesCommand
	{
		public virtual extern bool Enabled
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}

		public virtual extern bool Checked
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}

		public virtual extern string Name
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		public virtual extern string Caption
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		public virtual extern string Tooltip
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		public virtual extern string Message
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		public virtual extern string HelpFile
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		/// <summary>
		/// This is a plain integer index into the help file named by HelpFile; the two are read
		/// together.
		/// </summary>
		public virtual extern int HelpContextID
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}

		public virtual extern int Bitmap
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: ComAliasName("esriSystem.OLE_HANDLE")]
			get;
		}

		public virtual extern string Category
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OnCreate([In][MarshalAs(UnmanagedType.IDispatch)] object Hook);

		/// <summary>
		/// Takes and returns nothing, so a failure can reach the caller only as a COMException
		/// raised from a failing HRESULT.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OnClick();
	}
}
