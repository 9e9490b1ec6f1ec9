/*
 * Declares a managed wrapper for a native COM command object; it holds no managed logic, since
 * every property and method is extern and the runtime forwards each call to the native
 * implementation. Callers reach it through the ICommand and ITrackDeleteCommand interfaces it
 * implements.
 */
namespace ESRI.Production.Nautical
{
    using ESRI.ArcGIS.ArcMapUI;
    using ESRI.ArcGIS.Framework;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.ArcGIS.Geoprocessing;
    using ESRI.ArcGIS.SystemUI;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// ComImport with this Guid makes the runtime create the native object by that class
    /// identifier; ClassInterfaceType.None means no class interface is generated, so members are
    /// reached only through the implemented interfaces.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("7A7C6105-2BE0-47BE-AAB6-FAC6F708A896")]
    public class TrackDeleteCommandClass : TrackDeleteCommand, ICommand, ITrackDeleteCommand
    {
        /// <summary>
        /// The ICommand properties, read from the native object.
        /// </summary>
        public virtual extern bool Enabled { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// The bitmap comes back as an integer aliased to OLE_HANDLE, so it is a raw handle value,
        /// not a managed image object.
        /// </summary>
        public virtual extern int Bitmap { [MethodImpl(MethodImplOptions.InternalCall)] [return: ComAliasName("esriSystem.OLE_HANDLE")] get; }
        /// <summary>
        /// String properties are marshaled from BSTR values into managed strings.
        /// </summary>
        public virtual extern string Category { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        public virtual extern bool Checked { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern string Caption { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        public virtual extern int HelpContextID { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern string HelpFile { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        public virtual extern string Message { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        public virtual extern string Name { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        public virtual extern string Tooltip { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// The hook argument is marshaled as IDispatch, so the passed object must be exposable
        /// through that interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCreate([In, MarshalAs(UnmanagedType.IDispatch)] object Hook);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnClick();
    }
}
