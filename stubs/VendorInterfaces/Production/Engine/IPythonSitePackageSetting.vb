' Stand-in for the vendor framework's IPythonSitePackageSetting interface (the settings a script hands to the annotation batch: geometries and reference scales by map id).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("65469B7D-1E89-4EBE-8E4E-A734A01CFBAC"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPythonSitePackageSetting
        ReadOnly Property GeometryPropertySet As Global.ESRI.ArcGIS.esriSystem.IPropertySet
        ReadOnly Property ReferenceScalePropertySet As Global.ESRI.ArcGIS.esriSystem.IPropertySet
    End Interface
End Namespace
