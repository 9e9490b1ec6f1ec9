namespace ESRI.Production.Nautical
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Native command created from its GUID; ICommand members are listed in vtable order and must
    /// not be reordered.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("D57B5466-890C-41BB-9113-2D6B51CDDC90"), ClassInterface(ClassInterfaceType.None), ComImport]
    public class GenerateLandAreasCommandClass : GenerateLandAreasCommand, ESRI.ArcGIS.SystemUI.ICommand, IGenerateLandAreasCommand
    {
        /// <summary>
        /// The host polls Enabled and Checked to set the state of the command's button.
        /// </summary>
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool get_Enabled();
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        public virtual extern bool get_Checked();
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_Name();
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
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
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_HelpContextID();
        /// <summary>
        /// The bitmap is an OLE_HANDLE aliased to int, a raw handle and not a managed image.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        [return: ComAliasName("esriSystem.OLE_HANDLE")]
        public virtual extern int get_Bitmap();
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_Category();
        /// <summary>
        /// The host calls OnCreate once with its application object as an IDispatch hook, before
        /// any OnClick.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCreate([MarshalAs(UnmanagedType.IDispatch), In] object Hook);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnClick();
    }
}
