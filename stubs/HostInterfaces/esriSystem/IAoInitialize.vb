' Stand-in for the host's IAoInitialize interface (system library).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("88B44B42-B0EC-4356-BB92-6F9FC2C5D034"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IAoInitialize
        Function Initialize(ProductCode As esriLicenseProductCode) As esriLicenseStatus
        Function IsProductCodeAvailable(ProductCode As esriLicenseProductCode) As esriLicenseStatus
        Function IsExtensionCodeAvailable(ProductCode As esriLicenseProductCode, ExtensionCode As esriLicenseExtensionCode) As esriLicenseStatus
        Function CheckOutExtension(ExtensionCode As esriLicenseExtensionCode) As esriLicenseStatus
        Function CheckInExtension(ExtensionCode As esriLicenseExtensionCode) As esriLicenseStatus
        Function InitializedProduct() As esriLicenseProductCode
        Function IsExtensionCheckedOut(ExtensionCode As esriLicenseExtensionCode) As Boolean
        Sub Shutdown()
    End Interface
End Namespace
