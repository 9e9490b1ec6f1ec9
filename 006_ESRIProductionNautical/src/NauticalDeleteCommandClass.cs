/*
 * Declares the creatable COM class for a delete command, exposing the ArcGIS ICommand members as
 * extern virtuals that forward to the native object, so creating it with new creates the class
 * registered under the Guid.
 */
using System;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// With ClassInterfaceType.None, callers reach the object only through its listed interfaces.
	/// </summary>
	[ComImport]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("309EABD2-5E68-4FF3-8425-C5C72861C863")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class NauticalDeleteCommandClass : NauticalDeleteCommand, ESRI.ArcGIS.SystemUI.ICommand, INauticalDeleteCommand
	{
		//
		// ICommand Item
		//

		public virtual extern bool Enabled { get; }
		public virtual extern bool Checked { get; }
		public virtual extern string Name { [return: MarshalAs(UnmanagedType.BStr)] get; }
		public virtual extern string Caption { [return: MarshalAs(UnmanagedType.BStr)] get; }
		public virtual extern string Tooltip { [return: MarshalAs(UnmanagedType.BStr)] get; }
		public virtual extern string Message { [return: MarshalAs(UnmanagedType.BStr)] get; }
		public virtual extern string HelpFile { [return: MarshalAs(UnmanagedType.BStr)] get; }
		public virtual extern int HelpContextID { get; }
		/// <summary>
		/// The bitmap comes back as an OLE_HANDLE int, not a managed image.
		/// </summary>
		public virtual extern int Bitmap { [return: ComAliasName("esriSystem.OLE_HANDLE")] get; }
		public virtual extern string Category { [return: MarshalAs(UnmanagedType.BStr)] get; }
		extern public virtual void OnCreate([In][MarshalAs(UnmanagedType.IDispatch)] object Hook);
		extern public virtual void OnClick();
	}
}
