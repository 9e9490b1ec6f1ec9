namespace ESRI.Production.Nautical
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComSourceInterfaces exposes IRelationshipEvents as the event source, so managed handlers
    /// attach through IRelationshipEvents_Event and the native class raises them.
    /// </summary>
    [ComImport, ComSourceInterfaces("ESRI.Production.Nautical.IRelationshipEvents\0\0"), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("F8E2B692-1144-457B-BFB7-A6B23605F351"), ClassInterface(ClassInterfaceType.None)]
    public class EditExtensionClass : EditExtension, IEditExtension, IRelationshipEvents_Event, INauticalExtension
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Silence();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Wake();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void WakeAsLicensed([In, MarshalAs(UnmanagedType.Interface)] IProductConfiguration ipProductConfiguration);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern ESRI.Production.Engine.IUnitsRounder GetUnitsRounder([In] int lRoundingRule);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern ESRI.Production.Engine.IUnitsConverter GetUnitsConverter();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void StopEditing();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void StartEditing();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ChangeCompScale();
    }
}
