// Stand-in for the host's licence initializer (system library). It is a plain stand-in of the licence
// service: no product or extension licence can be had, so every check refuses (nothing passes it).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.esriSystem
{
    [ComVisible(true), Guid("0D2F4B6A-8C1E-4A37-9B5D-1E3F5A7C9B02")]
    public class AoInitializeClass : AoInitialize, IAoInitialize
    {
        public esriLicenseStatus Initialize(esriLicenseProductCode ProductCode)
        {
            return esriLicenseStatus.esriLicenseNotLicensed;
        }

        public esriLicenseStatus IsProductCodeAvailable(esriLicenseProductCode ProductCode)
        {
            return esriLicenseStatus.esriLicenseNotLicensed;
        }

        public esriLicenseStatus IsExtensionCodeAvailable(esriLicenseProductCode ProductCode, esriLicenseExtensionCode ExtensionCode)
        {
            return esriLicenseStatus.esriLicenseNotLicensed;
        }

        public esriLicenseStatus CheckOutExtension(esriLicenseExtensionCode ExtensionCode)
        {
            return esriLicenseStatus.esriLicenseUnavailable;
        }

        public esriLicenseStatus CheckInExtension(esriLicenseExtensionCode ExtensionCode)
        {
            return esriLicenseStatus.esriLicenseNotInitialized;
        }

        public esriLicenseProductCode InitializedProduct()
        {
            return 0;
        }

        public bool IsExtensionCheckedOut(esriLicenseExtensionCode ExtensionCode)
        {
            return false;
        }

        public void Shutdown()
        {
        }
    }
}
