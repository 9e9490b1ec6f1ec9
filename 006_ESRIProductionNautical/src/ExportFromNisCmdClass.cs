/*
 * Wraps a COM command object so managed code can create it and call it through the ArcGIS ICommand
 * interface and IExportFromNisCmd. Every member is an extern stub, so all of the behaviour lives
 * in the COM object.
 */
namespace ESRI.Production.Nautical
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComImport with this Guid makes new ExportFromNisCmdClass() create the COM object registered
    /// under that CLSID. ClassInterfaceType.None means callers reach it only through its listed
    /// interfaces.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("6AE8A285-D2DE-4786-BEBA-5BA8D1AD4CFA"), ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class ExportFromNisCmdClass : ExportFromNisCmd, ESRI.ArcGIS.SystemUI.ICommand, IExportFromNisCmd
    {
        public virtual extern bool Enabled { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern bool Checked { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// Strings come back from COM as BSTRs and are marshalled into .NET strings; Bitmap below
        /// returns an OLE handle as a plain int.
        /// </summary>
        public virtual extern string Name { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        public virtual extern string Caption { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        public virtual extern string Tooltip { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        public virtual extern string Message { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        public virtual extern string HelpFile { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        public virtual extern int HelpContextID { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern int Bitmap { [MethodImpl(MethodImplOptions.InternalCall)] [return: ComAliasName("esriSystem.OLE_HANDLE")] get; }
        public virtual extern string Category { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCreate([In, MarshalAs(UnmanagedType.IDispatch)] object Hook);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnClick();
    }
}
