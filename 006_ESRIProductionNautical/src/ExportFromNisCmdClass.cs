namespace ESRI.Production.Nautical
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComImport with FCanCreate lets managed code create the registered native command by its
    /// GUID; this class has no managed body.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("6AE8A285-D2DE-4786-BEBA-5BA8D1AD4CFA"), ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class ExportFromNisCmdClass : ExportFromNisCmd, ESRI.ArcGIS.SystemUI.ICommand, IExportFromNisCmd
    {
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        public virtual extern bool get_Enabled();
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        public virtual extern bool get_Checked();
        /// <summary>
        /// BStr return values are allocated by the native side and turned into managed strings by
        /// the marshaler.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_Name();
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_Caption();
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_Tooltip();
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_Message();
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_HelpFile();
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        public virtual extern int get_HelpContextID();
        /// <summary>
        /// The bitmap comes back as an OLE_HANDLE aliased to int, a raw handle and not a managed
        /// image.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        [return: ComAliasName("esriSystem.OLE_HANDLE")]
        public virtual extern int get_Bitmap();
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_Category();
        /// <summary>
        /// Hook is marshaled as IDispatch, so the host application object must support late
        /// binding.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCreate([In, MarshalAs(UnmanagedType.IDispatch)] object Hook);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnClick();
    }
}
