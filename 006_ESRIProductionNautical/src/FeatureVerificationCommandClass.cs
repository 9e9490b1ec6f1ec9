/*
 * Lets managed code create a COM command and drive it through the ArcGIS ICommand interface and
 * IFeatureVerificationCommand. The class declares no bodies, so every call is forwarded to the COM
 * object.
 */
namespace ESRI.Production.Nautical
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComImport and the Guid attribute make the constructor ask COM for the object of that CLSID.
    /// With ClassInterfaceType.None, no class interface is exposed.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), Guid("45A86466-BF0E-48E7-A947-B3C80C95679C"), ComImport]
    public class FeatureVerificationCommandClass : FeatureVerificationCommand, IFeatureVerificationCommand, ESRI.ArcGIS.SystemUI.ICommand
    {
        public virtual extern bool Enabled { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern bool Checked { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern string Name { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        public virtual extern string Caption { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        public virtual extern string Tooltip { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        public virtual extern string Message { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        public virtual extern string HelpFile { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        public virtual extern int HelpContextID { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern int Bitmap { [MethodImpl(MethodImplOptions.InternalCall)] [return: ComAliasName("esriSystem.OLE_HANDLE")] get; }
        public virtual extern string Category { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// The host hands its hook to OnCreate, marshalled as an IDispatch object, when it creates
        /// the command; OnClick then runs the command each time it is clicked.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCreate([In, MarshalAs(UnmanagedType.IDispatch)] object Hook);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnClick();
    }
}
