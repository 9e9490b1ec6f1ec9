// Part of the vendor framework stand-in (not a vendor type): the licence of a production product extension. A product
// extension runs only under a product licence checked out from the host's licence service (AoInitialize); that
// stand-in never initializes a product, so the check always refuses.
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Desktop
{
    internal static class ProductExtensionLicence
    {
        /// <summary>True when the named product extension is licensed: never here.</summary>
        public static bool IsGranted(string sExtensionName)
        {
            IAoInitialize ipAoInitialize = new AoInitializeClass();
            return ipAoInitialize.InitializedProduct() != 0;
        }
    }
}
