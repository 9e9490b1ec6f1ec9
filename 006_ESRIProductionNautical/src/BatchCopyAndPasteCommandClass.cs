/*
 * Lets .NET code create and call a COM command by its Guid. Every member is an extern that the
 * runtime forwards to the COM object, with no logic on the managed side. The members follow the
 * ArcGIS ICommand contract: the display properties feed the host's user interface, OnCreate
 * receives the host application, Enabled and Checked govern how the command is shown, and OnClick
 * runs it.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
namespace ESRI.Production.Nautical
{
	[Guid("433F32C6-0C17-44DA-AFC8-814F35CF2E16")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	public class BatchCopyAndPasteCommandClass : BatchCopyAndPasteCommand, ESRI.ArcGIS.SystemUI.ICommand, IBatchCopyAndPasteCommand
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

		/// <summary>
		/// The string comes back as a COM BSTR, which the runtime converts into a .NET string.
		/// </summary>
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

		public virtual extern int HelpContextID
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}

		/// <summary>
		/// The handle arrives as an int, so any drawing code must wrap the handle itself before it
		/// can show the image.
		/// </summary>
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

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OnClick();
	}
}
