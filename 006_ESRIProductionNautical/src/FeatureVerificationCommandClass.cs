namespace ESRI.Production.Nautical
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Native command created from its GUID; ICommand members are listed in vtable order and must
    /// not be reordered.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), Guid("45A86466-BF0E-48E7-A947-B3C80C95679C"), ComImport]
    public class FeatureVerificationCommandClass : FeatureVerificationCommand, IFeatureVerificationCommand, ESRI.ArcGIS.SystemUI.ICommand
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
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_Caption();
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_Tooltip();
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_Message();
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName]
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
        public virtual extern void OnCreate([In, MarshalAs(UnmanagedType.IDispatch)] object Hook);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnClick();
    }
}
