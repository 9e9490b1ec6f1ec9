/*
 * Exposes a COM command object to .NET code. Because the class carries ComImport and a Guid,
 * constructing it makes the runtime create the registered COM object with that class ID, and every
 * extern member is forwarded to that object. The members form the ArcGIS ICommand contract: the
 * host reads the display properties, passes itself to OnCreate, checks Enabled and Checked to draw
 * the command's state, and calls OnClick when the command is used.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
namespace ESRI.Production.Nautical
{
	[Guid("3DD904FE-1B05-4DC5-85E0-5BDF9B4E2AAD")]
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	public class AlignMarkerCommandClass : AlignMarkerCommand, ESRI.ArcGIS.SystemUI.ICommand, IAlignMarkerCommand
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

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OnClick();
	}
}
